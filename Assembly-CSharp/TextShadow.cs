/*
 * Makes this TextMesh a shadow of the TextMesh on its parent. Every frame it copies the parent's
 * text, font, size, style and material, and it copies the parent's alpha too when
 * TransparentSynchronization is set. In Start it applies the sorting layer and order from an
 * optional RendererSorting component once.
 */
using UnityEngine;

public class TextShadow : MonoBehaviour
{
    public bool TransparentSynchronization;
    TextMesh text;
    TextMesh textParent;
    Renderer render;
    RendererSorting rs;
    void Start()
    {
        text = gameObject.GetComponent<TextMesh>();
        // This needs a parent with a TextMesh, or the Update copies throw.
        textParent = gameObject.transform.parent.GetComponent<TextMesh>();
        rs = gameObject.GetComponent<RendererSorting>();
        if (null != rs)
        {
            gameObject.GetComponent<Renderer>().sortingLayerName = rs.SortingLayerName;
            gameObject.GetComponent<Renderer>().sortingOrder = rs.SortingOrder;
        }
    }
    void Update()
    {
        text.text = textParent.text;
        text.font = textParent.font;
        text.fontSize = textParent.fontSize;
        text.fontStyle = textParent.fontStyle;
        text.GetComponent<Renderer>().material = textParent.GetComponent<Renderer>().material;
        if (TransparentSynchronization) {
            // Only alpha is copied, so the shadow keeps its own RGB tint.
            text.color = new Color(text.color.r, text.color.g, text.color.b, textParent.color.a);
        }
    }
}

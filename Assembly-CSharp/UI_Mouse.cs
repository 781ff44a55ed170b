/*
 * This shows one of three cursor objects, chosen by the static _MouseType that other scripts set
 * (Game, Function or Stop). It swaps them only when the wanted one is inactive. In Game mode,
 * holding the left button spawns a Prompt here at most once every PromptFrequency seconds, and
 * each prompt is destroyed after PromptRetainTime.
 */
using UnityEngine;

public enum MouseType
{
    Game,
    Function,
    Stop
}
public class Mouse : MonoBehaviour
{
    public bool HiddenDefaultCursor;
    public GameObject Prompt;
    public float PromptFrequency;
    public float PromptRetainTime;
    GameObject mouseFunction;
    GameObject mouseGame;
    GameObject mouseStop;
    float interval;
    public static MouseType _MouseType;
    Animator animGameMouse;
    void Start()
    {
        if (HiddenDefaultCursor) {
            Cursor.visible = false;
        }
        // GameObject.Find only sees active objects, so these lookups must run before the objects
        // are deactivated below.
        mouseFunction = GameObject.Find("MouseFunction");
        mouseGame = GameObject.Find("MouseGame");
        mouseStop = GameObject.Find("MouseNoClick");
        animGameMouse = mouseGame.GetComponent<Animator>();
        mouseFunction.SetActive(false);
        mouseGame.SetActive(false);
        mouseStop.SetActive(false);
    }
    void Update()
    {
        if (_MouseType == MouseType.Function && !mouseFunction.activeSelf)
        {
            mouseFunction.SetActive(true);
            mouseGame.SetActive(false);
            mouseStop.SetActive(false);
        }
        else if (_MouseType == MouseType.Game && !mouseGame.activeSelf)
        {
            mouseFunction.SetActive(false);
            mouseGame.SetActive(true);
            mouseStop.SetActive(false);
        }
        else if (_MouseType == MouseType.Stop && !mouseStop.activeSelf)
        {
            mouseFunction.SetActive(false);
            mouseGame.SetActive(false);
            mouseStop.SetActive(true);
        }
        if (Input.GetMouseButton(0))
        {    

            // interval holds the earliest time for the next prompt. For example, with
            // PromptFrequency 0.5, a click at t=2 blocks prompts until t=2.5.
            if (_MouseType == MouseType.Game && interval < Time.time)
            {        
                interval = Time.time + PromptFrequency;
                animGameMouse.SetBool("MouseDown", true);
                Destroy(Instantiate(Prompt, transform.position, transform.rotation), PromptRetainTime);
            }
        }
        else if (Input.GetMouseButtonUp(0) && _MouseType == MouseType.Game)
        {
            animGameMouse.SetBool("MouseDown", false);
        }
    }
}

/*
 * On start, hides the mouse cursor and switches to quality level 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Logo : MonoBehaviour {
    void Start() {
        Cursor.visible = false;
        QualitySettings.SetQualityLevel(5, true);
    }
}

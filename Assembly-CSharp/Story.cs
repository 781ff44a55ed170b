using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each story scene object has a Type, and only the one that matches the current level stays
/// active. Begin goes with level 0, End with level 5, and Interlude with every other level.
/// </summary>
public class Story : MonoBehaviour
{
    public StoryType Type;
    bool CanExit;
    void Awake()
    {
        // Only the start and end stories can be skipped with Escape; an interlude stays active but
        // never sets CanExit.
        if (Type == StoryType.Begin&& GameControl.Level ==0) {
            CanExit = true;
        }
        else if(Type == StoryType.End && GameControl.Level == 5)
        {
            CanExit = true;
        }
        else if (Type == StoryType.Interlude && GameControl.Level != 0 && GameControl.Level != 5)
        {
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void EnterLevel()
    {
        // Level 5 is the last story stop, so it leads to the statistics scene instead of a level
        // scene.
        if (GameControl.Level == 5)
        {
            SceneManager.LoadScene("Statistics");
        }
        else {
            SceneManager.LoadScene("Level_" + GameControl.Level);
        }
    }
    void Update()
    {
        if (CanExit && Input.GetKeyDown(KeyCode.Escape)) {
            EnterLevel();
        }
    }
}
public class LevelChangeImg : MonoBehaviour
{
    public List<Sprite> ImgList;
    void Start()
    {
        // Indexes by Level - 1, so this only works for Level of 1 or more, and ImgList needs an
        // entry for every level that reaches it.
        gameObject.GetComponent<SpriteRenderer>().sprite = ImgList[GameControl.Level - 1];
    }
}

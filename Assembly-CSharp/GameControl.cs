using SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 游戏控制: the game's state in static fields, read by the other scripts. A newly loaded scene
/// starts outdoors, and only the menu scene is peaceful.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static int Level;
    public static int Level_initial;
    public static bool IsGameOver;
    public static bool IsPause;
    public static bool IsPeaceful;
    public static bool IsIndoor;

    //暂停菜单（关卡场景才有）
    public GameObject PauseMenu;

    void Awake()
    {
        Saver.InitializeDefault();
        //读取保存的关卡，没有存档时为 0
        Save_GameControl save = Saver.Load<Save_GameControl>("GameControl");
        Level = null != save ? save.Level : 0;
        IsIndoor = false;
        IsPeaceful = SceneManager.GetActiveScene().name == "MainScene";
    }

    void Update()
    {
        if (null == PauseMenu)
        {
            return;
        }
        //Esc 打开或关闭暂停菜单
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!PauseMenu.activeSelf)
            {
                PauseMenu.SetActive(true);
                Time.timeScale = 0;
                Mouse._MouseType = MouseType.Function;
            }
            else
            {
                PauseMenu.SetActive(false);
                Time.timeScale = 1;
                Mouse._MouseType = MouseType.Game;
            }
        }
        IsPause = PauseMenu.activeSelf;
    }
}

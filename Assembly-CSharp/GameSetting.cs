using System.Collections.Generic;
using SaveGameFree;
using UnityEngine;

/// <summary>
/// Settings record: the one in force (Info) and the one the option panel edits (InfoChange).
/// </summary>
[System.Serializable]
public class Save_GameSetting
{
    public LanguageType _LanguageType = LanguageType.EN;
    public int ResolutionIndex;
    public bool IsWindow;
    public float Volume = 1;
}
/// <summary>
/// 游戏设置: on the menu's Awake the saved settings replace the defaults.
/// </summary>
public class GameSetting : MonoBehaviour
{
    public static Save_GameSetting Info = new Save_GameSetting();
    public static Save_GameSetting InfoChange = new Save_GameSetting();
    public static List<Resolution> ResolutionList = new List<Resolution>(Screen.resolutions);

    void Awake()
    {
        Save_GameSetting save = Saver.Load<Save_GameSetting>("GameSetting");
        if (null != save)
        {
            Info = save;
            //待修改的设置为一份拷贝
            InfoChange = new Save_GameSetting
            {
                _LanguageType = save._LanguageType,
                ResolutionIndex = save.ResolutionIndex,
                IsWindow = save.IsWindow,
                Volume = save.Volume,
            };
        }
        FontControl._LanguageType = Info._LanguageType;
    }
}

/*
 * Menu, options and HUD components, driven mostly by static game state. Button runs the menu
 * actions by ButtonType: it starts levels by resetting GameControl and DateFromGame statics,
 * loading a story or level scene, and clearing SaveGameFree slots on a fresh start. The option
 * widgets edit GameSetting.InfoChange as pending values, and an OptionApply button then copies
 * them into GameSetting.Info, saves them and applies them. Display components poll static values
 * in Update and redraw only when a cached copy differs. UI_GetRole consumes a static profession
 * that other code sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ButtonType
{
    Start,
    Continue,
    Return,
    Option,
    ExitToMenu,
    Exit,
    OptionApply,
    Help,
    ContinueToStart,
    GameEnd,
}
/// <summary>
/// Clicks toggle CorrelationObject and then run the action chosen by _btnType.
/// </summary>
public class Button : MonoBehaviour
{
    public ButtonType _btnType;
    /// <summary>
    /// This is an optional panel that each click toggles. When the button is disabled it is hidden,
    /// except for Help buttons.
    /// </summary>
    public Transform CorrelationObject;
    TextMesh text;
    AudioSource _audio;
    bool isForbidden;
    void Start()
    {
        text = gameObject.GetComponent<TextMesh>();
        SaveGameFree.Saver.InitializeDefault();
        _audio = gameObject.GetComponent<AudioSource>();
        // Continue is greyed out and ignores clicks at level 0, which means there is no progress
        // to resume.
        if (_btnType == ButtonType.Continue && GameControl.Level == 0) {
            isForbidden = true;
            text.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        } 
    }
    void OnMouseEnter()
    {
        if (isForbidden)
        {
            return;
        }
        text.color = new Color(0.93f, 0.43f, 0.1f, 1f);
        _audio.Play();
    }
    void OnMouseExit()
    {
        if (isForbidden)
        {
            return;
        }
        text.color = new Color(1f, 1f, 1f, 1f);
    }
    /// <summary>
    /// Resetting the colour to white would un-grey a forbidden Continue button, so the greyed state
    /// is reapplied after it.
    /// </summary>
    void OnDisable()
    {
        text.color = new Color(1f, 1f, 1f, 1f);
        if (null != CorrelationObject && _btnType != ButtonType.Help)
        {
            CorrelationObject.gameObject.SetActive(false);
        }
        if (_btnType == ButtonType.Continue && GameControl.Level == 0)
        {
            isForbidden = true;
            text.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }
    /// <summary>
    /// noStory picks a direct level load over the Story scene, and initial records the level as
    /// Level_initial. The day resets to 1, daytime.
    /// </summary>
    void StartLevel(int level,bool noStory,bool initial)
    {        
        GameControl.IsGameOver = false;
        if (initial) {
            GameControl.Level_initial = level;
        }       
        GameControl.Level = level;
        DateFromGame.Day = 1;
        DateFromGame.IsNight =false;
        if (!noStory)
        {
            // The Story scene shows the story for GameControl.Level and then loads the level
            // itself, so Level must be set before this.
            SceneManager.LoadScene("Story");
        }
        else {
            SceneManager.LoadScene("Level_" + level);
        }
        // SceneManager.LoadScene finishes on the next frame, so the steps below still run before
        // the new scene starts.
        GameControl.IsPeaceful = false;
        if (level == 0)
        {
            // A fresh start at level 0 overwrites the GameControl and SurvivorGroup save slots
            // with null.
            SaveGameFree.Saver.Save(null, "GameControl");
            SaveGameFree.Saver.Save(null, "SurvivorGroup");
        }
        Mouse._MouseType = MouseType.Game;
    }
    /// <summary>
    /// This delays StartLevel for waitTime seconds and then always starts with the story and
    /// records the initial level.
    /// </summary>
    IEnumerator WaitStart(float waitTime,int level)
    {
        yield return new WaitForSeconds(waitTime);        
        StartLevel(level,false,true);
    }
    void OnMouseDown()
    {
        if (isForbidden)
        {
            return;
        }
        // This toggle runs for every button type before the switch, so OptionApply turns its panel
        // on here and then off again below.
        if (null != CorrelationObject)
        {
            if (!CorrelationObject.gameObject.activeSelf)
            { CorrelationObject.gameObject.SetActive(true); }
            else
            {
                CorrelationObject.gameObject.SetActive(false);
            }
        }
        switch (_btnType)
        {
            case ButtonType.Start:
                // This starts the BGM fade and then waits one second before a new game at level 0
                // with its story. Both calls throw if no active BGM object exists.
                GameObject.Find("BGM").GetComponent<Animator>().SetTrigger("Play");
                GameObject.Find("BGM").GetComponent<AudioControl>().VolDownSpeed = 0.1f;
                StartCoroutine(WaitStart(1, 0));
                break;
            case ButtonType.ContinueToStart:
                // With progress saved, it overwrites the save with level 1 and starts level 1
                // without a story. Otherwise it starts level 0, which also clears the saves.
                if (GameControl.Level > 0)
                {
                    SaveGameFree.Saver.Save(new Save_GameControl{Level=1 }, "GameControl");
                    StartLevel(1, true, true);
                }
                else
                {
                    StartLevel(0, true, true);
                }              
                break;
            case ButtonType.Continue:
                    // This resumes the current level without a story. Level_initial is updated
                    // only when resuming at level 1.
                    if (GameControl.Level == 1)
                    {StartLevel(GameControl.Level, true, true);}
                    else
                    {StartLevel(GameControl.Level, true, false);}
                break;
            case ButtonType.Return:
                // This closes the pause panel, two levels up the hierarchy, and restores normal
                // time and the game cursor.
                Mouse._MouseType =MouseType.Game;
                Time.timeScale = 1;
                transform.parent.parent.gameObject.SetActive(false);
                break;
            case ButtonType.Option:
                break;
            case ButtonType.ExitToMenu:
                // Time.timeScale is global and survives scene loads, so it is reset before leaving
                // a paused game.
                Time.timeScale = 1;
                SceneManager.LoadScene("MainScene");
                break;
            case ButtonType.Exit:
                Application.Quit();
                break;
            case ButtonType.OptionApply:
                // This commits the pending settings, saves them under "GameSetting" and applies
                // the language. CorrelationObject must be set for this type.
                GameSetting.Info = GameSetting.InfoChange;
                SaveGameFree.Saver.Save(GameSetting.Info, "GameSetting");
                FontControl._LanguageType = GameSetting.Info._LanguageType;
                // The third argument is fullscreen, the inverse of IsWindow. ResolutionIndex must
                // be inside ResolutionList, which ResolutionText enforces.
                Screen.SetResolution(GameSetting.ResolutionList[GameSetting.Info.ResolutionIndex].width, GameSetting.ResolutionList[GameSetting.Info.ResolutionIndex].height,!GameSetting.Info.IsWindow);
                CorrelationObject.gameObject.SetActive(false);
                break;
            case ButtonType.GameEnd:
                // This clears both save slots before returning to the menu, so the next Continue
                // finds no progress.
                SaveGameFree.Saver.Save(null, "GameControl");
                SaveGameFree.Saver.Save(null, "SurvivorGroup");
                SceneManager.LoadScene("MainScene");
                break;
        }
    }
}
/// <summary>
/// This shows the game-over UI once: it plays the UICamera animation and then shows ui one second
/// later.
/// </summary>
public class GameOverUI : MonoBehaviour
{
    public Transform ui;
    bool isShow;
    void Update()
    {
        // isShow latches, so the trigger fires once per component lifetime even though IsGameOver
        // stays true.
        if (GameControl.IsGameOver && !isShow) {
            isShow = true;
            GameObject.Find("UICamera").GetComponent<Animator>().SetTrigger("Play");
            Invoke("ShowOver", 1f);
        }
    }
    void ShowOver()
    {
        ui.gameObject.SetActive(true);
    }
}
/// <summary>
/// This shows the child whose name equals the parent survivor's level and hides the rest.
/// </summary>
public class SurvivorLevelUI : MonoBehaviour
{
    SurvivorAttributes survivorAttributes;
    int level;
    void Start()
    {
        survivorAttributes = transform.parent.parent.GetComponent<SurvivorAttributes>();
    }
    void Update()
    {
        // The cached level starts at 0, so nothing is redrawn until the survivor's Level differs
        // from 0.
        if (level != survivorAttributes.Level) {
            level = survivorAttributes.Level;
            for (int i = 0; i < transform.childCount; i++) {
                // Every child name must parse as an integer, or Convert.ToInt32 throws. For
                // example, at level 2 only child "2" stays active.
                if (Convert.ToInt32(transform.GetChild(i).gameObject.name) == level)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }
}
/// <summary>
/// This makes the book and Menu exclusive: Menu is hidden while the book is enabled and shown when
/// it is clicked or disabled.
/// </summary>
public class UI_Book : MonoBehaviour
{
    public Transform Menu;

    void OnMouseDown()
    {
        Menu.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        Menu.gameObject.SetActive(false);
    }
    void OnDisable()
    {
        Menu.gameObject.SetActive(true);
    }
}
public class LanguageBtn : MonoBehaviour
{
    SpriteRenderer sr;
    AudioSource _audio;
    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
        _audio = gameObject.GetComponent<AudioSource>();
    }
    void OnMouseDown()
    {
        // Only the pending setting changes, and it takes effect on OptionApply. Any value other
        // than EN, including Null, becomes EN.
        if (GameSetting.InfoChange._LanguageType == LanguageType.EN)
        {
            GameSetting.InfoChange._LanguageType = LanguageType.CN;
        }
        else
        {
            GameSetting.InfoChange._LanguageType = LanguageType.EN;
        }
    }
    void OnMouseEnter()
    {
        sr.color = new Color(0.93f, 0.43f, 0.1f, 1f);
        _audio.Play();
    }
    void OnMouseExit()
    {
        sr.color = new Color(1f, 1f, 1f, 1f);
    }
}
public class LanguageText : MonoBehaviour
{
    TextMesh text;
    LanguageType type;
    void Start()
    {
        text = gameObject.GetComponent<TextMesh>();
    }
    /// <summary>
    /// The cache starts at LanguageType.Null, so the first EN or CN value writes the label, while
    /// Null leaves it as authored.
    /// </summary>
    void Update()
    {
        if (type != GameSetting.InfoChange._LanguageType)
        {
            type = GameSetting.InfoChange._LanguageType;
            switch (type) {
                case LanguageType.EN:
                    text.text = "English";
                    break;
                case LanguageType.CN:
                    text.text = "简体中文";
                    break;
            }
        }
    }
}
/// <summary>
/// A horizontal volume slider whose knob moves between -topPostion and +topPostion in local x and
/// maps linearly to a Value between 0 and 1.
/// </summary>
public class PPSlider : MonoBehaviour
{
    private bool isMove;
    float topPostion;
    Camera _camera;
    SpriteRenderer sr;
    AudioSource _audio;
    float mouseX;
    float sliderX;
    public float Value;
    void Start()
    {
        // The knob's authored x is taken as the right end of the track, so it must be positive.
        topPostion = transform.localPosition.x;
        _camera = GameObject.Find("UICamera").GetComponent<Camera>();
        sr = gameObject.GetComponent<SpriteRenderer>();
        _audio = gameObject.GetComponent<AudioSource>();
        // x = top*(2v - 1). For example, top = 2 and a saved volume of 0.25 give x = -1, and the
        // next line gives back Value = (-1 + 2)/4 = 0.25.
        transform.localPosition = new Vector3(topPostion * 2 * GameSetting.Info.Volume - topPostion,0);
        Value = (transform.localPosition.x + topPostion) / (topPostion * 2);
    }
    private void Update()
    {        
        if (isMove) {
            // This moves by the mouse's offset from the grab point rather than to the cursor, so
            // the knob does not jump when grabbed. y and z are forced to 0.
            transform.localPosition = new Vector3(_camera.ScreenToWorldPoint(Input.mousePosition).x- mouseX + sliderX,0);
            if (transform.localPosition.x >= topPostion)
            {
                transform.localPosition = new Vector3(topPostion, 0);
            }else if(transform.localPosition.x <= -topPostion)
            {
                transform.localPosition = new Vector3(-topPostion, 0);
            }
            // The value is written to the pending settings only, and saved on OptionApply.
            Value = (transform.localPosition.x + topPostion) / (topPostion*2);
            GameSetting.InfoChange.Volume = Value;
        }
    }
    void OnMouseDown()
    {
        isMove = true;
        mouseX = _camera.ScreenToWorldPoint(Input.mousePosition).x;
        sliderX = transform.localPosition.x;
    }
    void OnMouseUp()
    {
        isMove = false;
        sr.color = new Color(1f, 1f, 1f, 1f);
    }
    void OnMouseEnter()
    {
        sr.color = new Color(0.93f, 0.43f, 0.1f, 1f);
        _audio.Play();
    }
}
public class ResolutionBtn : MonoBehaviour
{
    public PPEnum_Direction Direction;
    SpriteRenderer sr;
    AudioSource _audio;
    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
        _audio = gameObject.GetComponent<AudioSource>();
    }
    /// <summary>
    /// Left and Right step the pending index, and Up and Down do nothing. The index is not bounded
    /// here; ResolutionText clamps it.
    /// </summary>
    void OnMouseDown()
    {
        switch (Direction) {
            case PPEnum_Direction.Left:
                GameSetting.InfoChange.ResolutionIndex--;
                break;
            case PPEnum_Direction.Right:
                GameSetting.InfoChange.ResolutionIndex++;
                break;
        }
    }
    void OnMouseEnter()
    {
        sr.color = new Color(0.93f, 0.43f, 0.1f, 1f);
        _audio.Play();
    }
    void OnMouseExit()
    {
        sr.color = new Color(1f, 1f, 1f, 1f);
    }
}

public enum PPEnum_Direction
{
    Up,
    Down,
    Left,
    Right
}
public class ResolutionText : MonoBehaviour
{
    TextMesh text;
    int index;
    void Start()
    {
        text = gameObject.GetComponent<TextMesh>();
        text.text = string.Format("{0}*{1}",Screen.currentResolution.width, Screen.currentResolution.height);
        // When several entries match, the last one wins. With no match, the index keeps its
        // previous value.
        for (int i = 0; i < GameSetting.ResolutionList.Count ; i++) {
            if (Screen.currentResolution.Equals(GameSetting.ResolutionList[i])) {
                GameSetting.InfoChange.ResolutionIndex = i;
            }
        }
    }
    void Update()
    {
        // This clamps the index that ResolutionBtn steps freely, so ResolutionList lookups stay in
        // range while this component is active.
        if (GameSetting.InfoChange.ResolutionIndex < 0)
        {
            GameSetting.InfoChange.ResolutionIndex = 0;
        }
        else if (GameSetting.InfoChange.ResolutionIndex > (GameSetting.ResolutionList.Count - 1))
        {
            GameSetting.InfoChange.ResolutionIndex = GameSetting.ResolutionList.Count - 1;
        }
        // The cache starts at 0, so with a selected index of 0 the label keeps the
        // current-resolution text from Start.
        if (index != GameSetting.InfoChange.ResolutionIndex) {
            index = GameSetting.InfoChange.ResolutionIndex;
            text.text = string.Format("{0}*{1}", GameSetting.ResolutionList[GameSetting.InfoChange.ResolutionIndex].width, GameSetting.ResolutionList[GameSetting.InfoChange.ResolutionIndex].height);
        }
    }
}
public class WindowBtn : MonoBehaviour
{
    SpriteRenderer sr;
    AudioSource _audio;
    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
        // The checkmark's visibility mirrors the pending windowed flag, and a click flips both
        // together.
        sr.enabled = GameSetting.InfoChange.IsWindow;
        _audio = transform.parent.GetComponent<AudioSource>();
    }
    void OnMouseDown()
    {
        if (sr.enabled)
        {
            sr.enabled = false;
            GameSetting.InfoChange.IsWindow = false;
            _audio.Play();
        }
        else
        {
            sr.enabled = true;
            GameSetting.InfoChange.IsWindow = true;
            _audio.Play();
        }
    }
}
/// <summary>
/// This shows a "-N" label and fades its alpha out.
/// </summary>
public class FoodReduce : MonoBehaviour
{
    public float TransparentSpeed;
    bool IsShow;
    TextMesh text;
    float alpha;
    void Start()
    {
        text = gameObject.GetComponent<TextMesh>();
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
    }
    void Update()
    {
        if (IsShow) {
            // TransparentSpeed is subtracted once per frame, so the fade rate depends on frame
            // rate. At 0 or below, alpha is clamped and fading stops.
            alpha = text.color.a - TransparentSpeed;
            if (alpha <= 0) {
                alpha = 0;
                IsShow = false;
            }
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }
    }
    public void Show(int Count)
    {
        // For example, Show(3) displays "-3".
        text.text = string.Format("-{0}",Count);
        text.color = new Color(text.color.r, text.color.g, text.color.b, 255);
        IsShow = true;
    }
}
public class UI_Population : MonoBehaviour
{
    SpriteRenderer sr_w;
    SpriteRenderer sr_r;
    void Awake()
    {
        sr_w = transform.Find("Population_M").GetComponent<SpriteRenderer>();
        sr_r = transform.Find("Population_R").GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// The IsRemote flag picks the Population_R sprite; otherwise Population_M shows. The enabled
    /// checks mean the renderers are written only on a change.
    /// </summary>
    void Update()
    {
        if (SurvivorGroup.IsRemote && sr_r.enabled == false)
        {
            sr_r.enabled = true;
            sr_w.enabled = false;
        }
        else if (SurvivorGroup.IsRemote == false && sr_w.enabled == false)
        {
            sr_r.enabled = false;
            sr_w.enabled = true;
        }
    }
}
/// <summary>
/// This shows a profession card and grants achievements when other code sets the static
/// _Profession.
/// </summary>
public class UI_GetRole : MonoBehaviour
{
    /// <summary>
    /// Other scripts set this field; Update grants the matching achievement and resets it to
    /// Normal.
    /// </summary>
    public static Profession _Profession;
    public Transform RoleImg;
    public List<Sprite> ProfessionImg;
    int imgIndex;
    Animator anim;
    void Start()
    {
        imgIndex = -1;
        anim = gameObject.GetComponent<Animator>();
    }
    void Update()
    {
        // CKS, Knight, HammerMan and MachineGunner map to ProfessionImg indices 0 to 3 and play
        // the card animation. The other professions only grant an achievement.
        if (_Profession != Profession.Normal) {
            switch (_Profession) {
                case Profession.CKS:
                    imgIndex = 0;
                    Steamworks_PP.GetAchievement(Achievements.MissMiao);
                    break;
                case Profession.Knight:
                    imgIndex = 1;
                    Steamworks_PP.GetAchievement(Achievements.IronCans);
                    break;
                case Profession.HammerMan:
                    imgIndex = 2;
                    Steamworks_PP.GetAchievement(Achievements.DemolitionCaptain);
                    break;
                case Profession.MachineGunner:
                    imgIndex = 3;
                    Steamworks_PP.GetAchievement(Achievements.BlueFireGatling);
                    break;
                case Profession.Cook:
                    Steamworks_PP.GetAchievement(Achievements.Cook);
                    break;
                case Profession.Doctor:
                    Steamworks_PP.GetAchievement(Achievements.Doctor);
                    break;
                case Profession.Nurse:
                    Steamworks_PP.GetAchievement(Achievements.Nurse);
                    break;
                case Profession.Police:
                    Steamworks_PP.GetAchievement(Achievements.Police);
                    break;
                case Profession.Soldier:
                    Steamworks_PP.GetAchievement(Achievements.YesSir);
                    break;
                case Profession.Express:
                    Steamworks_PP.GetAchievement(Achievements.Courier);
                    break;
                case Profession.Homeboy:
                    Steamworks_PP.GetAchievement(Achievements.HomeBoy);
                    break;
                case Profession.OldHunter:
                    Steamworks_PP.GetAchievement(Achievements.OldHunter);
                    break;
                case Profession.Strong:
                    Steamworks_PP.GetAchievement(Achievements.Billy);
                    break;
                case Profession.StrongBlack:
                    Steamworks_PP.GetAchievement(Achievements.Pontiff);
                    break;
                case Profession.Dog:
                    Steamworks_PP.GetAchievement(Achievements.RuffRuff);
                    break;
                default:
                    return;
            }
            // imgIndex returns to -1 so that a later profession without an image does not reuse
            // this card.
            if (imgIndex != -1) {
                RoleImg.GetComponent<SpriteRenderer>().sprite = ProfessionImg[imgIndex];
                anim.SetTrigger("Play");
                imgIndex = -1;
            }
            _Profession = Profession.Normal;
        }
    }
}
public class GetProps : MonoBehaviour
{
    public Sprite _Sprite;
    void Start()
    {
        // The prefab must contain an Information/Props child with a SpriteRenderer, or Find
        // returns null and this throws.
        transform.Find("Information").Find("Props").GetComponent<SpriteRenderer>().sprite = _Sprite;
    }
}

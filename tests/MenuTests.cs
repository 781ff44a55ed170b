/*
 * Covers the menu, pause, options, story and statistics screens. Buttons are Button components
 * tagged with a ButtonType and clicked by sending OnMouseDown directly. Those clicks load scenes,
 * delete or rewrite save files, pause time and toggle panels. Progress is checked both through
 * GameControl statics and through save files in Application.persistentDataPath. In the options
 * test, edits go to GameSetting.InfoChange while GameSetting.Info keeps the applied values until
 * Apply.
 */
using System.IO;
using SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Every button gets a TextMesh and an AudioSource because the tests read its text colour and
    /// count its sound plays.
    /// </summary>
    static Button MakeButton(ButtonType type, GameObject parent = null)
    {
        GameObject go = Game.Make(type.ToString(), parent);
        go.AddComponent<TextMesh>();
        go.AddComponent<AudioSource>();
        Button button = go.AddComponent<Button>();
        button._btnType = type;
        return button;
    }

    /// <summary>
    /// Calls the mouse-down handler by message, without simulating pointer input.
    /// </summary>
    static void Click(Component c) { c.SendMessage("OnMouseDown"); }

    /// <summary>
    /// Checks for a file named exactly as the save key in the persistent data folder.
    /// </summary>
    static bool Saved(string name) { return File.Exists(Path.Combine(Application.persistentDataPath, name)); }

    [Fact]
    public void NewGameFadesTheMusicClearsTheSavesAndOpensTheStoryASecondLater()
    {
        Game.Reset();
        Saver.Save(new Save_GameControl { Level = 3 }, "GameControl");
        Saver.Save(new Save_SurvivorGroupInfo(), "SurvivorGroup");
        GameControl.IsPeaceful = true;
        DateFromGame.Day = 9;
        DateFromGame.IsNight = true;
        GameObject bgm = Game.Make("BGM");
        Animator music = bgm.AddComponent<Animator>();
        AudioSource source = bgm.AddComponent<AudioSource>();
        bgm.AddComponent<AudioControl>();
        Button start = MakeButton(ButtonType.Start);
        Game.Frames(1);

        Click(start);
        Game.Frames(5);
        Assert.True(music.GetBool("Play"));
        Assert.Equal(0.5f, source.volume, 3);
        Assert.True(Saved("GameControl"));

        Host.Run(1f);
        Assert.False(Saved("GameControl"));
        Assert.False(Saved("SurvivorGroup"));
        Assert.Equal((0, 0, 1, false, false), (GameControl.Level, GameControl.Level_initial, DateFromGame.Day, DateFromGame.IsNight, GameControl.IsPeaceful));
        Assert.Equal(MouseType.Game, Mouse._MouseType);
        Assert.Equal("Story", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ContinueIsLockedWithoutProgressAndOpensTheSavedLevelWithIt()
    {
        // Without a save, Continue is drawn grey (0.5, 0.5, 0.5). Hovering plays no sound, and
        // clicking loads nothing, so the scene name stays "".
        Game.Reset();
        Game.Make("GameControl").AddComponent<GameControl>();
        Button locked = MakeButton(ButtonType.Continue);
        Game.Frames(1);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), locked.GetComponent<TextMesh>().color);
        locked.SendMessage("OnMouseEnter");
        Click(locked);
        Game.Frames(1);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Host.Plays(locked.GetComponent<AudioSource>()));

        // ContinueToStart with no progress opens Level_0.
        Button toStart = MakeButton(ButtonType.ContinueToStart);
        Game.Frames(1);
        Click(toStart);
        Game.Frames(1);
        Assert.Equal("Level_0", SceneManager.GetActiveScene().name);

        Game.Reset();
        // With a saved Level 3, a new GameControl reads it as soon as it is added, with no frame
        // needed, and Continue opens Level_3.
        Saver.Save(new Save_GameControl { Level = 3 }, "GameControl");
        Game.Make("GameControl").AddComponent<GameControl>();
        Assert.Equal(3, GameControl.Level);
        Button cont = MakeButton(ButtonType.Continue);
        Game.Frames(1);
        Click(cont);
        Game.Frames(1);
        Assert.Equal("Level_3", SceneManager.GetActiveScene().name);

        // ContinueToStart with progress restarts at level 1: the save, Level and Level_initial all
        // become 1, and Level_1 opens.
        Game.Make("GameControl").AddComponent<GameControl>();
        toStart = MakeButton(ButtonType.ContinueToStart);
        Game.Frames(1);
        Click(toStart);
        Game.Frames(1);
        Assert.Equal(1, Saver.Load<Save_GameControl>("GameControl").Level);
        Assert.Equal((1, 1), (GameControl.Level, GameControl.Level_initial));
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);

        // GameEnd wipes progress, so the next GameControl starts at level 0 and Continue is grey
        // again.
        Click(MakeButton(ButtonType.GameEnd));
        Game.Frames(1);
        Game.Make("GameControl").AddComponent<GameControl>();
        cont = MakeButton(ButtonType.Continue);
        Game.Frames(1);
        Assert.Equal((0, new Color(0.5f, 0.5f, 0.5f, 1f)), (GameControl.Level, cont.GetComponent<TextMesh>().color));
    }

    [Fact]
    public void PauseMenuStopsTimeAndItsButtonsResumeLeaveQuitOrEnd()
    {
        Game.Reset();
        GameObject menu = null;
        Button back = null, toMenu = null, quit = null;
        Host.Load(() =>
        {
            menu = Game.Make("PauseMenu");
            GameObject panel = Game.Make("Panel", menu);
            back = MakeButton(ButtonType.Return, panel);
            toMenu = MakeButton(ButtonType.ExitToMenu, panel);
            quit = MakeButton(ButtonType.Exit, panel);
            menu.SetActive(false);
            Game.Make("GameControl").AddComponent<GameControl>().PauseMenu = menu;
        });
        Game.Frames(2);
        // The pause menu is created inactive, and the game is not paused until Escape is pressed.
        Assert.False(GameControl.IsPause);

        // Escape activates the menu, sets timeScale to 0, sets IsPause and switches to the
        // function cursor. Time.time then stays frozen across three frames.
        Host.Press(KeyCode.Escape);
        Game.Frames(2);
        Assert.True(menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameControl.IsPause);
        Assert.Equal(MouseType.Function, Mouse._MouseType);
        float frozen = Time.time;
        Game.Frames(3);
        Assert.Equal(frozen, Time.time);

        // Return resumes at timeScale 1 with the game cursor and hides the menu.
        Click(back);
        Game.Frames(1);
        Assert.Equal((1f, MouseType.Game, false, false), (Time.timeScale, Mouse._MouseType, menu.activeSelf, GameControl.IsPause));

        // A second Escape while paused closes the menu again.
        Host.Press(KeyCode.Escape);
        Game.Frames(1);
        Host.Press(KeyCode.Escape);
        Game.Frames(1);
        Assert.Equal((1f, false), (Time.timeScale, menu.activeSelf));

        Host.Press(KeyCode.Escape);
        Game.Frames(1);
        // Exit only sets QuitRequested. ExitToMenu puts timeScale back to 1 before loading
        // MainScene.
        Click(quit);
        Assert.True(Host.QuitRequested);
        Click(toMenu);
        Game.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

        // GameEnd deletes both saves and also lands on MainScene.
        Saver.Save(new Save_GameControl { Level = 2 }, "GameControl");
        Saver.Save(new Save_SurvivorGroupInfo(), "SurvivorGroup");
        Button end = MakeButton(ButtonType.GameEnd);
        Game.Frames(1);
        Click(end);
        Game.Frames(1);
        Assert.False(Saved("GameControl") || Saved("SurvivorGroup"));
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ButtonsOpenPanelsLightUpOnHoverAndCloseTheirPanelWhenHidden()
    {
        Game.Reset();
        GameObject menu = null, panel = null, helpPanel = null, book = null;
        Button option = null, locked = null;
        Host.Load(() =>
        {
            menu = Game.Make("Menu");
            panel = Game.Make("OptionPanel");
            helpPanel = Game.Make("HelpPanel");
            panel.SetActive(false);
            option = MakeButton(ButtonType.Option, menu);
            option.CorrelationObject = panel.transform;
            MakeButton(ButtonType.Help, menu).CorrelationObject = helpPanel.transform;
            locked = MakeButton(ButtonType.Continue, menu);
            menu.SetActive(false);
            book = Game.Make("Book");
            book.AddComponent<UI_Book>().Menu = menu.transform;
        });
        Game.Frames(1);
        Assert.False(menu.activeSelf);

        // Clicking the book shows the menu and hides the book itself.
        Click(book.GetComponent<UI_Book>());
        Game.Frames(1);
        Assert.True(menu.activeSelf);
        Assert.False(book.activeSelf);

        // Option toggles its CorrelationObject panel on each click.
        Click(option);
        Assert.True(panel.activeSelf);
        // Hovering turns the text orange (0.93, 0.43, 0.1) and plays the sound once, and leaving
        // turns it white again.
        option.SendMessage("OnMouseEnter");
        Assert.Equal(new Color(0.93f, 0.43f, 0.1f, 1f), option.GetComponent<TextMesh>().color);
        Assert.Equal(1, Host.Plays(option.GetComponent<AudioSource>()));
        option.SendMessage("OnMouseExit");
        Assert.Equal(Color.white, option.GetComponent<TextMesh>().color);
        Click(option);
        Assert.False(panel.activeSelf);

        // With the option panel open and hovered, showing the book again hides the menu, closes
        // that panel and resets the hover colour. The help panel, which was created active and
        // never hidden, is expected to stay active, and the locked Continue stays grey.
        Click(option);
        option.SendMessage("OnMouseEnter");
        book.SetActive(true);
        Assert.False(menu.activeSelf);
        Assert.False(panel.activeSelf);
        Assert.True(helpPanel.activeSelf);
        Assert.Equal(Color.white, option.GetComponent<TextMesh>().color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), locked.GetComponent<TextMesh>().color);
    }

    [Fact]
    public void OptionsEditPendingSettingsAndApplySavesAndUsesThem()
    {
        Game.Reset();
        GameObject uiCamera = Game.Make("UICamera");
        uiCamera.AddComponent<Camera>();
        GameObject panel = Game.Make("OptionPanel");
        GameObject settings = Game.Make("GameSetting", panel);
        settings.AddComponent<GameSetting>();
        GameObject language = Game.Make("Language", panel);
        language.AddComponent<SpriteRenderer>();
        language.AddComponent<AudioSource>();
        language.AddComponent<LanguageBtn>();
        TextMesh languageText = Game.Make("LanguageText", panel).AddComponent<TextMesh>();
        languageText.gameObject.AddComponent<LanguageText>();
        ResolutionBtn[] arrows = new ResolutionBtn[2];
        foreach (PPEnum_Direction d in new[] { PPEnum_Direction.Left, PPEnum_Direction.Right })
        {
            GameObject arrow = Game.Make(d.ToString(), panel);
            arrow.AddComponent<SpriteRenderer>();
            arrow.AddComponent<AudioSource>();
            arrows[d == PPEnum_Direction.Left ? 0 : 1] = arrow.AddComponent<ResolutionBtn>();
            arrows[d == PPEnum_Direction.Left ? 0 : 1].Direction = d;
        }
        TextMesh resolutionText = Game.Make("ResolutionText", panel).AddComponent<TextMesh>();
        resolutionText.gameObject.AddComponent<ResolutionText>();
        GameObject windowBox = Game.Make("Window", panel);
        windowBox.AddComponent<AudioSource>();
        GameObject tick = Game.Make("Tick", windowBox);
        tick.AddComponent<SpriteRenderer>();
        tick.AddComponent<WindowBtn>();
        GameObject slider = Game.Make("Slider", panel);
        slider.transform.localPosition = new Vector3(2, 0, 0);
        slider.AddComponent<SpriteRenderer>();
        slider.AddComponent<AudioSource>();
        PPSlider volume = slider.AddComponent<PPSlider>();
        Button apply = MakeButton(ButtonType.OptionApply, panel);
        apply.CorrelationObject = panel.transform;
        // Defaults after two frames: English, 1920*1080 and volume 1.
        Game.Frames(2);
        Assert.Equal("English", languageText.text);
        Assert.Equal("1920*1080", resolutionText.text);
        Assert.Equal(1f, volume.Value);

        Click(language.GetComponent<LanguageBtn>());
        Game.Frames(1);
        Assert.Equal("简体中文", languageText.text);
        // 1920*1080 is the top of the list, so Right does nothing. Five Lefts stop at index 0
        // (1280*720), and one Right then reaches index 1 (1366*768).
        Click(arrows[1]);
        Game.Frames(1);
        Assert.Equal("1920*1080", resolutionText.text);
        for (int i = 0; i < 5; i++) Click(arrows[0]);
        Game.Frames(1);
        Assert.Equal("1280*720", resolutionText.text);
        Assert.Equal(0, GameSetting.InfoChange.ResolutionIndex);
        Click(arrows[1]);
        Game.Frames(1);
        Assert.Equal("1366*768", resolutionText.text);
        // The window tick sets IsWindow on the pending settings and shows its sprite.
        Click(tick.GetComponent<WindowBtn>());
        Assert.True(GameSetting.InfoChange.IsWindow);
        Assert.True(tick.GetComponent<SpriteRenderer>().enabled);

        // Dragging from the screen centre (960, 540) by 108 px to the left lowers pending volume
        // by 0.25, to 0.75. Dragging to x = 0 clamps it at 0. After OnMouseUp, moving the mouse no
        // longer changes it, and the applied Info.Volume stays 1.
        Host.SetMousePosition(new Vector3(960, 540));
        Click(volume);
        Host.SetMousePosition(new Vector3(960 - 108, 540));
        Game.Frames(1);
        Assert.Equal(0.75f, GameSetting.InfoChange.Volume, 3);
        Host.SetMousePosition(new Vector3(0, 540));
        Game.Frames(1);
        Assert.Equal(0f, GameSetting.InfoChange.Volume);
        volume.SendMessage("OnMouseUp");
        Host.SetMousePosition(new Vector3(960 - 108 * 3, 540));
        Game.Frames(1);
        Assert.Equal(0f, GameSetting.InfoChange.Volume);
        Assert.Equal(1f, GameSetting.Info.Volume);

        // Apply hides the panel and applies CN, 1366x768 and windowed mode (fullScreen false).
        Click(apply);
        Assert.False(panel.activeSelf);
        Assert.Equal(LanguageType.CN, FontControl._LanguageType);
        Assert.Equal((1366, 768, false), (Screen.width, Screen.height, Screen.fullScreen));

        // After the statics are cleared, a new GameSetting reloads the applied values from the
        // save. It keeps Info and InfoChange as separate objects and restores FontControl's
        // language.
        GameSetting.Info = new Save_GameSetting();
        GameSetting.InfoChange = new Save_GameSetting();
        FontControl._LanguageType = LanguageType.Null;
        Game.Make("GameSetting").AddComponent<GameSetting>();
        Assert.Equal((LanguageType.CN, 1, true, 0f), (GameSetting.Info._LanguageType, GameSetting.Info.ResolutionIndex, GameSetting.Info.IsWindow, GameSetting.Info.Volume));
        Assert.NotSame(GameSetting.Info, GameSetting.InfoChange);
        Assert.Equal(1, GameSetting.InfoChange.ResolutionIndex);
        Assert.Equal(LanguageType.CN, FontControl._LanguageType);
    }

    [Fact]
    public void StoryKeepsTheCurrentLevelsStoryAndEscapeOpensTheNextScene()
    {
        // For each level, only the matching Story object is active (Begin at 0, Interlude at 2,
        // End at 5). Escape then opens Level_0, nothing (the scene name stays ""), or Statistics.
        foreach ((int level, string next) in new[] { (0, "Level_0"), (2, null), (5, "Statistics") })
        {
            Game.Reset();
            GameControl.Level = level;
            GameObject begin = null, interlude = null, end = null;
            Host.Load(() =>
            {
                begin = Game.Make("Begin");
                begin.AddComponent<Story>().Type = StoryType.Begin;
                interlude = Game.Make("Interlude");
                interlude.AddComponent<Story>().Type = StoryType.Interlude;
                end = Game.Make("End");
                end.AddComponent<Story>().Type = StoryType.End;
            });
            Assert.Equal((level == 0, level == 2, level == 5), (begin.activeSelf, interlude.activeSelf, end.activeSelf));
            Game.Frames(1);
            Host.Press(KeyCode.Escape);
            Game.Frames(1);
            Assert.Equal(next ?? "", SceneManager.GetActiveScene().name);
        }

        Game.Reset();
        // At level 2, LevelChangeImg shows the second of its two sprites.
        GameControl.Level = 2;
        Sprite[] images = { Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero), Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero) };
        GameObject picture = Game.Make("LevelImg");
        picture.AddComponent<SpriteRenderer>();
        picture.AddComponent<LevelChangeImg>().ImgList = new System.Collections.Generic.List<Sprite>(images);
        Game.Frames(1);
        Assert.Same(images[1], picture.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void StatisticsShowsTheCountersWithTheFunctionCursor()
    {
        Game.Reset();
        DateFromGame.Day = 12;
        SurvivorGroup.SurvivorCount = 4;
        SurvivorGroup.DeathCount = 3;
        SurvivorGroup.KillZombieCount = 150;
        SurvivorGroup.KillBossCount = 2;
        // Each counter is written as plain text into the TextMesh on its assigned transform during
        // the first frame, and the cursor switches to Function.
        Statistics statistics = Game.Make("Statistics").AddComponent<Statistics>();
        TextMesh[] texts = new TextMesh[5];
        for (int i = 0; i < 5; i++) texts[i] = Game.Make("Text" + i).AddComponent<TextMesh>();
        statistics.DaysCount = texts[0].transform;
        statistics.SurvivorCount = texts[1].transform;
        statistics.DeathCount = texts[2].transform;
        statistics.KillZombieCount = texts[3].transform;
        statistics.KillBossCount = texts[4].transform;
        Game.Frames(1);
        Assert.Equal(new[] { "12", "4", "3", "150", "2" }, System.Array.ConvertAll(texts, t => t.text));
        Assert.Equal(MouseType.Function, Mouse._MouseType);
    }
}

/*
 * Builds the menu scene's objects by hand and checks, by stepping time and calling button
 * handlers, how the splash, main menu, level select, settings, rate-us prompt and exit panel
 * behave. Small builders create the hierarchy each test needs. Tests that reload a scene register
 * those builders with Engine.SetSceneBuilder, so the same objects are built again on every load of
 * that scene. State passes between steps through PlayerPrefs, Time.timeScale and static fields
 * such as MainMenuController.isSecondLoad, DirectLS and SC_Manager.SC_Instance, so each assertion
 * depends on values set earlier in the same test.
 */
using System;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The menu scene (scene 0) as the start builds it: splash, main menu, rate-us manager, exit panel.
public class MenuTests : GameTest
{
    /// <summary>
    /// Creates a named object through Make and sets its active flag; passing false leaves it hidden
    /// until the code under test shows it.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = Make(name, parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A panel here is an inactive object with an EasyTween, the shape the menu, rate-us and exit
    /// code animate in and out.
    /// </summary>
    static GameObject Panel(string name, Transform parent)
    {
        var go = Obj(name, parent, false);
        go.AddComponent<EasyTween>();
        return go;
    }

    // shown: the menu object and its panel on, as the splash leaves them
    static MainMenuController Menu(bool shown = false)
    {
        // The canvas root holds the fade panel, the menu and the loading screen, so Splash can
        // hang its own objects under menu.transform.parent as siblings of the menu.
        var canvas = Obj("Canvas").transform;
        var fade = Panel("FadePanel", canvas);
        fade.AddComponent<PlayUIAnim>();
        var mm = Obj("MainMenu", canvas, shown);
        mm.AddComponent<AudioSource>();
        var mmPanel = Obj("MMPanel", mm.transform, shown);
        // Two menu items with delays 0 and 0.5; J1 relies on the second one still being inactive
        // when the panel opens and active 0.6 seconds later.
        var items = new[] { 0f, 0.5f }.Select(d => Setup<PlayUIAnim>(Panel("Item", mmPanel.transform), p => p.delay = d).gameObject).ToArray();
        var ls = Obj("LSPanel", mm.transform, false);
        var settings = Panel("SettingsPanel", mm.transform);
        return Setup<MainMenuController>(mm, m =>
        {
            m.MMItems = items; m.MMPanel = mmPanel; m.LSPanel = ls; m.FadePanel = fade; m.SettingsPanel = settings;
            // All ten level buttons start non-interactable, so counting the interactable ones
            // reads how many levels the menu unlocked: 1 with no saved progress, 3 when
            // LevelsUnlocked is 3.
            m.allLevels = Enumerable.Range(1, 10).Select(i => { var b = Obj("Level" + i, ls.transform); b.AddComponent<Button>().interactable = false; return b; }).ToArray();
            m.loading = Obj("Loading", canvas, false);
            m.lowQ = Obj("LowQ", settings.transform).AddComponent<Button>();
            m.highQ = Obj("HighQ", settings.transform).AddComponent<Button>();
            // The clip is named so J2 can tell which one-shot the button handler played.
            m.Button_Sound = new AudioClip { name = "click" };
        });
    }

    static loading Splash(MainMenuController menu)
    {
        // The disclaimer has a Text child so the second-load test can check that the child is
        // hidden while the disclaimer itself stays on.
        var disclaimer = Obj("Disclaimer", menu.transform.parent);
        Obj("Text", disclaimer.transform);
        var splash = Obj("Splash", menu.transform.parent);
        splash.AddComponent<Image>();
        return Setup<loading>(splash, l => { l.Mainmenu = menu.gameObject; l.fadePanel = menu.FadePanel; l.disclaimer = disclaimer; });
    }

    static SC_Manager RateUs()
    {
        var go = Obj("SC_Manager");
        // The root starts inactive; tests read RPU_Root.activeSelf to tell whether the prompt is
        // showing.
        var root = Obj("RateUsRoot", go.transform, false);
        return Setup<SC_Manager>(go, s =>
        {
            s.RPU_Root = root; s.RPU_Panel = Panel("RateUsPanel", root.transform);
            s.RPU_RateButton = Obj("Rate", root.transform); s.RPU_RateButton.AddComponent<Button>();
            s.RPU_NotNowButton = Obj("NotNow", root.transform); s.RPU_NotNowButton.AddComponent<Button>();
        });
    }

    static exit ExitObject()
    {
        var go = Obj("Exit");
        return Setup<exit>(go, e => e.ExitPanel = Panel("ExitPanel", go.transform));
    }

    static vTopDownController Player()
    {
        // Tagged Player; its controller's timeScale is what the exit tests read to see whether the
        // player is paused.
        var p = Obj("Player");
        p.tag = "Player";
        return p.AddComponent<vTopDownController>();
    }

    /// <summary>
    /// Used as a predicate to count unlocked level buttons and to check that the rate-us buttons
    /// are locked while the prompt closes.
    /// </summary>
    static bool Pressable(GameObject go) { return go.GetComponent<Button>().interactable; }

    [Fact]
    public void J1_SplashLeadsToMainMenu()
    {
        MainMenuController menu = null; loading splash = null;
        // The scene-0 builder rebinds menu and splash on each load; this test loads the scene only
        // once.
        Engine.SetSceneBuilder(0, () => { menu = Menu(); splash = Splash(menu); RateUs(); });
        Engine.LoadFirstScene(0);
        // At 4.5 seconds the disclaimer is already off but the menu panel is not yet visible;
        // after one more second it is, so the handover falls between those checks.
        Run(4.5f);
        Assert.False(splash.disclaimer.activeSelf);
        Assert.False(menu.MMPanel.activeInHierarchy);
        Run(1f);
        Assert.True(menu.MMPanel.activeInHierarchy);
        // The splash leaves isSecondLoad set; the next test sets it by hand to take that shorter
        // path.
        Assert.True(MainMenuController.isSecondLoad);
        Assert.False(splash.gameObject.activeSelf);
        Assert.Equal(new[] { true, false }, menu.MMItems.Select(i => i.activeSelf));
        // With no saved progress only the first level button is pressable.
        Assert.Equal(1, menu.allLevels.Count(Pressable));
        Run(0.6f);
        Assert.True(menu.MMItems[1].activeSelf);
    }

    [Fact]
    public void SecondLoad_HidesDisclaimerTextThenShowsMenuAfterOneSecond()
    {
        // Setting the static flag before building the splash makes it skip the long intro: the
        // disclaimer text is hidden within 0.3 seconds and the menu shows about a second later.
        MainMenuController.isSecondLoad = true;
        var menu = Menu();
        var splash = Splash(menu);
        Run(0.3f);
        Assert.False(splash.disclaimer.transform.Find("Text").gameObject.activeSelf);
        Assert.True(splash.disclaimer.activeSelf);
        Run(1f);
        Assert.False(splash.disclaimer.activeSelf);
        Assert.False(splash.GetComponent<Image>().enabled);
        Assert.True(menu.MMPanel.activeInHierarchy);
        Assert.False(splash.gameObject.activeSelf);
    }

    [Fact]
    public void DirectLS_OpensLevelSelectAtOnceAndClears()
    {
        MainMenuController menu = null;
        Engine.SetSceneBuilder(0, () => { menu = Menu(); Splash(menu); RateUs(); });
        Engine.LoadFirstScene(0);
        // The first load is stepped once before DirectLS is set, so the flag only affects the
        // reload, as when the player returns from a finished level.
        Engine.Step(0.1f);
        MainMenuController.DirectLS = true; // as a finished level leaves it
        SceneManager.LoadScene(0);
        Run(0.2f);
        Assert.True(menu.LSPanel.activeInHierarchy);
        Assert.False(menu.MMPanel.activeSelf);
        // The menu clears DirectLS after using it, so a later plain reload would show the main
        // menu again.
        Assert.False(MainMenuController.DirectLS);
        // Opening level select raises PlayedLevelsCount to 1, the same key the rate-us tests count
        // with.
        Assert.Equal(1, PlayerPrefs.GetInt("PlayedLevelsCount"));
    }

    [Fact]
    public void J2_PlayOpensLevelSelectAndBackReturns()
    {
        // A rate-us manager is present, as in the real scene, when the play button opens level
        // select.
        RateUs();
        var menu = Menu(true);
        Engine.Step(0.1f);
        menu.PlayButton();
        Assert.Equal("click", menu.GetComponent<AudioSource>().oneShots.Single().name);
        Assert.True(menu.FadePanel.activeSelf);
        // The fade covers the switch: after 1.2 seconds the main panel is off and level select is
        // on, and BackToMM reverses this in the same time.
        Run(1.2f);
        Assert.False(menu.MMPanel.activeSelf);
        Assert.True(menu.LSPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayedLevelsCount"));
        menu.BackToMM();
        Run(1.2f);
        Assert.False(menu.LSPanel.activeSelf);
        Assert.True(menu.MMPanel.activeSelf);
    }

    [Fact]
    public void StartMainMenu_OpensSavedLevelCountAndUnpauses()
    {
        // LevelsUnlocked 3 must make exactly the first three buttons interactable; timeScale 0
        // checks that Start_MainMenu sets it back to 1.
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        Time.timeScale = 0;
        var menu = Menu(true);
        menu.Start_MainMenu();
        Assert.Equal(3, menu.allLevels.Count(Pressable));
        Assert.True(Pressable(menu.allLevels[2]));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J3_LoadLevelLoadsItsScene()
    {
        MainMenuController menu = null;
        Engine.SetSceneBuilder(0, () => menu = Menu(true));
        // Scene 3 gets its own builder so loading it creates a Level3 object the test can find.
        Engine.SetSceneBuilder(3, () => Obj("Level3"));
        Engine.LoadFirstScene(0);
        // LoadLevel records the level number at once, shows the loading screen after about a
        // second and loads the scene about a second after that.
        menu.LoadLevel(3);
        Assert.Equal(3, MainMenuController.currentLevel);
        Run(1.1f);
        Assert.True(menu.loading.activeSelf);
        Assert.False(menu.MMPanel.activeSelf);
        Run(1.1f);
        Assert.Equal(3, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("Level3"));
        // Unity's bool conversion is false for a destroyed object, so this checks that the menu
        // went away with scene 0.
        Assert.False(menu);
    }

    [Fact]
    public void J4_SettingsToggleAndQualitySaves()
    {
        var menu = Menu(true);
        menu.Settings();
        Assert.True(menu.SettingsPanel.activeSelf);
        menu.LowQ();
        // The default 1 makes this assertion fail if LowQ saved nothing; low stores 0, high stores
        // 1, and the button for the current setting is disabled.
        Assert.Equal(0, PlayerPrefs.GetInt("Graphics", 1));
        Assert.False(menu.lowQ.interactable);
        Assert.True(menu.highQ.interactable);
        menu.HighQ();
        Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
        Assert.True(menu.lowQ.interactable);
        Assert.False(menu.highQ.interactable);
        // A second Settings call closes the panel after its tween, so the handler toggles.
        menu.Settings();
        Run(1.1f);
        Assert.False(menu.SettingsPanel.activeSelf);
    }

    [Fact]
    public void Links_PlayTheSoundAndOpenTheirUrls()
    {
        var menu = Menu(true);
        menu.More();
        // Only parts of the URLs are checked; each of the three links also plays one click, giving
        // three one-shots.
        Assert.Contains("/dev?id=", Application.lastURL);
        menu.Rate();
        Assert.Contains("/details?id=", Application.lastURL);
        menu.PrivacyPolicy();
        Assert.EndsWith("/privacy.html", Application.lastURL);
        Assert.Equal(3, menu.GetComponent<AudioSource>().oneShots.Count);
    }

    [Fact]
    public void J5_RateUsShowsOnFourthCallAndNotNowClosesInRealTime()
    {
        var rate = RateUs();
        Engine.Step(0.1f);
        // The first three calls only count, leaving the prompt hidden and PlayedLevelsCount at 3;
        // the fourth shows it and resets the count to 0.
        for (int i = 0; i < 3; i++) rate.RateUsPanelEvent();
        Assert.False(rate.RPU_Root.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("PlayedLevelsCount"));
        rate.RateUsPanelEvent();
        Assert.True(rate.RPU_Panel.activeInHierarchy);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayedLevelsCount"));
        // With timeScale 0 the prompt still closes within 1.1 seconds, so its close timing runs on
        // real time; both buttons stay locked during the close and are unlocked afterwards.
        Time.timeScale = 0;
        rate.RPU_NotNow();
        Assert.False(Pressable(rate.RPU_NotNowButton) || Pressable(rate.RPU_RateButton));
        Run(1.1f);
        Assert.False(rate.RPU_Root.activeSelf);
        Assert.True(Pressable(rate.RPU_NotNowButton) && Pressable(rate.RPU_RateButton));
    }

    [Fact]
    public void RateUs_TwoLevelsUnlockedShowsWithoutCounting()
    {
        // With exactly two levels unlocked the prompt shows on the first call and the counter
        // stays at 0.
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        var rate = RateUs();
        Engine.Step(0.1f);
        rate.RateUsPanelEvent();
        Assert.True(rate.RPU_Panel.activeInHierarchy);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayedLevelsCount"));
    }

    [Fact]
    public void RateUs_RateSavesNeverAgainAndOpensRating()
    {
        Menu(true);
        var rate = RateUs();
        Engine.Step(0.1f);
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        rate.RateUsPanelEvent();
        rate.RPU_RateUS();
        // Rating stores isShowRateUs as 0 (the default 1 would mean nothing was saved), and the
        // later RateUsPanelEvent then leaves the prompt closed.
        Assert.Equal(0, PlayerPrefs.GetInt("isShowRateUs", 1));
        Run(1.1f);
        Assert.False(rate.RPU_Root.activeSelf);
        Assert.Contains("/details?id=", Application.lastURL);
        rate.RateUsPanelEvent();
        Assert.False(rate.RPU_Root.activeSelf);
    }

    [Fact]
    public void RateUs_OneManagerSurvivesLoads()
    {
        Engine.SetSceneBuilder(0, () => RateUs());
        Engine.LoadFirstScene(0);
        Engine.Step(0.1f);
        var first = SC_Manager.SC_Instance;
        // Reloading scene 0 runs the builder again and creates a second SC_Manager, yet only the
        // first survives and stays the static instance.
        SceneManager.LoadScene(0);
        Run(0.2f);
        Assert.Same(first, Object.FindObjectsOfType<SC_Manager>().Single());
        Assert.Same(first, SC_Manager.SC_Instance);
    }

    [Fact]
    public void J6_EscapeOpensExitPanelAndPausesPlayer()
    {
        var player = Player();
        var ex = ExitObject();
        Engine.Step(0.1f);
        // Escape pauses both Unity time and the player controller's own timeScale; exitclose
        // restores both to 1 at once, while the panel hides only after its tween.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.1f);
        Assert.True(ex.ExitPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, player.timeScale);
        ex.exitclose();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, player.timeScale);
        Run(1.1f);
        Assert.False(ex.ExitPanel.activeSelf);
        // Quit is checked through Application.quitRequested.
        ex.Quit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Exit_OneSurvivesLoadsAndFindsTheLevelPlayer()
    {
        MainMenuController menu = null;
        // Scene 0 builds the menu and exit object and scene 1 builds only a player, so the exit
        // object has to carry over to reach that player.
        Engine.SetSceneBuilder(0, () => { menu = Menu(true); ExitObject(); });
        Engine.SetSceneBuilder(1, () => Player());
        Engine.LoadFirstScene(0);
        Engine.Step(0.1f);
        // The main-menu exit button pauses time through the exit object.
        menu.ExitFromMain();
        Assert.Equal(0f, Time.timeScale);
        var ex = Object.FindObjectOfType<exit>();
        ex.exitclose();
        SceneManager.LoadScene(1);
        Engine.Step(0.1f);
        // In scene 1, Exit pauses the player built there, not one from scene 0.
        ex.Exit();
        Assert.Equal(0f, Object.FindObjectOfType<vTopDownController>().timeScale);
        ex.exitclose();
        SceneManager.LoadScene(0);
        Run(0.2f);
        // Returning to scene 0 builds another exit object, but only the first one is left.
        Assert.Same(ex, Object.FindObjectsOfType<exit>().Single());
    }

    [Fact]
    public void ApplicationManager_QuitAsksToQuit()
    {
        Make("App", null, typeof(ApplicationManager)).GetComponent<ApplicationManager>().Quit();
        Assert.True(Application.quitRequested);
    }
}

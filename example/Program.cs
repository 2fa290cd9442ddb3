/*
 * Drives the game without a player. Main registers the two builders as scenes 0 and 1, loads scene
 * 0, and lets Engine.Run pass time between checkpoints, with calls to menu.PlayButton and
 * menu.LoadLevel(1) standing in for taps. The builders create objects through Make, Panel and
 * Setup, and they give the game's components their references before those components go live.
 * BuildMenuScene stores the MainMenuController in the static menu, so the tap calls work only
 * after LoadFirstScene has built scene 0. After each stage, Show searches the live scene by type
 * and by name and prints what it finds.
 */
using System;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

// The start: does the engine's part. It builds the menu scene and one level scene as they hold
// their objects, steps frames, taps as a player would and prints what the screen shows.
public static class Program
{
    /// <summary>
    /// Filled in by BuildMenuScene. Main's taps go through it, and Show uses it only while an
    /// LSPanel object can be found.
    /// </summary>
    static MainMenuController menu;
    static UIController ui;

    public static void Main()
    {
        Engine.SetSceneBuilder(0, BuildMenuScene);
        Engine.SetSceneBuilder(1, BuildLevelScene);

        Engine.LoadFirstScene(0);
        Show("splash");
        Engine.Run(1f);
        Show("disclaimer");
        Engine.Run(5.5f);
        Show("main menu");

        Console.WriteLine("> tap Play");
        menu.PlayButton();
        Engine.Run(2.5f);
        Show("level select");

        Console.WriteLine("> tap level 1");
        menu.LoadLevel(1);
        Engine.Run(1.5f);
        Show("loading");
        Engine.Run(1f);
        Show("level 1");
        Engine.Run(2f);
        Show("level 1 intro");
    }

    // a scene object, under a parent when given, inactive until the scene has set it up
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        // Passing false keeps the child's local position, rotation and scale instead of its world
        // ones.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // a panel that animates while the game is frozen runs in real time
    static GameObject Panel(string name, Transform parent, bool active = false, bool realTime = false)
    {
        var go = Make(name, parent, active);
        go.AddComponent<EasyTween>().unscaledTime = realTime;
        return go;
    }

    /// <summary>
    /// The object is switched off while T is added and set fills its fields, so T's start-up
    /// messages already see those fields. The object's own active flag is then put back, so an
    /// object built inactive stays inactive.
    /// </summary>
    static T Setup<T>(GameObject go, Action<T> set) where T : Component
    {
        bool active = go.activeSelf;
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(active);
        return c;
    }

    /// <summary>
    /// MainMenu, MMPanel, LSPanel, Loading and RateUsRoot start inactive. Only the fade panel, the
    /// disclaimer and the splash are active when the scene opens.
    /// </summary>
    static void BuildMenuScene()
    {
        var canvas = Make("Canvas").transform;
        var fade = Panel("FadePanel", canvas, true);
        fade.AddComponent<PlayUIAnim>();
        var disclaimer = Make("Disclaimer", canvas);
        Make("Text", disclaimer.transform).AddComponent<Text>().text = "This game is a work of fiction.";

        var menuObject = Make("MainMenu", canvas, false);
        menuObject.AddComponent<AudioSource>();
        var mmPanel = Make("MMPanel", menuObject.transform, false);
        // The delay grows by 0.2 with each item's index: Play gets 0, Settings 0.2 and More 0.4.
        var items = new[] { "Play", "Settings", "More" }.Select((n, i) =>
        {
            var item = Panel(n, mmPanel.transform);
            Setup<PlayUIAnim>(item, p => p.delay = 0.2f * i);
            return item;
        }).ToArray();
        var lsPanel = Make("LSPanel", menuObject.transform, false);
        // Buttons Level1 to Level10 all start non-interactable. Show counts how many the menu
        // controller has made interactable.
        var levels = Enumerable.Range(1, 10).Select(i =>
        {
            var b = Make("Level" + i, lsPanel.transform);
            b.AddComponent<Button>().interactable = false;
            return b;
        }).ToArray();
        var loadingScreen = Make("Loading", canvas, false);
        var settings = Panel("SettingsPanel", menuObject.transform);
        // Setup leaves MainMenu inactive. The controller receives every panel, the two quality
        // buttons and the click clip before it can run.
        menu = Setup<MainMenuController>(menuObject, m =>
        {
            m.MMItems = items; m.MMPanel = mmPanel; m.LSPanel = lsPanel; m.FadePanel = fade;
            m.allLevels = levels; m.loading = loadingScreen; m.SettingsPanel = settings;
            m.lowQ = Make("LowQ", settings.transform).AddComponent<Button>();
            m.highQ = Make("HighQ", settings.transform).AddComponent<Button>();
            m.Button_Sound = new AudioClip { name = "click" };
        });

        var splash = Make("Splash", canvas);
        splash.AddComponent<Image>();
        Setup<loading>(splash, l => { l.Mainmenu = menuObject; l.fadePanel = fade; l.disclaimer = disclaimer; });

        var rateUs = Make("SC_Manager");
        var root = Make("RateUsRoot", rateUs.transform, false);
        Setup<SC_Manager>(rateUs, s =>
        {
            s.RPU_Root = root; s.RPU_Panel = Panel("RateUsPanel", root.transform);
            s.RPU_RateButton = Make("Rate", root.transform); s.RPU_RateButton.AddComponent<Button>();
            s.RPU_NotNowButton = Make("NotNow", root.transform); s.RPU_NotNowButton.AddComponent<Button>();
        });

        var exitObject = Make("Exit");
        Setup<exit>(exitObject, e => e.ExitPanel = Panel("ExitPanel", exitObject.transform, false, true));
    }

    /// <summary>
    /// GameManager, Player and UI are made inactive and switched on only at the end, once each of
    /// them holds its references to the others.
    /// </summary>
    static void BuildLevelScene()
    {
        var gmObject = Make("GameManager", null, false);
        gmObject.AddComponent<CutSceneManager_New>();
        var gm = gmObject.AddComponent<GameManager>();

        var player = Make("Player", null, false);
        // v3rdPersonCamera's Start looks the player up by this tag when its target is unset.
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<vTopDownController>();
        var zone = Make("SpecialAttackZone", player.transform);
        var saz = zone.AddComponent<SpecialAttackZoneScript>();
        Setup<PlayerScript>(player, p => p.saz = saz);

        var camera = Make("PlayerCamera");
        camera.tag = "MainCamera";
        // The camera starts switched off. Show prints whether it has been turned on.
        camera.AddComponent<Camera>().enabled = false;
        camera.AddComponent<v3rdPersonCamera>();

        var canvas = Make("Canvas").transform;
        var uiObject = Make("UI", canvas, false);
        uiObject.AddComponent<AudioSource>();
        ui = uiObject.AddComponent<UIController>();
        ui.FadePanel = Panel("FadePanel", canvas, true, true);
        ui.Tutorial_Intro_Panel = Panel("TutorialIntro", canvas, false, true);
        ui.cash_text_UI = Make("Cash", canvas);
        ui.cash_text_UI.AddComponent<Text>();
        ui.timer = Make("Timer", canvas);
        ui.ExitCarDoor_UI = Make("ExitCar", canvas, false);
        ui.InteractionButton = Make("Interact", canvas, false);

        gm.player = player; gm.player_Cam = camera; gm.uicontroller = ui;
        gm.minimapCam = Make("MinimapCamera");
        gm.audioManager = new[] { gmObject.AddComponent<AudioSource>() };

        // Activation order: GameManager first, then the player, then the UI.
        gmObject.SetActive(true);
        player.SetActive(true);
        uiObject.SetActive(true);
    }

    static void Show(string step)
    {
        // In Unity, both searches return only active objects. The list is every EasyTween's object
        // name plus each listed name that GameObject.Find finds, with repeats dropped. For
        // example, FadePanel appears through its EasyTween.
        var open = UnityEngine.Object.FindObjectsOfType<EasyTween>().Select(t => t.name)
            .Concat(new[] { "MMPanel", "LSPanel", "Loading", "RateUsRoot", "Disclaimer", "Splash" }.Where(n => GameObject.Find(n) != null))
            .Distinct();
        Console.WriteLine("[" + step + "] scene " + Application.loadedLevel + ", t=" + Time.realtimeSinceStartup.ToString("0.0")
            + "s, time scale " + Time.timeScale + ", showing: " + string.Join(", ", open));
        var cash = GameObject.Find("Cash");
        // This line prints only in the level scene, where Cash exists. It also expects
        // PlayerCamera to be found there.
        if (cash != null) Console.WriteLine("  level " + MainMenuController.currentLevel + ", cash: " + cash.GetComponent<Text>().text
            + ", camera distance: " + GameObject.Find("PlayerCamera").GetComponent<v3rdPersonCamera>().lerpState.defaultDistance
            + ", player camera on: " + GameObject.Find("PlayerCamera").GetComponent<Camera>().enabled);
        if (menu != null && GameObject.Find("LSPanel") != null)
            Console.WriteLine("  level buttons open: " + menu.allLevels.Count(l => l.GetComponent<Button>().interactable));
    }
}

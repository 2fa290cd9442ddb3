/*
 * Loads level scenes through Engine's scene builder, which rebuilds GameManager, the player and a
 * canvas of UIController panels on each load. The tests cover level start, pause and inventory,
 * completion and failure, scene changes, cash, enemies, the timer, shop items, zoom, player
 * helpers, cars, instrument and cooking views, and rewarded ads. Level registers the builder for
 * an index and loads it, so a reload through Restart builds new objects and reassigns gm, ui and
 * player. Play adds the return of time that closing the intro gives. Statics such as
 * MainMenuController's flags start each test at their launch values through GameTest's
 * constructor.
 */
using System;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level scene: GameManager, UIController and the player, as BuildLevelScene in the example holds them.
public class LevelFlowTests : GameTest
{
    /// <summary>
    /// The builder reassigns these on every load of its scene, so after Restart they refer to the
    /// new scene's objects.
    /// </summary>
    GameManager gm;
    UIController ui;
    GameObject player;

    /// <summary>
    /// Each panel carries EasyTween and starts inactive, so Open reports false until the game opens
    /// it.
    /// </summary>
    static GameObject Panel(string name, Transform parent)
    {
        var go = Make(name, parent, typeof(EasyTween));
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A panel counts as open when it is active itself, whatever its parent's state.
    /// </summary>
    static bool Open(GameObject panel) { return panel.activeSelf; }

    // loads level `index` (the host builds it), runs its first frame; set fills fields before Awake
    void Level(int index = 1, Action set = null)
    {
        // The closure runs on each load of this index, including a reload by Restart.
        Engine.SetSceneBuilder(index, () =>
        {
            var gmObject = new GameObject("GameManager");
            // The GameManager stays inactive until the end of the builder, so its Awake sees every
            // field set below.
            gmObject.SetActive(false);
            gmObject.AddComponent<CutSceneManager_New>();
            gm = gmObject.AddComponent<GameManager>();
            player = new GameObject("Player");
            player.SetActive(false);
            player.tag = "Player";
            foreach (var t in new[] { typeof(Animator), typeof(AudioSource), typeof(CapsuleCollider), typeof(vTopDownController) }) player.AddComponent(t);
            var ps = player.AddComponent<PlayerScript>();
            // The attack zone is a child of the still-inactive player, so it wakes together with
            // the player.
            ps.saz = Make("Zone", player.transform, typeof(SpecialAttackZoneScript)).GetComponent<SpecialAttackZoneScript>();

            var canvas = new GameObject("Canvas").transform;
            var uiObject = Make("UI", canvas, typeof(AudioSource));
            uiObject.SetActive(false);
            ui = uiObject.AddComponent<UIController>();
            // These names must match public UIController fields. GetField returns null for a
            // missing name, and the SetValue call then throws.
            foreach (var f in new[] { "FadePanel", "Tutorial_Intro_Panel", "PausePanel", "LevelCompletePanel", "LevelFailedPanel", "InventoryPanel" })
                typeof(UIController).GetField(f).SetValue(ui, Panel(f, canvas));
            foreach (var f in new[] { "controls", "InGameUI", "vehicleControls", "steerUI_Car", "buttonUI_Car", "loading", "ExitCarDoor_UI", "SummaryPoint" })
                typeof(UIController).GetField(f).SetValue(ui, Make(f, canvas));
            foreach (var f in new[] { "timer", "cash_text_UI", "people_text_UI", "lockPick_Count_UI" })
                typeof(UIController).GetField(f).SetValue(ui, Make(f, canvas, typeof(Text)));
            // loading starts hidden. The last-level test expects it shown after LoadNextLevel.
            ui.loading.SetActive(false);
            ui.Detail_Section = new[] { Make("Melee", canvas, typeof(Image)).GetComponent<Image>(), Make("Guns", canvas, typeof(Image)).GetComponent<Image>() };
            ui.buttonPress = new AudioClip { name = "click" };

            gm.player = player; gm.uicontroller = ui;
            gm.player_Cam = Make("PlayerCamera", null, typeof(Camera), typeof(v3rdPersonCamera));
            // The player camera starts disabled, so J7 can see level start enable it and the
            // cutscene test can see it stay off.
            gm.player_Cam.GetComponent<Camera>().enabled = false;
            gm.minimapCam = Make("MinimapCamera", null, typeof(GUIManager));
            gm.timertext = ui.timer.GetComponent<Text>();
            // A single AudioSource. The money test expects audioManager[0] to be playing after a
            // pickup.
            gm.audioManager = new[] { gmObject.AddComponent<AudioSource>() };
            // set runs after the defaults and before activation, so it can override fields such as
            // the timer flags or the cutscene list ahead of Awake.
            set?.Invoke();
            gmObject.SetActive(true);
            player.SetActive(true);
            uiObject.SetActive(true);
        });
        // Loading runs the builder. The one Step then lets Start run.
        Engine.LoadFirstScene(index);
        Engine.Step(0.1f);
    }

    // the intro's close button gives time back
    void Play(int index = 1, Action set = null)
    {
        Level(index, set);
        Time.timeScale = 1;
    }

    string Cash { get { return ui.cash_text_UI.GetComponent<Text>().text; } }
    /// <summary>
    /// The camera's default distance is what the zoom buttons change, starting at 4.
    /// </summary>
    float Distance { get { return gm.player_Cam.GetComponent<v3rdPersonCamera>().lerpState.defaultDistance; } }

    [Fact]
    public void J7_LevelStartShowsCashAndRunsIntro()
    {
        // 900 is saved before the load, yet the display is expected at 500$.
        PlayerPrefs.SetFloat("CashEarned", 900);
        Level();
        Engine.Step(0.1f);

        Assert.Equal("500$", Cash);
        Assert.Equal(4, Distance);
        Assert.False(ui.timer.activeSelf);
        // The intro panel opens with time scale 0. Play's reset to 1 plays the part of its close
        // button.
        Assert.Equal(0, Time.timeScale);
        Assert.True(gm.player_Cam.GetComponent<Camera>().enabled);
        Assert.True(Open(ui.Tutorial_Intro_Panel));
    }

    [Fact]
    public void LevelWithCutsceneStartsFirstCutsceneInsteadOfIntro()
    {
        GameObject cut = null;
        // With hasCutscene and one inactive cutscene, the first frame activates that cutscene. The
        // intro stays closed and the player camera stays disabled.
        Level(1, () => { var c = gm.GetComponent<CutSceneManager_New>(); c.hasCutscene = true; c.cutScenes = new[] { cut = new GameObject("Cutscene0") }; cut.SetActive(false); });
        Engine.Step(0.1f);

        Assert.True(cut.activeSelf);
        Assert.False(Open(ui.Tutorial_Intro_Panel));
        Assert.False(gm.player_Cam.GetComponent<Camera>().enabled);
    }

    [Fact]
    public void TutorialObjectHoldsIntroUntilStartShashka()
    {
        // A Toturial object keeps the intro closed for a full second, and hideTimerUI keeps the
        // timer hidden even though useTimer is set.
        Level(1, () => { ui.Toturial = new GameObject("Tutorial"); gm.useTimer = true; gm.hideTimerUI = true; ui.timer.SetActive(false); });
        Engine.Run(1f);
        Assert.False(Open(ui.Tutorial_Intro_Panel));
        Assert.False(ui.timer.activeSelf);

        // StartShashka lets the intro open on the next frame.
        ui.StartShashka();
        Engine.Step(0.1f);
        Assert.True(Open(ui.Tutorial_Intro_Panel));
    }

    [Fact]
    public void J8_PauseResumeAndInventory()
    {
        Play();
        // This AudioListener exists only after the load. Pausing disables it and resuming turns it
        // back on.
        var carCam = Make("CarCamera", null, typeof(AudioListener));
        var input = player.GetComponent<vThirdPersonInput>();

        ui.PauseGame();
        Assert.Equal(0, Time.timeScale);
        Assert.False(ui.controls.activeSelf);
        Assert.Equal(0, input.timeScale);
        Assert.False(carCam.GetComponent<AudioListener>().enabled);
        Assert.True(Open(ui.PausePanel));
        // A single one-shot, the button click played by PauseGame.
        Assert.Single(ui.GetComponent<AudioSource>().oneShots);

        ui.ResumeGame();
        // Resume's effects are checked 1.1 s after the call.
        Engine.Run(1.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.controls.activeSelf && input.timeScale == 1 && carCam.GetComponent<AudioListener>().enabled);
        Assert.False(Open(ui.PausePanel));

        // The inventory toggles. The first call freezes time and input and opens the panel, and
        // the second call gives both back.
        ui.OpenCloseInventory();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, input.timeScale);
        Assert.True(Open(ui.InventoryPanel));
        ui.OpenCloseInventory();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, input.timeScale);

        ui.CloseAllDetailPanels();
        Assert.All(ui.Detail_Section, d => Assert.False(d.gameObject.activeSelf));
    }

    [Fact]
    public void ChangeDriveInputKeepsOneSteeringUiOn()
    {
        Play();
        // The first call shows the steering UI and hides the button UI. The second call swaps them
        // back.
        ui.ChangeDriveInput();
        Assert.True(ui.steerUI_Car.activeSelf && !ui.buttonUI_Car.activeSelf);
        ui.ChangeDriveInput();
        Assert.True(!ui.steerUI_Car.activeSelf && ui.buttonUI_Car.activeSelf);
    }

    [Fact]
    public void J9_LevelCompleteStopsPlayerAndUnlocksNext()
    {
        Play(3);
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        // With 2 passed, the panel is still closed after 1.5 s and open after 2.1 s.
        gm.LevelComplete_Direct(2);
        Engine.Run(1.5f);
        Assert.False(Open(ui.LevelCompletePanel));

        Engine.Run(0.6f);
        Assert.Equal(0, player.GetComponent<vThirdPersonMotor>().timeScale);
        Assert.True(Open(ui.LevelCompletePanel));
        Assert.False(ui.InGameUI.activeSelf || ui.SummaryPoint.activeSelf || ui.vehicleControls.activeSelf || gm.minimapCam.activeSelf);
        // Completing level 3 with 3 unlocked stores 4.
        Assert.Equal(4, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Theory]
    [InlineData(2, 5, 5)]   // replaying an earlier level keeps progress
    [InlineData(10, 10, 10)] // the last level unlocks nothing past it
    public void LevelCompleteNeverLowersProgressNorPassesTen(int level, int unlocked, int expected)
    {
        Play(level);
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        gm.LevelComplete_Direct(0);
        Engine.Step(0.1f);
        // Together with J9's level 3 giving 4, these rows check that the saved value only rises
        // and stays at 10 on level 10.
        Assert.Equal(expected, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void LevelFailedTurnsMinimapGuiOffAndFreezesTimeWithoutPlayer()
    {
        Play();
        gm.LevelFailed_Direct(1);
        // A failure freezes only the player's motor. Time.timeScale stays 1 while the failed panel
        // shows and the minimap GUIManager is off.
        Engine.Run(1.1f);
        Assert.False(gm.minimapCam.GetComponent<GUIManager>().enabled);
        Assert.True(Open(ui.LevelFailedPanel));
        Assert.Equal(0, player.GetComponent<vThirdPersonMotor>().timeScale);
        Assert.Equal(1, Time.timeScale);

        // Destroy takes effect on the next Step. Failing with no player then sets Time.timeScale
        // to 0 instead.
        UnityEngine.Object.Destroy(player);
        Engine.Step(0.1f);
        gm.LevelFailed_Direct(0);
        Engine.Step(0.1f);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J10_LoadNextLevelOpensMenuAtLevelSelect()
    {
        bool menu = false;
        Play(2);
        // Scene 0's builder now only sets the flag, so its running proves the menu scene was
        // loaded.
        Engine.SetSceneBuilder(0, () => menu = true);
        ui.LoadNextLevel();
        // Level 2 is still loaded after 0.8 s. The menu follows by 1.3 s with DirectLS set.
        Engine.Run(0.8f);
        Assert.Equal(2, Application.loadedLevel);
        Engine.Run(0.5f);
        Assert.True(menu && MainMenuController.DirectLS);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LastLevelGoesToEndOfGameLoad()
    {
        Play(10);
        // Set beforehand so the test can see LoadNextLevel on the last level clear it.
        MainMenuController.isSecondLoad = true;
        ui.LoadNextLevel();
        Engine.Run(2f);
        Assert.True(ui.loading.activeSelf);
        Assert.False(MainMenuController.isSecondLoad);
        // Level 10 is still loaded at 2 s with the loading screen up. Scene 0 follows by 4.2 s,
        // and DirectLS stays false.
        Assert.Equal(10, Application.loadedLevel);
        Engine.Run(2.2f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(MainMenuController.DirectLS);
    }

    [Fact]
    public void RestartReloadsLevelAndMainMenuLoadsSceneZero()
    {
        Play(4);
        var first = gm;
        // A static that is set before the restart. The reloaded scene hides ExitCarDoor_UI anyway
        // by its second frame.
        UIController.carExitBtn = true;
        ui.Restart();
        Engine.Step(0.1f);
        Assert.Equal(4, Application.loadedLevel);
        // The builder reassigned gm. The old GameManager compares equal to null once destroyed, as
        // Unity objects do.
        Assert.True(gm != first && first == null);
        Engine.Step(0.1f);
        Assert.False(ui.ExitCarDoor_UI.activeSelf);

        ui.GoToMainMenu();
        Engine.Step(0.1f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void J11_MoneyPaysOnceWhenPlayerTouchesIt()
    {
        Play();
        var money = Make("Money", null, typeof(MeshRenderer), typeof(SphereCollider));
        money.SetActive(false);
        money.AddComponent<MoneyScript>().amount = 25;
        money.SetActive(true);
        Engine.Step(0.1f);

        // A collider that is not the player's pays nothing.
        money.SendMessage("OnTriggerEnter", Make("Stone", null, typeof(SphereCollider)).GetComponent<Collider>());
        Assert.Equal("500$", Cash);
        money.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // Touching the player adds the amount 25 to 500, and the new total 525 is saved too.
        Assert.Equal("525$", Cash);
        Assert.Equal(525, PlayerPrefs.GetFloat("CashEarned"));
        Assert.True(gm.audioManager[0].isPlaying);
        // The coin hides its renderer and collider at once, plays the GameManager sound, and is
        // destroyed by 2.1 s.
        Assert.False(money.GetComponent<Renderer>().enabled || money.GetComponent<Collider>().enabled);
        Engine.Run(2.1f);
        Assert.True(money == null);
    }

    [Fact]
    public void CashAddsUpToCheckAndRemovesUntilZero()
    {
        Play();
        // 500 + 499 + 1 reaches 1000. One more is not counted, so the display stays at 1000$.
        gm.AddCash(499);
        gm.AddCash(1);
        Assert.Equal("1000$", Cash);
        gm.AddCash(1);
        Assert.Equal("1000$", Cash);

        // Removing 1200 from 1000 shows -200$. The next removal of 10 is refused, and the saved
        // value stays -200.
        gm.RemoveCash(1200);
        Assert.Equal("-200$", Cash);
        gm.RemoveCash(10);
        Assert.Equal(-200, PlayerPrefs.GetFloat("CashEarned"));
    }

    [Fact]
    public void J12_KillingAllEnemiesCompletesLevel()
    {
        // Two enemies with allKilledComplete. The first kill shows "1 / 2" and opens nothing, and
        // the second opens the complete panel.
        Play(1, () => { gm.levelEnemies = 2; gm.allKilledComplete = true; });
        gm.EnemyKilled();
        Assert.Equal("1 / 2", ui.people_text_UI.GetComponent<Text>().text);
        Engine.Run(1.1f);
        Assert.False(Open(ui.LevelCompletePanel));

        gm.EnemyKilled();
        Engine.Run(1.1f);
        Assert.True(Open(ui.LevelCompletePanel));
    }

    [Fact]
    public void KillsWithoutAllKilledNeverComplete()
    {
        // allKilledComplete is left unset, so even the last kill only updates the count.
        Play(1, () => gm.levelEnemies = 1);
        gm.EnemyKilled();
        Engine.Run(1.1f);
        Assert.Equal("1 / 1", ui.people_text_UI.GetComponent<Text>().text);
        Assert.False(Open(ui.LevelCompletePanel));
    }

    [Fact]
    public void J13_TimerCountsDownAndCompletesOnce()
    {
        int done = 0;
        Play(1, () => { gm.useTimer = true; gm.Level_clockTime = 125.7f; gm.timerCompleteEvent.AddListener(() => done++); });
        Assert.True(ui.timer.activeSelf);
        // The clock does not move until StartTimer, even though useTimer showed the timer.
        Engine.Run(1f);
        Assert.Equal(125.7f, gm.Level_clockTime);

        gm.StartTimer();
        Engine.Step(0.1f);
        // After one 0.1 s step the clock is 125.6, shown as whole minutes and seconds: 2 min 5 s,
        // "02:05".
        Assert.Equal("02:05", gm.timertext.text);
        gm.StopTimer();
        // StopTimer freezes the display through 5 s.
        Engine.Run(5f);
        Assert.Equal("02:05", gm.timertext.text);

        gm.StartTimer();
        // 125 s more reaches "00:00" and raises timerCompleteEvent once. It stays at one through 3
        // s more.
        Engine.Run(125f);
        Assert.Equal("00:00", gm.timertext.text);
        Assert.Equal(1, done);
        Engine.Run(3f);
        Assert.Equal(1, done);
    }

    /// <summary>
    /// The item is built inactive and woken, then entered by the player so that it becomes
    /// gm.currentItem. value is health or lock-pick count, and buyid picks the weapon slot.
    /// </summary>
    vHealthItem Item(vHealthItem.ItemType type, string name, int cost, float value = 0, int id = 0)
    {
        var go = Make(name, null, typeof(BoxCollider), typeof(AudioSource));
        go.SetActive(false);
        var item = go.AddComponent<vHealthItem>();
        item.Item_Type = type; item.item_cost = cost; item.value = value; item.buyid = id;
        item.hud = Make("HUD", null, typeof(vHUDController));
        item.hud.GetComponent<vHUDController>().healthText = item.hud.AddComponent<Text>();
        item.buyButton = Make("Buy");
        item.buyText = Make("BuyText", null, typeof(Text)).GetComponent<Text>();
        go.SetActive(true);
        go.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        return item;
    }

    [Fact]
    public void J14_ShopHealthItemHealsForCashAndResets()
    {
        Play();
        player.GetComponent<vCharacter>().currentHealth = 50;
        var item = Item(vHealthItem.ItemType.Health, "Medkit", 30, 70);
        int bought = 0, reached = 0;
        item.noOfBought = 1;
        item.ThisBought.AddListener(() => bought++);
        item.NoOfBought.AddListener(() => reached++);
        Assert.Same(item, gm.currentItem);
        Assert.Equal("30$", item.buyText.text);

        gm.UseItem();
        // 50 health plus the item's 70 gives 120, and 500 less the cost of 30 leaves 470$.
        Assert.Equal(120, player.GetComponent<vCharacter>().currentHealth);
        Assert.Equal("120", item.hud.GetComponent<Text>().text);
        Assert.Equal("470$", Cash);
        // noOfBought 1 means the first purchase already raises NoOfBought along with ThisBought.
        Assert.Equal((1, 1), (bought, reached));
        Assert.False(item.GetComponent<Collider>().enabled || item.buyButton.activeSelf);
        Assert.True(item.GetComponent<AudioSource>().isPlaying);

        // While the collider and buy button are off, a second use charges nothing. Both come back
        // by 1.1 s.
        gm.UseItem();
        Assert.Equal("470$", Cash);
        Engine.Run(1.1f);
        Assert.True(item.GetComponent<Collider>().enabled && item.buyButton.activeSelf);
    }

    [Fact]
    public void ShopLockPicksAddToCount()
    {
        Play();
        Item(vHealthItem.ItemType.LockPick, "Picks", 40, 3);
        gm.UseItem();
        // The item's value 3 becomes the lock-pick count, and its cost of 40 leaves 460$.
        Assert.Equal(3, gm.lockpickCount);
        Assert.Equal("3", ui.lockPick_Count_UI.GetComponent<Text>().text);
        Assert.Equal("460$", Cash);
    }

    [Fact]
    public void ShopMeleeUnlocksOnlyForMeleeItems()
    {
        PlayerAttackCheck bat = null;
        Play(1, () => player.GetComponent<PlayerScript>().MeleeWeaponMeshes = new[] { bat = Make("Bat", null, typeof(PlayerAttackCheck)).GetComponent<PlayerAttackCheck>() });
        // Both items have the MeleeWeapon type and only the name differs. Only the one named
        // melee_bat unlocks the bat and charges 100.
        Item(vHealthItem.ItemType.MeleeWeapon, "poster", 100);
        gm.UseItem();
        Assert.False(bat.isAvailable);
        Assert.Equal("500$", Cash);

        Item(vHealthItem.ItemType.MeleeWeapon, "melee_bat", 100);
        gm.UseItem();
        Assert.True(bat.isAvailable);
        Assert.Equal("400$", Cash);
    }

    [Theory]
    [InlineData(vHealthItem.ItemType.ThrowWeapon, "throwable_blades")]
    [InlineData(vHealthItem.ItemType.RangedWeapon, "ranged_pistol")]
    public void ShopWeaponUnlocksAtFullPriceThenRefillsAtHalf(vHealthItem.ItemType type, string name)
    {
        PlayerWeaponScript gun = null;
        Play(1, () =>
        {
            gun = Make("Gun", player.transform, typeof(PlayerWeaponScript)).GetComponent<PlayerWeaponScript>();
            gun.maxRounds = 12;
            var ps = player.GetComponent<PlayerScript>();
            // Both arrays hold null at index 0, so buyid 1 in Item selects the gun for either
            // weapon type.
            ps.ThrowWeaponPrefabs = ps.RangedWeaponMeshes = new[] { null, gun };
        });
        var item = Item(type, name, 40, 0, 1);
        // The first buy unlocks the gun, fills it to maxRounds 12 and charges the full 40: 500 -
        // 40 = 460.
        gm.UseItem();
        Assert.True(gun.isAvailable);
        Assert.Equal(12, gun.roundLeft);
        Assert.Equal("460$", Cash);

        gun.roundLeft = 2;
        Engine.Run(1.1f);
        // After the 1.1 s reset, a refill from 2 rounds back to 12 charges half, 20: 460 - 20 =
        // 440.
        gm.UseItem();
        Assert.Equal(12, gun.roundLeft);
        Assert.Equal("440$", Cash);
    }

    [Fact]
    public void J15_ZoomButtonsStepBetweenBounds()
    {
        Play();
        // Holding zoom in for 3 s moves the distance from 4 down to 3 and no further.
        gm.zoomIn_btn(true);
        Engine.Run(3f);
        Assert.Equal(3, Distance);
        gm.zoomIn_btn(false);

        // Holding zoom out for 0.7 s, then releasing, moves it from 3 back to 4. Holding for 3 s
        // then reaches 6.
        gm.zoomOut_btn(true);
        Engine.Run(0.7f);
        gm.zoomOut_btn(false);
        Engine.Run(2f);
        Assert.Equal(4, Distance);

        gm.zoomOut_btn(true);
        Engine.Run(3f);
        Assert.Equal(6, Distance);
    }

    [Fact]
    public void PlayerHelpersTurnLockPauseAndAnimateThePlayer()
    {
        Play();
        var spot = Make("Spot"); spot.transform.position = new Vector3(5, 3, 0);
        var npc = Make("Npc"); npc.transform.position = new Vector3(0, 0, -4);

        // The spot at (5, 3, 0) seen from the origin gives a forward of exactly +x, so the height
        // 3 is left out of the turn.
        gm.PlayerLookAt(spot.transform);
        Assert.True(Vector3.Distance(player.transform.forward, Vector3.right) < 1e-4f);
        // The npc at z -4, turned to face the player at the origin, faces +z.
        gm.LookAtPlayer(npc.transform);
        Assert.True(Vector3.Distance(npc.transform.forward, Vector3.forward) < 1e-4f);
        gm.ChangePlayerPositionToThisPosition(spot);
        Assert.Equal(spot.transform.position, player.transform.position);

        gm.PlayerPickAnim(true); gm.PlayerIdleLeftHandsAnim(true); gm.PlayerIdleRightHandsAnim(true);
        var anim = player.GetComponent<Animator>();
        Assert.True(anim.GetBool("Pick") && anim.GetBool("LeftHandIdle") && anim.GetBool("RightHandIdle"));

        var ctrl = player.GetComponent<vTopDownController>();
        gm.LockUnlockPlayerMovement(true);
        gm.PauseGame(0);
        // LockUnlockPlayerMovement, PauseGame(0) and WalkRun each leave one flag on the
        // controller, and VibratePhone adds one counted vibration.
        gm.WalkRun();
        gm.VibratePhone();
        Assert.True(ctrl.LockMovement && ctrl.timeScale == 0 && ctrl.walkByDefault);
        Assert.Equal(1, Handheld.vibrations);
    }

    [Fact]
    public void DynamicActionButtonPicksGroundCrate()
    {
        Play(1, () => player.GetComponent<PlayerScript>().ObjectCarryPoint = Make("Carry", player.transform).transform);
        var crate = Make("D_Crate", null, typeof(Rigidbody), typeof(BoxCollider), typeof(DynamicObjectScript));
        var saz = player.GetComponent<PlayerScript>().saz;
        // The zone's target and interaction type are set directly, skipping the trigger messages,
        // before the button is pressed.
        saz.currentTarget_Dynamic = crate;
        saz.interactionType = SpecialAttackZoneScript.InteractionType.allowPick;

        gm.DynamicActionButton();
        Assert.True(crate.GetComponent<DynamicObjectScript>().isPicked && crate.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(player.GetComponent<PlayerScript>().ObjectCarryPoint, crate.transform.parent);
    }

    [Fact]
    public void StopCarRaisesDragUntilDecreased()
    {
        Play();
        var body = Make("Car", null, typeof(Rigidbody));
        // currentCar is a child of the body, and the drag checks read the parent's Rigidbody.
        gm.currentCar = Make("Controller", body.transform);
        var rb = body.GetComponent<Rigidbody>();

        // One second after stopCar the drag is above 1. decreaseDrag brings it back to 0 within a
        // second, and 6 s of stopCar reach 20.
        gm.stopCar();
        Engine.Run(1f);
        Assert.True(rb.drag > 1);
        gm.decreaseDrag();
        Engine.Run(1f);
        Assert.Equal(0, rb.drag);

        gm.stopCar();
        Engine.Run(6f);
        Assert.Equal(20, rb.drag);
    }

    [Fact]
    public void J16_PianoViewSwapsAndReturns()
    {
        Play(1, () => gm.pianoPlay = Make("Piano"));
        gm.pianoPlay.SetActive(false);
        // gotoPiano is started by name as a coroutine. After 1.1 s the piano view is on and the
        // player, both cameras, controls and summary point are off.
        gm.StartCoroutine("gotoPiano");
        Engine.Run(1.1f);
        Assert.True(gm.pianoPlay.activeSelf);
        Assert.False(player.activeSelf || gm.player_Cam.activeSelf || gm.minimapCam.activeSelf || ui.controls.activeSelf || ui.SummaryPoint.activeSelf);

        // returnFromPiano reverses every one of those switches within 1.1 s.
        gm.returnFromPiano();
        Engine.Run(1.1f);
        Assert.False(gm.pianoPlay.activeSelf);
        Assert.True(player.activeSelf && gm.player_Cam.activeSelf && gm.minimapCam.activeSelf && ui.controls.activeSelf && ui.SummaryPoint.activeSelf);
    }

    [Fact]
    public void GuitarViewHidesAndRestoresTheGuitar()
    {
        Play(1, () => { gm.guitarPlay = Make("GuitarPlay"); gm.guitar = Make("Guitar"); });
        gm.guitarPlay.SetActive(false);
        // The guitar view also hides the guitar object, and returnFromGuitar shows it again.
        gm.StartCoroutine("gotoGuitar");
        Engine.Run(1.1f);
        Assert.True(gm.guitarPlay.activeSelf && !gm.guitar.activeSelf && !player.activeSelf);

        gm.returnFromGuitar();
        Engine.Run(1.1f);
        Assert.True(!gm.guitarPlay.activeSelf && gm.guitar.activeSelf && player.activeSelf);
    }

    [Fact]
    public void CookingViewSwapsCamerasWithItsEvents()
    {
        string events = "";
        Play(1, () =>
        {
            gm.cookingCam = Make("CookingCam");
            gm.TopDownToCookingEvent.AddListener(() => events += "in ");
            gm.CookingToTopDownEvent.AddListener(() => events += "done ");
            gm.CookingFailEvent.AddListener(() => events += "fail ");
        });
        gm.cookingCam.SetActive(false);
        gm.TopDownToCooking();
        Engine.Run(1.1f);
        Assert.True(gm.cookingCam.activeSelf && !gm.player_Cam.activeSelf);

        // CookingToTopDown(false) raises the fail event and CookingToTopDown(true) the done event,
        // giving "in fail in done ".
        gm.CookingToTopDown(false);
        Engine.Run(1.1f);
        Assert.True(!gm.cookingCam.activeSelf && gm.player_Cam.activeSelf);
        gm.TopDownToCooking();
        Engine.Run(1.1f);
        gm.CookingToTopDown(true);
        Engine.Run(1.1f);
        Assert.Equal("in fail in done ", events);
    }

    RewardedAdManager Ads()
    {
        var ads = Make("Ads", null, typeof(RewardedAdManager)).GetComponent<RewardedAdManager>();
        // The step lets the new manager's Start run before an ad is requested.
        Engine.Step(0.1f);
        return ads;
    }

    [Fact]
    public void J47_RewardedAdPaysFiftyOnlyWhenWatched()
    {
        Play();
        var ads = Ads();
        // isAdAvailable is not set, so the request pays nothing.
        ads.ShowRewardedAd((int)RewardedAdManager.RewardType.isMoney);
        Engine.Run(1.1f);
        Assert.Equal("500$", Cash);

        RewardedAdManager.isAdAvailable = true;
        ads.ShowRewardedAd((int)RewardedAdManager.RewardType.isMoney);
        // With an ad available, nothing is paid at 0.5 s, and 50 is added by 1.1 s.
        Engine.Run(0.5f);
        Assert.Equal("500$", Cash);
        Engine.Run(0.6f);
        Assert.Equal("550$", Cash);
        // After paying, the manager clears isAdAvailable and sets rewardType back to none.
        Assert.False(RewardedAdManager.isAdAvailable);
        Assert.Equal(RewardedAdManager.RewardType.none, ads.rewardType);
    }

    [Fact]
    public void RewardedAdForItemPaysNoCash()
    {
        Play();
        var ads = Ads();
        RewardedAdManager.isAdAvailable = true;
        // An item reward adds no cash, and isAdAvailable is left set.
        ads.ShowRewardedAd((int)RewardedAdManager.RewardType.isItem);
        Engine.Run(1.1f);
        Assert.Equal("500$", Cash);
        Assert.True(RewardedAdManager.isAdAvailable);
    }
}

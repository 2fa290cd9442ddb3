/*
 * Builds each mini game from plain objects and checks its rules by stepping time, sending Unity
 * messages and calling the handlers the UI would call. Covered are cooking drag-and-drop, the
 * steak and fill timers, the rhythm game, the dog, the image drop panel, hold-to-work, the swipe
 * and the lock-pick chest. Level builds a GameManager with its UIController so games that end in
 * LevelComplete or LevelFail can be checked through the result panels and the paused player.
 * Objects are often built inactive and switched on last, so their startup code runs only after
 * every field it reads is set. Results are read through UnityEvent listeners that count calls,
 * which also shows whether an event fires once or more often.
 */
using Invector;
using LHToolkit;
using LHToolkit.Misc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : GameTest
{
    // a level's GameManager and UIController, time running after the intro
    static GameManager Level()
    {
        var go = new GameObject("GameManager");
        // The object stays inactive while fields are filled; activating it afterwards runs the
        // startup code with everything in place.
        go.SetActive(false);
        var gm = go.AddComponent<GameManager>();
        var ui = gm.uicontroller = go.AddComponent<UIController>();
        gm.player = Make("Player", null, typeof(vThirdPersonMotor));
        gm.player_Cam = Make("PlayerCam", null, typeof(v3rdPersonCamera));
        gm.minimapCam = Make("MiniCam", null, typeof(GUIManager));
        ui.cash_text_UI = Make("Cash", null, typeof(Text));
        ui.timer = ui.Toturial = ui.SummaryPoint = ui.InGameUI = ui.vehicleControls = ui.ExitCarDoor_UI = new GameObject("UI");
        (ui.LevelCompletePanel = Make("Complete", null, typeof(EasyTween))).SetActive(false);
        (ui.LevelFailedPanel = Make("Failed", null, typeof(EasyTween))).SetActive(false);
        go.SetActive(true);
        Engine.Step(0.1f);
        // timeScale is set back to 1 after the first step, so the level runs whatever its startup
        // did to time.
        Time.timeScale = 1;
        return gm;
    }

    /// <summary>
    /// Builds a drop event whose dragged object is the given image; DropMe compares it with its own
    /// image to accept or refuse the drop.
    /// </summary>
    static PointerEventData Drag(GameObject image) { return new PointerEventData { pointerDrag = image }; }

    [Fact]
    public void J36_CookingItemsDraggedOntoThePlateCompleteTheDrag()
    {
        // A main camera is present for the mouse-to-world drag below.
        Make("Camera", null, typeof(Camera)).tag = "MainCamera";
        var cooking = Add<Cooking_Controller>("Cooking");
        cooking.TotalItemsToDrag = 2;
        int done = 0;
        cooking.drag_Complete.AddListener(() => done++);
        var plate = Add<Drop_Object>("Plate");
        plate.cookingController = cooking;
        var tray = new GameObject("Tray"); tray.transform.position = new Vector3(0, 0, 5);
        for (int i = 0; i < 2; i++)
        {
            var item = Add<Drag_Object>("Item", tray.transform);
            item.tag = "DragObject";
            item.canMove = true;
            // With y locked, moving the mouse from (512,288) to (1088,864) moves the item from
            // (0,0,5) to (5,0,5): x follows the mouse while y stays 0 even though the mouse also
            // rose.
            item.axisToLock = Drag_Object.axis.y;
            item.DropObject = new GameObject("Placed");
            item.DropObject.SetActive(false);
            item.transform.position = new Vector3(0, 0, 5);
            Engine.SetMousePosition(new Vector3(512, 288, 0));
            item.SendMessage("OnMouseDown");
            Engine.SetMousePosition(new Vector3(1088, 864, 0));
            item.SendMessage("OnMouseDrag");
            Assert.True(item.transform.position == new Vector3(5, 0, 5));
            // A DragObject-tagged collider entering the plate's trigger hides the item and shows
            // its placed version.
            plate.SendMessage("OnTriggerEnter", item.gameObject.AddComponent<BoxCollider>());
            Assert.False(item.gameObject.activeSelf);
            Assert.True(item.DropObject.activeSelf);
        }
        // Completion waits about a second after the second item: nothing at 0.9 seconds, one call
        // by 1.1.
        Run(0.9f);
        Assert.Equal(0, done);
        Run(0.2f);
        Assert.Equal(1, done);
    }

    [Fact]
    public void Cooking_UntaggedItemsAndCountsPastTheTotalNeverComplete()
    {
        var cooking = Add<Cooking_Controller>("Cooking");
        cooking.TotalItemsToDrag = 1;
        int done = 0;
        cooking.drag_Complete.AddListener(() => done++);
        var plate = Add<Drop_Object>("Plate");
        plate.cookingController = cooking;
        var spoon = Make("Spoon", null, typeof(BoxCollider));
        // An untagged collider is ignored and the spoon stays active.
        plate.SendMessage("OnTriggerEnter", spoon.GetComponent<Collider>());
        // Counting past the total (2 of 1) never raises completion, so the count has to match
        // exactly.
        cooking.AddItemDone(2);
        Run(2);
        Assert.True(spoon.activeSelf);
        Assert.Equal(2, cooking.noOfItemsToDrag);
        Assert.Equal(0, done);
    }

    [Fact]
    public void Steak_CooksOnlyWhileMovingThenBurnsAndFails()
    {
        // Built inactive so StartOnEnable begins cooking only once every field is set; enabling
        // also starts the cooking sound.
        var go = new GameObject("Steak");
        go.SetActive(false);
        var mats = new[] { new Material(), new Material(), new Material() };
        go.AddComponent<MeshRenderer>().materials = mats;
        var body = go.AddComponent<Rigidbody>();
        var steak = go.AddComponent<LerpMaterial>();
        steak.timeTakenDuringLerp = 2;
        steak.StartOnEnable = true;
        steak.fillBar = Add<Image>("Fill");
        steak._Bar = Add<Slider>("Bar");
        steak.cooking_sound = go.AddComponent<AudioSource>();
        int cooked = 0, failed = 0;
        steak._LerpCompleteEvent.AddListener(() => cooked++);
        steak._LerpFailEvent.AddListener(() => failed++);
        go.SetActive(true);
        Assert.True(steak.cooking_sound.isPlaying);
        // Cooking advances only while the rigidbody moves: two still seconds leave the bar at 0.
        Run(2);
        Assert.Equal(0f, steak._Bar.value);
        body.velocity = Vector3.forward;
        Run(1);
        // One moving second gives 0.25 on the bar and alpha 0.5 on the first material.
        Assert.Equal(0.25f, steak._Bar.value, 3);
        Assert.Equal(0.5f, mats[0].color.a, 3);
        Run(1.2f);
        // The cooked event fires between 2.2 and 3.2 moving seconds, after which the later
        // materials blend in.
        Assert.Equal(0, cooked);
        Run(1);
        Assert.Equal(1, cooked);
        Assert.True(mats[1].color.a < 1 && mats[2].color.a > 0);
        Assert.Equal(0, failed);
        // Four more moving seconds fire the fail event once, while the cooked event stays at one.
        Run(4);
        Assert.Equal(1, cooked);
        Assert.Equal(1, failed);
    }

    [Fact]
    public void FillTimer_RaisesCookedOnceAndCompleteEachRun()
    {
        var go = new GameObject("Timer");
        go.SetActive(false);
        var image = go.AddComponent<Image>();
        var fill = go.AddComponent<LerpFillAmount>();
        // With finalValue 1 over 4 seconds the fill is 0.25 after one second; the cooked event at
        // the 0.5 mark fires by 2.1 seconds and completion by about 4.1.
        fill.finalValue = 1;
        fill.timeTakenDuringLerp = 4;
        fill.foodCookedPercentageTime = 0.5f;
        fill.StartOnEnable = true;
        int cooked = 0, complete = 0;
        fill._FoodCookedEvent.AddListener(() => cooked++);
        fill._LerpCompleteEvent.AddListener(() => complete++);
        go.SetActive(true);
        Run(1);
        Assert.Equal(0.25f, image.fillAmount, 3);
        Run(1.1f);
        Assert.Equal(1, cooked);
        Assert.Equal(0, complete);
        Run(2);
        Assert.Equal(1, complete);
        Assert.Equal(1f, image.fillAmount);
        // Restarting runs the fill again and raises completion a second time, but the cooked event
        // stays at one.
        fill.StartLerp();
        Run(4.1f);
        Assert.Equal(2, complete);
        Assert.Equal(1, cooked);
    }

    // the rhythm game: four note prefabs (kept off-scene), their buttons and texts
    static IndicatorSpawner Rhythm(float interval)
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var go = new GameObject("Rhythm");
        go.SetActive(false);
        var sp = go.AddComponent<IndicatorSpawner>();
        sp.waitBetweenSpawnTime = interval;
        sp.indicators = new GameObject[4];
        sp.instructions = new GameObject[4];
        sp.gameButton = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each note prefab carries its lane index, turns green at the end of its move and has
            // a hidden glow child.
            var note = Make("Note" + i, prefabs.transform, typeof(RectTransform), typeof(Image), typeof(IndicatorColor), typeof(IndicatorMovement));
            var m = note.GetComponent<IndicatorMovement>();
            m.currentIndex = i;
            m.finalColor = Color.green;
            m.glowObj = Make("Glow", note.transform);
            m.glowObj.SetActive(false);
            sp.indicators[i] = note;
            sp.instructions[i] = new GameObject("Instruction" + i);
            sp.instructions[i].SetActive(false);
            sp.gameButton[i] = Make("Button" + i, null, typeof(Image));
        }
        sp.status = Make("Status", null, typeof(Text));
        sp.rightText = Add<Text>("Right");
        sp.errorText = Add<Text>("Errors");
        sp.levelUp = new GameObject("LevelUp");
        sp.levelUp.SetActive(false);
        sp.PianoPlay = new GameObject("PianoPlay");
        // Activated last so the spawner starts with every array filled.
        go.SetActive(true);
        return sp;
    }

    // waits until the note's window is open and the buttons take taps, then taps one
    static void Tap(IndicatorSpawner sp, bool right)
    {
        // Steps in 0.1-second frames, at most 100 of them (ten seconds); a wrong tap presses the
        // next lane modulo 4, so lane 3 wraps to 0.
        for (int i = 0; i < 100 && !(sp.windowOpen && sp.gameButton[0].GetComponent<Image>().raycastTarget); i++) Engine.Step(0.1f);
        sp.KeyPressed(right ? sp.currentIndicatorIndex : (sp.currentIndicatorIndex + 1) % 4);
    }

    [Fact]
    public void J37_RhythmTutorialPlaysFourNotesThenRandomOnes()
    {
        var sp = Rhythm(3);
        for (int i = 0; i < 4; i++)
        {
            // In the tutorial the buttons take no raycasts until a note is ready, and notes come
            // in lane order 0 to 3, each hiding its instruction when hit.
            Assert.True(sp.toturialRunning);
            Assert.False(sp.gameButton[0].GetComponent<Image>().raycastTarget);
            Tap(sp, true);
            Assert.Equal(i, sp.currentIndicatorIndex);
            Assert.False(sp.instructions[i].activeSelf);
        }
        Assert.False(sp.toturialRunning);
        // The four tutorial hits already count toward the 20 needed.
        Assert.Equal("4 / 20", sp.rightText.text);
        Assert.Equal("Right", sp.status.GetComponent<Text>().text);
        Engine.Step(0.1f);
        // One step after the tutorial a single note is spawned under the spawner; its window opens
        // within 2.2 seconds and it turns green.
        Assert.Equal(1, sp.transform.childCount);
        var note = sp.transform.GetChild(0).GetComponent<IndicatorMovement>();
        Run(2.2f);
        Assert.True(sp.windowOpen);
        Assert.Same(note.gameObject, sp.currentChild);
        Assert.True(note.GetComponent<Image>().color == Color.green);
    }

    [Fact]
    public void Rhythm_WrongAndMissedNotesCountErrorsAndTheFifthFails()
    {
        var sp = Rhythm(3);
        int failed = 0;
        sp.levelFailedEvent.AddListener(() => failed++);
        // A press before any window is open is not counted as an error.
        sp.KeyPressed(0);
        Assert.Equal(0, sp.totalError);
        // Four wrong taps make 4 of 5 errors; letting the next note pass counts a fifth as missed,
        // which stops PianoPlay and fires the failed event once.
        for (int i = 0; i < 4; i++) Tap(sp, false);
        Assert.Equal("4 / 5", sp.errorText.text);
        Assert.Equal("Wrong", sp.status.GetComponent<Text>().text);
        Run(5);
        Assert.Equal("Missed", sp.status.GetComponent<Text>().text);
        Assert.Equal(5, sp.totalError);
        Assert.False(sp.PianoPlay.activeSelf);
        Assert.Equal(1, failed);
    }

    [Fact]
    public void Rhythm_TwentyHitsPassAndEveryFiveSpeedUp()
    {
        // Starting at 6 seconds, every fifth hit lowers the interval by one: 5 after five hits,
        // with new notes then moving over 5 seconds, and 2 at twenty hits, when the level passes
        // once. Ten more hits leave the interval at 1.
        var sp = Rhythm(6);
        int passed = 0;
        sp.levelPassedEvent.AddListener(() => passed++);
        for (int i = 0; i < 5; i++) Tap(sp, true);
        Assert.Equal(5, sp.waitBetweenSpawnTime);
        Assert.True(sp.levelUp.activeSelf);
        Engine.Step(0.1f);
        Assert.Equal(5, sp.transform.GetChild(0).GetComponent<IndicatorMovement>().lerpDuration);
        for (int i = 5; i < 20; i++) Tap(sp, true);
        Assert.Equal(1, passed);
        Assert.Equal(2, sp.waitBetweenSpawnTime);
        for (int i = 20; i < 30; i++) Tap(sp, true);
        Assert.Equal(1, sp.waitBetweenSpawnTime);
    }

    [Fact]
    public void RhythmTimer_SpawnsANoteEachInterval()
    {
        var sp = Rhythm(3);
        // Turning the tutorial off and starting the timer by hand gives two spawned notes by 3.05
        // seconds with a 3-second interval.
        sp.toturialRunning = false;
        sp.startTime = true;
        Run(3.05f);
        Assert.Equal(2, sp.transform.childCount);
    }

    [Fact]
    public void J38_DogPlaysGetsHungryAndEatingCompletesTheLevel()
    {
        // The dog's level needs a GameManager because eating ends with the level-complete panel.
        var gm = Level();
        var dog = Make("Dog", null, typeof(Animator), typeof(AudioSource), typeof(Dog_PlayingController)).GetComponent<Dog_PlayingController>();
        int afterPlay = 0, fed = 0;
        dog.AfterPlayEvent.AddListener(() => afterPlay++);
        dog.FoodGivenEvent.AddListener(() => fed++);
        Engine.Step(0.1f);
        dog.playButton();
        Assert.True(dog.animator.GetBool("Play"));
        Assert.True(dog.GetComponent<AudioSource>().isPlaying);
        // Play lasts about 7.2 seconds; the hungry state and AfterPlayEvent follow within one more
        // second.
        Run(7.2f);
        Assert.False(dog.animator.GetBool("Play"));
        Assert.Equal(0, afterPlay);
        Run(1);
        Assert.Equal(1, dog.animator.GetInteger("Hungary"));
        Assert.Equal(1, afterPlay);
        // Feeding fires the event once and clears the hunger value; the complete panel appears
        // between 6.8 and 7.3 seconds later, with the player's motor paused.
        dog.GiveFoodButton();
        Assert.Equal(1, fed);
        Assert.Equal(0, dog.animator.GetInteger("Hungary"));
        Run(6.8f);
        Assert.False(gm.uicontroller.LevelCompletePanel.activeSelf);
        Run(0.5f);
        Assert.Equal(0, gm.player.GetComponent<vThirdPersonMotor>().timeScale);
        Assert.True(gm.uicontroller.LevelCompletePanel.activeSelf);
    }

    // a panel with two drop places, each waiting for its own image
    static DropMe[] Panel(out DragToPanelManager manager)
    {
        manager = Add<DragToPanelManager>("Panel");
        var drops = new DropMe[2];
        for (int i = 0; i < 2; i++)
        {
            drops[i] = Make("Place" + i, manager.transform, typeof(DropMe)).GetComponent<DropMe>();
            drops[i].myImage = Make("Image" + i, null, typeof(Image));
        }
        // The step lets the manager start after its drop places exist under it.
        Engine.Step(0.1f);
        return drops;
    }

    [Fact]
    public void J39_ImagesDroppedInPlaceCompleteTheActivity()
    {
        var drops = Panel(out var manager);
        int done = 0;
        manager.ActivityCompleteEvents.AddListener(() => done++);
        // A matching drop reparents the image under its place and counts one; the activity
        // completes on the second place.
        drops[0].OnDrop(Drag(drops[0].myImage));
        Assert.Equal(1, manager.DI_ContainerCount);
        Assert.Same(drops[0].transform, drops[0].myImage.transform.parent);
        Assert.Equal(0, done);
        drops[1].OnDrop(Drag(drops[1].myImage));
        Assert.Equal(1, done);
    }

    [Fact]
    public void DropPlace_RefusesOtherImagesAndRepeatDrops()
    {
        var drops = Panel(out var manager);
        // A place refuses another place's image, leaving it without a parent.
        drops[0].OnDrop(Drag(drops[1].myImage));
        Assert.Null(drops[1].myImage.transform.parent);
        // Dropping the same image twice counts it only once.
        drops[0].OnDrop(Drag(drops[0].myImage));
        drops[0].OnDrop(Drag(drops[0].myImage));
        Assert.Equal(1, manager.DI_ContainerCount);
    }

    [Fact]
    public void J40_HoldToWorkFillsWhileHeldAndRaisesEndAndAbort()
    {
        var go = new GameObject("Work");
        go.SetActive(false);
        // Built inactive so enabling raises startEvent once with the fill at 0; the animator is
        // held at speed 0 until work starts.
        var work = go.AddComponent<Working>();
        work.progressFill = go.AddComponent<Image>();
        work.animator = go.AddComponent<Animator>();
        work.audioSource = go.AddComponent<AudioSource>();
        // At speed 0.5 the fill grows only while held: one held second gives 0.5, a released
        // second keeps it, and 1.05 more held seconds reach the end, which fires workEndEvent and
        // leaves the fill near 0.
        work.speed = 0.5f;
        int started = 0, ended = 0, aborted = 0;
        work.startEvent.AddListener(() => started++);
        work.workEndEvent.AddListener(() => ended++);
        work.abortWork.AddListener(() => aborted++);
        go.SetActive(true);
        Assert.Equal(1, started);
        Assert.Equal(0f, work.progressFill.fillAmount);
        Run(0.6f);
        Assert.Equal(0f, work.animator.speed);
        work.workDown();
        Assert.Equal(1f, work.animator.speed);
        Assert.True(work.audioSource.isPlaying);
        Run(1);
        Assert.Equal(0.5f, work.progressFill.fillAmount, 3);
        work.workUp();
        Assert.Equal(0f, work.animator.speed);
        Assert.False(work.audioSource.isPlaying);
        Run(1);
        Assert.Equal(0.5f, work.progressFill.fillAmount, 3);
        work.workDown();
        Run(1.05f);
        Assert.Equal(1, ended);
        Assert.True(work.progressFill.fillAmount < 0.1f);
        // Aborting raises abortWork once.
        work.workAbort();
        Assert.Equal(1, aborted);
    }

    [Fact]
    public void J41_SwipePushesTheBodyAlongTheSwipe()
    {
        var body = Make("Ball", null, typeof(Rigidbody)).GetComponent<Rigidbody>();
        var swipe = body.gameObject.AddComponent<SwipeObject>();
        swipe.Toturial = new GameObject("Tutorial");
        swipe.forcePower = 2;
        // Dragging the mouse 300 pixels up sets the velocity to (0,0,2): screen up becomes world
        // forward, with length equal to forcePower. Pressing also hides the tutorial.
        Engine.SetMousePosition(new Vector3(100, 100, 0));
        body.SendMessage("OnMouseDown");
        Assert.False(swipe.Toturial.activeSelf);
        Engine.SetMousePosition(new Vector3(100, 400, 0));
        Engine.Step(0.1f);
        Assert.True(body.velocity == new Vector3(0, 0, 2));
        Engine.Step(0.1f);
        Engine.SetMousePosition(new Vector3(300, 400, 0));
        // Releasing after a sideways move leaves that velocity unchanged.
        body.SendMessage("OnMouseUp");
        Engine.Step(0.1f);
        Assert.True(body.velocity == new Vector3(0, 0, 2));
    }

    // a chest locked with a lock-pick puzzle, the player carrying picks
    static LHContainer Chest(GameManager gm, int picks)
    {
        // The test finds this player by its name; it is tagged Player and carries the given number
        // of picks.
        var player = Make("FPS Player", null, typeof(BoxCollider), typeof(LHInventory));
        player.tag = "Player";
        player.GetComponent<LHInventory>().inventory = new[] { new LHInventory.Slot { tool = "Pick", count = picks } };
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var go = new GameObject("Chest");
        go.SetActive(false);
        var chest = go.AddComponent<LHContainer>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<Animation>();
        go.AddComponent<AudioSource>();
        chest.gameManager = gm;
        // The lock sits under an inactive parent, so FindObjectOfType in the tests returns only
        // the copy that Activate places in the scene.
        chest.lockObj = Make("Lock", prefabs.transform, typeof(LHLock)).transform;
        chest.lockObj.GetComponent<LHLock>().requiredTool = "Pick";
        chest.interactButton = new GameObject("Interact");
        chest.interactButton.SetActive(false);
        // One HUD object fills both lists, so the tests see it hidden during the puzzle and shown
        // again after success.
        chest.GUIToEnable = chest.GUIToDisable = new[] { new GameObject("HUD") };
        chest.soundLocked = new AudioClip();
        go.SetActive(true);
        Engine.Step(0.1f);
        return chest;
    }

    [Fact]
    public void J42_LockPickPuzzleOpensTheContainer()
    {
        var gm = Level();
        var chest = Chest(gm, 1);
        var player = GameObject.Find("FPS Player");
        chest.toDisableAfterSuccess = new[] { new GameObject("Chain") };
        // Success sends LevelComplete to the chest's own transform, which ends with the complete
        // panel and the player paused.
        chest.activateFunctions = new[] { new LHContainer.ActivateFunctions { Reciever = chest.transform, FunctionName = "LevelComplete" } };
        // An object named hint exists before the unlock and is found inactive afterwards.
        var hint = new GameObject("hint");
        chest.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.True(chest.interactButton.activeSelf);
        // Activating places the puzzle at (0,5,0), hides the player, disables the chest and hides
        // the HUD.
        chest.Activate();
        var puzzle = Object.FindObjectOfType<LHLock>();
        Assert.True(puzzle.transform.position == new Vector3(0, 5, 0));
        Assert.False(player.activeSelf);
        Assert.False(chest.enabled);
        Assert.False(chest.GUIToDisable[0].activeSelf);
        // Unlocking restores the player, clears locked, hides the chain and plays Take 001; about
        // 1.2 seconds later the collider is gone and the level is complete.
        puzzle.Unlock();
        Assert.True(player.activeSelf);
        Assert.False(chest.locked);
        Assert.False(chest.toDisableAfterSuccess[0].activeSelf);
        Assert.Equal("Take 001", chest.GetComponent<Animation>().clip);
        Assert.False(hint.activeSelf);
        Assert.True(chest.GUIToEnable[0].activeSelf);
        Run(1.2f);
        Assert.Null(chest.GetComponent<BoxCollider>());
        Assert.Equal(0, gm.player.GetComponent<vThirdPersonMotor>().timeScale);
        Assert.True(gm.uicontroller.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void LockFail_UsesUpThePickRunsFailFunctionsAndRefusesWithoutOne()
    {
        var gm = Level();
        var chest = Chest(gm, 1);
        var player = GameObject.Find("FPS Player");
        chest.failFunctions = new[] { new LHContainer.FailFunctions { reciever = chest.transform, functionName = "LevelFail" } };
        chest.Activate();
        // A failed pick uses the only pick (count 1 to 0) and keeps the chest locked; the fail
        // function then shows the failed panel.
        Object.FindObjectOfType<LHLock>().Fail();
        Assert.Equal(0, player.GetComponent<LHInventory>().inventory[0].count);
        Assert.True(chest.locked);
        Run(1.2f);
        Assert.True(gm.uicontroller.LevelFailedPanel.activeSelf);
        // With no picks left, Activate plays the locked sound once and leaves the player active.
        chest.Activate();
        Assert.True(player.activeSelf);
        Assert.Equal(new[] { chest.soundLocked }, chest.GetComponent<AudioSource>().oneShots);
        // Leaving the trigger hides the interact button again.
        chest.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.False(chest.interactButton.activeSelf);
    }
}

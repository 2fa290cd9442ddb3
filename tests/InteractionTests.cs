/*
 * Builds a level scene in code (GameManager, UIController, and a player carrying a special attack
 * zone and two carry points) and drives it with trigger messages, button calls and timed frames.
 * The tests cover talking in trigger areas, interacting with nearby objects, held work with a
 * loading bar, and carrying crates and babies. Level wires every reference while the objects are
 * inactive and activates them together at its end, so each component wakes with its fields already
 * set. Begin must run before any Touch, because it runs Start and lifts the intro's time-scale
 * pause.
 */
using System;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = InteractableObjectScript.ActionType;
using S = TriggerActionScript.Action;

// Talking, interacting and carrying in a level: GameManager, UIController and the player with its
// special attack zone and carry points, as the level scene holds them.
public class InteractionTests : GameTest
{
    /// <summary>
    /// Level fills these and every test reads them. xUnit makes a new instance for each test, so
    /// they start null each time.
    /// </summary>
    GameManager gm; UIController ui; PlayerScript ps; SpecialAttackZoneScript saz; GameObject player; Animator anim;

    /// <summary>
    /// The object is switched off before its components are added, so their Awake waits until the
    /// caller activates it after setting fields.
    /// </summary>
    static GameObject Off(string name, params Type[] cs)
    {
        var go = Make(name);
        go.SetActive(false);
        foreach (var t in cs) go.AddComponent(t);
        return go;
    }

    // a scene object with a collider, woken once its fields are set
    static T Put<T>(string name, Action<T> set, string tag = "Untagged", params Type[] more) where T : Component
    {
        // A BoxCollider goes on ahead of the extra types, so every Put object has the Collider
        // that Touch hands to the other side.
        var go = Off(name, more.Prepend(typeof(BoxCollider)).ToArray());
        go.tag = tag;
        var c = go.AddComponent<T>();
        // set runs while the object is still inactive, and activation then wakes T with those
        // values. A null set just activates.
        set?.Invoke(c); go.SetActive(true);
        return c;
    }

    void Level()
    {
        // Two AudioSources are added, so audioManager below receives an array of both, in the
        // order they were added.
        var g = Off("GameManager", typeof(CutSceneManager_New), typeof(AudioSource), typeof(AudioSource));
        gm = g.AddComponent<GameManager>();
        gm.audioManager = g.GetComponents<AudioSource>();
        // The player stays inactive until the end of Level, so PlayerScript, added later, wakes
        // with saz and both carry points assigned.
        player = Off("Player", typeof(CapsuleCollider), typeof(Animator), typeof(AudioSource), typeof(vTopDownController));
        player.tag = "Player";
        anim = player.GetComponent<Animator>();
        // Make leaves the zone object active, but it sits under the still-inactive player, so it
        // wakes only when the player is activated.
        saz = Make("SpecialAttackZone", player.transform, typeof(SphereCollider), typeof(SpecialAttackZoneScript)).GetComponent<SpecialAttackZoneScript>();
        // These match the tags that Thing and the drop-zone Put give their objects, so both kinds
        // of target reach the zone in these tests.
        saz.targetTags.AddRange(new[] { "InteractableObject", "DO_Zone" });
        saz.Player_parent = player;
        saz.Action_button = Off("Action", typeof(Button)).GetComponent<Button>();
        // J35 checks this child's activeInHierarchy, which also depends on the action button being
        // shown.
        Off("Press_Text").transform.SetParent(saz.Action_button.transform);
        ps = player.AddComponent<PlayerScript>();
        // Crates are expected on ObjectCarryPoint, and a second baby on ObjectCarryPoint_2.
        ps.saz = saz; ps.ObjectCarryPoint = Make("Carry", player.transform).transform; ps.ObjectCarryPoint_2 = Make("Carry2", player.transform).transform;
        var u = Off("UI", typeof(AudioSource));
        ui = u.AddComponent<UIController>();
        ui.FadePanel = Off("Fade", typeof(EasyTween)); ui.Tutorial_Intro_Panel = Off("Intro", typeof(EasyTween));
        ui.cash_text_UI = Make("Cash", null, typeof(Text)); ui.timer = Make("Timer"); ui.ExitCarDoor_UI = Make("ExitCar");
        ui.InteractionButton = Off("Interact", typeof(Button));
        ui.LB_LoadingBarBG = Off("Bar");
        // The fill image sits under the bar background. The held-work test reads its fillAmount to
        // follow progress.
        ui.LB_LoadingBarImage = Make("Fill", ui.LB_LoadingBarBG.transform, typeof(Image)).GetComponent<Image>();
        ui.buttonPress = new AudioClip();
        gm.player = player; gm.uicontroller = ui; gm.minimapCam = Make("Minimap");
        gm.player_Cam = Make("PlayerCamera", null, typeof(Camera), typeof(v3rdPersonCamera));
        // All three roots wake here, GameManager first, once every cross-reference is in place.
        g.SetActive(true); player.SetActive(true); u.SetActive(true);
    }

    // Start runs, and the intro's pause (time scale 0) is over
    static void Begin() { Engine.Step(0.1f); Time.timeScale = 1f; }

    // the engine tells both objects that their colliders meet
    static void Touch(Component a, Component b, string message = "OnTriggerEnter")
    {
        // Each side gets the other's Collider. DontRequireReceiver lets an object with no handler
        // for the message ignore it instead of logging an error.
        a.SendMessage(message, b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        b.SendMessage(message, a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    InteractableObjectScript Thing(A type, float x = 1f, Action<InteractableObjectScript> set = null)
    {
        // x goes into the name and the position, so two Things stay distinct. In J18, near at x 1
        // and far at x 3 sit at different distances from the player at the origin.
        return Put<InteractableObjectScript>("Thing" + x, i => { i.A_Type = type; i.transform.position = new Vector3(x, 0, 0); set?.Invoke(i); }, "InteractableObject");
    }

    static DynamicObjectScript Crate(string name, Action<DynamicObjectScript> set = null)
    {
        // The Rigidbody serves the isKinematic checks, and the Animator serves the baby's
        // BeingCarried flag.
        return Put(name, set, "Untagged", typeof(Rigidbody), typeof(Animator));
    }

    [Fact]
    public void J17_AreaConversationTypesPagesAndClosesOnOk()
    {
        Level();
        var panel = Off("Talk", typeof(EasyTween));
        var text = Make("Text", panel.transform, typeof(Text), typeof(AutoType)).GetComponent<Text>();
        var next = Make("Next", panel.transform, typeof(Button));
        Make("OK", panel.transform, typeof(Button), typeof(Image)).GetComponent<Button>().interactable = false;
        string log = "";
        var area = Put<TriggerActionScript_Old>("Area", t =>
        {
            t.PointUI = panel; t.PointText = new[] { "Hi", "Go home" }; t.activatorTags.Add("Player");
            t.TriggerEnter_Events.AddListener(() => log += "in "); t.TriggerExit_Events.AddListener(() => log += "out");
            t.Trigger_ConversationDone_OK.AddListener(() => log += "ok ");
        }, "Untagged", typeof(AudioSource));
        Begin();
        // Start makes the OK button interactable, though the scene set it to false.
        Assert.True(panel.transform.Find("OK").GetComponent<Button>().interactable);

        // Entering twice runs TriggerEnter_Events twice, which is why the log expects "in in".
        Touch(player.transform, area); Touch(player.transform, area);
        // 0.3 s lets the first page, "Hi", finish typing before the text is compared.
        Run(0.3f);
        Assert.True(text.text == "Hi" && gm.currentAreaOfBreak == area && area.GetComponent<AudioSource>().isPlaying);

        // With two pages, one ConversationUpdate reaches the last page, and the Next button is
        // hidden there.
        gm.ConversationUpdate();
        Run(1f);
        Assert.True(text.text == "Go home" && !next.activeSelf);

        // The "ok " entry comes from here, so the exit after it completes the log "in in ok out".
        gm.ConversationComplete();
        Run(1.1f);
        Touch(player.transform, area, "OnTriggerExit");
        Assert.True(log == "in in ok out" && gm.currentAreaOfBreak == null && !panel.activeSelf);
    }

    [Fact]
    public void AreaTriggersSwitchListsOpenTweensPageTextAndRaiseEvents()
    {
        Level();
        GameObject on = Off("Door"), off = Make("Wall"), tween = Off("Hint", typeof(EasyTween)), after = Off("Exit"), point = Make("Point");
        var text = Make("PointText", point.transform, typeof(Text)).GetComponent<Text>();
        var next = Make("Next", point.transform);
        string log = "";
        var gate = Put<TriggerActionScript>("Gate", a =>
        {
            var o = a.GetComponent<OtherTriggerEntr>();
            o.activatorTags.Add("Player"); o.TriggerEnter_Events.AddListener(() => log += "in "); o.TriggerExit_Events.AddListener(() => log += "out");
            a.gameManager = gm; a.activatorTags.Add("Player"); a.disableOnTriggerExit = true;
            a.PointUI = point; a.PointText = new[] { "a", "b", "c" };
            a.triggerEnterActionObjects = new[] { on, tween, off };
            a.trtriggerEnterActionList = new[] { S.Enable, S.Disable, S.Disable };
            a.triggerExitActionObjects = new[] { after };
            a.trtriggerExitActionList = new[] { S.Enable };
        }, "Untagged", typeof(OtherTriggerEntr));
        Begin();
        // The Cat has no Player tag. The final log "in out" holds only one "in", so its touch
        // changes nothing.
        Touch(Make("Cat", null, typeof(BoxCollider)).transform, gate);
        Touch(player.transform, gate);
        Assert.True(on.activeSelf && tween.activeSelf && !off.activeSelf && gate.gameObject.activeSelf);
        // Entering the gate sets the player controller's time scale to 0. PauseGame(1) then lets W
        // move the player forward in z.
        Assert.Equal(0f, ps.vtdc.timeScale);
        gm.PauseGame(1); Engine.SetKey(KeyCode.W, true); Engine.Step(0.1f);
        Assert.True(player.transform.position.z > 0);
        // Each call pages on by one: "a", then "b" with Next shown. Two more calls stay on the
        // last page, "c", and Next is hidden.
        gate.UpdatePointText();
        Assert.True(text.text == "b" && next.activeSelf);
        gate.UpdatePointText(); gate.UpdatePointText();
        Assert.True(text.text == "c" && !next.activeSelf);
        // Three one-shot sounds on the UI source, one for each UpdatePointText call.
        Assert.Equal(3, ui.GetComponent<AudioSource>().oneShots.Count);
        // disableOnTriggerExit switches the gate itself off, and the exit list enables the Exit
        // object.
        Touch(player.transform, gate, "OnTriggerExit");
        Assert.True(after.activeSelf && !gate.gameObject.activeSelf && log == "in out");
    }

    [Fact]
    public void J18_NearestObjectIsPickedFromTheGroundUntilTheAnimationEnds()
    {
        Level();
        var label = Off("Instructions", typeof(Text));
        var far = Thing(A.PickableObjectOnGround, 3f);
        var near = Thing(A.PickableObjectOnGround, 1f, i => { i.instructionText = label; i.instructions = "Pick up the bucket"; });
        // far is touched first, yet near at x 1 becomes current over far at x 3. Only near's
        // instruction text is shown.
        Begin(); Touch(saz, far); Touch(saz, near);
        Assert.True(ui.InteractionButton.activeSelf && label.activeSelf && gm.CurrentInteractableObject == near);
        Assert.Equal("Pick up the bucket", label.GetComponent<Text>().text);

        // A ground pick sets VS_ID to 2, hides the label and stops left-stick input until the
        // animation reports its end.
        gm.InteractWithObject();
        Assert.False(anim.GetInteger("VS_ID") != 2 || ui.InteractionButton.GetComponent<Button>().interactable || label.activeSelf || ps.vtdc.receiveLeftStickInput);

        // The animation's end resets VS_ID to 0 and switches off near's collider. The current
        // object falls back to far, which is still in range.
        player.SendMessage("InteractionEnd");
        Assert.True(anim.GetInteger("VS_ID") == 0 && ps.vtdc.receiveLeftStickInput);
        Assert.False(near.GetComponent<Collider>().enabled || ui.InteractionButton.activeSelf);
        Assert.Same(far, gm.CurrentInteractableObject);

        // far is entered again while already listed, and one exit empties the list, so a repeated
        // enter adds no second entry.
        Touch(saz, far); Touch(saz, far, "OnTriggerExit");
        Assert.True(gm.InteractableObjectsInRange.Count == 0 && gm.CurrentInteractableObject == null);
        // StartLimbo sets VS_ID to 11 while left-stick input stays on.
        far.StartLimbo();
        Assert.True(anim.GetInteger("VS_ID") == 11 && ps.vtdc.receiveLeftStickInput);
    }

    // table pick and shop end at once; the others play their animation
    [Theory]
    [InlineData(A.PickableObjectOnTable, 0)]
    [InlineData(A.Shoping, 0)]
    [InlineData(A.PickableObjectsOnGround, 3)]
    [InlineData(A.PullObjectOnGroundOnKnees, 4)]
    [InlineData(A.PullObjectOnGroundOnFeet, 5)]
    [InlineData(A.DigAndPlantSeedsOnKnees, 6)]
    [InlineData(A.PlantObjectInGroundOnKnees, 7)]
    [InlineData(A.WaterGroundOnFeet, 8)]
    public void EachActionPlaysItsAnimationOrEndsAtOnce(A type, int id)
    {
        Level();
        int ended = 0;
        var spot = Thing(type, 1f, i => i.InteractionEndEvents.AddListener(() => ended++));
        Begin(); Touch(saz, spot);
        gm.InteractWithObject();
        // The three values are compared as one tuple. Table picks and shopping expect (0, input
        // kept, one end event). The others expect their animation id with input off and no end
        // yet, for example (5, false, 0) for PullObjectOnGroundOnFeet.
        Assert.Equal((id, id == 0, id == 0 ? 1 : 0), (anim.GetInteger("VS_ID"), ps.vtdc.receiveLeftStickInput, ended));
    }

    [Theory]
    [InlineData(A.WorkingOnTable, 9)]
    [InlineData(A.WorkingOnGround, 10)]
    [InlineData(A.Digging, 12)]
    public void HeldWorkFillsTheBarUntilItCompletes(A type, int id)
    {
        Level();
        int ended = 0;
        var desk = Thing(type, 1f, i => i.InteractionEndEvents.AddListener(() => ended++));
        Begin(); Touch(saz, desk);
        // Holding the button starts the work animation and shows the loading bar.
        gm.InteractWithObject_LB(true);
        Assert.True(anim.GetInteger("VS_ID") == id && ui.LB_LoadingBarBG.activeSelf);
        Run(2f);
        // A fill of 0.4 after 2 s held means 0.2 per second, so a full bar takes 5 s.
        Assert.Equal(0.4f, ui.LB_LoadingBarImage.fillAmount, 2);
        // Releasing hides the bar within 0.2 s and gives left-stick input back.
        gm.InteractWithObject_LB(false);
        Run(0.2f);
        Assert.False(ui.LB_LoadingBarBG.activeSelf || !ps.vtdc.receiveLeftStickInput);
        gm.OnResumeAnimations(true);
        // After resuming, no end event is expected at 4.9 s, and exactly one by 5.2 s, with the
        // fill back at 0 and the desk's collider off.
        Run(4.9f);
        Assert.Equal(0, ended);
        Run(0.3f);
        Assert.True(ended == 1 && ui.LB_LoadingBarImage.fillAmount == 0f);
        Assert.False(ui.LB_LoadingBarBG.activeSelf || desk.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void J35_CrateCarriedToTheDropZoneMeetsItsRequirement()
    {
        Level();
        int picked = 0, met = 0;
        var crate = Crate("D_Crate", d => d.OnPickEvents.AddListener(() => picked++));
        var zone = Put<DynamicObjectsZone>("DropZone", z => { z.Requiredcrates = 2; z.TriggerEnterEvents.AddListener(() => met++); }, "DO_Zone");
        // With nothing carried, being at the drop zone already shows the action button.
        Begin(); Touch(saz, zone);
        Assert.True(saz.Action_button.gameObject.activeSelf);
        Touch(saz, zone, "OnTriggerExit");
        var other = Crate("D_Other");
        // other enters and leaves, so crate remains the dynamic target when the button is pressed.
        Touch(saz, crate); Touch(saz, other); Touch(saz, other, "OnTriggerExit");
        Assert.True(saz.Action_button.transform.Find("Press_Text").gameObject.activeInHierarchy);
        // The pick parents the crate to the carry point, makes it kinematic, disables its collider
        // and raises OnPickEvents once.
        gm.DynamicActionButton();
        Assert.Same(ps.ObjectCarryPoint, crate.transform.parent);
        Assert.True(crate.GetComponent<Rigidbody>().isKinematic && !crate.GetComponent<Collider>().enabled && ps.inDynamicAction && picked == 1);

        // Pressing at the zone while carrying drops the crate: it is unparented and no longer
        // kinematic.
        Touch(saz, zone);
        gm.DynamicActionButton();
        Assert.Null(crate.transform.parent);
        Assert.False(crate.GetComponent<Rigidbody>().isKinematic || ps.inDynamicAction);
        // With Requiredcrates 2, the same crate entering twice leaves met at 0.
        Touch(crate, zone); Touch(crate, zone);
        Run(0.3f);
        // With nothing carried and no crate in reach, the press hides the button and leaves the
        // crate on the ground.
        gm.DynamicActionButton();
        Assert.True(met == 0 && !saz.Action_button.gameObject.activeSelf && crate.transform.parent == null);
        Touch(saz, crate, "OnTriggerExit"); Touch(saz, zone, "OnTriggerExit");
        var second = Crate("D_Crate2", d => d.OnPickEvents.AddListener(() => picked++));
        // A second, different crate is picked, dropped at the zone and enters it, and met reaches
        // 1 with two picks counted.
        Touch(saz, second); gm.DynamicActionButton(); Touch(saz, zone); gm.DynamicActionButton(); Touch(second, zone);
        Touch(Make("D_Rock", null, typeof(BoxCollider)).transform, zone);
        Run(0.3f);
        Assert.True(met == 1 && picked == 2);
    }

    [Fact]
    public void WaistHighCrateIsTakenOnTheAnimationEventAndSettlesWhenDropped()
    {
        Level();
        int dropped = 0;
        var crate = Crate("D_Box", d => { d.HeightLevel = DynamicObjectScript.ObjectHeightLevel.WaistLevel; d.OnDropEvents.AddListener(() => dropped++); });
        var floor = Make("Floor", null, typeof(BoxCollider)); floor.tag = "EnvironmentObject";
        Begin(); Touch(saz, crate);
        // A waist-high crate is not parented on the press. The animator gets PickCrate 0.3 and
        // InDynamicAction, and the DynamicObjectAction event moves the crate to the carry point.
        gm.DynamicActionButton();
        Assert.Null(crate.transform.parent);
        Assert.True(anim.GetFloat("PickCrate") == 0.3f && anim.GetBool("InDynamicAction"));
        player.SendMessage("DynamicObjectAction");
        Assert.Same(ps.ObjectCarryPoint, crate.transform.parent);

        gm.DynamicActionButton();
        // Landing on an EnvironmentObject makes the dropped crate kinematic and no longer picked.
        crate.SendMessage("OnCollisionEnter", new Collision(floor.GetComponent<Collider>()));
        Assert.True(crate.GetComponent<Rigidbody>().isKinematic && !crate.isPicked);
        // OnDropEvents are expected between 1.9 s and 2.1 s after landing.
        Run(1.9f);
        Assert.Equal(0, dropped);
        Run(0.2f);
        Assert.Equal(1, dropped);
    }

    [Fact]
    public void SecondBabyRidesOnTheSecondCarryPointAndItsDropEventsRun()
    {
        Level();
        int dropped = 0;
        var baby = Crate("D_Baby", d => { d.isBaby = d.isSecondBaby = true; d.OnDropEvents.AddListener(() => dropped++); });
        Begin(); Touch(saz, baby);
        gm.DynamicActionButton();
        // A second baby rides on ObjectCarryPoint_2 at a fixed local offset, and its animator
        // reports BeingCarried.
        Assert.True(baby.transform.parent == ps.ObjectCarryPoint_2 && baby.GetComponent<Animator>().GetBool("BeingCarried"));
        Assert.Equal(new Vector3(-0.0462f, -0.2186f, -0.0295f), baby.transform.localPosition);
        // Dropping the baby clears the zone's dynamic target, hides the action button and ends the
        // dynamic action. Its drop events follow by 2.1 s.
        gm.DynamicActionButton();
        Assert.False(saz.currentTarget_Dynamic || saz.Action_button.gameObject.activeSelf || ps.inDynamicAction);
        Run(2.1f);
        Assert.Equal(1, dropped);
    }
}

/*
 * Tests the game's vehicle code (cars, car stops, rafts, jetskis, floating bodies, parachutes, a
 * traffic pool and a follow camera). Each test builds a scene from bare game objects, drives it
 * with trigger and collision messages, touches, keys and fixed 0.1 s frame steps, then asserts on
 * active states, velocities, cameras and UI. Level fills the shared gm and ui fields, so any test
 * that reads gm, ui, PlayerCol or MapTarget has to call Level first. Helpers such as Car, Raft,
 * Jetski and Chute each wire up one vehicle and return the pieces the assertions read.
 */
using System;
using System.Linq;
using System.Reflection;
using EVP;
using Invector;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class VehicleTests : GameTest
{
    /// <summary>
    /// Set only by Level. Tests that skip Level, such as the car stop, jetski and pool tests, leave
    /// these fields null.
    /// </summary>
    GameManager gm;
    UIController ui;

    /// <summary>
    /// Deactivates the object and returns it, so a Make call can be wrapped inline. Panels and HUDs
    /// therefore start hidden, and tests can check that they are switched on later.
    /// </summary>
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Reads the rigidbody velocity. It throws a null reference if the component has no Rigidbody.
    /// </summary>
    static Vector3 V(Component c) => c.GetComponent<Rigidbody>().velocity;

    /// <summary>
    /// Compares by distance under 1e-3 instead of exact equality, because physics results like
    /// 1.4715 are not exact floats. The failure message shows the vector actually got.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 1e-3f, got.ToString());

    // the level's GameManager, UIController, player and cameras, started, the intro over
    void Level()
    {
        // The player is tagged "Player", which sets its collider (PlayerCol) apart from the
        // "PlayerCar"-tagged and untagged colliders that tests send expecting no response.
        var player = Make("Player", null, typeof(vThirdPersonMotor), typeof(CapsuleCollider));
        player.tag = "Player";
        gm = Setup<GameManager>(new GameObject("GameManager"), g =>
        {
            g.player = player; g.hideTimerUI = true;
            g.player_Cam = Make("PlayerCamera", null, typeof(Camera), typeof(AudioListener), typeof(v3rdPersonCamera));
            g.car_Cam = Make("CarCamera", null, typeof(VehicleCameraController), typeof(SmoothFollow));
            g.minimapCam = Make("MinimapCamera", null, typeof(miniCameraScript), typeof(GUIManager));
        });
        gm.uicontroller = ui = Setup<UIController>(new GameObject("UIController"), u =>
        {
            u.Toturial = Make("Tutorial");
            u.FadePanel = Make("Fade", null, typeof(EasyTween));
            u.cash_text_UI = Make("Cash", null, typeof(Text));
            u.lockPick_Count_UI = Make("Picks", null, typeof(Text));
            // The enter, lock-pick and exit buttons start off; tests assert that a trigger or
            // boarding switches them on.
            u.EnterCarDoor_UI = Off(Make("EnterCar", null, typeof(Button), typeof(CarDoorButton)));
            u.LockPick_UI = Off(Make("LockPick", null, typeof(Button), typeof(CarDoorButton)));
            u.ExitCarDoor_UI = Off(Make("ExitCar", null, typeof(CarDoorButton)));
            u.SummaryPoint = Make("Summary"); u.InGameUI = Make("InGameUI"); u.vehicleControls = Make("VehicleUI");
            u.LevelCompletePanel = Off(Make("Complete", null, typeof(EasyTween)));
            u.LevelFailedPanel = Off(Make("Failed", null, typeof(EasyTween)));
        });
        // One step starts every component. Time.timeScale is then put back to 1 so later Run calls
        // advance at normal speed, whatever start-up left it at.
        Engine.Step(0.1f);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// A bare named collider with no tag. The parachute tests depend on its name to tell ground
    /// from tree.
    /// </summary>
    static Collider Thing(string name) => Make(name, null, typeof(BoxCollider)).GetComponent<Collider>();

    Collider PlayerCol => gm.player.GetComponent<Collider>();
    /// <summary>
    /// What the minimap camera follows; tests compare it with the vehicle, its follow point or the
    /// player.
    /// </summary>
    Transform MapTarget => gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget;

    // a car body with its rigidbody and door sound, the door trigger (lock sound) under it
    static EnterCar Car(bool locked, GameObject hud = null, GameObject walkUI = null)
    {
        var body = Make("Car", null, typeof(Rigidbody), typeof(AudioSource));
        // The body starts kinematic; J19 checks that entering clears this and exiting sets it
        // again.
        body.GetComponent<Rigidbody>().isKinematic = true;
        return Setup<EnterCar>(Make("Door", body.transform, typeof(AudioSource)), c =>
        {
            c.isLocked = locked;
            // With a hud given, the same array serves as enter-enable and exit-disable, and walkUI
            // the reverse. Without one, the lists keep their defaults.
            if (hud) { c.enabledObjects_Enter = c.disabledObjects_Exit = new[] { hud }; c.disabledObjects_Enter = c.enabledObjects_Exit = new[] { walkUI }; }
        });
    }

    // the on-screen stick at the screen origin; a touch at (x, y) deflects it by (x, y) / 100
    static TouchController Stick() => Make("Stick", null, typeof(TouchController)).GetComponent<TouchController>();
    /// <summary>
    /// Sets the pointer position and then sends OnMouseDown. The position stays where it was put,
    /// so the stick counts as held until it is moved; J20 relies on this after leaving the raft.
    /// </summary>
    static void Touch(TouchController stick, float x, float y)
    {
        Engine.SetMousePosition(new Vector3(x, y, 0));
        stick.SendMessage("OnMouseDown");
    }

    [Fact]
    public void J19_EnterCarDrivesWithCarCameraAndExitWalksAgain()
    {
        Level();
        var hud = Off(Make("CarHUD"));
        var walkUI = Make("WalkUI");
        var car = Car(false, hud, walkUI);
        var body = car.transform.parent;
        var rb = body.GetComponent<Rigidbody>();
        // Drag is set to 5 only so the test can see that entering resets it to 0.
        rb.drag = 5;
        Engine.Step(0.1f);

        car.SendMessage("OnTriggerEnter", PlayerCol);
        Assert.True(ui.EnterCarDoor_UI.activeSelf);
        // One frame passes before the press, so the button's car reference is in place.
        Engine.Step(0.1f);
        ui.EnterCarDoor_UI.GetComponent<CarDoorButton>().enterexit(true);
        // A full second covers any fade or delayed switching before the states are read.
        Run(1f);

        Assert.Equal((false, true, false, true), (gm.player.activeSelf, hud.activeSelf, walkUI.activeSelf, ui.ExitCarDoor_UI.activeSelf));
        Assert.Equal((false, false, 0f), (gm.player_Cam.GetComponent<Camera>().enabled, rb.isKinematic, rb.drag));
        // The car camera, the minimap target and the minimap camera's parent all become the body,
        // which is the door trigger's parent, not the door itself.
        Assert.Equal(new[] { body, body, body }, new[] { gm.car_Cam.GetComponent<VehicleCameraController>().target, MapTarget, gm.minimapCam.transform.parent });
        // The body's AudioSource, the door sound, plays on entry.
        Assert.True(body.GetComponent<AudioSource>().isPlaying);

        ui.ExitCarDoor_UI.GetComponent<CarDoorButton>().enterexit(false);
        Run(1f);

        Assert.Equal((true, false, true, false), (gm.player.activeSelf, hud.activeSelf, walkUI.activeSelf, ui.ExitCarDoor_UI.activeSelf));
        Assert.Equal((true, true), (gm.player_Cam.GetComponent<Camera>().enabled, rb.isKinematic));
        Assert.Same(gm.player.transform, MapTarget);
    }

    [Fact]
    public void LockedCarOffersLockPickEachApproachAndAPickUnlocksIt()
    {
        Level();
        var car = Car(true);
        Engine.Step(0.1f);
        // A "PlayerCar"-tagged collider entering and then leaving must show neither button.
        var other = Thing("OtherCar"); other.tag = "PlayerCar";
        car.SendMessage("OnTriggerEnter", other); car.SendMessage("OnTriggerExit", other);
        Assert.False(ui.LockPick_UI.activeSelf || ui.EnterCarDoor_UI.activeSelf);
        // Enter, leave, enter again: the second approach must offer the lock pick once more.
        car.SendMessage("OnTriggerEnter", PlayerCol);
        car.SendMessage("OnTriggerExit", PlayerCol);
        car.SendMessage("OnTriggerEnter", PlayerCol);
        Engine.Step(0.1f);

        // While the car is locked, the enter button is shown but cannot be pressed.
        Assert.Equal((true, true, false), (ui.LockPick_UI.activeSelf, ui.EnterCarDoor_UI.activeSelf, ui.EnterCarDoor_UI.GetComponent<Button>().interactable));
        var pick = ui.LockPick_UI.GetComponent<CarDoorButton>();
        // The pick count starts at 0 (one added below ends at 0), so this attempt leaves the car
        // locked.
        pick.PickCarLock();
        Assert.True(car.isLocked);

        gm.AddLockPick(1);
        pick.PickCarLock();
        // A successful pick uses up the one pick and updates the counter text to "0".
        Assert.Equal((false, 0, "0"), (car.isLocked, gm.lockpickCount, ui.lockPick_Count_UI.GetComponent<Text>().text));
        // The door trigger's AudioSource, the lock sound, plays; the pick button hides and the
        // enter button becomes pressable.
        Assert.Equal((true, false, true), (car.GetComponent<AudioSource>().isPlaying, ui.LockPick_UI.activeSelf, ui.EnterCarDoor_UI.GetComponent<Button>().interactable));
    }

    [Fact]
    public void CarStopShowsDoorButtonOnlyWhileThePlayerCarIsInside()
    {
        // Runs without Level: only the stop and a button are needed.
        var button = Off(Make("Door"));
        var stop = Setup<CarStop>(Make("Stop"), s => s.carDoorButton = button);
        var car = Thing("Car");
        stop.SendMessage("OnTriggerEnter", car);
        // An untagged car does not show the button; only the "PlayerCar" tag does.
        Assert.False(button.activeSelf);
        car.tag = "PlayerCar";
        stop.SendMessage("OnTriggerEnter", car);
        Assert.True(button.activeSelf);
        stop.SendMessage("OnTriggerExit", car);
        Assert.False(button.activeSelf);
    }

    // a raft with its follow point, its rower (on while aboard) and the stick, and its seat trigger
    (EnterRaft seat, GameObject rower, TouchController stick) Raft()
    {
        var raft = Make("Raft", null, typeof(Rigidbody), typeof(AudioSource));
        // J20 finds this child by name to check what the cameras follow.
        Make("CameraFollowTransform", raft.transform);
        var rower = Off(Make("Rower", raft.transform, typeof(Animator)));
        // The stick starts hidden; it is listed in raftControllers so boarding can show it.
        var stick = Off(Stick().gameObject).GetComponent<TouchController>();
        // A single splash clip; J20 expects exactly one one-shot after half a second of paddling.
        Setup<RaftController>(raft, r => { r.leftStick = stick; r.player = rower; r.splashAudio = new[] { new AudioClip() }; });
        var seat = Setup<EnterRaft>(Make("Seat", raft.transform), e =>
        {
            e.gm = gm; e.uicontroller = ui; e.raftControllers = new[] { stick.gameObject };
            e.enabledObjects_Enter = e.disabledObjects_Exit = new[] { rower };
        });
        return (seat, rower, stick);
    }

    [Fact]
    public void J20_RaftBoardedWithFollowCameraPaddlesAndLeft()
    {
        Level();
        var (seat, rower, stick) = Raft();
        // The seat's root is the raft, since the raft has no parent.
        var raft = seat.transform.root;
        Engine.Step(0.1f);

        var car = Thing("Car"); car.tag = "PlayerCar";
        seat.SendMessage("OnTriggerEnter", car); seat.SendMessage("OnTriggerExit", car);
        // The "PlayerCar" collider must neither show the button nor set its currentCar.
        Assert.False(ui.EnterCarDoor_UI.activeSelf || ui.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar);
        seat.SendMessage("OnTriggerEnter", PlayerCol);
        Assert.True(ui.EnterCarDoor_UI.activeSelf);
        // Boards directly through the seat rather than through a button.
        seat.EnterExitRaft(true);
        Run(1f);

        var follow = gm.car_Cam.GetComponent<SmoothFollow>();
        Assert.Equal((false, true, true, true), (gm.player.activeSelf, rower.activeSelf, stick.gameObject.activeSelf, ui.ExitCarDoor_UI.activeSelf));
        Assert.Equal((false, true), (gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled, follow.enabled));
        var point = raft.Find("CameraFollowTransform");
        // The follow camera and minimap target the follow point, while the minimap camera is
        // parented to the raft body.
        Assert.Equal(new[] { point, point, raft }, new[] { follow.target, MapTarget, gm.minimapCam.transform.parent });

        // This deflects the stick by (0.5, 1): half right, full forward.
        Touch(stick, 50, 100);
        Engine.Step(0.1f);
        // force 120 * 100 * 0.1 and torque 0.5 * 25 * 100 * 0.1, each over the 0.1 s frame
        Assert.Equal(120f, V(raft).z, 2);
        Assert.Equal(12.5f, raft.GetComponent<Rigidbody>().angularVelocity.y, 2);
        // Speed reads 1, matching the forward deflection of 100 / 100.
        Assert.Equal(1f, rower.GetComponent<Animator>().GetFloat("Speed"));
        Run(0.5f);
        Assert.Single(raft.GetComponent<AudioSource>().oneShots);

        seat.EnterExitRaft(false);
        Run(1f);
        // After leaving, the rower hides, the follow camera stops and the player camera is back
        // on.
        Assert.Equal((true, false, false, true), (gm.player.activeSelf, rower.activeSelf, follow.enabled, gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled));
        Assert.Same(gm.player.transform, MapTarget);
        // The velocity is sampled after leaving so that a further frame with the stick held can be
        // compared against it.
        var v = V(raft);
        Engine.Step(0.1f); // the stick still held, the rower gone
        Assert.Equal(v, V(raft));
    }

    [Fact]
    public void RaftReachingTargetCompletesLevelAndTargetGoes()
    {
        Level();
        var raft = Raft().seat.transform.root;
        var target = Thing("Target");
        target.tag = "LevelCompleteTarget";
        // An untagged rock must not finish the level.
        raft.SendMessage("OnTriggerEnter", Thing("Rock"));
        raft.SendMessage("OnTriggerEnter", target);
        Assert.False(target.gameObject.activeSelf);
        // Just over a second passes before the complete panel is checked.
        Run(1.1f);
        Assert.True(ui.LevelCompletePanel.activeSelf);
        // The player's motor timeScale reads 0 once the level is complete.
        Assert.Equal(0f, gm.player.GetComponent<vThirdPersonMotor>().timeScale);
    }

    static JetskiController Jetski(TouchController stick)
    {
        var ski = Make("Jetski", null, typeof(Rigidbody));
        // Placed at y = -1, one unit under the line that the floating test puts at 0. With
        // floatHeight 2 this gives the 1 + 1 / 2 lift factor traced in J21.
        ski.transform.position = new Vector3(0, -1, 0);
        return Setup<JetskiController>(ski, j =>
        {
            j.jetskiMesh = Make("Mesh", ski.transform); j.leftController = stick;
            j.floatHeight = 2; j.jetSkiSpeed = 50; j.jetSkiReverseSpeed = 30; j.rotationFactor = 90;
        });
    }

    [Fact]
    public void J21_JetskiFloatsAndKeyAndStickDriveIt()
    {
        var stick = Stick();
        var ski = Jetski(stick);
        Engine.SetKey(KeyCode.W, true);
        Touch(stick, -100, 0);
        Engine.Step(0.1f);

        // lift 9.81 * (1 + 1 / 2) and push 10 * 50 * 0.1, each over 0.1 s
        Near(new Vector3(0, 1.4715f, 5), V(ski));
        // A stick deflection of -1 times rotationFactor 90 over 0.1 s turns the yaw by -9, which
        // eulerAngles reports as 351.
        Assert.Equal(351f, ski.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void JetskiBackButtonDrivesItAndSmallStickDoesNotTurnIt()
    {
        var stick = Stick();
        var ski = Jetski(stick);
        Touch(stick, 25, 0);
        // The back button stands in for the key, with the reverse speed 30 in place of 50.
        ski._b_bMoveBack(true);
        Engine.Step(0.1f);

        // This mirrors the forward push: 10 * 30 * 0.1 over 0.1 s gives -3 on z.
        Assert.Equal(-3f, V(ski).z, 3);
        // A deflection of 25 / 100 = 0.25 leaves the yaw exactly at 0.
        Assert.Equal(0f, ski.transform.eulerAngles.y);
    }

    [Fact]
    public void FloatingWiresLiftOnlyBelowTheLineAndRisingSpeedDampsIt()
    {
        // at the top of the float band and 1 under the line, both rising at 1
        var wires = new[] { 2f, -1f }.Select(y =>
        {
            var go = Make("Wire", null, typeof(Rigidbody));
            go.transform.position = new Vector3(0, y, 0);
            go.GetComponent<Rigidbody>().velocity = Vector3.up;
            // Each wire floats itself: its own object is set as the mesh whose height is measured.
            return Setup<FloatingWires>(go, w => { w.jetskiMesh = go; w.floatHeight = 2; w.bounceDamp = 0.5f; });
        }).ToArray();
        Engine.Step(0.1f);

        // 9.81 * (1.5 - 1 * 0.5) over 0.1 s on top of the 1 it had
        Assert.Equal(new[] { 1f, 1.981f }, wires.Select(w => (float)Math.Round(V(w).y, 3)));
    }

    // the parachute (rigidbody, animator), its canopy and the feet that detect the landing
    (ParashuteManager, BaseDetector, GameObject canopy) Chute()
    {
        var chute = Make("Parachute", null, typeof(Rigidbody), typeof(Animator), typeof(ParashuteManager));
        var canopy = Make("Canopy", chute.transform);
        var feet = Setup<BaseDetector>(Make("Feet", chute.transform), b => b._go_ParashuteFBX = canopy);
        return (chute.GetComponent<ParashuteManager>(), feet, canopy);
    }

    [Fact]
    public void J22_TiltAndKeysSteerParachuteAndGroundLandingCompletesOnce()
    {
        Level();
        var (chute, feet, canopy) = Chute();
        // The first step starts the parachute before any tilt or key input arrives.
        Engine.Step(0.1f);
        Engine.SetAcceleration(new Vector3(0.5f, 0, 0));
        Engine.SetKey(KeyCode.UpArrow, true);
        Engine.Step(0.1f);
        // tilt 30 twice on x and once on z, the key 120 on z, over 0.1 s
        Near(new Vector3(6, 0, 15), V(chute));

        var ground = Thing("SM_Env_Snow_Ground_01");
        // Both a collision and a trigger are sent for the ground. The landing trigger "LAnding"
        // must be set and the canopy hidden.
        feet.SendMessage("OnCollisionEnter", new Collision(ground));
        feet.SendMessage("OnTriggerEnter", ground);
        Assert.Equal((true, false), (chute.GetComponent<Animator>().IsTriggerSet("LAnding"), canopy.activeSelf));
        // Five seconds allow the outcome panel to appear; complete must be shown and failed must
        // not.
        Run(5f);
        Assert.Equal((true, false), (ui.LevelCompletePanel.activeSelf, ui.LevelFailedPanel.activeSelf));
    }

    [Fact]
    public void ParachuteOnTreeFailsOnceAndLaterGroundDoesNotComplete()
    {
        Level();
        var (chute, feet, canopy) = Chute();
        Engine.Step(0.1f);
        var tree = Thing("SM_Env_TreeBirch_04");
        // The tree comes first, then ground; the later ground must not override the failure.
        feet.SendMessage("OnTriggerEnter", tree);
        feet.SendMessage("OnCollisionEnter", new Collision(tree));
        feet.SendMessage("OnTriggerEnter", Thing("SM_Env_Ground"));
        Run(5f);
        // After a tree landing the canopy stays up, the failed panel shows, complete does not, and
        // the minimap's GUIManager is off.
        Assert.Equal((true, true, false, false), (canopy.activeSelf, ui.LevelFailedPanel.activeSelf, ui.LevelCompletePanel.activeSelf,
            gm.minimapCam.GetComponent<GUIManager>().enabled));
    }

    [Fact]
    public void J23_PoolBuildsPrefabsInTurnAndTracksRecycleKeepingOvershoot()
    {
        // The prefabs stay inactive. name[3] is the letter after "Car", so the pool order can be
        // read from the clone names.
        var prefabs = new[] { "CarA", "CarB" }.Select(n => Off(Make(n, null, typeof(PooledTrack)))).ToArray();
        foreach (var p in prefabs) p.GetComponent<PooledTrack>().trackSpeed = 30;
        var pool = Setup<TrafficPool>(Make("Traffic"), p => { p.objectsToPool = prefabs; p.amountToPool = 7; p.poolStartPos = Make("Start"); });
        Engine.Step(0.1f);
        // Seven objects built from the two prefabs in turn give A B A B A B A.
        Assert.Equal("A B A B A B A", string.Join(" ", pool.pooledObjects.Select(o => o.name[3])));

        pool.InitialTracks();
        // InitialTracks places six objects at x 50 to 300 in steps of 50 and leaves the seventh
        // inactive, which shows here as 0.
        Assert.Equal(new float[] { 50, 100, 150, 200, 250, 300, 0 }, pool.pooledObjects.Select(o => o.activeSelf ? o.transform.position.x : 0));

        var t = pool.pooledObjects[2].transform;
        // Object 2 is put at z 98, so one frame at trackSpeed 30 takes it to 98 + 3 = 101.
        t.localPosition = new Vector3(150, 0, 98);
        Engine.Step(0.1f);
        // Object 0 moves 30 * 0.1 = 3 along z in the frame.
        Assert.Equal(3f, pool.pooledObjects[0].transform.localPosition.z, 3);
        // the first free object in the pool is the track just passed, back in its lane at 1
        Near(new Vector3(150, 0, 1), t.localPosition);
        // The recycled track is active again, and the seventh object is still unused.
        Assert.Equal((true, false), (t.gameObject.activeSelf, pool.pooledObjects[6].activeSelf));
    }

    [Fact]
    public void J24_SmoothFollowTrailsTargetAtDistanceAndHeight()
    {
        var target = Make("Target");
        // The target sits at height 1 and faces yaw 90.
        target.transform.position = new Vector3(0, 1, 0);
        target.transform.eulerAngles = new Vector3(0, 90, 0);
        var cam = Setup<SmoothFollow>(Make("Cam"), f =>
        {
            f.target = target.transform;
            // The damping fields are private, so reflection sets them to 5. With 5 * 0.1 = 0.5,
            // the camera covers half the gap each frame.
            foreach (var n in new[] { "rotationDamping", "heightDamping" })
                typeof(SmoothFollow).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, 5f);
        }).transform;

        Engine.Step(0.1f);
        // half way to the target's yaw and height in one 0.1 s frame, 10 back
        Assert.Equal(45f, cam.eulerAngles.y, 1);
        // Yaw 45 placed 10 back gives -10 * sin 45 = -7.0711 on both x and z. The height is half
        // of 6, which is 3.
        Near(new Vector3(-7.0711f, 3, -7.0711f), cam.position);
        Run(3f);
        // Once settled, the camera sits 10 behind yaw 90 at x -10, and at 6: the target's 1 plus a
        // height of 5.
        Near(new Vector3(-10, 6, 0), cam.position);
    }
}

/*
 * Checks the game's standalone behaviour components with one scenario per test. Put builds each
 * object so that fields are set before its enable-time code runs. Listeners from Count tally how
 * often each UnityEvent fires. SendMessage delivers the trigger, collision and editor callbacks by
 * hand, and the expected timings are checked after each Run call. Some tests change
 * Time.timeScale, PlayerPrefs or the scene builder, so each expectation is read right after the
 * step that should cause it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    // a scene object: inactive, components added, fields set, then active
    static T Put<T>(System.Action<T> set = null, params System.Type[] with) where T : Component
    {
        // The object is made inactive before any AddComponent. That way, Awake and OnEnable of the
        // extra components and of T run only at the final SetActive(true), after set has assigned
        // the fields.
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        // with is a params array, so calling Put with no types adds only T.
        foreach (var t in with) go.AddComponent(t);
        var c = go.AddComponent<T>();
        // set is optional. Passing null leaves T with its field initializers.
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Builds a collider to pass in trigger and collision messages. The tag defaults to Untagged,
    /// so the body matches no tag list unless one is given.
    /// </summary>
    static Collider Body(string name, string tag = "Untagged") { var c = Add<BoxCollider>(name); c.tag = tag; return c; }

    /// <summary>
    /// Each call captures its own counter and returns a reader for it. A test can therefore attach
    /// counts at different moments and read them independently.
    /// </summary>
    static System.Func<int> Count(UnityEvent e) { int n = 0; e.AddListener(() => n++); return () => n; }

    /// <summary>
    /// Vectors are compared by a distance under 0.01, not by exact equality, because interpolated
    /// positions and Euler angles carry float error. On failure, the message shows both values.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

    [Fact]
    public void J43_ContactEventsFireForListedTags()
    {
        var player = Body("Player", "Player");
        // The lamp matches the Player tag and the Player name. Its Light starts disabled, so the
        // later true and false readings show the enter and exit handlers switching it. Light and
        // streetLight exist before OnTrigger wakes.
        var lamp = Put<OnTrigger>(t => { t.tagsToDetect.Add("Player"); t.NameToDetect.Add("Player"); t.GetComponent<Light>().enabled = false; }, typeof(Light), typeof(streetLight));
        var wall = Put<OnCollision>(c => c.tagsToDetect.Add("Player"));
        var enter = Count(lamp.triggerEnter); var hit = Count(wall.collisionEnter);
        // The Dog body is Untagged, so this entry must not count. The expected count of 1 comes
        // from the player alone.
        lamp.SendMessage("OnTriggerEnter", Body("Dog"));
        lamp.SendMessage("OnTriggerEnter", player); wall.SendMessage("OnCollisionEnter", new Collision(player));
        Assert.Equal((1, 1, true), (enter(), hit(), lamp.GetComponent<Light>().enabled));

        // The exit counters are attached only now, so the earlier enter events cannot reach them.
        var exit = Count(lamp.triggerExit); var left = Count(wall.collisionExit);
        lamp.SendMessage("OnTriggerExit", player); wall.SendMessage("OnCollisionExit", new Collision(player));
        Assert.Equal((1, 1, false), (exit(), left(), lamp.GetComponent<Light>().enabled));
    }

    [Fact]
    public void ContactHandlersActOnlyOnTheirObjects()
    {
        var gate = Put<DestroyObjectCollision>(null, typeof(BoxCollider));
        var car = Body("Car"); var van = Body("Van");
        // Both bodies enter the same gate, but the results differ. The Car is expected to survive,
        // the Van to be destroyed, and the gate's own collider to end disabled.
        gate.SendMessage("OnTriggerEnter", car); gate.SendMessage("OnTriggerEnter", van);
        Run(0.1f);
        // Unity's overloaded == makes a destroyed object equal null, and its bool conversion is
        // false. This is how the assertion checks which object is gone.
        Assert.True(car && van == null && !gate.GetComponent<Collider>().enabled);

        var seat = Put<Rotate_Axis>(r => r.y = 90);
        var cousin = Body("Cousin1").gameObject.AddComponent<Rigidbody>();
        // While changeRotation is false, an entering Cousin1 body leaves the rigidbody
        // non-kinematic.
        seat.SendMessage("OnTriggerEnter", cousin.GetComponent<Collider>());
        Assert.False(cousin.isKinematic);
        seat.changeRotation = true;
        // Once the flag is set, the same entry should make the body kinematic and turn it to y =
        // 90. The check uses 89.9 to allow for float error.
        seat.SendMessage("OnTriggerEnter", cousin.GetComponent<Collider>());
        Assert.True(cousin.isKinematic && cousin.transform.localEulerAngles.y > 89.9f);
    }

    [Fact]
    public void DetachAddBodyAndToggleOwnFlag()
    {
        var car = new GameObject("Car"); car.transform.position = Vector3.right;
        // The car is at x = 1 and the part is parented with worldPositionStays false at local
        // zero, so its world position is (1, 0, 0).
        var part = Put<MujheBaapBanaDo>(m => m.transform.SetParent(car.transform, false));
        part.madeMeRootParent(); part.AddRbToMe();
        // After detaching, moving the car back to the origin must not move the part, which stays
        // at Vector3.right.
        car.transform.position = Vector3.zero;
        Assert.True(part.transform.parent == null && part.GetComponent<Rigidbody>());
        Near(Vector3.right, part.transform.position);

        var panel = new GameObject("Panel"); panel.SetActive(false);
        var toggler = Put<ActiveStateToggler>(t => t.transform.SetParent(panel.transform, false));
        // The parent panel is inactive, so the toggler's own flag is true while it is inactive in
        // the hierarchy. The expected false shows that ToggleActive flips activeSelf.
        toggler.ToggleActive();
        Assert.False(toggler.gameObject.activeSelf);
    }

    [Fact]
    public void J44_TimeEventFiresAfterItsWaitAndRepeats()
    {
        var timer = Put<TimeEvent>(t => { t.timeToWait = 1; t.repeatEvent = true; });
        var fired = Count(timer.timedEvent);
        // With timeToWait 1 and repeating on, the counts are 0 at 0.5 s, 1 at 1.5 s and 2 at 2.5
        // s.
        Run(0.5f); Assert.Equal(0, fired());
        Run(1f); Assert.Equal(1, fired());
        Run(1f); Assert.Equal(2, fired());
        // A deactivated timer must not fire during the next 2 seconds.
        timer.gameObject.SetActive(false);
        Run(2f); Assert.Equal(2, fired());
    }

    [Fact]
    public void RealTimeEventRunsWhilePaused()
    {
        Time.timeScale = 0;
        var timer = Put<TimeEvent>(t => { t.timeToWait = 1; t.waitRealTime = true; });
        // With timeScale at 0, the real-time timer fires once within 2 seconds, while the
        // game-time Delay of 1 has not run out.
        var after = Put<AfterTimeFunctions>(a => a.Delay = 1);
        var real = Count(timer.timedEvent); var game = Count(after.ActicateThese);
        Run(2f); Assert.Equal((1, 0), (real(), game()));
        Time.timeScale = 1;
        // After timeScale returns to 1, the game-time event fires within 1.5 s. The non-repeating
        // timer stays at 1.
        Run(1.5f); Assert.Equal((1, 1), (real(), game()));
    }

    [Fact]
    public void DisableMeHidesAfterEachEnableOrDestroys()
    {
        var hide = Put<DisableMe>(d => d.time = 1);
        var gone = Put<DisableMe>(d => { d.time = 1; d.destroy = true; });
        // Both objects wait 1 second. By 1.5 s the first is deactivated and the second destroyed.
        Run(1.5f);
        Assert.True(!hide.gameObject.activeSelf && gone == null);
        // Reactivating the object restarts its wait. It is still active 0.5 s later and off again
        // 1.5 s after being re-enabled.
        hide.gameObject.SetActive(true);
        Run(0.5f); Assert.True(hide.gameObject.activeSelf);
        Run(1f); Assert.False(hide.gameObject.activeSelf);
    }

    [Fact]
    public void LookAtCameraTurnsObjectsOnInTurnAndWraps()
    {
        var z = new[] { new GameObject("Z1"), new GameObject("Z2") };
        foreach (var o in z) o.SetActive(false);
        Put<LookAtCamera>(l => l.Z = z);
        // Both objects start inactive. Z1 should be on by 0.8 s and Z2 by 1.3 s.
        Run(0.8f);
        Assert.True(z[0].activeSelf && !z[1].activeSelf);
        Run(0.5f); Assert.True(z[1].activeSelf);
        // With Z1 switched off by hand, seeing Z1 on again by 1.8 s shows that the turn order
        // wraps back to the start.
        z[0].SetActive(false);
        Run(0.5f); Assert.True(z[0].activeSelf);
    }

    [Fact]
    public void HintShowsInTurnEvenWhilePausedOrAtRandom()
    {
        // Builds a two-entry hintLoading with its own Text object. i sets the starting hintsIndex
        // and inTurn sets isLinear.
        System.Func<int, bool, hintLoading> hint = (i, inTurn) => Put<hintLoading>(h => { h.hints = new[] { "a", "b" }; h.hint_text = Add<Text>("Hint").gameObject; h.isLinear = inTurn; h.hintsIndex = i; });
        System.Func<hintLoading, string> shown = h => h.hint_text.GetComponent<Text>().text;
        Time.timeScale = 0;
        var first = hint(-1, true);
        // With time paused, a linear hint starting at -1 shows "a" after 3.5 s, so its timing does
        // not stop at timeScale 0.
        Run(3.5f); Assert.Equal("a", shown(first));
        Time.timeScale = 1;
        var last = hint(1, true); var random = hint(0, false);
        Run(3.5f);
        // The linear hint that starts at the last index, 1, should end with empty text and index
        // -1. The random hint should show the entry its final index points to.
        Assert.Equal(("", -1, random.hints[random.hintsIndex]), (shown(last), last.hintsIndex, shown(random)));
    }

    [Fact]
    public void J45_LerpRotateLandsOnFinalAnglesAndFiresOnce()
    {
        var door = Put<LerpRotate>(l => { l.finalEulerAngles = new Vector3(0, 90, 0); l.lerpDuration = 1; });
        var ended = Count(door.lerpEndEvent);
        // The 45 degrees expected after 0.6 s in total places the halfway point of the 1 second,
        // 90 degree turn at half a second after the first 0.1 s step.
        Run(0.1f); Run(0.5f);
        Near(new Vector3(0, 45, 0), door.transform.localEulerAngles);
        Run(1f);
        Near(new Vector3(0, 90, 0), door.transform.localEulerAngles);
        // Another second leaves the door exactly at 90 degrees, with the end event fired once
        // rather than once per frame afterwards.
        Assert.Equal(1, ended());
    }

    [Fact]
    public void LerpPositionGoesToOffsetAndBack()
    {
        var seat = new GameObject("Seat"); seat.transform.position = new Vector3(0, 2, 4);
        var rig = new GameObject("Rig"); rig.transform.position = Vector3.forward;
        // The rig is at z = 1 and the seat is at (0, 2, 4), so the camera's local and world
        // positions differ.
        var cam = Put<LerpPosition>(l => { l.transform.SetParent(rig.transform, false); l.Offset = seat.transform; l.lerpDuration = 1; });
        var ended = Count(cam.lerpEndEvent);
        // StartLerp is given local Vector3.right and zero angles. After 1.2 s the camera is
        // expected at the seat's world position.
        cam.StartLerp(Vector3.right, Vector3.zero);
        Run(1.2f); Near(seat.transform.position, cam.transform.position);
        // The reverse lerp is given the current local pose and is expected to return the camera to
        // local Vector3.right. Each lerp fires the end event once, for 2 in total.
        cam.StartReverseLerp(cam.transform.localPosition, cam.transform.localEulerAngles);
        Run(1.2f); Near(Vector3.right, cam.transform.localPosition);
        Assert.Equal(2, ended());
    }

    [Fact]
    public void FootStepsFadeInThenOutAndGo()
    {
        var steps = Put<LerpFootStepAlpha>(f => Make("Step", f.transform, typeof(SpriteRenderer)));
        var step = steps.GetComponentInChildren<SpriteRenderer>();
        // The step sprite's alpha should rise to 0.5 at 0.5 s (to two decimals) and be exactly 1
        // at 1.1 s.
        Run(0.5f); Assert.Equal(0.5f, step.color.a, 2);
        Run(0.6f); Assert.Equal(1f, step.color.a);
        // stepDisable reverses the fade: alpha 0.5 after 0.5 s, then 0 at 1.1 s, when the whole
        // object has also been destroyed.
        steps.stepDisable();
        Run(0.5f); Assert.Equal(0.5f, step.color.a, 2);
        Run(0.6f); Assert.True(step.color.a == 0f && steps == null);
    }

    [Fact]
    public void LoadingSpinsAndNpcTurnsOnlyItsYaw()
    {
        var spinner = Put<RotateLoading>(r => r.speed = 75);
        Run(1f);
        // With speed 75, the spinner is expected at z = 10 after one second, with x and y
        // untouched.
        Near(new Vector3(0, 0, 10), spinner.transform.localEulerAngles);
        var npc = Put<NPCRotating>(n => n.transform.localEulerAngles = new Vector3(10, 0, 0));
        // MoveToThisAngel(90) should set the yaw to 90 and keep the 10 degree pitch.
        npc.MoveToThisAngel(90);
        Near(new Vector3(10, 90, 0), npc.transform.localEulerAngles);
    }

    [Fact]
    public void DistanceBarShowsHalfTheDistanceRatio()
    {
        var player = new GameObject("Player");
        // The GameManager is disabled, so only its player reference matters here. The player sits
        // at the origin.
        Put<GameManager>(g => { g.player = player; g.enabled = false; });
        var kid = new GameObject("Kid"); kid.transform.position = new Vector3(0, 0, 4);
        var bar = Put<DistanceCalculate>(d => { d.kid = kid.transform; d.Bar_Fill = Add<Image>("Fill"); d.distanceSlider = Add<Slider>("Slider"); });
        // This step gives the bar a frame with the kid 4 units away before the kid moves to 8.
        Run(0.1f);
        kid.transform.position = new Vector3(0, 0, 8);
        Run(0.1f);
        // Per the test name, half of the ratio 8 / 4 gives the 1 expected for both the fill and
        // the slider.
        Assert.Equal((1f, 1f), (bar.Bar_Fill.fillAmount, bar.distanceSlider.value));
    }

    [Fact]
    public void J46_AnimationHelpersStartPauseResumeAndPlay()
    {
        var door = Put<StartAnimation>(s => s.StartAnim = "Open", typeof(Animator));
        Run(0.1f);
        // After the first frame, the bool parameter named by StartAnim is expected to be set.
        Assert.True(door.GetComponent<Animator>().GetBool("Open"));

        var clip = Put<Anim_Event>(null, typeof(Animator), typeof(CanvasGroup));
        var called = Count(clip.AnimEvent);
        // PauseAnim should zero both the animator speed and the canvas alpha. ResumeAnim restores
        // both to 1, and CallAnimEvent invokes AnimEvent once.
        clip.SendMessage("PauseAnim");
        Assert.Equal((0f, 0f), (clip.GetComponent<Animator>().speed, clip.GetComponent<CanvasGroup>().alpha));
        clip.SendMessage("ResumeAnim"); clip.SendMessage("CallAnimEvent");
        Assert.Equal((1f, 1f, 1), (clip.GetComponent<Animator>().speed, clip.GetComponent<CanvasGroup>().alpha, called()));

        var panel = new GameObject("Panel"); panel.SetActive(false);
        // EasyTween is added before PlayUIAnim so that its panel can be set in the configure step.
        // PlayAnim should activate that panel.
        Put<PlayUIAnim>(p => p.GetComponent<EasyTween>().panel = panel, typeof(EasyTween)).PlayAnim();
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void AutoTypeRestartsOnEachEnable()
    {
        var text = Put<AutoType>(a => a.story = "Hi!", typeof(Text)).GetComponent<Text>();
        // Right after activation only the first letter shows, and by 0.5 s all three characters
        // do.
        Assert.Equal("H", text.text);
        Run(0.5f); Assert.Equal("Hi!", text.text);
        // Turning the object off and on makes typing start again from the first letter.
        text.gameObject.SetActive(false); text.gameObject.SetActive(true);
        Assert.Equal("H", text.text);
    }

    [Fact]
    public void AllMeshesHiddenObjectsKept()
    {
        var car = Put<DisableAllMeshes>(d => Make("Wheel", d.transform, typeof(MeshRenderer)), typeof(MeshRenderer));
        Run(0.1f);
        // The root and the Wheel child both have MeshRenderers. Every renderer must be disabled
        // while the child object itself stays active.
        Assert.All(car.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        Assert.True(car.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void RopeLineFollowsBothEndsUntilOneGoes()
    {
        var a = new GameObject("A"); var b = new GameObject("B"); b.transform.position = Vector3.down;
        Put<RopeLine>(r => { r.gameObject1 = a; r.gameObject2 = b; r._f_TimeScale = 0.5f; });
        Run(0.1f);
        var l = Object.FindObjectOfType<LineRenderer>();
        // The rope ends start at the origin and one unit down. _f_TimeScale of 0.5 is expected to
        // become Time.timeScale.
        Assert.Equal((0.5f, Vector3.zero, Vector3.down), (Time.timeScale, l.GetPosition(0), l.GetPosition(1)));
        // Once B is destroyed, moving A up no longer updates point 0, which stays at the origin.
        Object.Destroy(b); Run(0.1f);
        a.transform.position = Vector3.up; Run(0.1f);
        Assert.Equal(Vector3.zero, l.GetPosition(0));
    }

    [Fact]
    public void GizmoDrawsRayAndCube()
    {
        // With GSize 2 at x = 1, the expected draws are a ray from the position along (0, 0, 0.5)
        // and a unit cube at the origin, as recorded in Gizmos.drawn.
        Put<GizmoObject>(g => { g.GSize = 2; g.transform.position = Vector3.right; }).SendMessage("OnDrawGizmos");
        Assert.Equal(new[] { "Ray " + Vector3.right + " " + new Vector3(0, 0, 0.5f), "Cube " + Vector3.zero + " " + Vector3.one }, Gizmos.drawn);
        // The matrix scales by 2 and translates to the position: 0.5 × 2 + 1 = 2 on x, and 0.5 × 2
        // = 1 on y and z.
        Assert.Equal(new Vector3(2, 1, 1), Gizmos.matrix.MultiplyPoint(Vector3.one / 2));
    }

    [Fact]
    public void KeyKSavesNumberedScreenshots()
    {
        // The counter starts at 3. Each K press saves the file named with the current number and
        // then increments it, so two presses write 3 and 4 and leave 5 stored.
        PlayerPrefs.SetInt("Screenshot", 3);
        Put<CaptureScreen>();
        Engine.PressKey(KeyCode.K); Run(0.1f);
        Engine.PressKey(KeyCode.K); Run(0.1f);
        Assert.Equal(new[] { "Screenshot3.png", "Screenshot4.png" }, Application.screenshots);
        Assert.Equal(5, PlayerPrefs.GetInt("Screenshot"));
    }

    [Fact]
    public void OneEnvironmentSurvivesSceneLoads()
    {
        // The builder registered for scene 1 puts an Environment_main in that scene on each load.
        Engine.SetSceneBuilder(1, () => Put<Environment_main>());
        Engine.LoadFirstScene(1); Run(0.1f);
        var first = Object.FindObjectOfType<Environment_main>();
        // After reloading scene 1 and two steps, exactly one Environment_main must exist, and it
        // must be the first instance.
        SceneManager.LoadScene(1); Run(0.1f); Run(0.1f);
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<Environment_main>()));
    }
}

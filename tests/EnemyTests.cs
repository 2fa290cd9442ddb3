/*
 * Tests the enemy AI through detection, chasing, fist, melee-weapon and ranged attacks, damage,
 * death, kill counting and waypoint patrols. The constructor builds one shared level with a
 * player, GameManager and UI, steps once and resumes play. Enemy creates each foe inactive, with
 * its sensor, fist and full component set, so configuration is in place before its Start runs.
 * Tests send sensor, collision and hit messages directly, call the attack state script through
 * Swing, and read results from health, animator triggers, the navigation target and UI panels.
 */
using System;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using AI = EnemyAI_Alternate;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Filled by the constructor. pc is the player's capsule and serves as the collider in every
    /// sensor and hit message.
    /// </summary>
    GameManager gm; UIController ui; GameObject player; Collider pc;

    /// <summary>
    /// Creating the object inactive makes components added next wait for activation.
    /// </summary>
    static GameObject Off(string name, Transform parent = null) { var g = Make(name, parent); g.SetActive(false); return g; }
    /// <summary>
    /// Places a waypoint or target on the ground plane at (x, 0, z).
    /// </summary>
    static GameObject At(float x, float z) { var g = new GameObject("Point"); g.transform.position = new Vector3(x, 0, z); return g; }
    /// <summary>
    /// Passing true finds the sensor even while its Vision parent is inactive, which happens after
    /// the enemy spots the player.
    /// </summary>
    static PlayerDetected Eye(AI a) { return a.GetComponentInChildren<PlayerDetected>(true); }
    static Transform Target(AI a) { return a.GetComponent<AICharacterControl>().target; }
    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
    static void Enter(Component c, Collider o) { c.SendMessage("OnTriggerEnter", o); }
    float Gap(AI a) { return Vector3.Distance(a.transform.position, player.transform.position); }
    /// <summary>
    /// Damage checks read health from the controller, for example 90 after one 10-point punch.
    /// </summary>
    float Health { get { return player.GetComponent<vTopDownController>().currentHealth; } }

    // the level as its scene holds it; then the player resumes the game
    public EnemyTests()
    {
        var g = Off("GameManager"); gm = g.AddComponent<GameManager>();
        // The player stands at z = 6, six units from an enemy built at the origin. Tests that need
        // melee range move it to z = 1.
        player = Off("Player"); player.tag = "Player"; player.transform.position = new Vector3(0, 0, 6);
        player.AddComponent<Animator>(); pc = player.AddComponent<CapsuleCollider>(); player.AddComponent<vTopDownController>();
        // saz is assigned while the player is still inactive, so it is set before PlayerScript
        // wakes.
        player.AddComponent<PlayerScript>().saz = Make("Zone", player.transform).AddComponent<SpecialAttackZoneScript>();
        var u = Off("UI"); u.AddComponent<AudioSource>(); ui = u.AddComponent<UIController>();
        ui.cash_text_UI = Make("Cash", u.transform, typeof(Text)); ui.people_text_UI = Make("Kills", u.transform, typeof(Text));
        // The chained assignment makes all of these UI fields refer to the same object.
        ui.timer = ui.ExitCarDoor_UI = ui.SummaryPoint = ui.InGameUI = ui.vehicleControls = ui.controls = ui.Toturial = Make("Ui", u.transform);
        // LevelFailedPanel starts inactive. Several tests treat its activation as the sign that
        // the level failed.
        ui.PausePanel = Make("Pause", u.transform, typeof(EasyTween)); ui.LevelFailedPanel = Off("Failed", u.transform);
        ui.LevelFailedPanel.AddComponent<EasyTween>();
        // levelEnemies of 2 is why one kill shows "1 / 2" and why two counted kills reach the
        // all-killed event.
        gm.player = player; gm.uicontroller = ui; gm.levelEnemies = 2; gm.minimapCam = Make("Map", null, typeof(GUIManager));
        // The MainCamera tag makes this the camera that Camera.main returns.
        gm.player_Cam = Make("Cam", null, typeof(Camera), typeof(v3rdPersonCamera)); gm.player_Cam.tag = "MainCamera";
        g.SetActive(true); player.SetActive(true); u.SetActive(true);
        // This step runs the first frame of the manager, player and UI before ResumeGame, so each
        // test starts after both.
        Engine.Step(0.1f);
        ui.ResumeGame();
    }

    // a woken fist-fighting enemy with a front sensor; its Start runs on the next frame
    AI Enemy(float x, float z, Action<AI> set = null)
    {
        // The enemy stays inactive until the end, so every field set below and in set is in place
        // before activation.
        var e = Off("Enemy"); e.tag = "Enemy"; e.transform.position = new Vector3(x, 0, z);
        // MeleeWeapons and RangedWeapons are always present. Tests choose the attack through
        // Current_Attack_Type.
        foreach (var t in new[] { typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(NavMeshAgent), typeof(ThirdPersonCharacter),
            typeof(AICharacterControl), typeof(HealthManager), typeof(HandToHandCombat), typeof(MeleeWeapons), typeof(RangedWeapons) }) e.AddComponent(t);
        e.GetComponent<HealthManager>().health = 100;
        // Tests set Optimized_AI to YES only where sleeping and waking by the sight volume is
        // being tested.
        var a = e.AddComponent<AI>(); a.Optimized_AI = AI.OPTIMIZED_AI.NO;
        a.rightforearm = Make("RightArm", e.transform, typeof(BoxCollider), typeof(HitCheck)); a.leftforearm = Make("LeftArm", e.transform);
        // The right forearm is the fist: a BoxCollider with HitCheck dealing 10 to Player-tagged
        // colliders, which takes health from 100 to 90.
        var fist = a.rightforearm.GetComponent<HitCheck>(); fist.eai = a; fist.damage = 10; fist.HitObjectTags.Add("Player");
        a.EnemyVision = Make("Vision", e.transform);
        // The sensor sits under Vision, so hiding Vision also takes the sensor out of the active
        // hierarchy.
        Make("Eye", a.EnemyVision.transform).AddComponent<PlayerDetected>().parentEnemyObject = e.transform;
        // A non-lethal hit is expected to clone Blood and Splash and to play one of the
        // getHitAudio clips.
        a.bloodParticle = Make("Blood"); a.bloodSplash_Ground = Make("Splash"); a.getHitAudio = new[] { new AudioClip() };
        set?.Invoke(a);
        e.SetActive(true);
        return a;
    }

    static RunCirclesNavMesh Patrol(AI a, params GameObject[] points)
    {
        var p = a.gameObject.AddComponent<RunCirclesNavMesh>();
        // The patrol drives the enemy's own agent and AICharacterControl, so its waypoint shows up
        // as the target that Target reads.
        p.nma = a.GetComponent<NavMeshAgent>(); p.aicc = a.GetComponent<AICharacterControl>(); p.speed = 2; p.waypoint = points;
        return p;
    }

    // the attack state's script as the animator calls it mid-swing, past the point that allows movement
    static MeleeAttack_StateScript Swing(AI a)
    {
        var s = ScriptableObject.CreateInstance<MeleeAttack_StateScript>();
        // The state info at normalized time 0.4 lies past allowMovementAt 0.3 and short of
        // endDamage 0.6.
        s.characterType = MeleeAttack_StateScript.CharacterType.EnemyAlternate_AI; s.endDamage = 0.6f; s.allowMovementAt = 0.3f;
        s.OnStateUpdate(Anim(a), new AnimatorStateInfo("Attack", 0.4f), 0);
        return s;
    }

    [Fact]
    public void J25_SeenPlayerIsChasedAndPartnersAlerted()
    {
        var mate = Enemy(4, 0);
        var a = Enemy(0, 0, e => { e.alertPartnersAfter = AI.AlertPartnersAfter.PlayerDetected; e.partners = new[] { mate.gameObject }; });
        // One step runs the enemies' Start before the sensor message arrives.
        Engine.Step(0.1f);
        Enter(Eye(a), pc);
        Run(2);
        // The mate learns of the player only through the partners list. Both must be detected, and
        // the watcher's vision hidden.
        Assert.True(a.playerDetected && mate.playerDetected && !a.EnemyVision.activeSelf);
        // Chasing for 2 s closes the starting gap of 6 to between 4 and 4.8.
        Assert.InRange(Gap(a), 4f, 4.8f);
    }

    [Fact]
    public void FrontSensorNeedsLineOfSight()
    {
        var a = Enemy(0, 0);
        // The wall at (0, 1, 3) stands between the enemy at the origin and the player at z = 6, so
        // the first sighting must not count.
        var wall = Make("Wall", null, typeof(BoxCollider)); wall.transform.position = new Vector3(0, 1, 3);
        Run(0.2f);
        Enter(Eye(a), pc);
        Run(0.5f);
        Eye(a).SendMessage("OnTriggerExit", pc);
        // After the player leaves and the wall is turned off, a new entry must be detected within
        // a single step.
        wall.SetActive(false);
        Run(0.5f);
        Assert.False(a.playerDetected);
        Enter(Eye(a), pc);
        Engine.Step(0.1f);
        Assert.True(a.playerDetected);
    }

    [Fact]
    public void RearSensorIgnoresCrouchingAndDisguisedPlayer()
    {
        var a = Enemy(0, 0, e => Eye(e).visionType = PlayerDetected.VisionType.RearVision);
        Run(0.2f);
        var input = player.GetComponent<vTopDownController>();
        input.crouch = true;
        // The rear sensor reports through OnTriggerStay. Neither a crouching player nor one named
        // PoliceDisguise is detected.
        Eye(a).SendMessage("OnTriggerStay", pc);
        input.crouch = false; player.name = "PoliceDisguise";
        Eye(a).SendMessage("OnTriggerStay", pc);
        Assert.False(a.playerDetected);
        player.name = "Player";
        // Only the uncrouched player named Player is detected, and that hides the enemy's vision.
        Eye(a).SendMessage("OnTriggerStay", pc);
        Assert.True(a.playerDetected && !a.EnemyVision.activeSelf);
    }

    [Fact]
    public void CameraSightFailsLevelAndRunOnSightRunsAway()
    {
        var cam = Make("SecurityCam"); var caught = Off("Caught");
        var d = Make("Eye", Make("Vision", cam.transform).transform).AddComponent<PlayerDetected>();
        // The camera's sensor has no AI behind it, only parentEnemyObject. On sight it is expected
        // to show caughtText and hide itself.
        d.parentEnemyObject = cam.transform; d.visionType = PlayerDetected.VisionType.Camera; d.caughtText = caught;
        var exit = At(-5, 0);
        var a = Enemy(0, 0, e => { Eye(e).visionType = PlayerDetected.VisionType.RunOnSight; Eye(e).runOnSightTarget = exit.transform; });
        Run(0.2f);
        Enter(Eye(a), pc);
        Run(0.2f);
        Eye(a).SendMessage("OnTriggerExit", pc);
        // A run-on-sight enemy retargets to the exit at x = -5 and neither detects the player nor
        // keeps its vision.
        Assert.Equal(exit.transform, Target(a));
        Assert.False(a.EnemyVision.activeSelf || a.playerDetected);
        Run(4);
        // Four seconds after the run-on-sight enemy flees, the level is expected to have failed,
        // before the camera sees the player.
        Assert.True(ui.LevelFailedPanel.activeSelf);
        Enter(d, pc);
        Engine.Step(0.1f);
        Assert.True(caught.activeSelf && !d.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SightVolumeWakesAndSleepsEnemies()
    {
        var a = Enemy(0, 0, e => e.Optimized_AI = AI.OPTIMIZED_AI.YES);
        var sight = Make("Sight", player.transform).AddComponent<enemyInSight>(); sight.playerscript = player.GetComponent<PlayerScript>();
        Run(0.2f);
        var col = a.GetComponent<Collider>(); var list = sight.playerscript.enemiesInSight;
        Enter(sight, col);
        Assert.True(a.nma.enabled && Anim(a).enabled && !a.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(new[] { a.gameObject }, list);
        sight.SendMessage("OnTriggerExit", col);
        // With Optimized_AI YES, entering the sight volume enables the agent and animator,
        // unfreezes the body and lists the enemy. Leaving disables the agent and the AI and clears
        // the list.
        Assert.False(a.nma.enabled || a.enabled || list.Any());
        Enter(sight, col);
        a.PlayerDetected();
        sight.SendMessage("OnTriggerExit", col);
        // Once PlayerDetected has run, leaving the volume still removes the enemy from the list,
        // but the enemy stays enabled.
        Assert.True(a.nma.enabled && a.enabled && !list.Any());
    }

    [Fact]
    public void SmokeResetsDetectionForSevenSeconds()
    {
        player.transform.position = new Vector3(0, 0, 1);
        var a = Enemy(0, 0);
        Engine.Step(0.1f);
        a.PlayerDetected();
        Run(1);
        Eye(a).castLine = true;
        // Starting a coroutine runs it up to its first yield at once, which is why the flags are
        // already cleared on the next line.
        a.StartCoroutine("ResetDetection");
        Assert.False(a.playerDetected || a.inFightingStance || a.EnemyVision.activeSelf || Eye(a).castLine);
        Assert.Null(Target(a));
        Run(4);
        // No punch is triggered 4 s later, and vision returns by 7.2 s in total.
        Assert.False(Anim(a).IsTriggerSet("PunchA"));
        Run(3.2f);
        Assert.True(a.EnemyVision.activeSelf);
    }

    [Fact]
    public void J26_EnemyInRangePunchesPlayerOncePerSwing()
    {
        player.transform.position = new Vector3(0, 0, 1);
        var a = Enemy(0, 0);
        var anim = Anim(a);
        Engine.Step(0.1f);
        a.PlayerDetected();
        Run(4);
        // After 4 s the enemy stands 0.6 to 0.71 from the player. It is in fight stance and has
        // triggered PunchA but not yet PunchB.
        Assert.InRange(Gap(a), 0.6f, 0.71f);
        Assert.True(anim.GetBool("FightStance") && anim.IsTriggerSet("PunchA") && !anim.IsTriggerSet("PunchB"));
        // Swing puts the attack state in its damage window before the fist's trigger messages.
        Swing(a);
        Enter(a.rightforearm.transform, pc);
        // A second entry in the same swing must not hurt again, so health ends at 90, not 80.
        Enter(a.rightforearm.transform, pc);
        Assert.Equal(90, Health);
        // out of reach and back: the first punch loop ends, so no PunchB comes 6 s after it began
        player.transform.position = new Vector3(0, 0, 3); Run(0.2f);
        player.transform.position = new Vector3(0, 0, 1); Run(0.2f);
        // PunchA is cleared by hand, so any trigger seen during the next 2.5 s would have to come
        // from a new punch.
        anim.ResetTrigger("PunchA");
        Run(2.5f);
        Assert.False(anim.IsTriggerSet("PunchB") || anim.IsTriggerSet("PunchA"));
    }

    [Fact]
    public void MeleeWeaponEnemySwingsAndOnlyTheWeaponHurts()
    {
        player.transform.position = new Vector3(0, 0, 1);
        var a = Enemy(0, 0, e =>
        {
            e.Current_Attack_Type = AI.ATTACK_TYPE.MeleeWeapon;
            var w = Make("Bat", e.rightforearm.transform).AddComponent<HitCheck>();
            // The Bat has range 1.5, a rehit time of 1, damage 25 and two swing animations.
            w.Attack_Type = HitCheck.AttackType.MeleeWeapon; w.hasWeapon = true; w.Weapon_Attack_Range = 1.5f; w.Weapon_ReHit_Time = 1;
            w.MeleeWeapon_Animation = new[] { "SwingA", "SwingB" }; w.damage = 25; w.eai = e; w.HitObjectTags.Add("Player");
        });
        Engine.Step(0.1f);
        a.PlayerDetected();
        Run(1.2f);
        // SwingA, the first of MeleeWeapon_Animation, is the trigger expected after 1.2 s, not
        // PunchA.
        Assert.True(Anim(a).IsTriggerSet("SwingA"));
        // Leaving the attack state closes the window, so the weapon entry right after deals
        // nothing.
        Swing(a).OnStateExit(Anim(a), default, 0);
        Enter(a.GetComponent<MeleeWeapons>().Current_Equipped_Weapon, pc);
        Swing(a);
        // With a melee weapon equipped, the bare fist deals nothing even in the window. Only the
        // Bat takes 25, leaving 75.
        Enter(a.rightforearm.transform, pc);
        Assert.Equal(100, Health);
        Enter(a.GetComponent<MeleeWeapons>().Current_Equipped_Weapon, pc);
        Assert.Equal(75, Health);
    }

    [Fact]
    public void RangedEnemyStopsAtRangeAndFiresBursts()
    {
        var a = Enemy(0, 0, e =>
        {
            var gun = Make("Gun", e.rightforearm.transform).AddComponent<WeaponScript>();
            // Range 4, bursts of 3, fire rate 0.2 and damage 10, so one full burst takes health to
            // 70.
            gun.hasWeapon = true; gun.damage = 10; gun.Weapon_Attack_Range = 4; gun.attack_Per_Busts = gun.remainingBurst = 3; gun.fireRate = 0.2f;
            gun.projectile_prefab = Make("Bullet", null, typeof(Rigidbody));
            var r = e.GetComponent<RangedWeapons>(); r.enemyTags.Add("Player");
            // The raycast starts one unit up and one forward of the enemy and checks for Player
            // tags.
            r.RayCast_Pos = Make("Muzzle", e.transform); r.RayCast_Pos.transform.localPosition = new Vector3(0, 1, 1);
            e.Current_Attack_Type = AI.ATTACK_TYPE.RangedWeapon;
        });
        var anim = Anim(a); var rw = a.GetComponent<RangedWeapons>();
        Engine.Step(0.1f);
        a.PlayerDetected();
        Run(3);
        // The ranged enemy stops near its 4-unit range instead of closing in: the gap goes from 6
        // to between 3.9 and 4.01.
        Assert.InRange(Gap(a), 3.9f, 4.01f);
        Assert.True(anim.GetBool("Aim") && anim.IsTriggerSet("Fire"));
        anim.ResetTrigger("Fire");
        // Fire and Instantiate_Projectile are called here directly. The bullet clone is expected
        // to move along +z at 20.
        rw.Fire();
        rw.Instantiate_Projectile();
        Assert.Equal(20, GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody>().velocity.z, 3);
        Run(1);
        Assert.Equal(70, Health);
        // No Fire trigger is pending for a second after the burst. A new one is set within three
        // more seconds.
        Assert.False(anim.IsTriggerSet("Fire"));
        Run(3);
        Assert.True(anim.IsTriggerSet("Fire"));
        var unarmed = Enemy(2, 0).GetComponent<RangedWeapons>();
        // An enemy with no WeaponScript that is marked as firing is expected to clear isFiring
        // within 3.1 s.
        unarmed.isFiring = true; unarmed.Fire();
        Run(3.1f);
        Assert.False(unarmed.isFiring);
    }

    [Fact]
    public void J27_KilledEnemyIsCountedSpawnsLootAndGoes()
    {
        var loot = Off("Loot"); int killed = 0;
        var a = Enemy(0, 0, e =>
        {
            e.instantiateObject = new[] { loot }; e.instantiateAfter = new[] { AI.EnableAfter.ThisEnemyKilled };
            e.ThisKilled.AddListener(() => killed++);
            Make("radarSprite", e.transform, typeof(SpriteRenderer));
        });
        Engine.Step(0.1f);
        // 150 exceeds the 100 health. The repeated lethal hit must not count again, so the text
        // reads 1 / 2 and ThisKilled fires once.
        a.GetHit(150);
        a.GetHit(150);
        Assert.True(Anim(a).GetBool("Dead"));
        Assert.Equal(("Untagged", "1 / 2", 1), (a.tag, ui.people_text_UI.GetComponent<Text>().text, killed));
        // The loot is cloned at the enemy's position raised 0.1 on y.
        Assert.Equal(new Vector3(0, 0.1f, 0), GameObject.Find("Loot(Clone)").transform.position);
        // Death untags the enemy, disables the AI, agent, body collider and fist collider, and
        // hides the radarSprite child.
        Assert.False(a.enabled || a.nma.enabled || a.GetComponent<CapsuleCollider>().enabled || a.rightforearm.GetComponent<BoxCollider>().enabled);
        Assert.False(a.transform.Find("radarSprite").gameObject.activeSelf);
        // The body stays in the scene for a while and is deactivated by 5 s.
        Run(5);
        Assert.False(a.gameObject.activeSelf);
    }

    [Fact]
    public void NonLethalHitBleedsChasesAndFailsProtectedLevel()
    {
        var a = Enemy(0, 0, e => e.levelFailIfKilled = true);
        Engine.Step(0.1f);
        // 30 damage leaves 70 health, spawns blood and splash clones, plays one clip and provokes
        // detection with a GetHit trigger.
        a.GetHit(30);
        Assert.Equal(70, a.GetComponent<HealthManager>().health);
        Assert.True(GameObject.Find("Blood(Clone)") && GameObject.Find("Splash(Clone)"));
        Assert.Single(a.GetComponent<AudioSource>().oneShots);
        Assert.True(a.playerDetected && Anim(a).IsTriggerSet("GetHit"));
        // A further hit halts the agent at speed 0. It moves again at 0.8 after 1.1 s.
        a.GetHit(10);
        Assert.Equal(0, a.nma.speed);
        Run(1.1f);
        Assert.Equal(0.8f, a.nma.speed);
        Assert.False(ui.LevelFailedPanel.activeSelf);
        // The hit of 60 uses up the remaining 60 health. Because levelFailIfKilled is set, the
        // level fails within 3 s.
        a.GetHit(60); a.GetHit(10);
        Run(3);
        Assert.True(ui.LevelFailedPanel.activeSelf);
    }

    [Fact]
    public void CarAnimationAndHitKillsFollowTheKillCount()
    {
        var loot = Off("Loot"); string said = "";
        AI Counted(bool counts) => Enemy(0, 0, e =>
        {
            // A NoKilled threshold of 1 feeds one event and the level total feeds the other. Each
            // appends a word to said.
            e.NoKilled = 1; e.NoOfKilled.AddListener(() => said += "one "); e.AllKilled.AddListener(() => said += "all ");
            e.instantiateObject = new[] { loot, loot }; e.instantiateAfter = new[] { AI.EnableAfter.NumberOfEnemies, AI.EnableAfter.AllEnemiesKilled };
            // The first loot follows 1 kill and the second follows all kills.
            // incrementEnemiesKilled decides whether this enemy counts.
            e.InstantiateAfter_NoKilled = new[] { 1, 0 }; e.incrementEnemiesKilled = counts;
        });
        // Only a and b count, and levelEnemies is 2, so together they make all.
        var uncounted = Counted(false); var a = Counted(true); var b = Counted(true);
        var car = Make("Car", null, typeof(BoxCollider)); car.tag = "PlayerCar";
        Engine.Step(0.1f);
        // Contact with the player's capsule does not kill. A collider tagged PlayerCar does kill,
        // yet the uncounted enemy raises no event and leaves enemiesDefeated at 0.
        uncounted.SendMessage("OnCollisionEnter", new Collision(pc));
        Assert.False(uncounted.isDead);
        uncounted.SendMessage("OnCollisionEnter", new Collision(car.GetComponent<Collider>()));
        Assert.Equal(("", 0, true), (said, gm.enemiesDefeated, uncounted.isDead));
        // Killing a through the animator path reaches the one-kill threshold. b's 200 damage then
        // reaches the total.
        a.CallGetHitFromAnimator();
        Assert.Equal("one ", said);
        b.GetHit(200);
        Assert.Equal("one all ", said);
        // Each of the two thresholds spawned one loot clone.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Loot(Clone)"));
    }

    [Fact]
    public void HealthBarShrinksAndGoesAtDeath()
    {
        var a = Enemy(0, 0, e => Make("Bar", Make("Canvas", e.transform).transform, typeof(EnemyHealthBarScript)));
        var bar = a.GetComponentInChildren<EnemyHealthBarScript>();
        Engine.Step(0.1f);
        a.GetHit(25);
        Engine.Step(0.1f);
        // 25 of 100 health leaves the bar scaled to 0.75 on x after the next frame.
        Assert.Equal(new Vector3(0.75f, 1, 1), bar.transform.localScale);
        a.GetHit(100);
        Run(0.3f);
        // The fatal hit destroys the bar within 0.3 s.
        Assert.True(bar == null);
    }

    [Fact]
    public void J28_PatrolWalksItsWaypointsAndLoops()
    {
        RunCirclesNavMesh p = null; var w0 = At(0, 4);
        var a = Enemy(0, 0, e => p = Patrol(e, w0, At(4, 4)));
        Run(2);
        // The waypoints are (0, 4) and (4, 4). After 2 s the enemy has moved on from index 0 to 1.
        Assert.Equal((0, 1), (p.previousWaypoint, p.currentWaypoint));
        Run(2);
        // Two seconds later it loops back to 0, and the agent's target is w0 again.
        Assert.Equal((1, 0), (p.previousWaypoint, p.currentWaypoint));
        Assert.Equal(w0.transform, Target(a));
    }

    [Fact]
    public void PatrolRouteEndsHaltAtEndOrStopPointOrDestroy()
    {
        RunCirclesNavMesh p = null, q = null; var stop = At(9, 9);
        var c = Enemy(-5, 0, e => Patrol(e, At(-5, 2), At(-5, 4)).destroy = true);
        var a = Enemy(0, 0, e => { p = Patrol(e, At(0, 2), At(0, 4)); p.repeatWaypoints = false; });
        // This route has a third point at (9, 9), and the stop is set to index 2 before
        // activation.
        var b = Enemy(5, 0, e => { q = Patrol(e, At(5, 2), At(5, 4), stop); q.repeatWaypoints = false; q.isStop(true); q.SetStopPoint(2); });
        Run(5);
        // Without repeating, a's patrol stops at the route end, clears the target and makes the
        // body kinematic.
        Assert.False(p.enabled || q.enabled || Target(a));
        Assert.True(a.GetComponent<Rigidbody>().isKinematic);
        // b heads to its stop point with currentWaypoint back at 0. c, with destroy set, is
        // destroyed.
        Assert.Equal(stop.transform, Target(b));
        Assert.Equal(0, q.currentWaypoint);
        Assert.True(c == null);
    }

    [Fact]
    public void DetectionStopsPatrolIdleWatchRestartsIt()
    {
        RunCirclesNavMesh p = null;
        var a = Enemy(0, 0, e => p = Patrol(e, At(0, 2), At(0, 4)));
        Run(2);
        a.PlayerDetected();
        // Detection disables the patrol.
        Assert.False(p.enabled);
        a.IdleWatch();
        // IdleWatch re-enables the patrol from index 0 and sets the StartAnim bool.
        Assert.True(p.enabled && p.currentWaypoint == 0 && Anim(a).GetBool("StartAnim"));
    }
}

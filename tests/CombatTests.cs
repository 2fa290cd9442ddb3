/*
 * Builds a level out of plain objects and drives the player's combat scripts by direct calls,
 * checking weapon cycling and equipping, gun fire at the nearest enemy in sight, thrown blades and
 * grenades, melee hit windows, breakable props, the special knock-out attacks and the water and
 * blocked-area collisions. Each test starts from Level, whose optional callback fills the
 * PlayerScript weapon slots while the player is still switched off, then adds enemies through
 * Enemy and calls Run between steps. Hits go through Touch, which sends OnTriggerEnter with the
 * other object's collider, and attacks are stepped by calling a state script's OnStateEnter and
 * OnStateUpdate with a time from At.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Invector.CharacterController;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests : GameTest
{
    [Fact]
    public void J29_WeaponCyclingSkipsLockedKeepsMeleeAndGunApartAndEndsEmpty()
    {
        var ps = Level(p =>
        {
            // Melee slots are available, locked, available; the one gun has 12 rounds; the first
            // throwable is locked with 2 and the second has 5, so each cycle has a locked slot to
            // pass over.
            p.MeleeWeaponMeshes = new[] { Melee(p, true), Melee(p, false), Melee(p, true) };
            p.RangedWeaponMeshes = new[] { Weapon(p, 12) };
            p.ThrowWeaponPrefabs = new[] { Weapon(p, 2, false), Weapon(p, 5) };
        });
        var m = ps.MeleeWeaponMeshes; var ui = UIController.UC;
        ps.NextMeleeWeapon();
        Assert.True(m[0].gameObject.activeSelf && ps.MeleeAttack_Butt.activeSelf && !ps.Attack_Button.activeSelf);
        // The second press passes over the locked m[1], and the melee slot of Detail_Section then
        // shows m[2]'s sprite.
        ps.NextMeleeWeapon();
        Assert.Same(m[2], ps.currentMeleeWeapon);
        Assert.Same(m[2].weaponSprite, ui.Detail_Section[0].sprite);

        // Choosing the gun puts the melee weapon away and fills the ammo text from its roundLeft
        // of 12.
        ps.NextRangedWeapon();
        Assert.Null(ps.currentMeleeWeapon);
        Assert.False(m[2].gameObject.activeSelf);
        Assert.True(ps.FireGun_Butt.GetComponent<Button>().interactable);
        Assert.Equal("12", ui.gunAmmo_Count_UI.text);
        // Going back to melee clears the gun, and the ammo text falls to 0 rather than keeping 12.
        ps.NextMeleeWeapon();
        Assert.Null(ps.currentRangedWeapon);
        Assert.Equal("0", ui.gunAmmo_Count_UI.text);
        // After these two more presses the melee cycle has run off its end: no weapon, the plain
        // Attack button back and noWeaponImage in the melee slot.
        ps.NextMeleeWeapon(); ps.NextMeleeWeapon();
        Assert.True(ps.Attack_Button.activeSelf);
        Assert.Same(ui.noWeaponImage, ui.Detail_Section[0].sprite);

        // The locked 2-round throwable is passed over, so the count shows the second one's 5; the
        // next press leaves no throwable and a count of 0.
        ps.NextThrowableWeapon();
        Assert.Equal("5", ui.throw_Count_UI.text);
        Assert.True(ps.ThrowAttack_Butt.GetComponent<Button>().interactable);
        ps.NextThrowableWeapon();
        Assert.Null(ps.currentThrowWeapon);
        Assert.Equal("0", ui.throw_Count_UI.text);
    }

    [Fact]
    public void EquipUnequipGunSwapsTheButtonsBothWays()
    {
        // With a melee weapon out and crouch on, the first toggle is expected to raise the gun and
        // fire button and drop melee, Attack, Crouch and crouching; the second hides the gun and
        // restores Attack, Crouch and switchMelee, and NextMeleeWeapon brings the melee weapon
        // back.
        var ps = Level(p => { p.MeleeWeaponMeshes = new[] { Melee(p, true) }; p.RangedWeaponMeshes = new[] { Weapon(p, 9) }; });
        ps.NextMeleeWeapon();
        ps.vtdc.crouch = true;
        ps.Equip_Unequip_Gun();
        Assert.True(ps.FireGun_Butt.activeSelf && ps.RangedWeaponMeshes[0].gameObject.activeSelf);
        Assert.False(ps.Attack_Button.activeSelf || ps.CrouchButton.activeSelf || ps.MeleeWeaponMeshes[0].gameObject.activeSelf || ps.vtdc.crouch);
        ps.Equip_Unequip_Gun();
        Assert.False(ps.FireGun_Butt.activeSelf || ps.RangedWeaponMeshes[0].gameObject.activeSelf);
        Assert.True(ps.Attack_Button.activeSelf && ps.CrouchButton.activeSelf && ps.switchMelee.activeSelf);
        ps.NextMeleeWeapon();
        Assert.True(ps.MeleeWeaponMeshes[0].gameObject.activeSelf && ps.MeleeAttack_Butt.activeSelf);
    }

    [Fact]
    public void J30_FiringAimsAtTheNearestEnemyInSightAndWeaponFireHitsIt()
    {
        var ps = Level(p => p.RangedWeaponMeshes = new[] { Weapon(p, 2) });
        // From the origin the near enemy is 5 away (3-4-5) and the far one 10 (6-8-10).
        var near = Enemy(new Vector3(3, 0, 4)); var far = Enemy(new Vector3(-6, 0, 8));
        var sight = Add<enemyInSight>("Sight", ps.transform);
        sight.playerscript = ps;
        // The far enemy enters sight first, so the choice of target cannot come from entry order.
        Touch(sight, far);
        Touch(sight, near);
        ps.NextRangedWeapon();
        Run(.1f);
        var anim = Anim(ps); var gun = ps.currentRangedWeapon;

        ps.Firing();
        // 7 is the WeaponShootAnim_ID that Weapon gives every gun.
        Assert.Equal(7, anim.GetInteger("WeaponShootID"));
        Run(.1f);
        Assert.Same(near.gameObject, ps.currentFireTarget);
        ps.WeaponFire();
        // One shot takes Weapon's damage of 40 off the near enemy's 100 and turns 2 rounds into 1;
        // the far enemy keeps 100.
        Assert.Equal(60, Health(near));
        Assert.Equal(100, Health(far));
        Assert.Equal("1", UIController.UC.gunAmmo_Count_UI.text);
        Assert.Contains(gun.fireSound, gun.GetComponent<AudioSource>().oneShots);
        ps.StopFiring();
        Assert.Null(ps.currentFireTarget);
        Assert.False(anim.GetBool("IsFiring"));
    }

    [Fact]
    public void DeadEnemiesInSightArePrunedAndAnEmptyGunSpendsNothing()
    {
        // The gun has no rounds; the dead enemy at distance 2 is nearer than the living one at 4.
        var ps = Level(p => p.RangedWeaponMeshes = new[] { Weapon(p, 0) });
        var dead = Enemy(new Vector3(0, 0, 2)); var alive = Enemy(new Vector3(4, 0, 0));
        ps.NextRangedWeapon();
        Run(.1f);
        // 500 is well over the 100 health Enemy gives, so this enemy is dead before the list is
        // checked.
        dead.GetHit(500, false);
        ps.enemiesInSight.AddRange(new[] { alive.gameObject, dead.gameObject });
        // The dead entry is expected to be dropped and the only one left to become the target,
        // though the dead one was nearer.
        ps.CheckDistance();
        Assert.Equal(new[] { alive.gameObject }, ps.enemiesInSight);
        Assert.Same(alive.gameObject, ps.currentFireTarget);
        // With 0 rounds the shot changes no health and plays no sound.
        ps.WeaponFire();
        Assert.Equal(100, Health(alive));
        Assert.Empty(ps.currentRangedWeapon.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void J31_ThrownBladeFliesOnceAndStealthKillsAnUnawareEnemy()
    {
        var ps = Level(p => p.ThrowWeaponPrefabs = new[] { Weapon(p, 3, true, Prefab("Blade", typeof(Rigidbody), typeof(NinjaBlades))) });
        var enemy = Enemy(new Vector3(0, 0, 6));
        ps.NextThrowableWeapon();
        Run(.1f);
        var anim = Anim(ps);
        var state = ScriptableObject.CreateInstance<RangeThrowAttack_StateScript>();
        // Fractions of the throw: the blade goes out between .3 and .5, and movement returns from
        // .8.
        state.startFire = .3f; state.endFire = .5f; state.allowMovementAt = .8f;

        ps.ThrowWeaponAttack_Start();
        Assert.True(anim.GetBool("IsThrowing"));
        anim.Play("Throw");
        state.OnStateEnter(anim, At(0f), 0);
        Assert.True(ps.currentThrowWeapon.GetComponent<AudioSource>().isPlaying);
        // Both updates fall inside the .3 to .5 window, yet the count goes only from 3 to 2, so
        // one blade leaves per throw.
        state.OnStateUpdate(anim, At(.35f), 0);
        state.OnStateUpdate(anim, At(.45f), 0);
        Assert.Equal("2", UIController.UC.throw_Count_UI.text);
        var blade = Object.FindObjectOfType<NinjaBlades>();
        // The enemy stands straight ahead on +z, and the blade is expected to fly along it at 20.
        Assert.Equal(new Vector3(0, 0, 20), blade.GetComponent<Rigidbody>().velocity);
        // The enemy never detected the player, so this single blade is expected to kill it.
        Touch(blade, enemy);
        Assert.True(enemy.isDead);
        // .9 is past allowMovementAt .8, so the throw ends and stick input returns.
        state.OnStateUpdate(anim, At(.9f), 0);
        Assert.False(anim.GetBool("IsThrowing"));
        Assert.True(ps.vtdc.receiveLeftStickInput);
        Run(.1f);
        // Compared with == null rather than Assert.Null, because a destroyed engine object
        // compares equal to null.
        Assert.True(blade == null);
    }

    [Fact]
    public void BladeHurtsAnAlertEnemyByItsDamageAndThePlayerBy20()
    {
        var ps = Level();
        var enemy = Enemy(new Vector3(0, 0, 6));
        Run(.1f);
        // This enemy has detected the player, so the blade only subtracts its damageAmnt: 30 from
        // 100 leaves 70.
        enemy.PlayerDetected();
        var prefab = Prefab("Blade", typeof(NinjaBlades));
        prefab.GetComponent<NinjaBlades>().damageAmnt = 30;
        Touch(Object.Instantiate(prefab).transform, enemy);
        Assert.Equal(70, Health(enemy));
        // Touch hands over the other object's Collider, so the player needs one before it can be
        // hit; the same 30-damage blade then leaves the player at 80.
        ps.gameObject.AddComponent<CapsuleCollider>();
        Touch(Object.Instantiate(prefab).transform, ps);
        Assert.Equal(80f, ps.vtdc.currentHealth);
    }

    [Fact]
    public void GrenadeLobsAtTheTargetAndHurtsTheBlastAndSmokeResetsDetection()
    {
        // One grenade built by Bomb: 60 damage, a detonateDelay of .25, hits only Enemy-tagged
        // objects.
        var ps = Level(p => p.ThrowWeaponPrefabs = new[] { Weapon(p, 1, true, Bomb(GenericExplosion.ItemType.Grenade)) });
        var enemy = Enemy(new Vector3(0, 0, 11.5f));
        ps.NextThrowableWeapon();
        Run(.1f);
        enemy.PlayerDetected();
        // The alerted enemy is put in sight by hand, giving the throw a target 11.5 ahead.
        ps.enemiesInSight.Add(enemy.gameObject);
        ps.ThrowWeaponAttack_Start();
        ps.ThrowBladesFire();
        var grenade = Object.FindObjectOfType<GenericExplosion>();
        var lob = grenade.GetComponent<Rigidbody>().velocity;
        // Precision 1 rounds both values to one decimal, so vertical and forward speed must each
        // come out as 7.0.
        Assert.Equal(7f, lob.y, 1);
        Assert.Equal(7f, lob.z, 1);
        // No explosion 0.3 s after the throw, one by 0.4 s; the clone is found by its name, the
        // prefab's name plus (Clone).
        Run(.3f);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        Run(.1f);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Touch(grenade, enemy);
        // The blast takes Bomb's 60 off 100.
        Assert.Equal(40, Health(enemy));
        // A fresh smoke bomb on the enemy undoes its detection and switches its vision off.
        Touch(Object.Instantiate(Bomb(GenericExplosion.ItemType.SmokeBomb)).transform, enemy);
        Assert.False(enemy.playerDetected || enemy.EnemyVision.activeSelf);
    }

    [Fact]
    public void J32_MeleeSwingOpensItsHitWindowAndHitsAnEnemyOnce()
    {
        var ps = Level(p => p.MeleeWeaponMeshes = new[] { Melee(p, true) });
        var enemy = Enemy(new Vector3(0, 0, 1));
        ps.NextMeleeWeapon();
        Run(.1f);
        var anim = Anim(ps); var weapon = ps.currentMeleeWeapon; var trail = weapon.GetComponent<TrailRenderer>();
        var state = ScriptableObject.CreateInstance<MeleeAttack_StateScript>();
        // Damage may land between .2 and .5 of the swing; movement returns at .7.
        state.startDamage = .2f; state.endDamage = .5f; state.allowMovementAt = .7f;

        ps.SpecialMeleeAttack();
        Assert.Equal(3, anim.GetInteger("MeleeAttackID"));
        Assert.False(ps.vtdc.receiveLeftStickInput);
        anim.Play("AttackA");
        state.OnStateEnter(anim, At(0f), 0);
        // Entering the state resets the attack ID to 0 and starts the weapon's sound.
        Assert.Equal(0, anim.GetInteger("MeleeAttackID"));
        Assert.True(weapon.GetComponent<AudioSource>().isPlaying);
        Touch(weapon, enemy);
        // At time 0, before the .2 window opens, a touch does no damage.
        Assert.Equal(100, Health(enemy));
        state.OnStateUpdate(anim, At(.3f), 0);
        Assert.True(trail.enabled);
        Touch(weapon, enemy);
        Touch(weapon, enemy);
        // Two touches inside the window leave the enemy at 50 of 100.
        Assert.Equal(50, Health(enemy));
        // .6 is past endDamage .5, so hitting stops and the trail goes off; .8 is past
        // allowMovementAt .7 and ends the attack.
        state.OnStateUpdate(anim, At(.6f), 0);
        Assert.False(ps.meleeHitting || trail.enabled);
        state.OnStateUpdate(anim, At(.8f), 0);
        Assert.False(anim.GetBool("IsAttacking"));
        Assert.True(ps.vtdc.receiveLeftStickInput);
    }

    [Fact]
    public void PropBreaksOnTheHitAfterItsHealthRunsOut()
    {
        var ps = Level(p => p.MeleeWeaponMeshes = new[] { Melee(p, true) });
        // The crate stays off until propHealth, hitParticle and the listener are set, then is
        // switched on.
        var go = Off("Crate");
        go.tag = "Prop";
        go.AddComponent<AudioSource>(); go.AddComponent<BoxCollider>();
        // TweenRotation starts disabled so the break can be seen switching it on.
        go.AddComponent<TweenRotation>().enabled = false;
        var prop = go.AddComponent<PropHealth>();
        prop.propHealth = 51; prop.hitParticle = Prefab("Splinters");
        int broken = 0;
        // Counts AfterDestroyed calls; exactly one is expected.
        prop.AfterDestroyed.AddListener(() => broken++);
        go.SetActive(true);
        ps.NextMeleeWeapon();
        var state = ScriptableObject.CreateInstance<MeleeAttack_StateScript>();
        // startDamage keeps its default; with endDamage and allowMovementAt at 1, the update at .5
        // is expected to leave the window open for the touches.
        state.endDamage = state.allowMovementAt = 1f;
        state.OnStateUpdate(Anim(ps), At(.5f), 0);
        // Two touches take 51 down to 1 without breaking the crate; the next two break it.
        for (int i = 0; i < 2; i++) Touch(ps.currentMeleeWeapon, go.transform);
        Assert.Equal(1f, prop.propHealth);
        Assert.False(prop.isDestroyed);
        for (int i = 0; i < 2; i++) Touch(ps.currentMeleeWeapon, go.transform);
        Assert.True(prop.isDestroyed && go.GetComponent<TweenRotation>().enabled);
        Assert.Equal(1, broken);
    }

    [Fact]
    public void J33_SpecialAttackFromBehindKnocksOutTheTargetAndGivesControlBack()
    {
        var ps = Level();
        var enemy = Enemy(new Vector3(0, 0, 2.5f), 350); // facing a little left of the player's way
        Run(.1f);
        // Touching the zone with the enemy makes it the target and enables the Special button.
        Touch(ps.saz, enemy);
        Assert.True(ps.saz.Special_button.interactable);
        // From behind, the knock-out branch is expected: the player is placed at z 1.9, 0.6 short
        // of the enemy at 2.5, with the enemy's vision off and the stick locked.
        ps.SpecialAttack();
        Assert.True(Anim(ps).GetBool("KnockOut"));
        Assert.Equal("GetKnockOutAnim1", Anim(enemy).currentState);
        Assert.Equal(1.9f, ps.transform.position.z, 3);
        Assert.False(enemy.EnemyVision.activeSelf || ps.vtdc.receiveLeftStickInput);
        // A tenth of a second later the enemy's AICharacterControl is gone and its agent speed is
        // 0.
        Run(.1f);
        Assert.Null(enemy.GetComponent<AICharacterControl>());
        Assert.Equal(0f, enemy.GetComponent<NavMeshAgent>().speed);
        // By 5 s the knock-out is over, control is back and the zone holds no target.
        Run(5f);
        Assert.False(Anim(ps).GetBool("KnockOut"));
        Assert.True(ps.vtdc.receiveLeftStickInput);
        Assert.Null(ps.saz.currentTarget);
    }

    [Fact]
    public void FacingTheTargetCountersAndTheSecondCounterStopsAtOne()
    {
        var ps = Level();
        // Yaw 180 turns the enemy toward the player, which selects the counter knock-out instead.
        var enemy = Enemy(new Vector3(0, 0, 3), 180);
        Run(.1f);
        Touch(ps.saz, enemy);
        ps.SpecialAttack();
        Assert.True(Anim(ps).GetBool("CounterKnockOut"));
        Assert.Equal("GetCounterKnockOutAnim1", Anim(enemy).currentState);
        Run(3f);
        Assert.False(Anim(ps).GetBool("CounterKnockOut"));

        var other = Enemy(new Vector3(0, 0, 6));
        // A child named EnemyVisionFront, which the second counter is expected to switch off.
        var front = Make("EnemyVisionFront", other.transform);
        Run(.1f);
        Touch(ps.saz, other);
        ps.CounterKnockOutAttack2Start();
        // The player ends at z 5, one unit before the enemy at 6.
        Assert.Equal(5f, ps.transform.position.z, 3);
        Assert.False(front.activeSelf);
        Assert.Equal("GetCounterKnockOut2Anim1", Anim(other).currentState);
        Run(2f);
        Assert.False(Anim(ps).GetBool("CounterKnockOut2"));
    }

    [Fact]
    public void J34_WaterRampsTheSwimBlendAndABlockedAreaShowsItsName()
    {
        var ps = Level(p => p._swimingParticel = Make("Splash", p.transform));
        var anim = Anim(ps);
        // A Collision is built straight from the lake's collider and delivered with SendMessage.
        var water = new Collision(Add<BoxCollider>("Lake"));
        water.gameObject.tag = "Water";
        ps.vtdc.crouch = true;
        // Entering water switches on the splash and ends crouching.
        ps.SendMessage("OnCollisionEnter", water);
        Assert.True(ps._swimingParticel.activeSelf);
        Assert.False(ps.vtdc.crouch);
        // After 1.2 s in water the Swim float has reached 1; after 1.2 s out it is back at 0.
        Run(1.2f);
        Assert.Equal(1f, anim.GetFloat("Swim"));
        ps.MeleeAttack_Start(); // no attack while swimming
        Assert.Equal(0, anim.GetInteger("MeleeAttackID"));
        ps.SendMessage("OnCollisionExit", water);
        Assert.False(ps._swimingParticel.activeSelf);
        Run(1.2f);
        Assert.Equal(0f, anim.GetFloat("Swim"));

        // The object's name, North Gate, is what the blocked-area text is expected to show.
        var wall = new Collision(Add<BoxCollider>("North Gate"));
        wall.gameObject.tag = "blockedArea";
        var text = UIController.UC.blockedAreaText;
        ps.SendMessage("OnCollisionEnter", wall);
        Assert.True(text.activeSelf);
        Assert.Equal("North Gate", text.GetComponentInChildren<Text>().text);
        ps.SendMessage("OnCollisionExit", wall);
        Assert.False(text.activeSelf);
    }

    // the level as its scene holds it: game manager, UI (with a tutorial, so the intro waits) and the player
    static PlayerScript Level(Action<PlayerScript> set = null)
    {
        // Each object is made switched off and filled in first; all three are switched on together
        // at the end, so scripts starting on activation find every field set.
        var gmObject = Off("GameManager");
        var gm = gmObject.AddComponent<GameManager>();
        var ui = Off("UI").AddComponent<UIController>();
        ui.Toturial = Make("Tutorial");
        ui.cash_text_UI = Add<Text>("Cash").gameObject; ui.people_text_UI = Add<Text>("Kills").gameObject;
        ui.ExitCarDoor_UI = Make("ExitCar");
        ui.gunAmmo_Count_UI = Add<Text>("Ammo"); ui.throw_Count_UI = Add<Text>("Throws");
        // Slots in order melee, ranged, throwable; J29 reads index 0.
        ui.Detail_Section = new[] { Add<Image>("Melee"), Add<Image>("Ranged"), Add<Image>("Throwable") };
        // A sprite of its own, so J29 can compare the empty melee slot by reference.
        ui.noWeaponImage = new Sprite();
        // The blocked-area panel starts off and holds one Text child, which J34 reads through
        // GetComponentInChildren.
        ui.blockedAreaText = Off("BlockedArea");
        Add<Text>("Text", ui.blockedAreaText.transform);
        gm.player_Cam = Make("PlayerCamera", null, typeof(Camera), typeof(v3rdPersonCamera));
        gm.uicontroller = ui; gm.hideTimerUI = true;
        var player = gm.player = Off("Player");
        player.tag = "Player";
        player.AddComponent<Animator>(); player.AddComponent<AudioSource>(); player.AddComponent<vTopDownController>();
        var ps = player.AddComponent<PlayerScript>();
        ps.saz = Add<SpecialAttackZoneScript>("SpecialAttackZone", player.transform);
        // The zone reacts to objects tagged Enemy, the tag that Enemy sets.
        ps.saz.Player_parent = player; ps.saz.targetTags.Add("Enemy"); ps.saz.Special_button = Add<Button>("Special");
        ps.Attack_Button = Make("Attack"); ps.SpecialAttack_Button = Make("SpecialAttack"); ps.CrouchButton = Make("Crouch");
        ps.switchMelee = Make("SwitchMelee"); ps.MeleeAttack_Butt = Make("MeleeAttack");
        ps.FireGun_Butt = Add<Button>("Fire").gameObject; ps.ThrowAttack_Butt = Add<Button>("Throw").gameObject;
        // Runs while the player is still switched off, so the weapon slots are filled before
        // PlayerScript starts.
        set?.Invoke(ps);
        gmObject.SetActive(true); ui.gameObject.SetActive(true); player.SetActive(true);
        Anim(player.transform).Play("Free Movement");
        Run(.1f);
        Time.timeScale = 1f; // the intro is over
        return ps;
    }

    static PlayerAttackCheck Melee(PlayerScript ps, bool available)
    {
        var w = Held<PlayerAttackCheck>(ps);
        // The trail starts disabled so J32 can see the hit window turn it on.
        w.gameObject.AddComponent<TrailRenderer>().enabled = false;
        // 3 is the MeleeAttack_ID that J32 reads back from the animator.
        w.isAvailable = available; w.ps = ps; w.weaponSprite = new Sprite(); w.MeleeAttack_ID = 3;
        w.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        // Prop lets the same weapon hit the crate in the prop test.
        w.targetTags.AddRange(new[] { "Enemy", "Prop" });
        return w;
    }

    static PlayerWeaponScript Weapon(PlayerScript ps, int rounds, bool available = true, GameObject projectile = null)
    {
        var w = Held<PlayerWeaponScript>(ps);
        // Every gun or throwable deals 40 and targets Enemy; rounds becomes roundLeft, which the
        // ammo and throw counts show.
        w.isAvailable = available; w.roundLeft = rounds; w.damage = 40; w.enemyTags.Add("Enemy");
        w.weaponSprite = new Sprite(); w.fireSound = new AudioClip(); w.muzzleFlash = Off("Flash", w.transform);
        // Shots start at the weapon's own transform; projectile stays null for guns and is the
        // clone source for throwables.
        w.fireRaycastOrigin = w.transform; w.projectileWeapon_prefab = projectile; w.WeaponShootAnim_ID = 7;
        return w;
    }

    // a weapon in the player's hand, off until it is equipped
    static T Held<T>(PlayerScript ps) where T : Component
    {
        var go = Off("Weapon", ps.transform);
        // Each weapon gets an AudioSource, which the tests inspect for played sounds.
        go.AddComponent<AudioSource>();
        return go.AddComponent<T>();
    }

    static EnemyAI_Alternate Enemy(Vector3 at, float yaw = 0f)
    {
        var go = Off("Enemy");
        go.tag = "Enemy";
        // Yaw turns about Y in degrees; at 0 the enemy faces +z.
        go.transform.position = at; go.transform.eulerAngles = new Vector3(0, yaw, 0);
        foreach (var t in new[] { typeof(Animator), typeof(AudioSource), typeof(Rigidbody), typeof(CapsuleCollider), typeof(NavMeshAgent), typeof(AICharacterControl), typeof(ThirdPersonCharacter) })
            go.AddComponent(t);
        // 100 is the starting health every damage check counts down from.
        go.AddComponent<HealthManager>().health = 100;
        var e = go.AddComponent<EnemyAI_Alternate>();
        // Both forearms are one object carrying a BoxCollider and HitCheck.
        e.rightforearm = e.leftforearm = Make("RightForeArm", go.transform, typeof(BoxCollider), typeof(HitCheck));
        e.EnemyVision = Make("EnemyVision", go.transform);
        e.getHitAudio = new[] { new AudioClip() };
        e.bloodParticle = e.bloodSplash_Ground = Prefab("Blood");
        go.SetActive(true);
        return e;
    }

    static GameObject Bomb(GenericExplosion.ItemType type)
    {
        var go = Prefab("Bomb", typeof(Rigidbody), typeof(SphereCollider), typeof(GenericExplosion));
        var bomb = go.GetComponent<GenericExplosion>();
        // HitObjectTags limits the blast to Enemy-tagged objects.
        bomb.itemType = type; bomb.damage = 60; bomb.detonateDelay = .25f; bomb.HitObjectTags.Add("Enemy");
        bomb.ExplosionParticle = Prefab("Explosion");
        return go;
    }

    // a prefab: kept under an inactive holder, so only its clones run
    static GameObject Prefab(string name, params Type[] components) { return Make(name, Off("Prefabs").transform, components); }

    /// <summary>
    /// Switched off right after creation, so components added afterwards wait for SetActive(true)
    /// before they start.
    /// </summary>
    static GameObject Off(string name, Transform parent = null) { var go = Make(name, parent); go.SetActive(false); return go; }

    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }

    /// <summary>
    /// other must carry a Collider, hence the CapsuleCollider added to the player in the blade
    /// test.
    /// </summary>
    static void Touch(Component c, Component other) { c.SendMessage("OnTriggerEnter", other.GetComponent<Collider>()); }

    static int Health(Component c) { return c.GetComponent<HealthManager>().health; }

    /// <summary>
    /// A state named Attack at the given time, which the state scripts compare with their
    /// fractions, as .35 lies between startFire .3 and endFire .5 in J31.
    /// </summary>
    static AnimatorStateInfo At(float time) { return new AnimatorStateInfo("Attack", time); }
}

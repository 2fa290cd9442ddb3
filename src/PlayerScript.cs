/*
 * Drives the player character's combat and interaction on top of a vTopDownController: it cycles
 * through melee, ranged and throwable weapon sets, turns toward and fires at the nearest living
 * enemy, runs takedown attacks on the target held by a SpecialAttackZoneScript, and picks up or
 * drops carryable objects. Attacks share one pattern: check that animator layer 0 is in a
 * free-movement state, switch off left-stick input, start the animation through the controller,
 * and restore input in a matching End method scheduled with Invoke. Weapon switches keep the
 * weapon meshes, the HUD buttons and the UIController detail sprites in step, and selecting a
 * melee weapon clears the ranged one and vice versa. Water collisions fade the animator's Swim
 * parameter by coroutine, and that value in turn gates melee attacks. saz supplies both attack
 * targets and carryable objects, and its currentTarget is cleared when a takedown ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

/// <summary>
/// The UIController and GameManager singletons are read in Start, so they must exist by then; saz
/// must be assigned in the inspector because LateUpdate reads it every frame.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public enum WeaponState
    {
        None, Melee
    }
    public vTopDownController vtdc;
    public PlayerAttackCheck currentMeleeWeapon;
    public PlayerWeaponScript currentRangedWeapon;
    public PlayerWeaponScript currentThrowWeapon;
    public WeaponState weaponState = WeaponState.None;
    public SpecialAttackZoneScript saz;
    public bool isGunEquipped   = false;
    public bool isFiring        = false;
    /// <summary>
    /// Guard flag for the melee hit window: the SetMeleeHitting methods only act when it changes,
    /// and MeleeAttack_End clears it.
    /// </summary>
    public bool meleeHitting    = false;
    /// <summary>
    /// Set when a throw is released and cleared only by ThrowWeaponAttack_End; while it is true,
    /// neither new throws nor SpecialMeleeAttack can start.
    /// </summary>
    public bool isAttacking     = false;
    public GameObject Attack_Button;
    public GameObject SpecialAttack_Button;
    public GameObject CrouchButton;
    public GameObject switchMelee;
    public GameObject FireGun_Butt;
    public GameObject MeleeAttack_Butt;
    public GameObject ThrowAttack_Butt;

    /// <summary>
    /// Melee weapons
    /// </summary>
    public PlayerAttackCheck[] MeleeWeaponMeshes;

    /// <summary>
    /// Ranged weapons
    /// </summary>
    public PlayerWeaponScript[] RangedWeaponMeshes;

    /// <summary>
    /// ThrowWeapons
    /// </summary>
    public PlayerWeaponScript[] ThrowWeaponPrefabs;

    /// <summary>
    /// Current Melee weapon index
    /// </summary>
    public int currentMeleeIndex        = 0;

    /// <summary>
    /// Works like currentMeleeIndex: a value k means RangedWeaponMeshes[k - 1] is selected, and 0
    /// means nothing is selected.
    /// </summary>
    public int currentRangedWeaponsIndex= 0;
    /// <summary>
    /// Same one-based scheme for ThrowWeaponPrefabs; 0 means no throwable is selected.
    /// </summary>
    public int currentThrowWeaponIndex  = 0;
    /// <summary>
    /// Filled outside this class; CheckDistance removes entries whose EnemyAI_Alternate reports
    /// isDead.
    /// </summary>
    public List<GameObject> enemiesInSight;
    /// <summary>
    /// Nearest living enemy found by CheckDistance; used for turning the player and for the throw
    /// distance.
    /// </summary>
    public GameObject currentFireTarget;

    AudioSource audioSource;
    Animator animator;
    /// <summary>
    /// True while an object is carried; blocks firing and melee, and decides whether the action
    /// button picks up or drops.
    /// </summary>
    public bool inDynamicAction         = false;
    /// <summary>
    /// The swim line renderer.
    /// </summary>
    public GameObject swim_lineRenderer;
    UIController uicontroller;
    GameManager gm;
    Transform _transform;
    public Transform ObjectCarryPoint, ObjectCarryPoint_2, chest;
    public Vector3 Offset;
    /// <summary>
    /// When set, LateUpdate turns the chest bone toward it every frame.
    /// </summary>
    public Transform target;
    public bool _b_DoingAnimate;
    public GameObject _swimingParticel;
    /// <summary>
    /// Mirror of the animator's Swim float, kept by the swim coroutines; 0 means fully out of
    /// water, and melee only starts at exactly 0.
    /// </summary>
    float swimAnimatorValue;
    /// <summary>
    /// Working value for the nearest-enemy search; it is reset to 100 after each scan, so enemies
    /// 100 units or more away are never chosen.
    /// </summary>
    public float closestDistance        = 100f;
    /// <summary>
    /// Holds the pick (true) or drop (false) request between CratePickDrop and DynamicObjectAction,
    /// which may run later for waist-level objects.
    /// </summary>
    bool isDynamicObjectPicked;
    void Start()
    {
        vtdc                = this.GetComponent<vTopDownController>();

        audioSource         = GetComponent<AudioSource>();
        animator            = GetComponent<Animator>();

        uicontroller        = UIController.UC;
        gm                  = GameManager.GM;

        // Cached so the per-frame aiming code does not fetch transform repeatedly.
        _transform          = this.transform;

        Cursor.visible      = true;

        // The chest bone is rotated in LateUpdate; this needs a humanoid Animator.
        chest               = animator.GetBoneTransform(HumanBodyBones.Chest);

        // The splash effect starts hidden and is shown only while touching water.
        if (_swimingParticel != null)
        {
            _swimingParticel.SetActive(false);
        }
    }

    void LateUpdate()
    {
        // Once the player's health is 0 while the special-attack target is still alive, the target
        // is put into its Alert animation, and this repeats every frame while those conditions
        // hold.
        if(saz.currentTarget && vtdc.currentHealth <= 0f && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            saz.currentTarget.GetComponent<Animator>().CrossFade("Alert", 0.07f);
        }

        // While firing, the nearest target is re-scanned every frame so aim follows moving
        // enemies.
        if (isFiring)
        {
            CheckDistance();
        }
        // The chest is aimed after the animator pose for this frame, and Offset corrects for the
        // bone's own axis not pointing forward.
        if(target)
        {
            chest.LookAt(target.position);
            // Offset is in the bone's local frame because it is applied on the right-hand side
            // after LookAt.
            chest.rotation = chest.rotation * Quaternion.Euler(Offset);
        }
    }

    /// <summary>
    /// Next ranged weapon.
    /// </summary>
    public void NextRangedWeapon()
    {
        // Steps to the next available ranged weapon. The index is advanced first and element index
        // - 1 is tested, so with three weapons, index 0 selects element 0 and index 3 falls
        // through to the else branch, which unequips everything and wraps to 0.
        if (currentRangedWeaponsIndex < RangedWeaponMeshes.Length)
        {
            currentRangedWeaponsIndex++;
            // Unavailable entries are skipped by calling this method again, which advances once
            // more; if none are left it ends in the reset branch, and an empty array goes straight
            // there.
            if (RangedWeaponMeshes[currentRangedWeaponsIndex - 1].isAvailable == true)
            {
                // If the selected entry is already equipped, only the index moves and nothing
                // visible changes.
                if (currentRangedWeapon != RangedWeaponMeshes[currentRangedWeaponsIndex - 1] || currentRangedWeapon == null)
                {
                    foreach (PlayerWeaponScript wep in RangedWeaponMeshes)
                    {
                        wep.gameObject.SetActive(false);
                    }
                    // A gun and a melee weapon cannot both be out: the melee weapon is hidden, its
                    // index reset and its HUD slot 0 cleared.
                    if (currentMeleeWeapon)
                    {
                        currentMeleeWeapon.gameObject.SetActive(false);
                        MeleeAttack_Butt.SetActive(false);
                        Attack_Button.SetActive(true);
                        currentMeleeIndex                               = 0;
                        currentMeleeWeapon                              = null;
                        uicontroller.Detail_Section[0].sprite           = uicontroller.noWeaponImage;
                    }

                    RangedWeaponMeshes[currentRangedWeaponsIndex - 1].gameObject.SetActive(true);

                    currentRangedWeapon                                 = RangedWeaponMeshes[currentRangedWeaponsIndex - 1];
                    FireGun_Butt.GetComponent<Button>().interactable    = true;

                    // HUD slot 1 and the ammo text show the new gun's remaining rounds.
                    uicontroller.gunAmmo_Count_UI.text                  = RangedWeaponMeshes[currentRangedWeaponsIndex - 1].roundLeft.ToString();
                    uicontroller.Detail_Section[1].sprite               = currentRangedWeapon.weaponSprite;
                }
            }
            else
            {
                NextRangedWeapon();
            }
        }
        else
        {
            foreach (PlayerWeaponScript wep in RangedWeaponMeshes)
            {
                wep.gameObject.SetActive(false);
            }
            // The plain attack button comes back only when no melee weapon is held, since
            // NextMeleeWeapon hides it while one is held.
            if (!currentMeleeWeapon)
            {
                Attack_Button.SetActive(true);
            }
            FireGun_Butt.GetComponent<Button>().interactable    = false;
            currentRangedWeapon                                 = null;
            currentRangedWeaponsIndex                           = 0;
            uicontroller.gunAmmo_Count_UI.text                  = "0";
            uicontroller.Detail_Section[1].sprite               = uicontroller.noWeaponImage;
        }
    }

    /// <summary>
    /// Next melee weapon.
    /// </summary>
    public void NextMeleeWeapon()
    {
        // Same cycling scheme as NextRangedWeapon, over MeleeWeaponMeshes with HUD slot 0; the
        // final step past the last weapon returns to bare hands.
        if (currentMeleeIndex < MeleeWeaponMeshes.Length)
        {
            currentMeleeIndex++;
            if (MeleeWeaponMeshes[currentMeleeIndex - 1].isAvailable == true)
            {
                if (currentMeleeWeapon != MeleeWeaponMeshes[currentMeleeIndex - 1] || currentMeleeWeapon == null)
                {
                    foreach (PlayerAttackCheck wep in MeleeWeaponMeshes)
                    {
                        wep.gameObject.SetActive(false);
                    }
                    // The unarmed attack button is swapped for the melee attack button while a
                    // melee weapon is held.
                    Attack_Button.SetActive(false);

                    // Equipping melee drops any held gun and clears its fire button, ammo text and
                    // HUD slot 1.
                    if (currentRangedWeapon)
                    {
                        currentRangedWeapon.gameObject.SetActive(false);
                        FireGun_Butt.GetComponent<Button>().interactable    = false;
                        currentRangedWeapon                                 = null;
                        currentRangedWeaponsIndex                           = 0;
                        uicontroller.gunAmmo_Count_UI.text                  = "0";
                        uicontroller.Detail_Section[1].sprite               = uicontroller.noWeaponImage;
                    }
                    
                    MeleeWeaponMeshes[currentMeleeIndex - 1].gameObject.SetActive(true);
                    MeleeAttack_Butt.SetActive(true);
                    currentMeleeWeapon          = MeleeWeaponMeshes[currentMeleeIndex - 1];
                    uicontroller.Detail_Section[0].sprite = currentMeleeWeapon.weaponSprite;
                }
            }
            else
            {
                NextMeleeWeapon();
            }
        }
        else
        {
            foreach (PlayerAttackCheck wep in MeleeWeaponMeshes)
            {
                wep.gameObject.SetActive(false);
            }
            Attack_Button.SetActive(true);
            MeleeAttack_Butt.SetActive(false);
            currentMeleeWeapon                                  = null;
            currentMeleeIndex                                   = 0;
            uicontroller.Detail_Section[0].sprite               = uicontroller.noWeaponImage;
        }
    }

    /// <summary>
    /// Next throwable weapon.
    /// </summary>
    public void NextThrowableWeapon()
    {
        // Same cycling scheme over ThrowWeaponPrefabs with HUD slot 2; throwables do not affect
        // the melee or ranged selection.
        if (currentThrowWeaponIndex < ThrowWeaponPrefabs.Length)
        {
            currentThrowWeaponIndex++;
            if (ThrowWeaponPrefabs[currentThrowWeaponIndex - 1].isAvailable == true)
            {
                if (currentThrowWeapon != ThrowWeaponPrefabs[currentThrowWeaponIndex - 1] || currentThrowWeapon == null)
                {
                    foreach (PlayerWeaponScript wep in ThrowWeaponPrefabs)
                    {
                        wep.gameObject.SetActive(false);
                    }
                    ThrowWeaponPrefabs[currentThrowWeaponIndex - 1].gameObject.SetActive(true);
                    currentThrowWeapon          = ThrowWeaponPrefabs[currentThrowWeaponIndex - 1];

                    ThrowAttack_Butt.GetComponent<Button>().interactable    = true;
                    uicontroller.Detail_Section[2].sprite                   = currentThrowWeapon.weaponSprite;
                    // The throw counter shows roundLeft of the new throwable, the same count
                    // ThrowWeaponAttack_Start requires to be above 0.
                    uicontroller.throw_Count_UI.text                        = ThrowWeaponPrefabs[currentThrowWeaponIndex - 1].roundLeft.ToString();
                }
            }
            else
            {
                NextThrowableWeapon();
            }
        }
        else
        {
            foreach (PlayerWeaponScript wep in ThrowWeaponPrefabs)
            {
                wep.gameObject.SetActive(false);
            }
            ThrowAttack_Butt.GetComponent<Button>().interactable    = false;
            uicontroller.throw_Count_UI.text                        = "0";
            currentThrowWeapon                                      = null;
            currentThrowWeaponIndex                                 = 0;
            uicontroller.Detail_Section[2].sprite                   = uicontroller.noWeaponImage;
        }
    }

    /// <summary>
    /// Toggles a gun mode that hides all melee meshes and the melee, special-attack and crouch
    /// buttons, shows the fire button and RangedWeaponMeshes[0], and forces crouch off; toggling
    /// back restores those buttons and clears the melee selection without touching the
    /// NextRangedWeapon selection.
    /// </summary>
    public void Equip_Unequip_Gun()
    {
        if (isGunEquipped == false)
        {
            isGunEquipped = true;
            SpecialAttack_Button.SetActive(false);
            Attack_Button.SetActive(false);
            switchMelee.SetActive(false);
            for (int i = 0; i < MeleeWeaponMeshes.Length; i++)
            {
                MeleeWeaponMeshes[i].gameObject.SetActive(false);
            }
            MeleeAttack_Butt.SetActive(false);
            FireGun_Butt.SetActive(true);
            CrouchButton.SetActive(false);
            RangedWeaponMeshes[0].gameObject.SetActive(true);
            vtdc.crouch = false;
        }
        else if (isGunEquipped == true)
        {
            isGunEquipped = false;
            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(true);
            CrouchButton.SetActive(true);
            switchMelee.SetActive(true);
            currentMeleeIndex = 0;
            currentMeleeWeapon = null;
            FireGun_Butt.SetActive(false);
            RangedWeaponMeshes[0].gameObject.SetActive(false);
        }
    }

    #region Firing Setup
    public void CheckDistance()
    {
        // Iterates over a copy made by ToArray so that removing dead enemies from enemiesInSight
        // inside the loop is allowed.
        foreach (GameObject enemy in enemiesInSight.ToArray())
        {
            if (!enemy.GetComponent<EnemyAI_Alternate>().isDead)
            {
                float distance = Vector3.Distance(enemy.transform.position, this._transform.position);

                // Strict comparison: with enemies at 12 and 7 units, the 12 becomes the target
                // first and then the 7 replaces it, whatever the list order.
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    currentFireTarget = enemy;
                }
            }
            else
            {
                // Dead enemies are dropped from the list, and the target is cleared if it was one
                // of them, so the player never turns toward a corpse.
                enemiesInSight.RemoveAt(enemiesInSight.IndexOf(enemy));
                if (currentFireTarget == enemy)
                {
                    currentFireTarget = null;
                }
            }
        }

        // If no living enemy was nearer than 100, the target from an earlier scan is kept unless
        // it died.
        if (currentFireTarget)
        {
            // The target's x and z are used with the player's own height, so the player turns only
            // around the vertical axis.
            _transform.LookAt(new Vector3(currentFireTarget.transform.position.x, _transform.position.y, currentFireTarget.transform.position.z));
        }

        // Reset so the next scan compares against fresh distances instead of this frame's best.
        closestDistance   = 100f;
    }

    public void Firing()
    {
        // No firing while carrying an object or without a gun; isFiring makes LateUpdate rescan
        // targets every frame.
        if (!inDynamicAction)
        {
            if (currentRangedWeapon)
            {
                isFiring = true;
                vtdc.SetFiringStart(currentRangedWeapon.WeaponShootAnim_ID);
            }
        }
    }

    /// <summary>
    /// Undoes Firing and also clears the aim state, so the next firing run starts a fresh target
    /// search.
    /// </summary>
    public void StopFiring()
    {
        isFiring                    = false;
        closestDistance             = 100f;
        currentFireTarget           = null;
        vtdc.SetFiringStop();
        animator.SetInteger("WeaponShootID", 0);
    }

    /// <summary>
    /// Only this method calls Fire on the gun; Firing only sets the shoot state and animation.
    /// </summary>
    public void WeaponFire()
    {
        if (currentRangedWeapon)
        {
            currentRangedWeapon.Fire();
        }
    }

    #endregion

    #region Throwing Setup

    public void ThrowBladesFire()
    {
        // isAttacking stops a second release until ThrowWeaponAttack_End runs.
        if (currentThrowWeapon != null && !isAttacking)
        {
            isAttacking = true;
            if(currentFireTarget)
            {
                // The throw is given the distance to the current target, for example 6.5 units for
                // an enemy 6.5 units away, or 10 units when there is no target.
                currentThrowWeapon.ThrowBladeAttack(Vector3.Distance(currentFireTarget.transform.position, _transform.position));
            }
            else
            {
                currentThrowWeapon.ThrowBladeAttack(10f);
            }
        }
    }

    public void ThrowWeaponAttack_Start()
    {
        // Requires no throw in progress, a selected throwable with roundLeft above 0, and layer 0
        // in Free Movement or Free Crouch.
        if(!isAttacking && currentThrowWeapon && currentThrowWeapon.roundLeft > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput  = false;
                vtdc.ThrowBladesAnimationStart(currentThrowWeapon.ThrowAnim_ID);
                // Scanning now turns the player toward the nearest enemy and sets
                // currentFireTarget, which ThrowBladesFire uses for its distance.
                CheckDistance();
                // Fallback end after 2 seconds; the End method cancels this invoke, so ending
                // earlier does not cause a second end.
                Invoke("ThrowWeaponAttack_End", 2f);
            }
        }
    }

    public void ThrowWeaponAttack_End()
    {
        CancelInvoke("ThrowWeaponAttack_End");
        isAttacking                     = false;
        vtdc.ThrowBladesAnimationEnd();
        // isAttacking is cleared here, which allows the next throw and the special melee attack
        // again.
        vtdc.receiveLeftStickInput      = true;
    }

    #endregion

    #region Special Attack

    public void SpecialAttack()
    {
        if (vtdc.currentHealth > 0 && saz.currentTarget)
        {
            // The player turns toward the target first, so the player's yaw afterwards is the
            // direction toward the target.
            _transform.LookAt(saz.currentTarget.transform);
            // If the target's yaw is within 90 degrees of that direction, the target faces away
            // from the player and takes the knockout; otherwise it faces the player and takes the
            // counter. For example, target yaw 10 with player yaw 40 gives 30, a knockout, while
            // target 200 with player 20 gives 180, a counter.
            if (Mathf.Abs(Mathf.DeltaAngle(saz.currentTarget.transform.localEulerAngles.y, _transform.localEulerAngles.y)) <= 90)
            {
                KnockOutAttackStart();
            }
            else
            {
                CounterKnockOutAttack();
            }
        }
    }

    /// <summary>
    /// Starts the usual knockout attack.
    /// </summary>
    public void KnockOutAttackStart()
    {

        // Runs only on a living target and when layer 0 is in Free Movement or Free Crouch.
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput                  = false;

                _transform.LookAt(saz.currentTarget.transform);

                // The target is made to face the player and then turned 180 degrees, so it ends
                // with its back to the player.
                saz.currentTarget.transform.LookAt(_transform);

                saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x,
                    saz.currentTarget.transform.localEulerAngles.y - 180,
                    saz.currentTarget.transform.localEulerAngles.z);

                // The child named EnemyVision is switched off if present.
                if(saz.currentTarget.transform.FindChild("EnemyVision")) saz.currentTarget.transform.FindChild("EnemyVision").gameObject.SetActive(false);

                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                {
                    // The player moves forward along the ground-plane distance minus 0.6, stopping
                    // 0.6 units short; at a distance of 2.0 the step is 1.4. Both states use the
                    // same offset.
                    _transform.Translate(0, 0, Vector3.Distance( new Vector3(_transform.localPosition.x, 0, _transform.localPosition.z),
                        new Vector3(saz.currentTarget.transform.localPosition.x, 0, saz.currentTarget.transform.localPosition.z)) - .6f);
                }
                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    _transform.Translate(0, 0, Vector3.Distance(new Vector3(_transform.localPosition.x, 0, _transform.localPosition.z),
                        new Vector3(saz.currentTarget.transform.localPosition.x, 0, saz.currentTarget.transform.localPosition.z)) - .6f);
                }

                // The target's movement, AI, collider and rigidbody are removed so it stays in
                // place for the scripted animation and no longer collides; these components are
                // destroyed, not paused.
                saz.currentTarget.GetComponent<NavMeshAgent>().speed                            = 0f;
                Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                Destroy(saz.currentTarget.GetComponent<Rigidbody>());
                saz.currentTarget.GetComponent<Animator>().applyRootMotion                      = false;
                saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutAnim1");

                vtdc.SetKnockoutStart();
                // Ends 5 seconds later; this end is scheduled only, never cancelled.
                Invoke("KnockOutAttackEnd", 5f);
            }
        }
    }

    public void KnockOutAttackEnd()
    {
        vtdc.SetKnockoutEnd();
        vtdc.receiveLeftStickInput      = true;
        if (saz.currentTarget)
        {
            // Clearing the zone target stops SpecialAttack and LateUpdate from acting on the
            // incapacitated enemy again.
            saz.currentTarget               = null;
        }
    }

    /// <summary>
    /// Only the first counter variant is used here; CounterKnockOutAttack2Start is separate and is
    /// not routed through this method.
    /// </summary>
    public void CounterKnockOutAttack()
    {
        CounterKnockOutAttack1Start();
    }

    public void CounterKnockOutAttack1Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput                  = false;
                _transform.LookAt(saz.currentTarget.transform);
                saz.currentTarget.transform.LookAt(_transform);
                // The target faces the player and is then turned a further 30 degrees, not 180 as
                // in the knockout.
                saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x,
                    saz.currentTarget.transform.localEulerAngles.y - 30f,
                    saz.currentTarget.transform.localEulerAngles.z);

                if(saz.currentTarget.transform.FindChild("EnemyVision")) saz.currentTarget.transform.FindChild("EnemyVision").gameObject.SetActive(false);
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                {
                    // Unlike the knockout, the distance includes height; the player stops .5932034
                    // units short when standing and 0.3 units short when crouched.
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - .5932034f);
                }
                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 0.3f);
                }

                // The target is immobilised and stripped of AI and physics in the same way as
                // KnockOutAttackStart.
                saz.currentTarget.GetComponent<NavMeshAgent>().speed                            = 0;
                Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                Destroy(saz.currentTarget.GetComponent<Rigidbody>());
                saz.currentTarget.GetComponent<Animator>().applyRootMotion                      = false;
                // The target blends into its counter animation over 0.3 seconds, and the end is
                // scheduled 3 seconds later.
                saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOutAnim1", .3f);

                vtdc.SetCounterKnockoutStart();
                Invoke("CounterKnockOutAttack1End", 3f);
            }
        }
    }

    public void CounterKnockOutAttack1End()
    {
        vtdc.SetCounterKnockoutEnd();
        vtdc.receiveLeftStickInput                  = true;
        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }

    public void CounterKnockOutAttack2Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                vtdc.receiveLeftStickInput                  = false;
                _transform.LookAt(saz.currentTarget.transform);
                
                saz.currentTarget.transform.LookAt(_transform);

                // This variant disables the EnemyVisionFront child and does not turn the target
                // after it faces the player.
                if(saz.currentTarget.transform.FindChild("EnemyVisionFront")) saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);

                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                {
                    // The player stops 1 unit short of the target when standing and 0.8 when
                    // crouched.
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 1f);
                }
                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    _transform.Translate(0, 0, Vector3.Distance(_transform.localPosition, saz.currentTarget.transform.localPosition) - 0.8f);
                }

                saz.currentTarget.GetComponent<NavMeshAgent>().speed                            = 0;
                Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                Destroy(saz.currentTarget.GetComponent<Rigidbody>());
                saz.currentTarget.GetComponent<Animator>().applyRootMotion                      = false;
                // A zero-length CrossFade switches the target's animation immediately; the end
                // follows after 2 seconds.
                saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOut2Anim1", 0f);

                vtdc.SetCounterKnockout2Start();
                Invoke("CounterKnockOutAttack2End", 2f);
            }
        }
    }

    public void CounterKnockOutAttack2End()
    {
        vtdc.SetCounterKnockout2End();
        vtdc.receiveLeftStickInput                  = true;
        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }

    #endregion

    #region Melee Attack

    public void SpecialMeleeAttack()
    {
        // isAttacking only ever comes from throws, so this blocks a melee attack while a throw is
        // still running.
        if (vtdc.currentHealth > 0 && !isAttacking)
        {
            MeleeAttack_Start();
        }
    }

    public void MeleeAttack_Start()
    {
        // Melee is refused while any swim blend remains or while carrying an object.
        if(swimAnimatorValue == 0f && !inDynamicAction)
        {
            // Turns the player toward the nearest living enemy before the swing.
            CheckDistance();
            // AttackB is accepted along with the free states so a new attack can start during that
            // attack state.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch") || animator.GetCurrentAnimatorStateInfo(0).IsName("AttackB"))
            {
                vtdc.receiveLeftStickInput                  = false;
                // Reads currentMeleeWeapon directly, so a melee weapon must be selected through
                // NextMeleeWeapon first.
                vtdc.SetMeleeAttack_Start(currentMeleeWeapon.MeleeAttack_ID);
                Invoke("MeleeAttack_End", 2f);
            }
        }
    }

    public void MeleeAttack_End()
    {
        // Like the throw end, this cancels the 2-second fallback so an early call does not lead to
        // a second end.
        CancelInvoke("MeleeAttack_End");
        meleeHitting                    = false;
        vtdc.SetMeleeAttack_End();
        vtdc.receiveLeftStickInput      = true;
    }

    /// <summary>
    /// Sets the melee hitting.
    /// </summary>
    public void SetMeleeHittingTrue()
    {
        // The flag check keeps repeated calls from re-enabling the trail; the trail is looked up
        // on the weapon's children and may be missing.
        if(!meleeHitting)
        {
            meleeHitting = true;

            if (currentMeleeWeapon.GetComponentInChildren<TrailRenderer>())
            {
                currentMeleeWeapon.GetComponentInChildren<TrailRenderer>().enabled = true;
            }
        }
    }

    public void SetMeleeHittingFalse()
    {
        // Mirror of SetMeleeHittingTrue: it hides the trail only when the window was open.
        if(meleeHitting)
        {
            meleeHitting = false;

            if (currentMeleeWeapon.GetComponentInChildren<TrailRenderer>())
            {
                currentMeleeWeapon.GetComponentInChildren<TrailRenderer>().enabled = false;
            }
        }
    }

    #endregion

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnCollisionEnter (Collision col)
    {
        // The blocked-area message shows the colliding object's name as its text.
        if (col.gameObject.tag == "blockedArea")
        {
            uicontroller.blockedAreaText.SetActive(true);
            uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>().text = col.gameObject.name;
        }

        if(col.gameObject.tag == "Water")
        {
            vtdc.crouch         = false;
            // Both fades are stopped by name before the new one starts, so the two coroutines
            // never run together; this works only because they are started by name.
            StopCoroutine("SetSwimTo0");
            StopCoroutine("SetSwimTo1");
            // Entering water fades Swim up to 1, forces crouch off and shows the splash effect.
            StartCoroutine("SetSwimTo1");
            if(_swimingParticel != null)
            {
                _swimingParticel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Raises the collision exit event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "blockedArea")
        {
            uicontroller.blockedAreaText.SetActive(false);
            uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
        }

        if(col.gameObject.tag == "Water")
        {
            vtdc.crouch         = false;
            StopCoroutine("SetSwimTo0");
            StopCoroutine("SetSwimTo1");
            // Leaving water fades Swim back to 0 and hides the splash effect.
            StartCoroutine("SetSwimTo0");
            if(_swimingParticel != null)
            {
                _swimingParticel.SetActive(false);
            }
        }
    }

    IEnumerator SetSwimTo1()
    {
        swimAnimatorValue       = animator.GetFloat("Swim");
        // Raises Swim by 0.1 about every 0.01 seconds, at most one step per frame, so a full fade
        // takes at least ten frames. Starting at 0.95, one step gives 1.05, which the clamp below
        // brings back to 1. A start at or above 1 runs no steps.
        while(swimAnimatorValue < 1f)
        {
            yield return new WaitForSeconds(.01f);
            swimAnimatorValue  += .1f;
            animator.SetFloat("Swim", swimAnimatorValue);
            // Walk-only mode from carrying is lifted on each step, but only when at least one step
            // runs.
            vtdc.isWalkOnly    = false;
        }

        if (swimAnimatorValue > 1f)
        {
            swimAnimatorValue = 1f;
            animator.SetFloat("Swim", swimAnimatorValue);
        }
    }

    IEnumerator SetSwimTo0()
    {
        swimAnimatorValue = animator.GetFloat("Swim");
        // Steps down by 0.1 until the value is 0 or below. Float steps rarely land exactly on 0,
        // so the loop usually ends slightly negative, and the clamp below sets exactly 0, the
        // value MeleeAttack_Start tests for.
        while (swimAnimatorValue > 0f)
        {
            yield return new WaitForSeconds(.01f);
            swimAnimatorValue -= .1f;
            animator.SetFloat("Swim", swimAnimatorValue);
        }

        if (swimAnimatorValue < 0f)
        {
            swimAnimatorValue = 0f;
            animator.SetFloat("Swim", swimAnimatorValue);
        }
    }

    #region Dynamic Object Action Setup

    public void DynamicActionButton()
    {
        // With nothing carried, the button picks up only when saz allows picking and the player is
        // not crouching; while carrying, it drops whatever the crouch state.
        if (!inDynamicAction && !vtdc.crouch)
        {
            if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
            {
                CratePickDrop(true);
            }
        }
        else if (inDynamicAction == true && saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
        {
            CratePickDrop(false);
        }
    }

    /// <summary>
    /// saz.currentTarget_Dynamic must be set before this runs. Objects on their drop zone are
    /// ignored entirely.
    /// </summary>
    private void CratePickDrop(bool isPicked)
    {
        if (!saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isOnDropZone)
        {
            // Left-stick input stays off until DynamicObjectAction turns it back on.
            vtdc.receiveLeftStickInput                  = false;
            // An object already marked as picked, away from the dynamic objects zone, is handled
            // at once whatever its height.
            if (saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isPicked == true
                && !saz.isNearDynamicObjectsZone)
            {
                isDynamicObjectPicked = isPicked;
                DynamicObjectAction();
            }
            else
            {
                // Ground-level objects are handled at once; waist-level ones only set the animator
                // and store the request, and DynamicObjectAction is not called here.
                if (saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().HeightLevel == DynamicObjectScript.ObjectHeightLevel.GroundLevel)
                {
                    isDynamicObjectPicked = isPicked;
                    DynamicObjectAction();
                }
                else if (saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().HeightLevel == DynamicObjectScript.ObjectHeightLevel.WaistLevel)
                {
                    animator.SetBool("InDynamicAction", true);
                    animator.SetFloat("PickCrate", 0.3f);
                    isDynamicObjectPicked = isPicked;
                }
            }
        }
    }

    public void DynamicObjectAction()
    {
        if (isDynamicObjectPicked == true)
        {
            // While carried, the object is kinematic and has no collider, so physics and
            // collisions do not move it away from the carry point.
            saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic     = true;
            saz.currentTarget_Dynamic.GetComponent<Collider>().enabled          = false;
            saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isPicked = true;

            saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().OnPickEvents.Invoke();

            // Objects marked isBaby set their animator's BeingCarried, use the second carry point
            // when isSecondBaby is set, and get a fixed local pose; other objects sit exactly on
            // the first carry point.
            if(saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isBaby)
            {
                saz.currentTarget_Dynamic.GetComponent<Animator>().SetBool("BeingCarried", true);
                if (saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isSecondBaby)
                {
                    saz.currentTarget_Dynamic.transform.parent = ObjectCarryPoint_2;
                }
                else
                {
                    saz.currentTarget_Dynamic.transform.parent = ObjectCarryPoint;
                }
                saz.currentTarget_Dynamic.transform.localPosition                   = new Vector3(-0.0462f, -0.2186f, -0.0295f);
                saz.currentTarget_Dynamic.transform.localRotation                   = Quaternion.Euler(-6.00354f, -67.77155f, -4.118896f);
            }
            else
            {
                saz.currentTarget_Dynamic.transform.parent                          = ObjectCarryPoint;
                saz.currentTarget_Dynamic.transform.localPosition                   = new Vector3(0, 0, 0);
                saz.currentTarget_Dynamic.transform.localRotation                   = Quaternion.Euler(0, 0, 0);
            }
            
            inDynamicAction                             = true;
            animator.SetFloat("PickCrate", 1f);
            // Carrying limits the player to walking.
            vtdc.isWalkOnly                             = true;
            vtdc.receiveLeftStickInput                  = true;
        }
        else if (isDynamicObjectPicked == false)
        {
            if (saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isBaby)
            {
                // Objects marked isBaby are handed to their own OnDropEvents_Delay coroutine and
                // are not unparented here; the zone's target, action button and interaction type
                // are cleared.
                saz.currentTarget_Dynamic.GetComponent<DynamicObjectScript>().StartCoroutine("OnDropEvents_Delay");

                saz.currentTarget_Dynamic = null;
                saz.Action_button.gameObject.SetActive(false);
                saz.interactionType = SpecialAttackZoneScript.InteractionType.None;
                saz.currentTarget_Dynamic = null;
            }
            else
            {
                // Other objects are detached and given physics and collision again, so they fall
                // from where they were carried.
                saz.currentTarget_Dynamic.transform.parent                                  = null;
                saz.currentTarget_Dynamic.GetComponent<Animator>().applyRootMotion          = false;
                saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic             = false;
                saz.currentTarget_Dynamic.GetComponent<Collider>().enabled                  = true;
            }
            inDynamicAction                                                                 = false;
            animator.SetBool       ("InDynamicAction", false);
            animator.SetFloat      ("PickCrate",       0f);
            // Walk-only stays on after the drop; SetSwimTo1 is the only place in this class that
            // clears it.
            vtdc.isWalkOnly                                                                 = true;
            vtdc.receiveLeftStickInput                                                      = true;
        }
    }

    #endregion

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerEnter(Collider col)
    {
        // The area is remembered on the GameManager while the player is inside the trigger.
        if (col.GetComponent<TriggerActionScript_Old>())
        {
            gm.currentAreaOfBreak = col.GetComponent<TriggerActionScript_Old>();
        }
    }

    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<TriggerActionScript_Old>())
        {
            // Leaving any such trigger clears the area, even when another one still overlaps the
            // player.
            gm.currentAreaOfBreak = null;
        }
    }

    /// <summary>
    /// Ends the current interaction.
    /// </summary>
    public void InteractionEnd()
    {
        // GameManager.CurrentInteractableObject must be set before this is called.
        gm.CurrentInteractableObject.EndInteraction();
    }
}

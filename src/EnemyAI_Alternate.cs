/*
 * Runs one enemy's combat life cycle. Start caches sibling components and can put the enemy to
 * sleep by making the rigidbody kinematic and turning off the controller, agent and animator. It
 * then collects the armed weapons under the right forearm and equips one by attack type.
 * PlayerDetected sends the character controller after the player and alerts partners; while the
 * agent is enabled, FixedUpdate starts a punching or melee coroutine, or aims and fires, once the
 * agent is within stopping distance. GetHit removes health, and the first lethal hit reports the
 * kill, spawns configured objects, fires the kill events, shuts down colliders and physics, and
 * deactivates the object five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnemyAI_Alternate : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    [Header ("==================== AI Settings ====================")]

    public NPC_STATE NPCState;

    /// <summary>
    /// YES makes Start set the rigidbody kinematic and disable the character controller, agent and
    /// animator; PlayerDetected later turns the controller back on and clears kinematic.
    /// </summary>
    public OPTIMIZED_AI Optimized_AI;

    /// <summary>
    /// Set only by PlayerDetected and cleared by ResetDetection; FixedUpdate attacks or leaves its
    /// stance only while it is true.
    /// </summary>
    public bool playerDetected;

    /// <summary>
    /// GetHit plays a random clip from this array on every hit that is not lethal, so it needs at
    /// least one entry.
    /// </summary>
    public AudioClip[] getHitAudio;

    /// <summary>
    /// On this enemy's death, starts the game manager's LevelFailed coroutine with argument 1.
    /// </summary>
    public bool levelFailIfKilled;

    public bool isDead;

    [Header ("==================== AI Attack Behaviour ====================")]

    public ATTACK_TYPE Current_Attack_Type;

    public GameObject bloodParticle;

    public GameObject bloodSplash_Ground;

    /// <summary>
    /// InitializeWeapons searches this object, inactive children included, for weapons; on death
    /// its BoxCollider and HitCheck are disabled, so it has to carry both.
    /// </summary>
    public GameObject rightforearm;

    public GameObject leftforearm;

    /// <summary>
    /// HitCheck deals damage only while this is true and clears it after landing one hit; GetHit
    /// and ResetDetection also clear it.
    /// </summary>
    public bool hitting;

    /// <summary>
    /// ResetDetection hides this object for seven seconds and clears castLine on every
    /// PlayerDetected component beneath it.
    /// </summary>
    public GameObject EnemyVision;

    [Header ("==================== Instantiate Settings ====================")]

    public GameObject[] instantiateObject;

    /// <summary>
    /// Read by the same index as instantiateObject, so it must be at least as long.
    /// </summary>
    public EnableAfter[] instantiateAfter;

    /// <summary>
    /// Read only for NumberOfEnemies entries, by the same index, and compared with
    /// gameManager.enemiesDefeated at the moment of this death.
    /// </summary>
    public int[] InstantiateAfter_NoKilled;

    [Header ("==================== Do After Killed Settings ====================")]

    [SerializeField]
    public TriggerEvents ThisKilled;
    [SerializeField]
    public TriggerEvents AllKilled;
    [SerializeField]
    public TriggerEvents NoOfKilled;

    /// <summary>
    /// NoOfKilled fires only on the death that leaves enemiesDefeated exactly equal to this value.
    /// </summary>
    public int NoKilled;

    [Header ("==================== Arrow Update Settings ====================")]

    public bool updateArrow;

    public EnableAfter updateAfter;

    public int numberOfEnemies3;

    #endregion

    #region PRIVATE_VARIABLES

    private GameManager gameManager;

    [HideInInspector]
    public NavMeshAgent nma;
    private Animator animator;
    private HealthManager hm;
    private HandToHandCombat hand2handCombat;
    private RangedWeapons rangedWeapons;
    private MeleeWeapons meleeWeapons;

    [HideInInspector]
    public bool canBeHit = true;

    /// <summary>
    /// When false, GetHit skips gameManager.EnemyKilled before the kill-count comparisons run.
    /// </summary>
    public bool incrementEnemiesKilled = true;

    /// <summary>
    /// Latches so FixedUpdate starts an attack coroutine only once per approach; it is cleared when
    /// the agent falls back beyond stopping distance, or by ResetDetection.
    /// </summary>
    public bool inFightingStance;

    /// <summary>
    /// When not empty, Start plays this animator state with StartAnim set; PlayerDetected, GetHit
    /// and RunToPoint clear StartAnim again.
    /// </summary>
    public string startAnim = string.Empty;


    /// <summary>
    /// AlertPartners acts for Both or PlayerDetected, and for Killed once this enemy is dead; None
    /// never alerts anyone.
    /// </summary>
    public AlertPartnersAfter alertPartnersAfter = AlertPartnersAfter.None;
    [Header ("===== AI Partners Settings =====")]
    public GameObject[] partners;
    /// <summary>
    /// Set by AlertPartners once it actually alerts, so PlayerDetected and GetHit stop calling it
    /// after that.
    /// </summary>
    public bool partnersAlerted;

    private SpriteRenderer[] spriteRenderers;

    private Transform _transform;
    private Rigidbody cacheRigibody;
    private UnityStandardAssets.Characters.ThirdPerson.AICharacterControl aicc;

    [System.Serializable]
    public class TriggerEvents : UnityEvent
    {
    }

    public enum ATTACK_TYPE
    {
        HandToHand = 0,
        MeleeWeapon = 1,
        RangedWeapon = 2
    }

    public enum AlertPartnersAfter
    {
        Killed = 0,
        PlayerDetected = 1,
        Both = 2,
        None = 3
    }

    public enum DisableAfter
    {
        AllEnemiesKilledDisableAfter = -1,
        ThisEnemyKilledDisableAfter = 0,
        NumberOfEnemiesDisableAfter = 1
    }

    public enum EnableAfter
    {
        AllEnemiesKilled = -1,
        ThisEnemyKilled = 0,
        NumberOfEnemies = 1
    }

    public enum NPC_STATE
    {
        Idle_Watch = 0,
        Player_Detected = 1,
        Patrolling = 2
    }

    public enum NpcType
    {
        Enemy = 0,
        Friendly = 1
    }

    public enum OPTIMIZED_AI
    {
        YES = 0,
        NO = 1
    }
    #endregion

    /// <summary>
    /// Components must be cached before PlayerDetected runs for an enemy that starts in
    /// Player_Detected, because it uses the animator, rigidbody and controller.
    /// </summary>
    void Start ()
    {
        gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
        rangedWeapons = GetComponent<RangedWeapons> ();
        meleeWeapons = GetComponent<MeleeWeapons> ();
        hand2handCombat = GetComponent<HandToHandCombat> ();

        nma = GetComponent<NavMeshAgent> ();
        animator = GetComponent<Animator> ();
        hm = GetComponent<HealthManager> ();

        aicc = GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl> ();

        _transform = transform;
        cacheRigibody = GetComponent<Rigidbody> ();

        if (NPCState == NPC_STATE.Player_Detected) {
            PlayerDetected ();
        }

        if (startAnim != string.Empty) {
            animator.SetBool ("StartAnim", true);
            animator.Play (startAnim);
        }

        // Runs after the PlayerDetected call above, so for an enemy that starts detected this
        // switches the controller it enabled back off.
        if (Optimized_AI == OPTIMIZED_AI.YES) {
            cacheRigibody.isKinematic = true;
            aicc.enabled = false;
            nma.enabled = false;
            animator.enabled = false;
        }
        // Fills the weapon lists first, because EquipMeleeWeapon picks the first armed entry from
        // AvailableMeleeWeapon.
        InitializeWeapons ();

        if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) {
            meleeWeapons.EquipMeleeWeapon ();
        } else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) {
            rangedWeapons.EquipRangedWeapon ();
        } else {
            // Hand-to-hand uses a fixed 0.7 stopping distance; melee takes the weapon's attack
            // range from EquipMeleeWeapon.
            nma.stoppingDistance = 0.7f;
        }
    }

    /// <summary>
    /// Adds to the lists without clearing them, so calling it again appends the same weapons a
    /// second time.
    /// </summary>
    public void InitializeWeapons ()
    {
        foreach (Transform trans in rightforearm.GetComponentsInChildren<Transform> (true)) {
            if (trans.GetComponent<HitCheck> () && trans.GetComponent<HitCheck> ().Attack_Type == HitCheck.AttackType.MeleeWeapon && trans.GetComponent<HitCheck> ().hasWeapon) {
                meleeWeapons.AvailableMeleeWeapon.Add (trans.GetComponent<HitCheck> ());
            }

            if (trans.GetComponent<WeaponScript> () && trans.GetComponent<WeaponScript> ().hasWeapon) {
                rangedWeapons.AvailableRangedWeapons.Add (trans.GetComponent<WeaponScript> ());
            }
        }

        foreach (Transform trans in leftforearm.GetComponentsInChildren<Transform> (true)) {
        }
    }

    public void SetLevelFailIfKilled (bool val)
    {
        levelFailIfKilled = val;
    }

    /// <summary>
    /// For example, with a melee range of 1.5, a remaining distance of 1.2 enters the stance and
    /// starts the attack loop, and a distance of 2.0 leaves it.
    /// </summary>
    void FixedUpdate ()
    {
        if (nma.enabled) {
            if (nma.remainingDistance <= nma.stoppingDistance && playerDetected) {
                if (Current_Attack_Type == ATTACK_TYPE.HandToHand) {

                    if (!inFightingStance) {
                        animator.SetBool ("FightStance", true);
                        // Both loops are stopped by name before one is started, so only one attack
                        // loop runs; stopping by string affects only coroutines started by string,
                        // as these are.
                        StopCoroutine ("StartMeleeAttack");
                        StopCoroutine ("StartPunching");
                        StartCoroutine ("StartPunching");
                        inFightingStance = true;
                    }

                } else if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) {
                    if (!inFightingStance) {
                        animator.SetBool ("FightStance", true);
                        StopCoroutine ("StartPunching");
                        StopCoroutine ("StartMeleeAttack");
                        StartCoroutine ("StartMeleeAttack");
                        inFightingStance = true;
                    }
                } else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) {
                    animator.SetBool ("Aim", true);
                    // Keeps its own height in the target point so the enemy turns only around the
                    // vertical axis.
                    _transform.LookAt (new Vector3 (gameManager.player.transform.position.x, _transform.position.y, gameManager.player.transform.position.z));
                    // isFiring latches so FireButton is called once per approach, until the agent
                    // falls back out of range.
                    if (!rangedWeapons.isFiring) {
                        rangedWeapons.isFiring = true;
                        rangedWeapons.FireButton ();
                    }
                }
            } else if (nma.remainingDistance > nma.stoppingDistance && playerDetected) {
                if (inFightingStance) {

                    animator.SetBool ("FightStance", false);
                    inFightingStance = false;
                }
                if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) {
                    animator.SetBool ("Aim", false);
                    rangedWeapons.isFiring = false;
                }
            }
        }
    }

    /// <summary>
    /// canBeHit stays false for 0.4 seconds and is then restored by the CanBeHit coroutine.
    /// </summary>
    public void SetCanBeHit ()
    {
        canBeHit = false;
        StartCoroutine ("CanBeHit");
    }

    public IEnumerator CanBeHit ()
    {
        yield return new WaitForSeconds (0.4f);
        canBeHit = true;
    }

    /// <summary>
    /// Loops by restarting itself: with the default speed of 3, PunchA fires at 3 s and PunchB at 6
    /// s, and so on; isDead is checked only at each restart.
    /// </summary>
    public IEnumerator StartPunching ()
    {
        if (!isDead) {
            if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) {
                yield return null;
            }

            yield return new WaitForSeconds (hand2handCombat.Hand2Hand_Attack_Speed);
            animator.SetTrigger ("PunchA");

            yield return new WaitForSeconds (hand2handCombat.Hand2Hand_Attack_Speed);
            animator.SetTrigger ("PunchB");
            StartCoroutine ("StartPunching");
        }
    }

    /// <summary>
    /// Needs Current_Equipped_Weapon set and at least two trigger names in MeleeWeapon_Animation;
    /// each trigger fires after Weapon_ReHit_Time and faces the player first.
    /// </summary>
    public IEnumerator StartMeleeAttack ()
    {
        if (!isDead) {
            if (Current_Attack_Type == ATTACK_TYPE.HandToHand) {
                yield return null;
            }

            yield return new WaitForSeconds (meleeWeapons.Current_Equipped_Weapon.Weapon_ReHit_Time);
            _transform.LookAt (new Vector3 (gameManager.player.transform.position.x, _transform.position.y, gameManager.player.transform.position.z));
            animator.SetTrigger (meleeWeapons.Current_Equipped_Weapon.MeleeWeapon_Animation [0]);

            yield return new WaitForSeconds (meleeWeapons.Current_Equipped_Weapon.Weapon_ReHit_Time);
            _transform.LookAt (new Vector3 (gameManager.player.transform.position.x, _transform.position.y, gameManager.player.transform.position.z));
            animator.SetTrigger (meleeWeapons.Current_Equipped_Weapon.MeleeWeapon_Animation [1]);
            StartCoroutine ("StartMeleeAttack");
        }
    }

    /// <summary>
    /// Removes 50 health every four seconds with no end, and sets the Dead flag at zero without any
    /// of GetHit's death handling.
    /// </summary>
    public IEnumerator StartGettingHit ()
    {
        yield return new WaitForSeconds (4.0f);
        animator.SetTrigger ("GetHit");
        if (hm.health > 0) {
            hm.health -= 50;
        }

        if (hm.health <= 0) {
            animator.SetBool ("Dead", true);
        }
        StartCoroutine ("StartGettingHit");
    }

    public void SetMeleeHittingTrue ()
    {
        hitting = true;
    }

    public void SetMeleeHittingFalse ()
    {
        hitting = false;
    }

    /// <summary>
    /// Skips partners without this component, dead partners and partners that already see the
    /// player. With Killed before death, or None, partnersAlerted stays false, so this is retried
    /// on every hit.
    /// </summary>
    public void AlertPartners ()
    {
        if (alertPartnersAfter == AlertPartnersAfter.Both || alertPartnersAfter == AlertPartnersAfter.PlayerDetected || (alertPartnersAfter == AlertPartnersAfter.Killed && isDead)) {
            for (int i = 0; i < partners.Length; i++) {
                if (partners [i].GetComponent<EnemyAI_Alternate> () != null && !partners [i].GetComponent<EnemyAI_Alternate> ().isDead && !partners [i].GetComponent<EnemyAI_Alternate> ().playerDetected) {
                    partners [i].GetComponent<EnemyAI_Alternate> ().PlayerDetected ();
                }
            }
            partnersAlerted = true;
        }
    }

    /// <summary>
    /// The guard returns at once when the enemy is dead or already detected, so repeat calls from
    /// Start, AlertPartners and GetHit do nothing.
    /// </summary>
    public void PlayerDetected ()
    {
        if (!isDead && !playerDetected) {
            NPCState = NPC_STATE.Player_Detected;
            // Set before AlertPartners runs, so a partner that alerts this enemy back returns at
            // the guard instead of recursing.
            playerDetected = true;
            gameObject.tag = "Enemy";
            animator.SetBool ("StartAnim", false);
            cacheRigibody.isKinematic = false;

            if (GetComponent<RunCirclesNavMesh> () && GetComponent<RunCirclesNavMesh> ().enabled) {
                GetComponent<RunCirclesNavMesh> ().enabled = false;
            }
            if(GetComponent<PedestrianBehaviour>()){
                GetComponent<PedestrianBehaviour> ().enabled = false;
            }

            aicc.enabled = true;
            aicc.target = gameManager.player.transform;
            // 0.8 is the chase speed; ChaseAgain restores it after a hit stops the agent.
            nma.speed = 0.8f;

            if (!partnersAlerted) {
                AlertPartners ();
            }

            if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) {
                meleeWeapons.EquipMeleeWeapon ();
            } else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) {
                rangedWeapons.EquipRangedWeapon ();
            } else {
                nma.stoppingDistance = 0.7f;
            }
        }
    }

    /// <summary>
    /// Leaves playerDetected unchanged; only ResetDetection clears it.
    /// </summary>
    public void IdleWatch ()
    {
        if (!isDead) {
            NPCState = NPC_STATE.Idle_Watch;
            animator.SetBool ("StartAnim", true);
            aicc.target = null;
            nma.speed = 0f;

            if (GetComponent<RunCirclesNavMesh> () && !GetComponent<RunCirclesNavMesh> ().enabled) {
                GetComponent<RunCirclesNavMesh> ().enabled = true;
            }
        }
    }

    /// <summary>
    /// Must be started as a coroutine; its body runs only for a living, detected enemy, and vision
    /// comes back seven seconds later.
    /// </summary>
    public IEnumerator ResetDetection ()
    {
        if (!isDead && playerDetected) {
            NPCState = NPC_STATE.Idle_Watch;
            aicc.target = null;
            EnemyVision.SetActive (false);
            foreach (PlayerDetected vision in EnemyVision.GetComponentsInChildren<PlayerDetected>(true)) {
                vision.castLine = false;
            }

            playerDetected = false;
            hitting = false;
            StopCoroutine ("StartMeleeAttack");
            StopCoroutine ("StartPunching");
            animator.SetBool ("FightStance", false);
            animator.SetBool ("Aim", false);
            nma.speed = 0f;
            inFightingStance = false;

            yield return new WaitForSeconds (7);
            EnemyVision.SetActive (true);
        }
    }

    public void RunToPoint (Transform target)
    {
        animator.SetBool ("StartAnim", false);
        aicc.target = target;
        // Speed 1 is faster than the 0.8 chase speed.
        nma.speed = 1f;
    }

    public void ChaseAgain ()
    {
        if (!isDead) {
            nma.speed = 0.8f;
        }
    }

    /// <summary>
    /// For example, health 100 with damage 30 becomes 70 and shows blood, sound and detection;
    /// damage 1000 takes it below zero, where it is clamped to 0 and the death branch runs.
    /// </summary>
    public void GetHit (int damage, bool showBlood = true)
    {
        animator.SetBool ("StartAnim", false);
        hitting = false;
        nma.speed = 0;
        // Restores the chase speed one second after this hit set it to zero; ChaseAgain does
        // nothing once the enemy is dead.
        Invoke ("ChaseAgain", 1f);

        animator.ResetTrigger ("GetHit");
        animator.SetTrigger ("GetHit");
        if (hm.health > 0) {
            hm.health -= damage;
        }

        if (hm.health > 0) {
            if (showBlood) {
                Instantiate (bloodParticle, new Vector3 (_transform.position.x + 0.007f, _transform.position.y + 1.37f, _transform.position.z - 0.13f), Quaternion.identity);
                Instantiate (bloodSplash_Ground, new Vector3 (_transform.position.x, _transform.position.y + 0.10f, _transform.position.z), Quaternion.identity);
            }

            GetComponent<AudioSource> ().PlayOneShot (getHitAudio [Random.Range (0, getHitAudio.Length)]);
            if (!playerDetected) {
                PlayerDetected ();
            }
        } else {
            StopCoroutine ("StartPunching");
            StopCoroutine ("StartMeleeAttack");

            hitting = false;
            // Clamps negative health to 0 for anything reading it, such as the health bar.
            hm.health = 0;

            // Later lethal hits still run the shutdown below, but the kill reporting, spawning and
            // events run only once.
            if (!isDead) {
                isDead = true;
                gameObject.tag = "Untagged";
                if (levelFailIfKilled) {
                    gameManager.StartCoroutine ("LevelFailed", 1);
                }
                if (incrementEnemiesKilled) {
                    gameManager.EnemyKilled ();
                }

                //Instantiate After Enemy Killed Code
                for (int i = 0; i < instantiateObject.Length; i++) {
                    if (instantiateAfter [i] == EnableAfter.AllEnemiesKilled) {
                        if (gameManager.enemiesDefeated == gameManager.levelEnemies) {
                            GameObject thisObject = Instantiate (instantiateObject [i].gameObject);
                            thisObject.transform.position = new Vector3 (_transform.position.x, _transform.position.y + 0.1f, _transform.position.z);
                            // Spawned copies are placed just above this enemy's feet and
                            // activated, so an inactive template still appears.
                            thisObject.SetActive (true);
                        }
                    } else if (instantiateAfter [i] == EnableAfter.NumberOfEnemies) {
                        if (gameManager.enemiesDefeated == InstantiateAfter_NoKilled [i]) {
                            GameObject thisObject = Instantiate (instantiateObject [i].gameObject);
                            thisObject.transform.position = new Vector3 (_transform.position.x, _transform.position.y + 0.1f, _transform.position.z);
                            thisObject.SetActive (true);
                        }
                    } else if (instantiateAfter [i] == EnableAfter.ThisEnemyKilled) {
                        GameObject thisObject = Instantiate (instantiateObject [i].gameObject);
                        thisObject.transform.position = new Vector3 (_transform.position.x, _transform.position.y + 0.1f, _transform.position.z);
                        thisObject.SetActive (true);
                    }
                }

                //Event After Killed Code
                if (gameManager.enemiesDefeated == gameManager.levelEnemies) {
                    AllKilled.Invoke ();
                }
                if (gameManager.enemiesDefeated == NoKilled) {
                    NoOfKilled.Invoke ();
                }
                ThisKilled.Invoke ();
            }

            // Disables the forearm hit trigger so the corpse can no longer deal damage.
            rightforearm.GetComponent<BoxCollider> ().enabled = false;
            rightforearm.GetComponent<HitCheck> ().enabled = false;
            animator.SetBool ("Dead", true);

            if (GetComponent<RunCirclesNavMesh> ()) {
                GetComponent<RunCirclesNavMesh> ().enabled = false;
            }
            if (aicc) {
                aicc.enabled = false;
            }
            if (nma) {
                nma.speed = 0f;
            }
            if (GetComponent<CapsuleCollider> ()) {
                GetComponent<CapsuleCollider> ().enabled = false;
            }
            // This is this component itself, so FixedUpdate stops running for the corpse.
            if (GetComponent<EnemyAI_Alternate> ()) {
                GetComponent<EnemyAI_Alternate> ().enabled = false;
            }
            if (cacheRigibody) {
                cacheRigibody.isKinematic = true;
            }
            if (nma) {
                nma.enabled = false;
            }

            spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer> ();
            foreach (SpriteRenderer sprr in spriteRenderers) {
                // Only children named radarSprite are deactivated; other sprites stay visible.
                if (sprr.transform.name == "radarSprite") {
                    sprr.transform.gameObject.SetActive (false);
                }
            }

            Invoke ("Disable", 5f);
        }

        // Runs after the death handling, so in Killed mode the partners are alerted now that
        // isDead is true.
        if (!partnersAlerted) {
            AlertPartners ();
        }
    }

    public void CallGetHitFromAnimator ()
    {
        // 1000 damage without blood kills any enemy with health up to 1000.
        GetHit (1000, false);
    }

    public void Disable ()
    {
        gameObject.SetActive (false);
    }

    void OnMouseDown ()
    {
        // Turns the player toward this enemy when it is clicked.
        gameManager.player.transform.LookAt (_transform);
    }

    void OnCollisionEnter (Collision col)
    {
        // A collision with a PlayerCar or Delivery object deals 1000 damage, which kills outright.
        if (col.gameObject.CompareTag ("PlayerCar") || col.gameObject.CompareTag ("Delivery")) {
            GetHit (1000, false);
        }
    }
}

/*
 * Central scene controller that other scripts reach through the static GM reference. It holds the
 * player, camera and UI links, keeps cash, lock picks and kill counts in step with their UI
 * labels, and decides level completion or failure. Purchases come in through UseItem, which
 * charges cash via RemoveCash and unlocks or refills weapons on the player's PlayerScript. Kill
 * and cash changes both end in CheckObjectives, which starts the delayed LevelComplete coroutine.
 * The piano, guitar and cooking transitions share one pattern: run the fade panel's animation,
 * wait one second, swap the active objects or cameras, then run the fade animation again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector;
using Invector.CharacterController;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so other scripts can use it from their own Start onward; it holds the
    /// GameManager component found on this object.
    /// </summary>
    public static GameManager GM;

    public GameObject minimapCam, player, player_Cam, car_Cam;
    public GameObject currentCar;

    public GameObject[] carControllers;
    public TriggerActionScript_Old currentAreaOfBreak;
    public UIController uicontroller;

    [Header("==================== Inventory / Level Data ====================")]

    [Tooltip("Current Interactable Item in your Range")]

    public vHealthItem currentItem;
    /// <summary>
    /// levelEnemies is the total that enemiesDefeated must equal exactly for CheckObjectives to
    /// finish the level.
    /// </summary>
    public int enemiesDefeated, levelEnemies;
    public float cashRequired, cashEarned;
    public int HealthConsumed, healthRequired;
    public int lockpickCount, lockPickRequired;

    [Tooltip("Level will complete if all enemies are killed")]
    public bool allKilledComplete;
    public GameObject directional_Light;

    /// <summary>
    /// Index 0 plays on each accepted AddCash, and index 1 on conversation updates and completion,
    /// so both entries must be assigned.
    /// </summary>
    public AudioSource[] audioManager;

    [Tooltip("If allow then level will not failed if gun is fired on streets")]
    public bool allowPublic_Firing = true;


    [Header("========== Virtual Simulator ==========")]
    public List<InteractableObjectScript> InteractableObjectsInRange;
    public InteractableObjectScript CurrentInteractableObject;
    /// <summary>
    /// Search ceiling for SetCurrentInteractableObject: only objects nearer than this can be
    /// picked, and it is put back to 100 after each search.
    /// </summary>
    public float ClosestDistance = 100f;

    /// <summary>
    /// Seconds left on the level clock; LevelTimer counts it down and shows it as mm:ss.
    /// </summary>
    public float Level_clockTime;
    /// <summary>
    /// Set only by StartTimer and cleared by StopTimer or when the clock runs out, so no countdown
    /// happens until StartTimer is called.
    /// </summary>
    bool allowTimer;
    public bool hideTimerUI;
    public bool useTimer;

    public Text timertext;

    public GameObject pianoPlay, guitarPlay;

    public GameObject guitar;
    public float maxDistance = 6f, minDistance = 3f;
    public float zoomSpeed = 0.1f;
    /// <summary>
    /// Held-button flags that the zoom coroutines read before each step; clearing one ends that
    /// loop at its next check.
    /// </summary>
    bool ZoomIn, ZoomOut;

    public CustomEvents timerCompleteEvent;
    public GameObject cookingCam;
    public CustomEvents TopDownToCookingEvent, CookingToTopDownEvent, CookingFailEvent;

    void Awake()
    {
        GM = gameObject.GetComponent<GameManager>();
    }

    void Start()
    {
        // The scene is searched each time FindObjectOfType is called; when an Environment_main
        // exists, its home items are shown and its roof hidden.
        if (FindObjectOfType<Environment_main>())
        {
            FindObjectOfType<Environment_main>().HomeItems.SetActive(true);
            FindObjectOfType<Environment_main>().Roof.SetActive(false);
        }

        Screen.SetResolution(1024, 576, true);

        // With the default limits, a starting distance of 4 leaves two zoom-in steps of 0.5 down
        // to 3 and four zoom-out steps up to 6.
        player_Cam.GetComponent<v3rdPersonCamera>().lerpState.defaultDistance = 4;
        cashEarned = PlayerPrefs.GetFloat("CashEarned", 100f);
        cashEarned = 500;
        uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";

        // The timer UI follows useTimer unless hideTimerUI is set, in which case its active state
        // is left as it is.
        if (!hideTimerUI)
            uicontroller.timer.SetActive(useTimer);
    }


    void Update()
    {
        // Counts down only after StartTimer and while useTimer is on; once the clock drops under
        // one second the event fires and allowTimer is cleared, so it fires once per StartTimer.
        if (allowTimer && useTimer)
        {
            LevelTimer();

            if (Level_clockTime < 1)
            {
                timerComplete();
                allowTimer = false;
            }
        }
    }



    public void timerComplete()
    {
        timerCompleteEvent.Invoke();
    }

    public void StopTimer()
    {
        allowTimer = false;
    }

    public void StartTimer()
    {
        allowTimer = true;

    }

    /// <summary>
    /// Decrements by the frame's scaled delta only while time remains; the cast truncates before %
    /// and /, so 125.7 seconds gives 125, which is 2 minutes and 5 seconds, shown as 02:05.
    /// </summary>
    public void LevelTimer()
    {
        //Time in Seconds
        if (Level_clockTime > 0)
            Level_clockTime -= Time.deltaTime;

        //Calculate Minutes, Seconds
        int seconds = (int)Level_clockTime % 60;
        int minutes = (int)Level_clockTime / 60;

        if (timertext != null)
            timertext.text = minutes.ToString("00") + ":" + seconds.ToString("00");
    }


    /// <summary>
    /// Once started, it loops: after five real-time seconds it flashes the ambient light white,
    /// gray, white, gray in 0.1-second steps, then starts a new copy of itself by name. Real-time
    /// waits keep it running even when the time scale is zero.
    /// </summary>
    IEnumerator Thunder()
    {
        yield return new WaitForSecondsRealtime(5);
        RenderSettings.ambientLight = Color.white;
        yield return new WaitForSecondsRealtime(0.1f);
        RenderSettings.ambientLight = Color.gray;
        yield return new WaitForSecondsRealtime(0.1f);
        RenderSettings.ambientLight = Color.white;
        yield return new WaitForSecondsRealtime(0.1f);
        RenderSettings.ambientLight = Color.gray;
        StartCoroutine("Thunder");
    }

    /// <summary>
    /// Accepted only while the balance is at most 999, checked before adding, so 990 plus 50
    /// becomes 1040 and later calls change nothing. Each accepted call plays the cash sound,
    /// updates the label, saves the balance under the CashEarned key that Start reads, and rechecks
    /// objectives.
    /// </summary>
    public void AddCash(float amount)
    {
        if (cashEarned <= 999)
        {
            audioManager[0].Play();
            cashEarned += amount;
            uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
            PlayerPrefs.SetFloat("CashEarned", cashEarned);

            CheckObjectives();
        }
    }

    /// <summary>
    /// Runs only while the balance is positive, and the check comes before the subtraction, so 30
    /// minus 50 leaves -20 and further removals are ignored until cash is added again.
    /// </summary>
    public void RemoveCash(float amount)
    {
        if (cashEarned > 0)
        {
            cashEarned -= amount;
            uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
            PlayerPrefs.SetFloat("CashEarned", cashEarned);
        }
    }


    /// <summary>
    /// Same check-then-add rule as AddCash with a bound of 100, so 99 plus 5 reaches 104.
    /// </summary>
    public void AddLockPick(int amount)
    {
        if (lockpickCount<100)
        {
            lockpickCount += amount;
            uicontroller.lockPick_Count_UI.GetComponent<Text>().text = lockpickCount.ToString();
        }
        
    }

    public void RemoveLockPick(int amount)
    {
        if (lockpickCount > 0)
        {
            lockpickCount -= amount;
            uicontroller.lockPick_Count_UI.GetComponent<Text>().text = lockpickCount.ToString();
        }
    }

    /// <summary>
    /// Updates the "defeated / total" label, then lets CheckObjectives decide whether the level is
    /// done.
    /// </summary>
    public void EnemyKilled()
    {
        enemiesDefeated++;
        uicontroller.people_text_UI.GetComponent<Text>().text = enemiesDefeated + " / " + levelEnemies;
        CheckObjectives();
    }

    public void VibratePhone()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// Needs an exact match between the counts; starting LevelComplete by name with a one-second
    /// delay lets StopCoroutine with the same name cancel it.
    /// </summary>
    public void CheckObjectives()
    {
        if (allKilledComplete && enemiesDefeated == levelEnemies)
        {
            StartCoroutine("LevelComplete",1);
        }
    }

    /// <summary>
    /// Acts on the item currently in range. The type checks are separate ifs, so each branch reads
    /// Item_Type again. Every branch that goes ahead plays the item's sound, disables its collider
    /// so it cannot be triggered again, hides the buy button, clears the buy text and calls the
    /// item's ActivateItemUse by name one second later.
    /// </summary>
    public void UseItem()
    {
        if (currentItem)
        {
            if (currentItem.Item_Type == vHealthItem.ItemType.Health)
            {
                var cc = player.GetComponent<vCharacter>();
                // Health is raised by the full value without clamping to maxHealth, so it can go
                // over the max.
                if (cc.currentHealth < cc.maxHealth)
                {
                    // Nothing is charged or counted when health is already at or above max.
                    HealthConsumed++;
                    cc.currentHealth += currentItem.value;
                    currentItem.hud.GetComponent<vHUDController>().GetHealth(cc.currentHealth);
                    RemoveCash(currentItem.item_cost);
                    currentItem.GetComponent<AudioSource>().Play();
                    currentItem.GetComponent<Collider>().enabled = false;
                    currentItem.buyButton.SetActive(false);
                    currentItem.buyText.text = "";

                    currentItem.Invoke("ActivateItemUse", 1);

                    // HealthConsumed counts health purchases across all items, so NoOfBought fires
                    // when that running total equals this item's noOfBought, while ThisBought
                    // fires on every purchase.
                    if (HealthConsumed == currentItem.noOfBought)
                    {
                        currentItem.NoOfBought.Invoke();
                    }
                    currentItem.ThisBought.Invoke();
                }
            }

            //Lock Pick
            if (currentItem.Item_Type == vHealthItem.ItemType.LockPick)
            {
                // The item's float value becomes the number of picks, truncated by the cast.
                AddLockPick((int)currentItem.value);
                RemoveCash(currentItem.item_cost);
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = "";

                currentItem.Invoke("ActivateItemUse", 1);
            }

            if (currentItem.Item_Type == vHealthItem.ItemType.MeleeWeapon)
            {
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = "";

                currentItem.Invoke("ActivateItemUse", 1);
                // Cash is charged and the weapon unlocked only when the object's name contains
                // "melee"; buyid indexes the player's MeleeWeaponMeshes.
                if (currentItem.name.Contains("melee"))
                {
                    player.GetComponent<PlayerScript>().MeleeWeaponMeshes[currentItem.buyid].isAvailable = true;
                    RemoveCash(currentItem.item_cost);
                }
            }
            if (currentItem.Item_Type == vHealthItem.ItemType.ThrowWeapon)
            {
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = "";

                currentItem.Invoke("ActivateItemUse", 1);

                if (currentItem.name.Contains("throwable"))
                {
                    // The first purchase charges full cost and unlocks the weapon; a repeat
                    // purchase only refills roundLeft to maxRounds for half cost, so an item
                    // costing 80 refills for 40.
                    if (!player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].isAvailable)
                    {
                        RemoveCash(currentItem.item_cost);
                        player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].isAvailable = true;
                        player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].maxRounds;
                    }
                    else
                    {
                        RemoveCash(currentItem.item_cost / 2f);
                        player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].maxRounds;
                    }
                }
            }
            if (currentItem.Item_Type == vHealthItem.ItemType.RangedWeapon)
            {
                currentItem.GetComponent<AudioSource>().Play();
                currentItem.GetComponent<Collider>().enabled = false;
                currentItem.buyButton.SetActive(false);
                currentItem.buyText.text = "";

                currentItem.Invoke("ActivateItemUse", 1);

                // Same first-buy and half-price refill rule as throwables, applied to
                // RangedWeaponMeshes when the name contains "ranged".
                if (currentItem.name.Contains("ranged"))
                {
                    if (!player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].isAvailable)
                    {
                        RemoveCash(currentItem.item_cost);
                        player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].isAvailable = true;
                        player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].maxRounds;

                    }
                    else
                    {
                        RemoveCash(currentItem.item_cost / 2f);
                        player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].maxRounds;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits in scaled seconds, then freezes the player's motor through its own timeScale rather
    /// than global time before showing the completion UI.
    /// </summary>
    public IEnumerator LevelComplete(int delay)
    {
        yield return new WaitForSeconds(delay);
        player.GetComponent<vThirdPersonMotor>().timeScale = 0;
        uicontroller.LevelComplete();

    }
    public IEnumerator LevelFailed(int delay)
    {
        yield return new WaitForSeconds(delay);

        // When the player object is gone, the global Time.timeScale is set to zero instead of the
        // motor's.
        if(player)
            player.GetComponent<vThirdPersonMotor>().timeScale = 0;
        else
            Time.timeScale = 0;

        uicontroller.LevelFailed();
    }

    /// <summary>
    /// These take a plain int so UI events can start the delayed coroutines; because they start by
    /// name, StopCoroutine with the same name can cancel them.
    /// </summary>
    public void LevelComplete_Direct(int delay)
    {
        StartCoroutine("LevelComplete", delay);
    }

    public void LevelFailed_Direct(int delay)
    {
        StartCoroutine("LevelFailed",delay);
    }

    public void PauseGame(int val)
    {
        player.GetComponent<vTopDownController>().PauseGame(val);
    }

    /// <summary>
    /// currentAreaOfBreak must reference the active trigger before this or ConversationUpdate is
    /// called; this call fires that trigger's completion events and closes its panel.
    /// </summary>
    public void ConversationComplete()
    {
        audioManager[1].Play();
        currentAreaOfBreak.ConversationCompleted_OK();
    }

    /// <summary>
    /// Advances the active trigger's dialogue to its next line.
    /// </summary>
    public void ConversationUpdate()
    {
        audioManager[1].Play();
        currentAreaOfBreak.UpdatePointText();
    }

    public void LockUnlockPlayerMovement(bool val)
    {
        player.GetComponent<vThirdPersonMotor>().LockMovement = val;
    }

    public void WalkRun()
    {
        player.GetComponent<vTopDownController>().WalkRun();
    }
    public void DynamicActionButton()
    {
        player.GetComponent<PlayerScript>().DynamicActionButton();
    }

    public void InteractWithObject()
    {
        // Table and ground work are left to InteractWithObject_LB, which passes a loading flag;
        // CurrentInteractableObject must not be null here.
        if (CurrentInteractableObject.A_Type != InteractableObjectScript.ActionType.WorkingOnTable && CurrentInteractableObject.A_Type != InteractableObjectScript.ActionType.WorkingOnGround)
        {
            CurrentInteractableObject.ObjectInteraction();
        }

    }

    /// <summary>
    /// Passes the loading flag to the start method for table, ground or digging work; other action
    /// types do nothing.
    /// </summary>
    public void InteractWithObject_LB(bool isLoading)
    {
        if (CurrentInteractableObject.A_Type == InteractableObjectScript.ActionType.WorkingOnTable)
        {
            CurrentInteractableObject.WorkingOnTable_LB_Start(isLoading);
        }
        else if (CurrentInteractableObject.A_Type == InteractableObjectScript.ActionType.WorkingOnGround)
        {
            CurrentInteractableObject.WorkingOnGround_LB_Start(isLoading);
        }
        else if (CurrentInteractableObject.A_Type == InteractableObjectScript.ActionType.Digging)
        {
            CurrentInteractableObject.Diging_LB_Start(isLoading);
        }
    }

    /// <summary>
    /// Same dispatch as InteractWithObject_LB, but it does nothing when no object is selected.
    /// </summary>
    public void OnResumeAnimations(bool isLoading)
    {
        if (CurrentInteractableObject != null)
        {
            if (CurrentInteractableObject.A_Type == InteractableObjectScript.ActionType.WorkingOnTable)
            {
                CurrentInteractableObject.WorkingOnTable_LB_Start(isLoading);
            }
            else if (CurrentInteractableObject.A_Type == InteractableObjectScript.ActionType.WorkingOnGround)
            {
                CurrentInteractableObject.WorkingOnGround_LB_Start(isLoading);
            }
            else if (CurrentInteractableObject.A_Type == InteractableObjectScript.ActionType.Digging)
            {
                CurrentInteractableObject.Diging_LB_Start(isLoading);
            }
        }
    }
    /// <summary>
    /// Picks the nearest object in range by straight-line distance under the ClosestDistance
    /// ceiling, then turns the player toward it on the horizontal plane. An empty list clears the
    /// selection.
    /// </summary>
    public void SetCurrentInteractableObject()
    {
        if (InteractableObjectsInRange.Count == 0)
        {
            CurrentInteractableObject = null;
            return;
        }

        foreach (InteractableObjectScript g in InteractableObjectsInRange)
        {
            //Get Distance
            float dist = Vector3.Distance(g.transform.position, player.transform.position);

            if (dist < ClosestDistance)
            {
                ClosestDistance = dist;
                CurrentInteractableObject = g;
            }
        }

        if (CurrentInteractableObject)
        {
            player.transform.LookAt(new Vector3(CurrentInteractableObject.transform.position.x,player.transform.position.y,CurrentInteractableObject.transform.position.z));
        }
        // Resetting the ceiling makes the next call start its search from 100 again.
        ClosestDistance = 100f;
    }

    /// <summary>
    /// Must be started with StartCoroutine by the caller. The fade animation runs once to cover the
    /// swap and once more after the one-second wait to reveal the piano view.
    /// </summary>
    public IEnumerator gotoPiano()
    {
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        uicontroller.controls.SetActive(false);
        minimapCam.SetActive(false);
        player_Cam.SetActive(false);
        player.SetActive(false);

        uicontroller.SummaryPoint.SetActive(false);
        pianoPlay.SetActive(true);
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void returnFromPiano()
    {
        StartCoroutine(_returnFromPiano());
    }
    /// <summary>
    /// Undoes gotoPiano with the same fade pattern, hiding the piano view and turning the player,
    /// cameras and controls back on.
    /// </summary>
    public IEnumerator _returnFromPiano()
    {
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        uicontroller.controls.SetActive(true);
        minimapCam.SetActive(true);
        player_Cam.SetActive(true);
        pianoPlay.SetActive(false);
        player.SetActive(true);
        uicontroller.SummaryPoint.SetActive(true);

        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Same pattern as gotoPiano, and it also hides the guitar prop if one is assigned;
    /// _returnFromGuitar shows it again.
    /// </summary>
    public IEnumerator gotoGuitar()
    {
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        uicontroller.controls.SetActive(false);
        minimapCam.SetActive(false);
        player_Cam.SetActive(false);
        player.SetActive(false);
        uicontroller.SummaryPoint.SetActive(false);
        if (guitar != null)
        {
            guitar.SetActive(false);
        }
        guitarPlay.SetActive(true);
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
    public void returnFromGuitar()
    {
        StartCoroutine(_returnFromGuitar());
    }
    public IEnumerator _returnFromGuitar()
    {
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        uicontroller.controls.SetActive(true);
        minimapCam.SetActive(true);
        player_Cam.SetActive(true);
        guitarPlay.SetActive(false);
        player.SetActive(true);
        uicontroller.SummaryPoint.SetActive(true);
        if (guitar != null)
        {
            guitar.SetActive(true);
        }
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Handler for a held button: true sets the flag and starts a stepping coroutine, false clears
    /// the flag that the coroutine checks before each step.
    /// </summary>
    public void zoomIn_btn(bool Condition)
    {
        ZoomIn = Condition;
        if (ZoomIn)
            StartCoroutine(_zoomIn());
        else
            StopCoroutine(_zoomIn());
    }

    public void zoomOut_btn(bool Condition)
    {
        ZoomOut = Condition;
        if (ZoomOut)
            StartCoroutine(_zoomOut());
        else
            StopCoroutine(_zoomOut());
    }

    /// <summary>
    /// Each step moves the camera 0.5 closer, waits half a second and starts a fresh copy of
    /// itself. It stops once the flag is cleared or the distance is no longer above minDistance, so
    /// from 4 with a limit of 3 it steps to 3.5, then 3.0.
    /// </summary>
    IEnumerator _zoomIn()
    {
        if (ZoomIn) { 
            if (player_Cam.GetComponent<v3rdPersonCamera>().lerpState.defaultDistance > minDistance)
            {
                player_Cam.GetComponent<v3rdPersonCamera>().lerpState.defaultDistance -= 0.5f;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(_zoomIn());
            }
        }
        else
            StopCoroutine(_zoomIn());

        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Mirror of _zoomIn toward maxDistance: from 4 with a limit of 6 it steps to 4.5, 5, 5.5 and
    /// 6.
    /// </summary>
    IEnumerator _zoomOut()
    {
        if (ZoomOut)
        {
            if (player_Cam.GetComponent<v3rdPersonCamera>().lerpState.defaultDistance < maxDistance)
            {
                player_Cam.GetComponent<v3rdPersonCamera>().lerpState.defaultDistance += 0.5f;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(_zoomOut());
            }
        }
        else
            StopCoroutine(_zoomOut());

        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// These three set Animator bools on the player, so the parameter names must exist in its
    /// controller.
    /// </summary>
    public void PlayerPickAnim(bool Condition)
    {
        player.GetComponent<Animator>().SetBool("Pick", Condition);
    }

    public void PlayerIdleLeftHandsAnim(bool Condition)
    {
        player.GetComponent<Animator>().SetBool("LeftHandIdle", Condition);
    }

    public void PlayerIdleRightHandsAnim(bool Condition)
    {
        player.GetComponent<Animator>().SetBool("RightHandIdle", Condition);
    }
    public void stopCar()
    {
        StartCoroutine("increaseDrag");
    }
    /// <summary>
    /// Raises the drag of the car's parent Rigidbody by 1 every quarter second for 20 steps, adding
    /// 20 over five seconds; currentCar must have a parent that carries a Rigidbody.
    /// </summary>
    IEnumerator increaseDrag()
    {
        if (currentCar != null)
        {
            Rigidbody _rigid = currentCar.transform.parent.GetComponent<Rigidbody>();
           

            for (int i = 0; i < 20; i++)
            {
                _rigid.drag += 1;
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    public void decreaseDrag()
    {
        // Stopping by name works because stopCar starts the coroutine by name; drag is then reset
        // to zero, whatever value it had reached.
        StopCoroutine("increaseDrag");
        if (currentCar != null)
        {
            currentCar.transform.parent.GetComponent<Rigidbody>().drag = 0;
        }
    }
    /// <summary>
    /// Keeping the player's own height in the target point turns it only around the vertical axis.
    /// </summary>
    public void PlayerLookAt(Transform target)
    {
        player.transform.LookAt(new Vector3(target.position.x,player.transform.position.y,target.position.z));
    }
    /// <summary>
    /// The same flat turn, applied to the target so it faces the player.
    /// </summary>
    public void LookAtPlayer(Transform target)
    {
        target.transform.LookAt(new Vector3(player.transform.position.x,target.transform.position.y,player.transform.position.z));
    }

    public void TopDownToCooking()
    {
        StartCoroutine(_TopDownToCooking());
    }
    public void CookingToTopDown(bool Condition)
    {
        StartCoroutine(_CookingToTopDown(Condition));
    }
    /// <summary>
    /// Under the fade, swaps the player camera for the cooking camera and fires
    /// TopDownToCookingEvent before the view is revealed.
    /// </summary>
    IEnumerator _TopDownToCooking()
    {
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        player_Cam.SetActive(false);
        cookingCam.SetActive(true);
        TopDownToCookingEvent.Invoke();
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void ChangePlayerPositionToThisPosition(GameObject _go)
    {
        player.transform.position = _go.transform.position;
    }
    /// <summary>
    /// Swaps the cameras back, then fires the success event when Condition is true or the fail
    /// event otherwise.
    /// </summary>
    IEnumerator _CookingToTopDown(bool Condition)
    {
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        player_Cam.SetActive(true);
        cookingCam.SetActive(false);
        if (Condition)
        {
            CookingToTopDownEvent.Invoke();
        }
        else
        {
            CookingFailEvent.Invoke();
        }
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

}

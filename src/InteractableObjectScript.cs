/*
 * Drives the player's side of an interaction with a world object: it locks stick movement, plays
 * sounds and sets the Animator's VS_ID and VS_Action parameters to pick an action clip. Start
 * pulls the UI controller, player and controller from GameManager.GM, so the manager must be ready
 * before any interaction call. ObjectInteraction branches on A_Type. Some branches finish at once;
 * others leave the animation running until EndInteraction is called. The loading-bar methods
 * instead prime UIController's bar fields, and WorkingOnTable_LB_Complete closes that path. Both
 * finishing paths remove the object from the manager's in-range list and disable its collider, so
 * its triggers stop firing.
 */
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityEngine.Events;
using System;

public class InteractableObjectScript : MonoBehaviour {

    //gamemanager
    GameManager GM;
    /// <summary>
    /// These references stay null until Start has run. Every interaction method reads them.
    /// </summary>
    UIController UIC;
    PlayerScript PS;
    Animator PlayerAnimator;
    vTopDownController vTDC;

    [Serializable]
    public class TriggerEvents : UnityEvent { }

    /// <summary>
    /// InteractionStartEvents fires in ObjectInteraction and in each loading-bar start, and
    /// InteractionEndEvents fires in both finishing paths. The trigger pair fires when the object
    /// named SpecialAttackZone enters or leaves.
    /// </summary>
    public TriggerEvents InteractionStartEvents, InteractionEndEvents, triggerEnterEvent, triggerExitEvent;

    //button
    Button InteractionButton;

    //types
    public enum ActionType
    {
        /// <summary>
        /// The numbers in these comments are enum ordinals, not the VS_ID values sent to the
        /// Animator. For example, PickableObjectOnGround is 1 here but sets VS_ID 2.
        /// </summary>
        PickableObjectOnTable, //0
        PickableObjectOnGround,//1
        PickableObjectsOnGround, //2
        PullObjectOnGroundOnKnees, //3
        PullObjectOnGroundOnFeet, //4
        DigAndPlantSeedsOnKnees, //5
        PlantObjectInGroundOnKnees, //6
        WaterGroundOnFeet, //7
        WorkingOnTable, //8
        Piano, //9
        Guitar, //10
        Shoping, //11
        WorkingOnGround, //12
        Digging //13
    
    };

    /// <summary>
    /// Set per instance in the inspector. It selects the branch that ObjectInteraction takes.
    /// </summary>
    public ActionType A_Type;

    /// <summary>
    /// Optional. It is shown while the player is in the trigger zone and hidden when any
    /// interaction starts or ends.
    /// </summary>
    public GameObject instructionText;
    public string instructions;
    /// <summary>
    /// Optional. Table pick, shopping and each loading-bar start play it;
    /// WorkingOnTable_LB_Complete stops it.
    /// </summary>
    public AudioSource audioS;

    // Use this for initialization
    void Start () {
        //Get GameManager
        GM = GameManager.GM;
        // GameManager.GM must already be assigned, and the player object must carry PlayerScript
        // and Animator components.
        UIC = GM.uicontroller;

        //Player stuff
        PS = GM.player.GetComponent<PlayerScript>();
        PlayerAnimator = PS.gameObject.GetComponent<Animator>();
        // The button's GameObject is shown and hidden through UIC, while this Button component
        // only toggles interactable.
        InteractionButton = UIC.InteractionButton.GetComponent<Button>();

        vTDC = PS.vtdc;
    }

    public void ObjectInteraction()
    {
        // Movement is locked first. Piano and Guitar hand it back at once; the other branches
        // depend on EndInteraction to restore it.
        vTDC.receiveLeftStickInput = false;
        InteractionStartEvents.Invoke();
        if (instructionText != null)
        {
            instructionText.SetActive(false);
        }
        // WorkingOnTable, WorkingOnGround and Digging match no branch. For those types this call
        // only locks movement, fires the start events and hides the text.
        if (A_Type == ActionType.PickableObjectOnTable)
        {
            PickObjectFromTable();
        }
        else if(A_Type == ActionType.PickableObjectOnGround)
        {
            PickObjectFromGround();
        }
        else if(A_Type == ActionType.PickableObjectsOnGround)
        {
            PickObjectsFromGround();
        }
        else if (A_Type == ActionType.PullObjectOnGroundOnKnees)
        {
            PullObjectKnees();
        }
        else if (A_Type == ActionType.PullObjectOnGroundOnFeet)
        {
            PullObjectFeet();
        }
        else if(A_Type == ActionType.DigAndPlantSeedsOnKnees)
        {
            DigPlantSeedsKnees();
        }
        else if(A_Type == ActionType.PlantObjectInGroundOnKnees)
        {
            PlantObjectGroundKnees();
        }
        else if(A_Type == ActionType.WaterGroundOnFeet)
        {
            WaterGroundFeet();
        }
        else if (A_Type == ActionType.Piano)
        {
            vTDC.receiveLeftStickInput = true;
            // The coroutine is started by name on the GameManager, so it runs on the manager
            // rather than on this object.
            GameManager.GM.StartCoroutine("gotoPiano");
        }
        else if(A_Type == ActionType.Guitar)
        {
            vTDC.receiveLeftStickInput = true;
            GameManager.GM.StartCoroutine("gotoGuitar");
        }
        else if(A_Type == ActionType.Shoping)
        {
            Shopping();
        }

    }

    /// <summary>
    /// Completes at once by calling EndInteraction on GameManager's current interactable object
    /// instead of directly on this one.
    /// </summary>
    void PickObjectFromTable()
    {
        if (audioS)
        {
            audioS.Play();
        }
        InteractionButton.interactable = false;
        
        GameManager.GM.CurrentInteractableObject.EndInteraction();
    }
    /// <summary>
    /// Sets VS_ID 1 and then calls EndInteraction in the same step, which puts VS_ID back to 0 and
    /// VS_Action to false.
    /// </summary>
    void Shopping()
    {
        if (audioS)
        {
            audioS.Play();
        }
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 1);
        PlayerAnimator.SetBool("VS_Action", true);
        GameManager.GM.CurrentInteractableObject.EndInteraction();
    }

    /// <summary>
    /// The ground, pull, dig-and-plant, plant and water actions each set their own VS_ID from 2 to
    /// 8. They leave the animation running, and EndInteraction must be called from elsewhere to
    /// finish.
    /// </summary>
    void PickObjectFromGround()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 2);
        PlayerAnimator.SetBool("VS_Action", true);
        
    }
    void PickObjectsFromGround()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 3);
        PlayerAnimator.SetBool("VS_Action", true);
    }
    void PullObjectKnees()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 4);
        PlayerAnimator.SetBool("VS_Action", true);
    }
    void PullObjectFeet()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 5);
        PlayerAnimator.SetBool("VS_Action", true);
    }
    void DigPlantSeedsKnees()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 6);
        PlayerAnimator.SetBool("VS_Action", true);
    }
    void PlantObjectGroundKnees()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 7);
        PlayerAnimator.SetBool("VS_Action", true);
    }
    void WaterGroundFeet()
    {
        InteractionButton.interactable = false;
        PlayerAnimator.SetInteger("VS_ID", 8);
        PlayerAnimator.SetBool("VS_Action", true);
    }
    

    /// <summary>
    /// Finishing path for the immediate actions. Removing this object from the in-range list
    /// happens before GM picks a new current object, so the choice is made without it. Disabling
    /// the collider last stops its triggers.
    /// </summary>
    public void EndInteraction()
    {
        if (instructionText != null)
        {
            instructionText.SetActive(false);
        }
        PlayerAnimator.SetInteger("VS_ID", 0);
        PlayerAnimator.SetBool("VS_Action", false);
        UIC.InteractionButton.SetActive(false);
        // The button is hidden but left interactable, so it is usable the next time it is shown.
        InteractionButton.interactable = true;
        GM.InteractableObjectsInRange.Remove(this);
        GM.SetCurrentInteractableObject();
        InteractionEndEvents.Invoke();
        this.gameObject.GetComponent<Collider>().enabled = false;
        vTDC.receiveLeftStickInput = true;
    }

    /// <summary>
    /// With true, starts the table loading bar, plays VS_ID 9 and locks movement. With false, hides
    /// the bar, resets the animation and frees movement. Both cases fire InteractionStartEvents and
    /// play the audio.
    /// </summary>
    public void WorkingOnTable_LB_Start(bool isLoading)
    {
        if (instructionText != null)
        {
            instructionText.SetActive(false);
        }
        InteractionStartEvents.Invoke();
        if (audioS)
        {
            audioS.Play();
        }
        vTDC.receiveLeftStickInput = !isLoading;
       // Resets UIController's fill state so each start begins from empty. LB_Loading and the bar
       // background follow isLoading.
       UIC.LB_LoadingBarFull = false;
       UIC.LB_LoadingFillAmount = 0f;
       UIC.LB_tParam = 0;
       UIC.LB_Loading = isLoading;
       UIC.LB_LoadingBarBG.SetActive(isLoading);
        if (isLoading)
        {
            PlayerAnimator.SetInteger("VS_ID", 9);
            PlayerAnimator.SetBool("VS_Action", true);
        }
        else
        {
            PlayerAnimator.SetInteger("VS_ID", 0);
            PlayerAnimator.SetBool("VS_Action", false);
        }
    }

    /// <summary>
    /// Same sequence as WorkingOnTable_LB_Start, but VS_ID 10 plays while loading.
    /// </summary>
    public void WorkingOnGround_LB_Start(bool isLoading)
    {
        if (instructionText != null)
        {
            instructionText.SetActive(false);
        }
        InteractionStartEvents.Invoke();
        if (audioS)
        {
            audioS.Play();
        }
        vTDC.receiveLeftStickInput = !isLoading;
        UIC.LB_LoadingBarFull = false;
        UIC.LB_LoadingFillAmount = 0f;
        UIC.LB_tParam = 0;
        UIC.LB_Loading = isLoading;
        UIC.LB_LoadingBarBG.SetActive(isLoading);
        if (isLoading)
        {
            PlayerAnimator.SetInteger("VS_ID", 10);
            PlayerAnimator.SetBool("VS_Action", true);
        }
        else
        {
            PlayerAnimator.SetInteger("VS_ID", 0);
            PlayerAnimator.SetBool("VS_Action", false);
        }
    }
    /// <summary>
    /// Same sequence again, with VS_ID 12 while loading.
    /// </summary>
    public void Diging_LB_Start(bool isLoading)
    {
        if (instructionText != null)
        {
            instructionText.SetActive(false);
        }
        InteractionStartEvents.Invoke();
        if (audioS)
        {
            audioS.Play();
        }
        vTDC.receiveLeftStickInput = !isLoading;
        UIC.LB_LoadingBarFull = false;
        UIC.LB_LoadingFillAmount = 0f;
        UIC.LB_tParam = 0;
        UIC.LB_Loading = isLoading;
        UIC.LB_LoadingBarBG.SetActive(isLoading);
        if (isLoading)
        {
            PlayerAnimator.SetInteger("VS_ID", 12);
            PlayerAnimator.SetBool("VS_Action", true);
        }
        else
        {
            PlayerAnimator.SetInteger("VS_ID", 0);
            PlayerAnimator.SetBool("VS_Action", false);
        }
    }

    /// <summary>
    /// Finishes a loading-bar action. It clears the fill image and background, removes this object
    /// from range, fires the end events, disables the collider, stops the audio and returns
    /// movement. Unlike EndInteraction, it leaves the button's interactable flag untouched.
    /// </summary>
    public void WorkingOnTable_LB_Complete()
    {

        if (instructionText != null)
        {
            instructionText.SetActive(false);
        }
        PlayerAnimator.SetInteger("VS_ID", 0);
        PlayerAnimator.SetBool("VS_Action", false);
        UIC.InteractionButton.SetActive(false);
        UIC.LB_LoadingBarImage.fillAmount = 0;
        UIC.LB_LoadingBarBG.SetActive(false);
        GM.InteractableObjectsInRange.Remove(this);
        GM.SetCurrentInteractableObject();
        InteractionEndEvents.Invoke();
        this.gameObject.GetComponent<Collider>().enabled = false;

        if (audioS)
        {
            audioS.Stop();
        }

        vTDC.receiveLeftStickInput = true;

    }

    void OnTriggerEnter(Collider col)
    {
        // Only an object named exactly SpecialAttackZone counts; tags play no part here.
        if (col.gameObject.name == "SpecialAttackZone")
        {
            if (instructionText != null)
            {
                // An empty instructions string keeps whatever text the object already shows.
                if(instructions != string.Empty)
                    instructionText.GetComponent<Text>().text = instructions;
                
                instructionText.SetActive(true);
                
            }
            triggerEnterEvent.Invoke();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "SpecialAttackZone")
        {
            if (instructionText != null)
            {
                instructionText.SetActive(false);
            }
            triggerExitEvent.Invoke();
        }

    }
    /// <summary>
    /// StartLimbo and EndLimbo only switch the VS_ID 11 animation on and off. They touch neither
    /// movement nor the button.
    /// </summary>
    public void StartLimbo()
    {
        PlayerAnimator.SetInteger("VS_ID", 11);
        PlayerAnimator.SetBool("VS_Action", true);
    }

    public void EndLimbo()
    {
        PlayerAnimator.SetInteger("VS_ID", 0);
        PlayerAnimator.SetBool("VS_Action", false);
    }
}

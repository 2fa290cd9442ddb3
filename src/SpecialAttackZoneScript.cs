/*
 * Trigger zone around the player that tracks what can be acted on and toggles the matching
 * buttons. An object whose tag is in targetTags is handled by tag. InteractableObject goes into
 * GameManager's in-range list. DO_Zone shows the action button and marks the current pick-up as
 * near its drop zone. Any other listed tag becomes the special-attack target. An unlisted object
 * whose name contains D_ is offered for pick-up, unless the player is busy or crouching. Start
 * caches GameManager.GM and its uicontroller, which every trigger handler uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackZoneScript : MonoBehaviour
{
    GameManager GM;
    UIController UIC;

    public List<string> targetTags;
    public Button Special_button;
    /// <summary>
    /// The object the special button acts on; it is cleared only when that same object leaves.
    /// </summary>
    public GameObject currentTarget;

    public Button Action_button;
    /// <summary>
    /// The pick-up being offered or carried; the exit handler clears it only while the player is
    /// not in a dynamic action.
    /// </summary>
    public GameObject currentTarget_Dynamic;

    public GameObject Player_parent;

    public enum InteractionType
    {
        None,
        allowPick
    }

    /// <summary>
    /// allowPick while a pick-up is offered, which blocks offering another until it is reset to
    /// None.
    /// </summary>
    public InteractionType interactionType;

    public bool isNearDynamicObjectsZone;
    void Start()
    {
        GM = GameManager.GM;
        UIC = GM.uicontroller;
    }

    private void OnTriggerEnter(Collider col)
    {
        if(targetTags.Contains(col.gameObject.tag))
        {
            if (col.gameObject.tag == "InteractableObject")
            {
                InteractableObject_TriggerEnter(col.GetComponent<InteractableObjectScript>());
            }
            else if(col.gameObject.tag == "DO_Zone")
            {
                // Marks the pick-up offered or carried, if there is one, as near the zone.
                if(currentTarget_Dynamic != null)
                currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isplayerNearDropZone = true;

                Action_button.gameObject.SetActive(true);
                isNearDynamicObjectsZone = true;
            }
            else
            {
                // A later listed object replaces the earlier target, and after that the earlier
                // one leaving does not disable the button.
                currentTarget = col.gameObject;
                Special_button.interactable = true;
            }
            
        }
        else
        {
            if(col.gameObject.name.Contains("D_"))
            {
                // A new pick-up is offered only when none is offered already and the player is
                // neither in a dynamic action nor crouching.
                if (interactionType != InteractionType.allowPick && !Player_parent.GetComponent<PlayerScript>().inDynamicAction && !Player_parent.GetComponent<PlayerScript>().vtdc.crouch)
                {
                    interactionType = InteractionType.allowPick;
                    Action_button.gameObject.SetActive(true);
                    Action_button.transform.FindChild("Press_Text").gameObject.SetActive(true);
                    currentTarget_Dynamic = col.gameObject;

                }
            }
        }

    }

    private void OnTriggerExit(Collider col)
    {
        if(col.gameObject == currentTarget)
        {
            currentTarget = null;
            Special_button.interactable = false;
        }

        if (col.gameObject.name.Contains("D_"))
        {
            // The pick-up prompt stays while the player is carrying an object, or while the
            // object offered is still in range.
            if (interactionType == InteractionType.allowPick && !Player_parent.GetComponent<PlayerScript>().inDynamicAction && col.gameObject == currentTarget_Dynamic)
            {
                Action_button.gameObject.SetActive(false);
                Action_button.transform.FindChild("Press_Text").gameObject.SetActive(false);
                interactionType = InteractionType.None;
                currentTarget_Dynamic = null;

            }
        }
        // On exit, these tags are checked directly; targetTags is not consulted as it is on enter.
        if (col.gameObject.tag == "InteractableObject")
        {
            InteractableObject_TriggerExit(col.GetComponent<InteractableObjectScript>());
        }

        if (col.gameObject.tag == "DO_Zone")
        {
            if(currentTarget_Dynamic != null)
            currentTarget_Dynamic.GetComponent<DynamicObjectScript>().isplayerNearDropZone = false;
            Action_button.gameObject.SetActive(false);
            isNearDynamicObjectsZone = false;
        }
    }

    void InteractableObject_TriggerEnter(InteractableObjectScript IO_Script)
    {
        // The duplicate check keeps each object listed once, so a single exit removes it.
        if (!GM.InteractableObjectsInRange.Contains(IO_Script))
        {
            GM.InteractableObjectsInRange.Add(IO_Script);
        }
        UIC.InteractionButton.SetActive(true);
        // GameManager chooses the current interactable from the updated list.
        GM.SetCurrentInteractableObject();
    }

    void InteractableObject_TriggerExit(InteractableObjectScript IO_Script)
    {
        // List.Remove returns false and changes nothing if this object was never added.
        GM.InteractableObjectsInRange.Remove(IO_Script);
        // The nearest interactable still in range becomes current and keeps the button; with none
        // left the button hides.
        GM.CurrentInteractableObject = null;
        GM.SetCurrentInteractableObject();
        UIC.InteractionButton.SetActive(GM.CurrentInteractableObject != null);
    }


}

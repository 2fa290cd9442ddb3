/*
 * Drives a tagged trigger zone that has a dialogue panel. Entering fires the enter events, plays
 * an optional sound and opens the panel once, while exiting fires the exit events. The panel pages
 * through PointText, one line per UpdatePointText call, and ConversationCompleted_OK fires the
 * completion events and closes it. objectiveState records whether the panel is open, so each open
 * is paired with one close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Invector;
using Invector.CharacterController;
using System;
using UnityEngine.Events;

public class TriggerActionScript_Old : MonoBehaviour
{
    
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Index of the next line to show; Start leaves it at 1 after showing the first line.
    /// </summary>
    int storyIndex;
    public List<string> activatorTags;

    [Serializable]
    public class TriggerEvents : UnityEvent { }
    [SerializeField]
    public TriggerEvents TriggerEnter_Events;
    [SerializeField]
    public TriggerEvents TriggerExit_Events;
    [SerializeField]
    public TriggerEvents Trigger_ConversationDone_OK;
    public UIController uicontroller;
    public bool objectiveState;

   

    void Start()
    {
        uicontroller = UIController.UC;


         // PointText must have at least one entry when PointUI is set. With a single line the Next
         // buttons are hidden; otherwise every button under the panel, inactive ones included, is
         // switched on.
         if(PointUI)
        {
            PointUI.transform.GetComponentInChildren<AutoType>(true).story = PointText[0];
            PointUI.transform.Find("OK").GetComponent<Button>().interactable = true;
            PointUI.transform.Find("OK").GetComponent<Image>().raycastTarget = true;
            if (PointText.Length == 1)
            {
                foreach(Button  b in PointUI.transform.GetComponentsInChildren<Button>(true))
                {
                    if(b.gameObject.name == "Next")
                    {
                        b.gameObject.SetActive(false);
                    }
                }
                PointUI.transform.Find("OK").GetComponent<Button>().interactable = true;
            }
            else
            {
                foreach (Button b in PointUI.transform.GetComponentsInChildren<Button>(true))
                {
                    b.gameObject.SetActive(true);
                }
            }
        }

        storyIndex++;
    }

    /// <summary>
    /// Replaces the typed line with the next one by clearing it, stopping PlayText and restarting
    /// it. With three lines, two calls show lines two and three, and the second call hides Next and
    /// enables OK.
    /// </summary>
    public void UpdatePointText()
    {
        if (storyIndex<PointText.Length)
        {
            PointUI.transform.GetComponentInChildren<AutoType>().story = "";
            PointUI.transform.GetComponentInChildren<Text>().text = "";
            PointUI.transform.GetComponentInChildren<AutoType>().StopCoroutine("PlayText");
            PointUI.transform.GetComponentInChildren<AutoType>().story = PointText[storyIndex];
            PointUI.transform.GetComponentInChildren<AutoType>().StartCoroutine("PlayText");

            storyIndex++;
            
            if(storyIndex == PointText.Length)   
            {
                PointUI.transform.Find("Next").gameObject.SetActive(false);
                PointUI.transform.Find("OK").gameObject.GetComponent<Button>().interactable = true;

            }
        }
    }


    public void OnTriggerEnter(Collider col)
    {

        // Only colliders whose tag is listed in activatorTags count, both here and on exit.
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerEnter_Events.Invoke();
            if (PointUI && !objectiveState)
            {
                PointUI.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                objectiveState = true;
            }
            if(gameObject.GetComponent<AudioSource>())
            {
                gameObject.GetComponent<AudioSource>().Play();
            }

        }

    }

    public void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerExit_Events.Invoke();
        }
    }

    public void ConversationCompleted_OK()
    {
        Trigger_ConversationDone_OK.Invoke();

        // The panel is closed only if it was opened, which keeps its open and close animations
        // paired.
        if (PointUI && objectiveState)
        {
            PointUI.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            objectiveState = false;

        }

    }

}

/*
 * Trigger that enables or disables configured objects when a collider with a tag in activatorTags
 * enters or exits, and can switch itself off afterward. On entry, an object with EasyTween runs
 * its open/close animation instead of its action, and the player's vThirdPersonMotor timeScale is
 * set to 0. UpdatePointText steps through PointText on a UI panel, playing the UI button sound on
 * each call. Each action array is read by the same index as its object array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Invector;

public class TriggerActionScript : MonoBehaviour
{
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Index of the PointText entry shown; calls start writing from entry 1, so entry 0 is never
    /// written here.
    /// </summary>
    int text_Index;

    public List<string> activatorTags;
    public GameObject[] triggerEnterActionObjects;
    public enum Action
    {
        Enable, Disable
    };
    public Action[] trtriggerEnterActionList;

    public bool disableOnTriggerEnter;

    public GameObject[] triggerExitActionObjects;
    public Action[] trtriggerExitActionList;

    public bool disableOnTriggerExit;

    public GameManager gameManager;
    // Start is called before the first frame update

    void Start()
    {
        
    }

    public void UpdatePointText()
    {
        gameManager.uicontroller.GetComponent<AudioSource>().PlayOneShot(gameManager.uicontroller.buttonPress);
        // Example: with three texts, two calls show entries 1 and 2 and the second hides Next;
        // later calls only play the sound.
        if (text_Index < PointText.Length - 1)
        {
            text_Index++;
            PointUI.transform.FindChild("PointText").GetComponent<Text>().text = PointText[text_Index];
            if(text_Index == PointText.Length - 1)
            {
                PointUI.transform.FindChild("Next").gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if(activatorTags.Contains(col.gameObject.tag))
        {
            for (int i = 0; i < triggerEnterActionObjects.Length; i++)
            {
                if (triggerEnterActionObjects[i].GetComponent<EasyTween>() != null)
                {
                    // For an EasyTween object, the entry action at that index is not read, and the
                    // motor's timeScale is zeroed once per such object.
                    gameManager.player.GetComponent<vThirdPersonMotor>().timeScale = 0f;
                    triggerEnterActionObjects[i].GetComponent<EasyTween>().OpenCloseObjectAnimation();

                    Debug.Log(col.gameObject.name);

                }
                else
                {
                    if (trtriggerEnterActionList[i] == Action.Enable)
                    {
                        triggerEnterActionObjects[i].SetActive(true);
                    }
                    else if (trtriggerEnterActionList[i] == Action.Disable)
                    {
                        triggerEnterActionObjects[i].SetActive(false);
                    }
                }
                
            }

            // The self-disable runs after the loop, so every listed action applies first.
            if(disableOnTriggerEnter)
            {
                gameObject.SetActive(false);
            }
        }

    }

    private void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            for (int i = 0; i < triggerExitActionObjects.Length; i++)
            {
                // Exit has no EasyTween branch; each object takes its listed action.
                if (trtriggerExitActionList[i] == Action.Enable)
                {
                    triggerExitActionObjects[i].SetActive(true);
                }
                else if (trtriggerExitActionList[i] == Action.Disable)
                {
                    triggerExitActionObjects[i].SetActive(false);
                }
            }

            if (disableOnTriggerExit)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

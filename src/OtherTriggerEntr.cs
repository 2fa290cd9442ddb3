/*
 * Raises inspector-assigned events when a collider whose tag is in activatorTags enters or leaves
 * this trigger. On start it finds the object named GameManager and takes its UI controller
 * reference.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

public class OtherTriggerEntr : MonoBehaviour
{

	[System.Serializable]
	public class TriggerEvents :UnityEvent
	{
		
	}
	//NPC story
	public GameObject PointUI;
	public string[] PointText;
	int storyIndex=0;
	public bool UpdateSummaryPoint;
	public string SummaryPoint;
	public List<string> activatorTags;
	[SerializeField]
	public TriggerEvents TriggerEnter_Events;
	[SerializeField]
	public TriggerEvents TriggerExit_Events;
	[SerializeField]
	public TriggerEvents Trigger_ConversationDone_OK;
	public UIController UIC;
	public GameManager GM;
	public bool DoNotCloseMiniMap;
	void Start ()
	{
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		UIC = GM.uicontroller;
	}

	public void OnTriggerEnter (Collider col)
	{

		// Tags must match exactly; a collider that is untagged or not listed raises nothing.
		if (activatorTags.Contains (col.gameObject.tag)) {

			TriggerEnter_Events.Invoke ();
		}
	}

	public void OnTriggerExit (Collider col)
	{
		if (activatorTags.Contains (col.gameObject.tag)) {
			TriggerExit_Events.Invoke ();
		}
	}
}

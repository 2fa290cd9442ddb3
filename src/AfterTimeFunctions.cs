/*
 * Waits Delay seconds after the object starts, then fires the inspector-assigned event list once.
 * The coroutine is started by its name string, so it can be stopped by that name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class AfterTimeFunctions : MonoBehaviour
{

	[System.Serializable]
	public class MyTriggerEvents :UnityEvent
	{
		
	}
	[SerializeField]
	public MyTriggerEvents ActicateThese;
	[SerializeField]
	public float Delay;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("ActivateTheseOne", Delay);
	}

	public IEnumerator ActivateTheseOne (float delay)
	{
		yield return new WaitForSeconds (delay);

		ActicateThese.Invoke ();
	}
}

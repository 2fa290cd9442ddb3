using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After time seconds from each enable, destroys or disables this object.
/// </summary>
public class DisableMe : MonoBehaviour {
	public bool destroy;
	public float time;
	// Use this for initialization
	void Start () {
		
	}
	void OnEnable()
	{
		// Runs on every enable; a disabled object stops its coroutines, so each enable restarts
		// the timer.
		StartCoroutine (Disable());
	}
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds (time);
		if (destroy) {
			Destroy (this.gameObject);
		} else {
			this.gameObject.SetActive (false);
		}
	}
}

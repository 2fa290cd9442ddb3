/*
 * Sets the named Animator bool to true once, when the object starts.
 */
using UnityEngine;

public class StartAnimation : MonoBehaviour {
	public string StartAnim;

	// Use this for initialization
	void Start () {
		if (StartAnim != null) {
			GetComponent<Animator> ().SetBool (StartAnim, true);
		}
	}
	
}

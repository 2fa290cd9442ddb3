/*
 * Drives a pet's play-and-feed sequence through Animator parameters. The play button runs an
 * eight-second play cycle that ends by setting the Hungary integer to 1 and raising
 * AfterPlayEvent. The food button clears Hungary, raises FoodGivenEvent and reports level
 * completion seven seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dog_PlayingController : MonoBehaviour {

	public Animator animator;
	public CustomEvents AfterPlayEvent;
	public CustomEvents FoodGivenEvent;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void playButton()
	{
		animator.SetBool ("Play", true);
		GetComponent<AudioSource> ().Play ();
		StartCoroutine (waitForPlay ());
	}

	IEnumerator waitForPlay()
	{
		yield return new WaitForSeconds (7f);
		animator.SetBool ("Play", false);
		yield return new WaitForSeconds (1f);
		animator.SetInteger ("Hungary", 1);
		AfterPlayEvent.Invoke ();
	}

	public void GiveFoodButton()
	{
		FoodGivenEvent.Invoke ();
		animator.SetInteger ("Hungary", 0);
		StartCoroutine (waitToEat ());
	}

	IEnumerator waitToEat()
	{
		yield return new WaitForSeconds (7f);
		GameManager.GM.LevelComplete_Direct (0);
	}
}

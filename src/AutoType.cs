/*
 * Types the story string into this object's Text one character at a time, every 0.03 seconds,
 * starting again from empty each time the object is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoType : MonoBehaviour {
	public string story;
	void OnEnable()
	{
		// clear the text
		GetComponent<Text>().text = string.Empty;

		//start the coroutine
		StartCoroutine("PlayText");
	}

	public IEnumerator PlayText()
	{
		foreach (char c in story)
		{
			GetComponent<Text>().text += c;
			yield return new WaitForSeconds(0.03f);
		}
	}
}

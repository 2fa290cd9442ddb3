/*
 * Saves a numbered screenshot each time K is pressed, and stores the next number in PlayerPrefs so
 * numbering carries on across sessions.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour 
{
	private int screenshotNumber;

	void Start()
	{
		screenshotNumber = PlayerPrefs.GetInt("Screenshot", 1);
	}


	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.K))
		{
			// The post-increment names the file with the current number, then holds the next one;
			// the 4 multiplies the capture resolution.
			Application.CaptureScreenshot("Screenshot" + screenshotNumber++ + ".png", 4);

			PlayerPrefs.SetInt("Screenshot", screenshotNumber);
		}
	}
}

/*
 * Exposes a single call that quits the running application, such as from a UI button.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
	public void Quit()
	{
		Application.Quit();
	}
}

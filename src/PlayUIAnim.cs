using UnityEngine;

public class PlayUIAnim : MonoBehaviour {
	public float delay;
	// Use this for initialization
	void Start () {

	}

	public void PlayAnim()
	{
		// Requires an EasyTween on the same object.
		gameObject.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}
}

/*
 * Keeps the first Environment_main object alive across scene loads through a static reference, and
 * destroys any copy whose Start runs later.
 */
using UnityEngine;

public class Environment_main : MonoBehaviour {

	public static GameObject _instance;
    public GameObject Roof;
    public GameObject HomeItems;

    // Use this for initialization
    void Start () {
	
		if (_instance == null) {
			_instance = this.gameObject;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}

    }
}

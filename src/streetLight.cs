/*
 * Turns this object's Light on while a Player-tagged collider is inside the trigger, and off when
 * it leaves.
 */
using UnityEngine;

public class streetLight : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter (Collider col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
            GetComponent<Light>().enabled = true;
        }
    }
    void OnTriggerExit(Collider col)
    {
        // With two Player-tagged colliders inside, the first one to leave turns the light off.
        if (col.gameObject.CompareTag("Player"))
        {
            GetComponent<Light>().enabled = false;
        }
    }
}

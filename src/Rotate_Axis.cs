/*
 * When a collider whose object name contains Cousin enters and changeRotation is set, snaps that
 * object's local rotation to x, y, z and makes its Rigidbody kinematic, so physics stops moving
 * it.
 */
using UnityEngine;

public class Rotate_Axis : MonoBehaviour {
	public float x;
	public float y;
	public float z;
    public bool isNPCAlone;
    public bool changeRotation;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider col)
    {
        if(col.gameObject.name.Contains("Cousin") && changeRotation)
        {
            col.gameObject.transform.localEulerAngles = new Vector3(x, y, z);
            col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}

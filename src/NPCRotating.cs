/*
 * Sets the object's local y rotation to the given degrees and keeps its x and z rotation.
 */
using UnityEngine;

public class NPCRotating : MonoBehaviour {

    public void MoveToThisAngel(int angle)
    {
       
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, angle, transform.localEulerAngles.z);
               
    }
}

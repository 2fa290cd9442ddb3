/*
 * Every half second, activates the next object in Z and wraps back to the first after the last.
 * Nothing here deactivates them.
 */
using UnityEngine;
using System.Collections;

public class LookAtCamera : MonoBehaviour
{

    public Transform MainCam;
    public GameObject[] Z;
    private int CurrentIndex = 0;
        
	void Start ()
    {
        // MainCam is overwritten only when an object with that name exists; otherwise the
        // inspector value stays.
        if (GameObject.Find("3rdPersonCamera"))
        {
            MainCam = GameObject.Find("3rdPersonCamera").transform;
        }
        StartCoroutine(activateZ());
    }
	
	void Update () {
	
	}
    private IEnumerator activateZ()
    {
        yield return new WaitForSeconds(.5f);
        Z[CurrentIndex].SetActive(true);
        CurrentIndex++;
        // With three entries, activation goes to indices 0, 1 and 2, then back to 0.
        if(CurrentIndex == Z.Length)
        {
            CurrentIndex = 0;
        }
        // Each pass starts a fresh coroutine instead of looping inside one.
        StartCoroutine(activateZ());
    }
    
}

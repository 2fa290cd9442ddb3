/*
 * Walks a NavMesh agent through the waypoint array, moving AICharacterControl's target each time
 * the agent gets within stopping distance. With repeatWaypoints it loops from the last waypoint
 * back to the first. Otherwise it stops at the end or, when allowStop is set, heads to waypoint
 * stopWaypoint and disables itself. triggerHit blocks further advances for two seconds after each
 * one, so a single arrival is not counted several times. Enabling resets the route to waypoint 0
 * and sets the agent's stopping distance to 1, saving the old value in nmaStoppingDistance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;

public class RunCirclesNavMesh : MonoBehaviour {

    public bool repeatWaypoints = true;
    public bool destroy;
	public float speed;
    public bool allowStop;
    public GameObject[] waypoint;
    public int previousWaypoint;
    public int currentWaypoint;
    public int stopWaypoint;
    public bool triggerHit;
    public NavMeshAgent nma;
    public AICharacterControl aicc;

    [HideInInspector]
    public float nmaStoppingDistance;

    // Use this for initialization
    void Start () {
        // Start repeats OnEnable's reset except for the stopping distance; waypoint must have at
        // least one element.
        previousWaypoint = 0;
        currentWaypoint = 0;
        nma.speed = speed;
        aicc.target = waypoint[currentWaypoint].transform;
	}

    public void isStop(bool allow)
    {
        allowStop = allow;
    }

    public void SetStopPoint(int index)
    {
        stopWaypoint = index;
    }

    void OnEnable()
    {
        previousWaypoint = 0;
        currentWaypoint = 0;
        nma.speed = speed;
        nmaStoppingDistance = nma.stoppingDistance;
        nma.stoppingDistance = 1;
        aicc.target = waypoint[currentWaypoint].transform;
    }
	
	void FixedUpdate () {
		// The comparison uses the stopping distance of 1 set in OnEnable. For example, with three
		// waypoints and repeat on, the targets run 0, 1, 2, 0, 1 and so on.
		if(nma.remainingDistance <= nma.stoppingDistance)
        {
            if(repeatWaypoints == true)
            {
                if (triggerHit == false)
                {
                    triggerHit = true;
                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        previousWaypoint = currentWaypoint;
                        currentWaypoint += 1;
                        
                    }
                    else
                    {
                        if (destroy)
                        {
                            // Destroy takes effect at the end of the frame, so the target below is
                            // still reset.
                            Destroy(this.gameObject);
                        }
                        previousWaypoint = waypoint.Length - 1;
                        currentWaypoint = 0;
                        
                    }
                    aicc.target = waypoint[currentWaypoint].transform;
                    StartCoroutine(ResetTriggerHit());
                }
            }
            else if (repeatWaypoints == false)
            {
                if (triggerHit == false)
                {
                    triggerHit = true;
                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        if (allowStop == false)
                        {
                            previousWaypoint = currentWaypoint;
                            currentWaypoint += 1;
                            aicc.target = waypoint[currentWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                        }
                        else if (allowStop == true)
                        {
                            // currentWaypoint is not advanced here; the agent goes to stopWaypoint
                            // and the script disables itself. FixedUpdate then stops running, but
                            // the started coroutine still clears triggerHit.
                            previousWaypoint = currentWaypoint;
                            aicc.target = waypoint[stopWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                            this.enabled = false;
                        }
                        
                    }
                    else
                    {
                        if (destroy)
                        {
                            Destroy(this.gameObject);
                        }
                        // At the last waypoint without repeat, the target is cleared, the script
                        // disables itself and the rigidbody becomes kinematic.
                        aicc.target = null;
                        StartCoroutine(ResetTriggerHit());
                        this.enabled = false;

                        GetComponent<Rigidbody>().isKinematic = true;
                        
                    }
                    
                }
            }
        }
	}
    IEnumerator ResetTriggerHit()
    {
        yield return new WaitForSeconds(2.0f);
        triggerHit = false;
    }
}

/*
 * Reacts when a carried object hits something tagged EnvironmentObject while the player is not
 * near a drop zone. It either keeps the object carried or releases it and freezes its physics,
 * then fires the drop events after a delay. isPicked is read here but set elsewhere, and
 * DynamicObjectsZone sets isOnDropZone and clears DoNotDrop when the object enters a zone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

public class DynamicObjectScript : MonoBehaviour {

    public enum ObjectHeightLevel {GroundLevel, WaistLevel}
    public ObjectHeightLevel HeightLevel;
    /// <summary>
    /// While isplayerNearDropZone is true, the collision handling is skipped entirely; isOnDropZone
    /// is not read in this class.
    /// </summary>
    public bool isOnDropZone, isPicked, DoNotDrop, isBaby, isplayerNearDropZone;

    public ParticleSystem DropParticle;
    public AudioClip DropAudio;


    [Serializable]
    public class TriggerEvents : UnityEvent { }
    [SerializeField]
    public TriggerEvents OnPickEvents;

    [SerializeField]
    public TriggerEvents OnDropEvents;

    public bool isSecondBaby = false;

    /// <summary>
    /// Seconds between the collision and OnDropEvents being invoked. Each qualifying collision
    /// starts its own delayed invoke, so several hits queue several invocations.
    /// </summary>
    public float eventDelay = 2;


    void OnCollisionEnter(Collision col)
    {
        if (isPicked && col.gameObject.tag == "EnvironmentObject" && !isplayerNearDropZone)
        {
            
            // DoNotDrop objects stay carried; drag is cleared and the sound plays from the hit
            // object's AudioSource, added on the first collision.
            if (DoNotDrop)
            {
                GetComponent<Rigidbody>().drag = 0;
                GetComponent<Rigidbody>().angularDrag = 0;
                if (DropAudio)
                {
                    AudioSource AS = col.gameObject.GetComponent<AudioSource>();
                    if (!AS)
                    {
                        AS = col.gameObject.AddComponent<AudioSource>();
                    }
                    AS.PlayOneShot(DropAudio);
                }
                StartCoroutine("OnDropEvents_Delay");
            }
            else
            {
                isPicked = false;
                // A kinematic rigidbody is no longer moved by physics, so the released object
                // stops responding to further collisions and gravity.
                GetComponent<Rigidbody>().isKinematic = true;
                StartCoroutine("OnDropEvents_Delay");
            }
        }
    }

    public IEnumerator OnDropEvents_Delay()
    {
        yield return new WaitForSeconds(eventDelay);
        OnDropEvents.Invoke();
    }

}

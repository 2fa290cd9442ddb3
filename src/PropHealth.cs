using UnityEngine;
using UnityEngine.Events;
using System;

public class PropHealth : MonoBehaviour {
    public float propHealth;
    public bool isDestroyed;
    public AudioClip hitSound;
    public GameObject hitParticle;
    public Vector3 particleOffset;

    [Serializable]
    public class TriggerEvents : UnityEvent { }
    [SerializeField]
    public TriggerEvents AfterDestroyed;

    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Each hit takes 25 while health is above 1; the hit that reaches 0 or below only plays
    /// effects, and the following hit destroys the prop. Example: 50 needs three hits.
    /// </summary>
    public void GetDamage()
    {
        if (!isDestroyed)
        {
            if (propHealth > 1)
            {
                propHealth -= 25;
                Instantiate(hitParticle, transform.position + particleOffset, Quaternion.identity);
                GetComponent<AudioSource>().PlayOneShot(hitSound);
            }
            else {
                // Health between 0 and 1 exclusive matches neither branch, so such a prop can
                // never be destroyed.
                if (propHealth <= 0 && !isDestroyed)
                {
                    propHealth = 0;
                    isDestroyed = true;
                    GetComponent<TweenRotation>().enabled = true;
                    AfterDestroyed.Invoke();
                    return;
                }
            }
        }
    }
}

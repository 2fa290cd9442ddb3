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
    /// Each hit takes 25 while health is above 0; the hit that reaches 0 or below only plays
    /// effects, and the following hit destroys the prop. Example: 50 needs three hits.
    /// </summary>
    public void GetDamage()
    {
        if (!isDestroyed)
        {
            if (propHealth > 0)
            {
                propHealth -= 25;
                Instantiate(hitParticle, transform.position + particleOffset, Quaternion.identity);
                GetComponent<AudioSource>().PlayOneShot(hitSound);
            }
            else {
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

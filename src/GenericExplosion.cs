/*
 * Runs a thrown item's blast. After detonateDelay it spawns the explosion effect, enables a
 * SphereCollider so nearby objects are reported, waits 0.1 seconds and destroys itself. A living
 * enemy whose tag is in HitObjectTags takes damage from a Grenade or C4, while a SmokeBomb starts
 * the enemy's ResetDetection coroutine instead.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GenericExplosion : MonoBehaviour {

	public enum ItemType
	{
		Grenade, SmokeBomb, Moltov, C4
	}

	public ItemType itemType;
	public GameObject ExplosionParticle;

    public int damage;
    public float detonateDelay;
    public List<string> HitObjectTags;

    Transform _transform;
    // Use this for initialization
    void Start ()
	{
        StartCoroutine("Detonate", detonateDelay);
        // This assignment comes after StartCoroutine, but the coroutine's first step only starts
        // the wait, so _transform is set before Detonate reads it.
        _transform = transform;

    }
	
	IEnumerator Detonate(float delay)
	{
		yield return new WaitForSeconds (delay);


        Instantiate(ExplosionParticle, _transform.position, Quaternion.identity);

            // Enabling the collider lets OnTriggerEnter fire for objects inside the sphere; the
            // 0.1 second wait gives physics time to report them before destruction.
            _transform.GetComponent<SphereCollider>().enabled = true;

        yield return new WaitForSeconds(0.1f);

        Destroy(this.gameObject);

        
    }

    private void OnTriggerEnter(Collider col)
    {
        if(HitObjectTags.Contains(col.gameObject.tag))
        {
            // Objects without EnemyAI_Alternate are ignored even when their tag matches, and dead
            // enemies are skipped.
            if(col.GetComponent<EnemyAI_Alternate>())
            {
                if (!col.GetComponent<EnemyAI_Alternate>().isDead)
                {
                    if (itemType == ItemType.Grenade || itemType == ItemType.C4)
                    {
                        col.GetComponent<EnemyAI_Alternate>().GetHit(damage, true);
                    }

                    if(itemType == ItemType.SmokeBomb)
                    {
                        col.GetComponent<EnemyAI_Alternate>().StartCoroutine("ResetDetection");
                    }
                }
            }

        }
    }
}

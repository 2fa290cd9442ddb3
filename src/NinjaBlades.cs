/*
 * A projectile trigger that damages what it hits and destroys itself on enemies, on the player,
 * and on objects in the IgnoreWallClipping layer.
 */
using UnityEngine;

public class NinjaBlades : MonoBehaviour {

    public int damageAmnt;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            if (!col.gameObject.GetComponent<EnemyAI_Alternate>().isDead)
            {
                if (col.gameObject.GetComponent<EnemyAI_Alternate>().playerDetected)
                {
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(damageAmnt, true);
                }
                else
                {
                    // An enemy that has not yet detected the player takes a fixed 200 instead of
                    // damageAmnt; a dead enemy takes nothing but still destroys the blade.
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(200, true);
                }
            }
            Destroy(gameObject);
        }
        else if (col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<PlayerScript>().vtdc.CustomDamage(20);
            Destroy(gameObject);
        }
        if(col.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping"))
        {
            Destroy(gameObject);
        }
    }

}

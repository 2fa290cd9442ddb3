/*
 * Drives one player weapon. Fire casts a ray from fireRaycastOrigin and damages an Enemy-tagged
 * hit, while ThrowBladeAttack spawns projectileWeapon_prefab and launches it. Both spend a round
 * from roundLeft and write the count to a text in GameManager's uicontroller: gun ammo for firing,
 * throw count for throwing. Start must run before either call, because it finds the object named
 * GameManager and this object's AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeaponScript : MonoBehaviour
{
    public List<string> enemyTags;
    public int damage;
    public AudioClip fireSound;

    public int maxRounds;
    public int roundLeft;

    public GameObject muzzleFlash;

    public GameObject hitMark;

    public GameObject projectileWeapon_prefab;

    public Transform fireRaycastOrigin;

    GameManager gm;
    AudioSource audiosource;

    public int ThrowAnim_ID;

    public int WeaponShootAnim_ID;
    public Sprite weaponSprite;
    public bool isAvailable;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        audiosource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A single RaycastHit is kept on the object and reused as the out target of each Fire call.
    /// </summary>
    RaycastHit hit;
    /// <summary>
    /// Hits with a gun.. raycast
    /// </summary>
    public void Fire()
    {
        // With no rounds left, no sound, flash or ray happens; roundLeft is set back to zero and
        // the UI still refreshes.
        if (roundLeft > 0)
        {
            audiosource.PlayOneShot(fireSound);
            muzzleFlash.SetActive(true);
            if (Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit))
            {
                // A hit counts only when its tag is in enemyTags, and only the Enemy tag deals
                // damage, which needs EnemyAI_Alternate on the hit object.
                if (enemyTags.Contains(hit.collider.tag))
                {
                    if (hit.collider.CompareTag("Enemy"))
                    {
                        EnemyAI_Alternate enemyScript = hit.collider.gameObject.GetComponent<EnemyAI_Alternate>();
                        enemyScript.GetHit(damage, true);
                    }
                    else if (hit.collider.CompareTag("Pedestrian") || hit.collider.CompareTag("NPC"))
                    {
                    }
                }
                else
                {
                    if (!hit.collider.isTrigger)
                    {
                       
                    }

                }

            }
            // A round is spent on every shot, whether or not the ray hit anything.
            roundLeft--;
        }
        else
        {
            roundLeft = 0;
        }

        gm.uicontroller.gunAmmo_Count_UI.text = roundLeft.ToString();
    }

    public void ThrowBladeAttack(float distance)
    {
        GameObject throwObject = Instantiate(projectileWeapon_prefab, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation);
        if(throwObject.GetComponent<NinjaBlades>())
        {
            // NinjaBlades projectiles fly straight along their spawn direction at 20 units per
            // second.
            throwObject.GetComponent<Rigidbody>().velocity = throwObject.transform.forward * 20;
        }

        if (throwObject.GetComponent<GenericExplosion>() && throwObject.GetComponent<GenericExplosion>().itemType != GenericExplosion.ItemType.SmokeBomb)
        {
            // Uses the 45 degree projectile range formula, range = v²/g, with distance reduced by
            // 1.5. For example, distance 11.5 gives sqrt(9.8 × 10) ≈ 9.9, which as an impulse
            // equals that speed only for a Rigidbody of mass 1.
            float impulse = Mathf.Sqrt(9.8f * (distance-1.5f)) ;
            // The origin is tilted 45 degrees upward only to aim this force, then leveled again
            // right after, so Fire's raycast keeps shooting straight ahead.
            fireRaycastOrigin.localRotation = Quaternion.Euler(-45, 0, 0);
            throwObject.GetComponent<Rigidbody>().AddForce(fireRaycastOrigin.forward * impulse, ForceMode.Impulse);
            fireRaycastOrigin.localRotation = Quaternion.Euler(0, 0, 0);

        }

        // Each throw spends one round and updates the throw counter rather than the gun ammo text.
        roundLeft--;
        gm.uicontroller.throw_Count_UI.text = roundLeft.ToString();
    }
}

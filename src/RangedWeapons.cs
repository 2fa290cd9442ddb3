/*
 * Ranged combat for an enemy: it picks a weapon from its list, fires bursts of sphere casts at
 * tagged targets, and spawns projectiles. FireButton sets the Animator's Fire trigger, and Fire
 * starts FireWeapon. FireWeapon shoots once, then reschedules itself every fireRate seconds while
 * the weapon has burst shots left. After the burst it waits three seconds, clears isFiring and
 * refills remainingBurst from attack_Per_Busts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class RangedWeapons : MonoBehaviour {
    private EnemyAI_Alternate eai;
    public List<WeaponScript> AvailableRangedWeapons;
    public WeaponScript Current_Equipped_Weapon;
    public GameObject RayCast_Pos;
    private LineRenderer weaponAimLineRenderer;
    private void Awake()
    {
        eai = GetComponent<EnemyAI_Alternate>();
    }
    /// <summary>
    /// Equips the first weapon in the list that the enemy owns.
    /// </summary>
    public void EquipRangedWeapon()
    {
        if(eai.Current_Attack_Type != EnemyAI_Alternate.ATTACK_TYPE.RangedWeapon)
        {
            eai.Current_Attack_Type = EnemyAI_Alternate.ATTACK_TYPE.RangedWeapon;
        }

        // Stops at the first owned weapon in list order and sets the agent's stopping distance to
        // that weapon's range, so the enemy halts within firing range. If no weapon is owned,
        // Current_Equipped_Weapon keeps its previous value.
        for(int i = 0; i < AvailableRangedWeapons.Count; i++)
        {
            if (AvailableRangedWeapons[i].hasWeapon)
            {
                Current_Equipped_Weapon = AvailableRangedWeapons[i];
                Current_Equipped_Weapon.gameObject.SetActive(true);
                eai.nma.stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
                break;
            }
        }

        
    }
    

    public List<string> captiveTags;
    public List<string> enemyTags;
    public bool lookingAtCaptive;
    /// <summary>
    /// Three seconds after starting, sets the burst size back to 1 and, if lookingAtEnemy was set,
    /// forgets lastTarget.
    /// </summary>
    public IEnumerator ResetBurstLimit()
    {
        yield return new WaitForSeconds(3.0f);
        Current_Equipped_Weapon.attack_Per_Busts = 1;
        if (lookingAtEnemy)
        {
            lastTarget = null;
        }
        lookingAtEnemy = false;
    }
    public bool lookingAtEnemy = true;
    IEnumerator StillLookingAtCaptive(RaycastHit hit)
    {
        yield return new WaitForSeconds(2.0f);
        if (lookingAtCaptive)
        {
            LookingAtCaptiveAction(hit);
        }
    }
    public void LookingAtCaptiveAction(RaycastHit hit)
    {
        
        
    }
    public bool isFiring;
    public void FireButton()
    {
        GetComponent<Animator>().SetTrigger("Fire");
    }
    public void Fire()
    {
        StartCoroutine("FireWeapon");
    }
    public GameObject lastTarget;
    RaycastHit hit;
    public IEnumerator FireWeapon()
    {
        if (Current_Equipped_Weapon)
        {
            Current_Equipped_Weapon.Fire();
            // A sphere of radius 0.2 is swept up to 100 units along RayCast_Pos's forward. The
            // first collider hit must carry a tag in enemyTags and also be tagged Player to take
            // damage.
            if (Physics.SphereCast(RayCast_Pos.transform.position, 0.2f, RayCast_Pos.transform.forward, out hit, 100))
            {
                //for enemies
                if (enemyTags.Contains(hit.collider.tag))
                {
                    if (hit.collider.CompareTag("Player"))
                    {
                        hit.transform.GetComponent<PlayerScript>().vtdc.CustomDamage(Current_Equipped_Weapon.damage);
                        // Only shots that hit the player use up the burst, so misses keep the
                        // burst going. For example, with remainingBurst 3 the coroutine keeps
                        // firing every fireRate seconds until three shots have hit.
                        Current_Equipped_Weapon.remainingBurst -= 1;
                    }
                }
            }
        }
        // With no weapon equipped nothing fires, and the cooldown below still clears isFiring.
        if(Current_Equipped_Weapon && Current_Equipped_Weapon.remainingBurst > 0)
        {
            yield return new WaitForSeconds(Current_Equipped_Weapon.fireRate);
            StartCoroutine("FireWeapon");
        }
        else
        {
            yield return new WaitForSeconds(3);
            
            isFiring = false;
            if (Current_Equipped_Weapon)
            {
                Current_Equipped_Weapon.remainingBurst = Current_Equipped_Weapon.attack_Per_Busts;
            }
        }
    }
    public void Instantiate_Projectile()
    {
        var fired_Bullet = Instantiate(Current_Equipped_Weapon.projectile_prefab, RayCast_Pos.transform.position, RayCast_Pos.transform.rotation);
        // Add velocity to the bullet
        fired_Bullet.GetComponent<Rigidbody>().velocity = fired_Bullet.transform.forward * 20;
    }
    public void SetAnimatorFireBoolFalse() //Called in animation event
    {
    }
}

using System.Collections.Generic;
using UnityEngine;

///<summary>
///HIT CHECKING SCRIPT:
///Checks wether a collision just happened with hitObject (the target) and checking if the colliderObject is within the hit range(ex. not just touching him but also hit him)
///</summary>

public class HitCheck : MonoBehaviour
{
    public AttackType Attack_Type;
    public float Weapon_ReHit_Time;
    public float Weapon_Attack_Range;
    public string[] MeleeWeapon_Animation;
    public bool hasWeapon;
    public EnemyAI_Alternate eai;
    public enum AttackType
    {
        Hand2Hand = 0,
        MeleeWeapon = 1
    }

    public List<string> HitObjectTags;

    public int damage;

    void Start ()
    {
    }
	
    /// <summary>
    /// Damage lands only when the target's tag is listed, the owner's hitting window is open and
    /// the target's vTopDownController health is positive. Every listed object needs that
    /// controller.
    /// </summary>
    void OnTriggerEnter (Collider col)
    {
        if (HitObjectTags.Contains (col.gameObject.tag) && eai && eai.hitting && col.GetComponent<Invector.CharacterController.vTopDownController> ().currentHealth > 0) {
            // The hitbox type must match the owner's attack type, so fist colliders deal no damage
            // during weapon attacks.
            if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.HandToHand) {
                if (Attack_Type == AttackType.Hand2Hand) {
                    col.GetComponent<Invector.CharacterController.vTopDownController> ().CustomDamage (damage);
                    // Clearing hitting lets each swing land only one hit.
                    eai.hitting = false;
                }
            } else if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon) {
                if (Attack_Type == AttackType.MeleeWeapon) {
                    col.GetComponent<Invector.CharacterController.vTopDownController> ().CustomDamage (damage);
                    eai.hitting = false;
                }
            }
        }
    }
}

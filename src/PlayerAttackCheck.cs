/*
 * A hit volume on a player body part or weapon that damages enemies or breakable props. Only the
 * specialMelee kind reacts to its own trigger, and only while the player's meleeHitting flag is
 * set and the collider's tag is in targetTags. For the other kinds, the trigger does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAttackCheck : MonoBehaviour {

    public enum HittingObject { rightHand, leftHand, rightFoot, leftFoot, specialMelee };
    public HittingObject hittingObject;
    public PlayerScript ps;
    public List<string> targetTags;
    public int MeleeAttack_ID;
    public int damage = 50;
    public bool isAvailable;
    public bool showBlood = true;
    public bool activateRagdoll = false;
    public Sprite weaponSprite;
    public AudioClip[] attackClips;

    public void ApplyDamage(Collider col)
    {
        if (col.gameObject.GetComponent<EnemyAI_Alternate>())
        {
            // Enemies take damage only while canBeHit is true. Props with PropHealth take their
            // own fixed per-hit damage and ignore damage and showBlood.
            if(col.gameObject.GetComponent<EnemyAI_Alternate>().canBeHit == true)
            {
                col.gameObject.GetComponent<EnemyAI_Alternate>().SetCanBeHit();
                col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(damage, showBlood);
            }
        }
        else if (col.gameObject.GetComponent<PropHealth>())
        {
            col.gameObject.GetComponent<PropHealth>().GetDamage();
        }
    }

    public void AttackSound()
    {
        // The clip is not restarted while it is still playing, so rapid calls don't cut it off.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
            Debug.Log("Sound");
        }
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (hittingObject == HittingObject.specialMelee)
        {
            if (targetTags.Contains(col.gameObject.tag))
            {
                if (ps.meleeHitting)
                {
                    ApplyDamage(col);
                }
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

public class MeleeWeapons : MonoBehaviour
{
    EnemyAI_Alternate eai;

    public List<HitCheck> AvailableMeleeWeapon;
    public HitCheck Current_Equipped_Weapon;

    /// <summary>
    /// Uses Awake so eai is set before EnemyAI_Alternate.Start calls EquipMeleeWeapon.
    /// </summary>
    void Awake ()
    {
        eai = GetComponent<EnemyAI_Alternate>();
    }

    /// <summary>
    /// Forces the owner's attack type to MeleeWeapon. The first armed entry is activated, becomes
    /// equipped and sets the stopping distance. With none armed, the current weapon is left
    /// unchanged.
    /// </summary>
    public void EquipMeleeWeapon ()
    {
        if (eai.Current_Attack_Type != EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon) {
            eai.Current_Attack_Type = EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon;
        }

        for (int i = 0; i < AvailableMeleeWeapon.Count; i++) {
            if (AvailableMeleeWeapon[i].hasWeapon) {
                Current_Equipped_Weapon = AvailableMeleeWeapon[i];
                Current_Equipped_Weapon.gameObject.SetActive (true);
                eai.nma.stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
                break;
            }
        }
    }
}

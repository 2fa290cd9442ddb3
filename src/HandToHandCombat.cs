using UnityEngine;

///<summary>
///HandToHandCombat Component, to use another attack type (Punch)
///</summary>
public class HandToHandCombat : MonoBehaviour
{
    public float Hand2Hand_AttackRange;
    /// <summary>
    /// Seconds between punch triggers in StartPunching, so one full cycle takes twice this value.
    /// </summary>
    public float Hand2Hand_Attack_Speed = 3f;
}

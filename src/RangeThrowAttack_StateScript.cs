/*
 * Animator state behaviour for a ranged throw, acting only when characterType is Player. On entry
 * it plays the current throw weapon's AudioSource if there is one. While normalized time is
 * between startFire and endFire, it calls PlayerScript.ThrowBladesFire on every update. Once that
 * time passes endFire or allowMovementAt, it calls ThrowWeaponAttack_End.
 */
using UnityEngine;

public class RangeThrowAttack_StateScript : StateMachineBehaviour
{
    public float startFire;
    public float endFire;
    public float allowMovementAt;

    public enum CharacterType
    {
        Player, EnemyAlternate_AI
    }
    public CharacterType characterType;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (characterType == CharacterType.Player)
        {
            if(animator.GetComponent<PlayerScript>().currentThrowWeapon.GetComponent<AudioSource>())
            {
                animator.GetComponent<PlayerScript>().currentThrowWeapon.GetComponent<AudioSource>().Play();
            }
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        // Example: with startFire 0.3 and endFire 0.4, every update whose normalized time falls
        // within 0.3 to 0.4 calls ThrowBladesFire, so it can run on several frames in a row.
        if (stateInfo.normalizedTime >= startFire && stateInfo.normalizedTime <= endFire)
        {
            if(characterType == CharacterType.Player)
            {
                animator.GetComponent<PlayerScript>().ThrowBladesFire();
            }
        }
        else if(stateInfo.normalizedTime > endFire)
        {
            if (characterType == CharacterType.Player)
            {
                animator.GetComponent<PlayerScript>().ThrowWeaponAttack_End();
                
            }
        }

        // This check is separate from the fire window. If allowMovementAt is below endFire, one
        // update can call both ThrowBladesFire and ThrowWeaponAttack_End, and once both limits are
        // passed the end call runs twice per update.
        if (stateInfo.normalizedTime > allowMovementAt)
        {
            if (characterType == CharacterType.Player)
            {
                animator.GetComponent<PlayerScript>().ThrowWeaponAttack_End();

            }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

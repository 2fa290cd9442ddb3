using UnityEngine;

/// <summary>
/// Animator state behaviour that opens a damage window between startDamage and endDamage of
/// normalized time.
/// </summary>
public class MeleeAttack_StateScript : StateMachineBehaviour {
    public float startDamage, endDamage, allowMovementAt;

    public enum CharacterType { Player, EnemyAlternate_AI };
    public CharacterType characterType;

    
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        switch (characterType)
        {
            case CharacterType.Player:
                
                // Resets the attack ID so the attack does not start again from the same
                // transition.
                animator.SetInteger("MeleeAttackID", 0);
                animator.GetComponent<PlayerScript>().currentMeleeWeapon.GetComponent<AudioSource>().Play();//melee swipe
                break;
        }
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Normalized time counts loops, so a looping state stays past endDamage after its first
        // pass and never reopens the window.
        if (stateInfo.normalizedTime >= startDamage && stateInfo.normalizedTime <= endDamage)
        {
            switch (characterType)
            {
                case CharacterType.Player:
                    animator.GetComponent<PlayerScript>().SetMeleeHittingTrue();
                    break;
            }
            // Player and enemy are separate checks; a new character type needs a branch in each
            // block.
            if (characterType == CharacterType.EnemyAlternate_AI)
            {
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingTrue();
            }
        }
        else if (stateInfo.normalizedTime > endDamage)
        {
            switch (characterType)
            {
                case CharacterType.Player:
                    animator.GetComponent<PlayerScript>().SetMeleeHittingFalse();
                    break;
            }
            if (characterType == CharacterType.EnemyAlternate_AI)
            {
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
            }
        }

        // allowMovementAt is checked independently, so if it is below endDamage the player regains
        // movement while hits still land.
        if (stateInfo.normalizedTime > allowMovementAt)
        {
            switch (characterType)
            {
                case CharacterType.Player:
                    animator.GetComponent<PlayerScript>().MeleeAttack_End();
                    break;
            }
            if (characterType == CharacterType.EnemyAlternate_AI && stateInfo.normalizedTime > endDamage)
            {
                // Enemies have no separate end-of-attack call; this only closes hitting again once
                // the damage window is over.
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
            }
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // A transition can leave the state inside the damage window, so hitting is closed here too.
        switch (characterType)
        {
            case CharacterType.Player:
                animator.GetComponent<PlayerScript>().SetMeleeHittingFalse();
                break;
        }
        if (characterType == CharacterType.EnemyAlternate_AI)
        {
            animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
        }
    }
}

// Stand-in for the Invector character controller's vTopDownController: the player's controller and its action animations.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vTopDownController : vThirdPersonInput
    {
        public void WalkRun()
        {
            walkByDefault = !walkByDefault;
        }

        public void SetMeleeAttack_Start(int attackId) { SetId("MeleeAttackID", attackId); SetFlag("IsAttacking", true); }
        public void SetMeleeAttack_End() { SetId("MeleeAttackID", 0); SetFlag("IsAttacking", false); }

        public void SetFiringStart(int shootId) { SetId("WeaponShootID", shootId); SetFlag("IsFiring", true); }
        public void SetFiringStop() { SetId("WeaponShootID", 0); SetFlag("IsFiring", false); }

        public void ThrowBladesAnimationStart(int throwId) { SetId("ThrowAnimID", throwId); SetFlag("IsThrowing", true); }
        public void ThrowBladesAnimationEnd() { SetId("ThrowAnimID", 0); SetFlag("IsThrowing", false); }

        public void SetKnockoutStart() { SetFlag("KnockOut", true); }
        public void SetKnockoutEnd() { SetFlag("KnockOut", false); }

        public void SetCounterKnockoutStart() { SetFlag("CounterKnockOut", true); }
        public void SetCounterKnockoutEnd() { SetFlag("CounterKnockOut", false); }

        public void SetCounterKnockout2Start() { SetFlag("CounterKnockOut2", true); }
        public void SetCounterKnockout2End() { SetFlag("CounterKnockOut2", false); }

        void SetId(string parameter, int value)
        {
            Animator anim = animator;
            if (anim) anim.SetInteger(parameter, value);
        }

        void SetFlag(string parameter, bool value)
        {
            Animator anim = animator;
            if (anim) anim.SetBool(parameter, value);
        }
    }
}

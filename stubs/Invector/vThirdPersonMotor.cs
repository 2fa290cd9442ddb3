// Stand-in for the Invector character controller's vThirdPersonMotor: moves the character from its input.
using UnityEngine;

namespace Invector
{
    public class vThirdPersonMotor : vCharacter
    {
        public float walkSpeed = 2f;
        public float runSpeed = 4f;
        public float crouchSpeed = 1.2f;

        // The character's own time scale: 0 stops it while the rest of the game runs on.
        public float timeScale = 1f;
        public bool LockMovement;
        public bool isWalkOnly;
        public bool crouch;
        public bool walkByDefault;

        protected Animator animator { get { return GetComponent<Animator>(); } }

        protected float currentSpeed
        {
            get
            {
                if (crouch) return crouchSpeed;
                return (isWalkOnly || walkByDefault) ? walkSpeed : runSpeed;
            }
        }

        // input: x sideways, y forward, each -1..1, in world axes as seen from the top-down camera
        protected void Move(Vector2 input)
        {
            if (LockMovement || timeScale <= 0f) input = Vector2.zero;
            input = Vector2.ClampMagnitude(input, 1f);

            Vector3 direction = new Vector3(input.x, 0f, input.y);
            if (direction.sqrMagnitude > 0f)
            {
                transform.position += direction * currentSpeed * timeScale * Time.deltaTime;
                transform.rotation = Quaternion.LookRotation(direction);
            }

            Animator anim = animator;
            if (anim)
            {
                anim.SetFloat("InputMagnitude", input.magnitude);
                anim.SetBool("IsCrouching", crouch);
            }
        }
    }
}

// Stand-in for Unity Standard Assets' ThirdPersonCharacter: animates the character from the movement it is given.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public void Move(Vector3 move)
        {
            Animator animator = GetComponent<Animator>();
            if (!animator) return;
            Vector3 local = transform.InverseTransformDirection(move);
            animator.SetFloat("Forward", local.z);
            animator.SetFloat("Turn", Mathf.Atan2(local.x, local.z));
        }
    }
}

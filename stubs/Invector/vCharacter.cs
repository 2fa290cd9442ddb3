// Stand-in for the Invector character controller's vCharacter: the character's health.
using UnityEngine;

namespace Invector
{
    public class vCharacter : MonoBehaviour
    {
        public float maxHealth = 100f;
        public float currentHealth = 100f;

        public void CustomDamage(int damage)
        {
            currentHealth = Mathf.Max(0f, currentHealth - damage);
        }
    }
}

// Stand-in for the Invector character controller's vHUDController: shows the player's health.
using UnityEngine;
using UnityEngine.UI;

namespace Invector
{
    public class vHUDController : MonoBehaviour
    {
        public Slider healthSlider;
        public Text healthText;

        public void GetHealth(float health)
        {
            if (healthSlider) healthSlider.value = health;
            if (healthText) healthText.text = Mathf.RoundToInt(health).ToString();
        }
    }
}

// Stand-in for the Invector character controller's vHealthItem, used here as a shop item the player buys at.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Invector
{
    public class vHealthItem : MonoBehaviour
    {
        public enum ItemType { Health, LockPick, MeleeWeapon, ThrowWeapon, RangedWeapon }

        public ItemType Item_Type;
        public float value;
        public int item_cost;
        public int buyid;
        public GameObject hud;
        public GameObject buyButton;
        public Text buyText;

        // NoOfBought is raised on the purchase that reaches noOfBought; ThisBought on every purchase
        public int noOfBought;
        public UnityEvent NoOfBought = new UnityEvent();
        public UnityEvent ThisBought = new UnityEvent();

        bool playerInside;

        void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.CompareTag("Player")) return;
            playerInside = true;
            Offer();
        }

        void OnTriggerExit(Collider other)
        {
            if (!other.gameObject.CompareTag("Player")) return;
            playerInside = false;
            GameManager gm = GameManager.GM;
            if (gm && gm.currentItem == this) gm.currentItem = null;
            if (buyButton) buyButton.SetActive(false);
            if (buyText) buyText.text = "";
        }

        // after a purchase the item takes the player again
        public void ActivateItemUse()
        {
            Collider trigger = GetComponent<Collider>();
            if (trigger) trigger.enabled = true;
            if (playerInside) Offer();
        }

        void Offer()
        {
            GameManager gm = GameManager.GM;
            if (gm) gm.currentItem = this;
            if (buyButton) buyButton.SetActive(true);
            if (buyText) buyText.text = item_cost + "$";
        }
    }
}

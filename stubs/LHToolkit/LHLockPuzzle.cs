// Stand-in for the lock-hacking toolkit's lock puzzles: what every lock does when it is solved or failed.
using UnityEngine;
using LHToolkit.Misc;

namespace LHToolkit
{
    public abstract class LHLockPuzzle : MonoBehaviour
    {
        public string requiredTool;

        // set by the container that started the puzzle
        public Transform lockParent;
        public GameObject activator;

        // the activator's inventory slot holding the required tool
        protected abstract int ToolIndex { get; }

        // the puzzle is solved: the container opens and runs its activate functions
        public void Unlock()
        {
            LHContainer container = End();
            if (!container) return;
            container.locked = false;
            container.DisableIfSuccess();
            container.AnimateContainer();
            container.Activate();
        }

        // the attempt failed: one required tool is used up and the container runs its fail functions
        public void Fail()
        {
            UseTool();
            LHContainer container = End();
            if (container) container.FailActivate();
        }

        void UseTool()
        {
            if (string.IsNullOrEmpty(requiredTool) || !activator) return;
            LHInventory inventory = activator.GetComponent<LHInventory>();
            int i = ToolIndex;
            if (!inventory || i < 0 || i >= inventory.inventory.Length) return;
            if (inventory.inventory[i].tool == requiredTool && inventory.inventory[i].count > 0) inventory.inventory[i].count--;
        }

        // gives control back to the activator and the container, and removes the puzzle
        LHContainer End()
        {
            if (activator) activator.SetActive(true);
            LHContainer container = lockParent ? lockParent.GetComponent<LHContainer>() : null;
            if (container)
            {
                container.enabled = true;
                container.EnableOtherGUI();
            }
            Destroy(gameObject);
            return container;
        }
    }
}

// Stand-in for the lock-hacking toolkit's LHInventory: the tools the activator carries and how many of each.
using System;
using UnityEngine;

namespace LHToolkit.Misc
{
    public class LHInventory : MonoBehaviour
    {
        public Slot[] inventory;

        [Serializable]
        public class Slot
        {
            public string tool;
            public int count;
        }
    }
}

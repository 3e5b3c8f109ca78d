/*
 * Holds the player's matter balance in one shared serializable instance.
 */
using System;
using UnityEngine.UI;

namespace _Scripts {
    [Serializable]
    public class Matter
    {
        public int amount;
        public static Matter instance = new Matter();
    }
}

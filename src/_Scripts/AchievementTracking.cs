/*
 * Holds achievement counters and unlock flags in one serializable shared instance, which is saved
 * locally and carried in the cloud bundle.
 */
using System;
using UnityEngine.UI;

namespace _Scripts {
    [Serializable]
    public class AchievementTracking
    {
      public int asteroidsDodged;
      public int maxShieldsMade;
      public int matterPrizesOpened;
      public bool survivalistUnlocked;
      public bool customizerUnlocked;
      public bool dodgeMachineUnlocked;
      public bool madeOfMatterUnlocked;
      public bool shieldsFullPowerUnlocked;
      public static AchievementTracking instance = new AchievementTracking();
    }
}

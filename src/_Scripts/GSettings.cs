/*
 * Stores player settings as one serializable shared instance, read at startup by LoadAll and
 * replaced wholesale when cloud data is merged.
 */
using System;
using UnityEngine.UI;

namespace _Scripts {
    [Serializable]
    public class GSettings
    {
      public bool matterExplained = false;
      public bool unlocksExplained = false;
      public bool muteAudio = false;
      public bool lowQuality = false;
      public bool oneHandedLeft = false;
      public bool oneHandedRight = false;
      public bool antiAliasing = false;
      public bool showInstructions = true;
      public bool settingChanged = false;
      public bool GPMessageShown = false;
      public bool dodgeSoundFX = true;
      public float audioLevel = 1f;
      public bool GPlayLoginAutomatically = false;
      public bool inAppPurchasing = true;
      /// <summary>
      /// Set ten minutes in the past at creation, so a fresh settings object treats the last ad as
      /// already ten minutes old.
      /// </summary>
      public DateTime lastAdWatched = DateTime.Now.Subtract(TimeSpan.FromMinutes(10));
      public static GSettings instance = new GSettings();
    }
}

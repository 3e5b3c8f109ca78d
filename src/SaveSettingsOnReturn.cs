/*
 * Applies and saves settings, but only if a SettingsButton has flagged a change, then always
 * triggers the back button.
 */
using UnityEngine;

public class SaveSettingsOnReturn : MonoBehaviour {

    public BackButton backButton;

    public void Save() {
        if(GSettings.instance.settingChanged) {
            // Clearing the flag first means later returns skip the save until another setting
            // changes.
            GSettings.instance.settingChanged = false;
            if(GSettings.instance.muteAudio) {
                AudioListener.volume = 0;
            } else {
                AudioListener.volume = 1;
            }
            if(!GSettings.instance.antiAliasing) {
                // 0 turns anti-aliasing off and 2 sets 2x multisampling.
                QualitySettings.antiAliasing = 0;
            } else {
                QualitySettings.antiAliasing = 2;
            }
            SaveAndLoad.SaveSettings();
        }
        backButton.Press();
    }
}

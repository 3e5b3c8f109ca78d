/*
 * A settings switch bound to one GSettings flag that shows an on or an off object to match it.
 * Settings reads or writes the chosen flag in the requested mode. OnEnable only redraws from the
 * current value. Press toggles the flag, marks settings as changed for SaveSettingsOnReturn, and
 * plays a sound. An optional dependant object follows the state, and when hidden it is first sent
 * Disabled so a dependant SettingsButton forces its own setting off.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour {
    /// <summary>
    /// The four ways Settings can act on the chosen flag: flip it, clear it, set it, or read it.
    /// </summary>
    private enum settingsMode { toggle, off, on, get };
    private enum dependantSetting { toggledOn, toggledOff };
    /// <summary>
    /// Which GSettings flag this button controls; each entry maps to exactly one field in Settings.
    /// </summary>
    private enum setingsList { leftOneHanded, rightOneHanded, dodgeSound, mute, lowQuality, antiAliasing, inAppPurchasing };

    [SerializeField]
    AudioSource soundFX;
    [SerializeField]
    GameObject off;
    [SerializeField]
    GameObject on;
    [SerializeField]
    GameObject dependant;
    [SerializeField]
    setingsList chooseASetting;
    /// <summary>
    /// Whether the dependant object is shown while this setting is on or while it is off.
    /// </summary>
    [SerializeField]
    dependantSetting showDependantWhen;

    /// <summary>
    /// Returns the flag's value after the mode is applied. toggle flips it and returns the new
    /// value, off returns false, on returns true, and get returns it unchanged.
    /// </summary>
    private bool Settings(settingsMode mode) {
        switch(mode) {
            case settingsMode.toggle:
                switch(chooseASetting) {
                    case setingsList.leftOneHanded:
                        GSettings.instance.oneHandedLeft = !GSettings.instance.oneHandedLeft;
                        return GSettings.instance.oneHandedLeft;
                    case setingsList.rightOneHanded:
                        GSettings.instance.oneHandedRight = !GSettings.instance.oneHandedRight;
                        return GSettings.instance.oneHandedRight;
                    case setingsList.dodgeSound:
                        GSettings.instance.dodgeSoundFX = !GSettings.instance.dodgeSoundFX;
                        return GSettings.instance.dodgeSoundFX;
                    case setingsList.mute:
                        GSettings.instance.muteAudio = !GSettings.instance.muteAudio;
                        return GSettings.instance.muteAudio;
                    case setingsList.lowQuality:
                        GSettings.instance.lowQuality = !GSettings.instance.lowQuality;
                        return GSettings.instance.lowQuality;
                    case setingsList.antiAliasing:
                        GSettings.instance.antiAliasing = !GSettings.instance.antiAliasing;
                        return GSettings.instance.antiAliasing;
                    case setingsList.inAppPurchasing:
                        GSettings.instance.inAppPurchasing = !GSettings.instance.inAppPurchasing;
                        return GSettings.instance.inAppPurchasing;
                }
            break;

            case settingsMode.off:
                switch(chooseASetting) {
                    case setingsList.leftOneHanded:
                        // Each assignment returns the assigned value, here false.
                        return GSettings.instance.oneHandedLeft = false;
                    case setingsList.rightOneHanded:
                        return GSettings.instance.oneHandedRight = false;
                    case setingsList.dodgeSound:
                        return GSettings.instance.dodgeSoundFX = false;
                    case setingsList.mute:
                        return GSettings.instance.muteAudio = false;
                    case setingsList.lowQuality:
                        return GSettings.instance.lowQuality = false;
                    case setingsList.antiAliasing:
                        return GSettings.instance.antiAliasing = false;
                    case setingsList.inAppPurchasing:
                        return GSettings.instance.inAppPurchasing = false;
                }
                
                break;

            case settingsMode.on:
                switch(chooseASetting) {
                    case setingsList.leftOneHanded:
                        GSettings.instance.oneHandedLeft = true;
                        break;
                    case setingsList.rightOneHanded:
                        GSettings.instance.oneHandedRight = true;
                        break;
                    case setingsList.dodgeSound:
                        GSettings.instance.dodgeSoundFX = true;
                        break;
                    case setingsList.mute:
                        GSettings.instance.muteAudio = true;
                        break;
                    case setingsList.lowQuality:
                        GSettings.instance.lowQuality = true;
                        break;
                    case setingsList.antiAliasing:
                        GSettings.instance.antiAliasing = true;
                        break;
                    case setingsList.inAppPurchasing:
                        return GSettings.instance.inAppPurchasing = true;
                }
                // Every case but inAppPurchasing breaks out to here, so on mode always yields
                // true.
                return true;

            case settingsMode.get:
                switch(chooseASetting) {
                    case setingsList.leftOneHanded:
                        return GSettings.instance.oneHandedLeft;
                    case setingsList.rightOneHanded:
                        return GSettings.instance.oneHandedRight;
                    case setingsList.dodgeSound:
                        return GSettings.instance.dodgeSoundFX;
                    case setingsList.mute:
                        return GSettings.instance.muteAudio;
                    case setingsList.lowQuality:
                        return GSettings.instance.lowQuality;
                    case setingsList.antiAliasing:
                        return GSettings.instance.antiAliasing;
                    case setingsList.inAppPurchasing:
                        return GSettings.instance.inAppPurchasing;
                }
                break;
        }
        // Reached by any setting not matched above, giving false.
        return false;
    }

    /// <summary>
    /// Syncs the visuals to the stored value without changing it or playing a sound, so the button
    /// is correct each time the menu opens.
    /// </summary>
    void OnEnable() {
        bool wasOn;
        if(Settings(settingsMode.get)) {
            off.SetActive(false);
            on.SetActive(true);
            wasOn = true;
        } else {
            off.SetActive(true);
            on.SetActive(false);
            wasOn = false;
        }
        SetDependant(wasOn);
    }

    public void Press() {
        // Marks the change so SaveSettingsOnReturn applies audio and anti-aliasing and saves.
        GSettings.instance.settingChanged = true;
        bool wasOn;
        if(Settings(settingsMode.toggle)) {
            // The pitch tells on from off by ear: full pitch when the setting turns on, 0.7 when
            // it turns off.
            soundFX.pitch = 1f;
            off.SetActive(false);
            on.SetActive(true);
            wasOn = true;
        } else {
            soundFX.pitch = 0.7f;
            off.SetActive(true);
            on.SetActive(false);
            wasOn = false;
        }
        SetDependant(wasOn);
        soundFX.Play();
    }

    /// <summary>
    /// With no dependant assigned, this does nothing.
    /// </summary>
    void SetDependant(bool toggleOn) {
        if(dependant != null) {
            if(showDependantWhen == dependantSetting.toggledOff && !toggleOn) {
                dependant.SetActive(true);
            }
            else if(showDependantWhen == dependantSetting.toggledOn && toggleOn) {
                dependant.SetActive(true);
            }
            else {
                // Sent while the dependant is still active, and with no error if nothing there
                // handles it.
                dependant.SendMessage("Disabled", SendMessageOptions.DontRequireReceiver);
                dependant.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The setting is forced off here without setting settingChanged or redrawing; OnEnable redraws
    /// it when the object is shown again.
    /// </summary>
    void Disabled() {
        Settings(settingsMode.off);
    }

}

/*
 * Tracks up to three shield layers. ShieldUp turns on the next layer and its HUD indicator.
 * ShieldDown turns off the top layer, dims its indicator, spawns particles and plays a break
 * sound. Reaching three layers shows a banner and adds to an achievement count, once per stay at
 * the cap. A hit that still leaves a layer fades the shield material's emission from a dimmed red
 * to a fixed colour over one second.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class ShieldPowerUp : MonoBehaviour
{
    public static ShieldPowerUp instance { get; private set; }
    void Awake() { instance = this; }

    [SerializeField] ParticleSystem shieldDamageParticles;
    [SerializeField] Image[] shieldIndicators;
    [SerializeField] Material shieldMat;
    [HideInInspector] public int shieldLevel;
    [SerializeField] GameObject[] shieldLayers;
    private Color disabled = new Color32(255, 255, 255, 100);
    private bool maxMsgShown;
    [SerializeField] AudioSource breakShieldSFX;

    public void ShieldUp()
    {
        if(shieldLevel < 3)
        { 
            WaveBanner.instance.ShowMessage("SHIELDS");
            shieldLevel++;
            shieldLayers[shieldLevel - 1].SetActive(true);
        }

        if (shieldLevel >= 3 && !maxMsgShown)
        {
            maxMsgShown = true;
            WaveBanner.instance.ShowMessage("SHIELDS MAXED");
            AchievementTracking.instance.maxShieldsMade++;
        }


        shieldIndicators[shieldLevel - 1].color = Color.white;
    }

    public void ShieldDown()
    {
        // Dropping from the cap re-arms the maxed banner so it shows again the next time three
        // layers are reached.
        if (shieldLevel == 3) { maxMsgShown = false; }

        shieldIndicators[shieldLevel - 1].color = disabled;
        shieldLayers[shieldLevel - 1].SetActive(false);
        shieldLevel--;
        Instantiate(shieldDamageParticles, transform.position, Quaternion.identity);
        breakShieldSFX.Play();

        // The emission fade is skipped when the last layer is lost.
        if(shieldLevel == 0) { return; }

        // The tween drives a local colour, and OnUpdate copies it into the material each step.
        Color dmgColor = Color.red * Mathf.LinearToGammaSpace(0.5f);
        DOTween.To(() => dmgColor, x => dmgColor = x, new Color(0, 0.28f, 0.35f), 1f).OnUpdate(() => { shieldMat.SetColor("_EmissionColor", dmgColor); });
    }
}

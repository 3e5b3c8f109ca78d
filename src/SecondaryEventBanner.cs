/*
 * Shows a text message on a singleton banner, sets its CanvasGroup to full opacity, and fades it
 * to zero over a duration. The defaults are one second and white. The overloads differ only in
 * which of duration and colour they set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SecondaryEventBanner : MonoBehaviour
{
    public static SecondaryEventBanner instance
    {
        get; private set;
    }

    Text bannerText;
    CanvasGroup bannerCanvasGroup;

    Tweener t;

    void Awake()
    {
        instance = this;
        bannerText = GetComponent<Text>();
        bannerCanvasGroup = GetComponent<CanvasGroup>();

        float a = 1;
        // Tweens only a local variable, so the banner itself is not changed here.
        DOTween.To(() => a, x => a = x, 0, 0.01F);
    }

    public void ShowMessage(string bText)
    {
        bannerText.color = Color.white;
        bannerText.text = bText;

        // Only this overload stops running coroutines before fading.
        StopAllCoroutines();
        BannerAlpha(1);
    }

    public void ShowMessage(string bText, float duration)
    {
        bannerText.color = Color.white;
        bannerText.text = bText;

        BannerAlpha(duration);
    }

    public void ShowMessage(string bText, Color c)
    {
        bannerText.color = c;
        bannerText.text = bText;

        BannerAlpha(1);
    }

    public void ShowMessage(string bText, float duration, Color c)
    {
        bannerText.color = c;
        bannerText.text = bText;

        BannerAlpha(duration);
    }

    /// <summary>
    /// Kills a still-playing fade so the newest message controls alpha. Alpha then snaps to 1 and
    /// tweens to 0. For example, a duration of 2 gives a fully transparent banner after 2 seconds.
    /// </summary>
    private void BannerAlpha(float duration)
    {
        if(t != null && t.IsPlaying())
        {
            t.Kill();
        }

        bannerCanvasGroup.alpha = 1;
        t = DOTween.To(() => bannerCanvasGroup.alpha, a => bannerCanvasGroup.alpha = a, 0, duration);
    }


}

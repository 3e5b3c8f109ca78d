/*
 * Plays two prebuilt DOTween sequences for banners. lToR fades a text banner in, drifts it, then
 * slides it out to the right. SlideInWave does the same for a wave label and number moving in
 * opposite directions. Both are built in Start with auto-kill off and paused, so they stay alive
 * and can be replayed on every call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WaveBanner : MonoBehaviour
{
    public static WaveBanner instance
    {
        get; private set;
    }

    Text bannerText;
    CanvasGroup bannerCanvasGroup;
    [SerializeField]
    CanvasGroup waveBannerCanvasGroup;

    RectTransform bannerRT;
    [SerializeField]
    RectTransform waveLabel, waveNo;
    [SerializeField]
    Text waveNoT;

    Sequence lToR, SlideInWave;
    
    bool rewind;

    void Awake()
    {
        instance = this;
        bannerText = GetComponent<Text>();
        bannerCanvasGroup = GetComponent<CanvasGroup>();
        bannerRT = GetComponent<RectTransform>();

        
    }

    void Start()
    {
        
        // Runs for 0.2 seconds of slide-in, 0.6 of drift and 0.2 of slide-out, 1 second in total.
        // The label exits to x=1000 and the number to x=-1000.
        SlideInWave = DOTween.Sequence()
            .SetAutoKill(false)
            //slide in part
            .Append(waveLabel.DOAnchorPosX(-20, 0.2F, false).SetEase(Ease.OutExpo))
            .Join(waveNo.DOAnchorPosX(20, 0.2F, false).SetEase(Ease.OutExpo))
            .Join(waveBannerCanvasGroup.DOFade(1, 0.2F).SetEase(Ease.OutExpo))

            .Append(waveLabel.DOAnchorPosX(20, 0.6F, false).SetEase(Ease.Unset))
            .Join(waveNo.DOAnchorPosX(-20, 0.6F, false).SetEase(Ease.Unset))

            //slide out part
            .Append(waveLabel.DOAnchorPosX(1000, 0.2F, false).SetEase(Ease.InExpo))
            .Join(waveNo.DOAnchorPosX(-1000, 0.2F, false).SetEase(Ease.InExpo))
            .Join(waveBannerCanvasGroup.DOFade(0, 0.2F).SetEase(Ease.InExpo));

        // Runs for 0.3, 0.7 and 0.3 seconds, 1.3 in total, ending at x=1000 with alpha 0.
        lToR = DOTween.Sequence()
            .SetAutoKill(false)
            //slide in part
            .Append(bannerRT.DOAnchorPosX(-20, 0.3F, false).SetEase(Ease.OutExpo))
            .Join(bannerCanvasGroup.DOFade(1, 0.3F).SetEase(Ease.OutExpo))

            .Append(bannerRT.DOAnchorPosX(20, 0.7F, false).SetEase(Ease.Unset))

            //slide out part
            .Append(bannerRT.DOAnchorPosX(1000, 0.3F, false).SetEase(Ease.InExpo))
            .Join(bannerCanvasGroup.DOFade(0, 0.3F).SetEase(Ease.InExpo));

        SlideInWave.Pause();
        lToR.Pause();

    }

    public void ShowMessage(string bText)
    {
        bannerText.text = bText;

        // Restart rewinds to the beginning, so a message arriving mid-animation starts the
        // slide-in again.
        lToR.Restart();
    }

    public void WaveMessage(string textToShow)
    {
        waveNoT.text = textToShow;

        // Calls alternate. Odd calls play the sequence forward from the start. Even calls play
        // backwards from where it stands, so after a finished forward run the label returns from
        // x=1000, the number from -1000, and both end at the start state.
        if (!rewind)
        {
            SlideInWave.Restart();
            rewind = true;
        }
        else
        {
            SlideInWave.PlayBackwards();
            rewind = false;
        }
    }
}

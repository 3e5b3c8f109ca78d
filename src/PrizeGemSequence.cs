using _Scripts;

public class PrizeGemSequence : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject[] gemPool;
    [UnityEngine.SerializeField]
    private UnityEngine.Material powerOn;
    [UnityEngine.SerializeField]
    private UnityEngine.Renderer[] powerIndicators;
    [UnityEngine.SerializeField]
    private UnityEngine.Vector3 middleLocation;
    [UnityEngine.SerializeField]
    private UnityEngine.Transform machineButton;
    private bool started;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioSource[] soundFX;
    [UnityEngine.SerializeField]
    private UnityEngine.ParticleSystem openingBlast;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image blastFlash;
    [UnityEngine.SerializeField]
    private UnlockPrize unlockPrizeScript;
    [UnityEngine.SerializeField]
    private UnityEngine.ParticleSystem flickerParticles;
    [UnityEngine.SerializeField]
    private UnityEngine.AnimationCurve linearCurve = new UnityEngine.AnimationCurve();

    private void Start()
    {
        var vector3Array = new UnityEngine.Vector3[] {
                new UnityEngine.Vector3(0.0f, 0.01f, 0.0f),
                new UnityEngine.Vector3(0.0f, -0.01f, 0.0f),
                new UnityEngine.Vector3(0.0f, 0.0f, 0.0f)
            };
        // Bobs the machine up and down by 0.01 units on a 10-second Catmull-Rom path, looping
        // forever (-1 loops).
        DG.Tweening.TweenSettingsExtensions.SetLoops<DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions>>(DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions>>(DG.Tweening.ShortcutExtensions.DOLocalPath(((UnityEngine.Component)this).gameObject.transform, vector3Array, 10f, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Ignore, 5, new UnityEngine.Color?()), this.linearCurve), -1);
    }

    /// <summary>
    /// Guarded so repeated presses cannot start the sequence twice; the flag is never reset, so the
    /// sequence runs once per instance.
    /// </summary>
    public void StartSequence()
    {
        if (!this.started)
        {
            this.started = true;
            this.StartCoroutine(this.AnimationSequence());
        }
    }

    /// <summary>
    /// Drops each gem onto the machine every 0.1 seconds. Each landing lights one power indicator
    /// and destroys its gem, so powerIndicators must be at least as long as gemPool.
    /// </summary>
    private System.Collections.IEnumerator AnimationSequence()
    {
        var index = 0;
        // WaitForCompletion's result is not yielded, so this line does not wait; the 0.25-second
        // delay below covers the punch.
        DG.Tweening.TweenExtensions.WaitForCompletion((DG.Tweening.Tween)DG.Tweening.ShortcutExtensions.DOPunchPosition(this.machineButton, new UnityEngine.Vector3(0.0f, 0.0f, 0.15f), 0.2f, 0, 0.0f, false));
        yield return(object) new UnityEngine.WaitForSeconds(0.25f);
        var i = 0;
        while (i < this.gemPool.Length)
        {
            DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOMoveY(this.gemPool[i].transform, ((UnityEngine.Component)this).gameObject.transform.position.y, 0.5f, false), (DG.Tweening.TweenCallback)(() =>
            {
                DG.Tweening.ShortcutExtensions.DOPunchScale(((UnityEngine.Component)this).gameObject.transform, new UnityEngine.Vector3(0.0f, -0.03f), 0.09f, 1, 0.0f);
                // Uses the callback counter, not the loop variable, because completions arrive
                // after the loop has moved on; each completion handles the next gem in order.
                this.powerIndicators[index].material = this.powerOn;
                UnityEngine.Object.Destroy((UnityEngine.Object)this.gemPool[index]);
                ++index;
                this.soundFX[0].Play();
                // The reveal starts only when exactly ten gems have landed; with fewer than ten
                // gems it never starts.
                if(index == 10)
                {
                    this.StartCoroutine(this.AnimationSequenceContinued());
                    this.StartCoroutine(this.WarpSound());
                }
            }));
            yield return(object) new UnityEngine.WaitForSeconds(0.1f);
            ++i;
        }
    }

    /// <summary>
    /// Spins 1800 degrees (five turns) in one second, then after 1.0 second in total flashes
    /// yellow, hides the machine and shows the prize, paying with matter.
    /// </summary>
    private System.Collections.IEnumerator AnimationSequenceContinued()
    {
        this.soundFX[2].Play();
        DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DORotate(((UnityEngine.Component)this).gameObject.transform, new UnityEngine.Vector3(0.0f, 1800f, 0.0f), 1f, DG.Tweening.RotateMode.WorldAxisAdd), DG.Tweening.Ease.InCirc);
        yield return(object) new UnityEngine.WaitForSeconds(0.4f);
        DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOPunchScale(((UnityEngine.Component)this).gameObject.transform, new UnityEngine.Vector3(0.1f, 0.1f, 0.1f), 1.2f, 10, 1f), DG.Tweening.Ease.InOutBounce);
        yield return(object) new UnityEngine.WaitForSeconds(0.6f);
        this.soundFX[1].Play();
        ((UnityEngine.UI.Graphic)this.blastFlash).color = UnityEngine.Color.yellow;
        DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions46.DOFade(this.blastFlash, 0.0f, 1f), DG.Tweening.Ease.InExpo);
        ((UnityEngine.Component)this).gameObject.SetActive(false);
        this.unlockPrizeScript.ShowItem(true);
    }

    /// <summary>
    /// Flickers while the punch scale pushes the y scale to 0.33 or above, at most once per 0.08
    /// seconds; it otherwise checks every frame.
    /// </summary>
    private System.Collections.IEnumerator WarpSound()
    {
        while (true)
        {
            if((double)((UnityEngine.Component)this).transform.localScale.y >= 0.330000007152557)
            {
                this.flickerParticles.Play();
                this.soundFX[3].Play();
                yield return(object) new UnityEngine.WaitForSeconds(0.08f);
            }
            yield return(object) new UnityEngine.WaitForEndOfFrame();
        }
    }
}

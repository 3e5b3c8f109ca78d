/*
 * Drives the prize machine animation. Start loops an idle bob. StartSequence runs a one-shot
 * coroutine that drops each gem into the machine and lights one power indicator per gem. It then
 * spins, pulses and blasts the machine before handing off to UnlockPrize.ShowItem with coin
 * deduction. The started flag keeps the sequence from running twice.
 */
using _Scripts;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PrizeGemSequence : MonoBehaviour
{
    [SerializeField]
    private GameObject[] gemPool;
    [SerializeField]
    private Material powerOn;
    [SerializeField]
    private Renderer[] powerIndicators;
    [SerializeField]
    private Vector3 middleLocation;
    [SerializeField]
    private Transform machineButton;
    /// <summary>
    /// Set once the sequence begins and never cleared, so later StartSequence calls do nothing.
    /// </summary>
    private bool started;
    [SerializeField]
    private AudioSource[] soundFX;
    [SerializeField]
    private ParticleSystem openingBlast;
    [SerializeField]
    private Image blastFlash;
    [SerializeField]
    private UnlockPrize unlockPrizeScript;
    [SerializeField]
    private ParticleSystem flickerParticles;
    [SerializeField]
    private AnimationCurve linearCurve = new AnimationCurve();

    private void Start()
    {
        var bobPath = new Vector3[] {
                new Vector3(0.0f, 0.01f, 0.0f),
                new Vector3(0.0f, -0.01f, 0.0f),
                new Vector3(0.0f, 0.0f, 0.0f)
            };
        // Loops forever (-1) along a tiny up-down path lasting 10 seconds.
        gameObject.transform.DOLocalPath(bobPath, 10f, PathType.CatmullRom, PathMode.Ignore, 5).SetEase(linearCurve).SetLoops(-1);
    }

    public void StartSequence()
    {
        if (!started)
        {
            started = true;
            StartCoroutine(AnimationSequence());
        }
    }

    private IEnumerator AnimationSequence()
    {
        // index counts gem arrivals inside completion callbacks and is kept apart from i because
        // the tweens finish after the loop has moved on.
        var index = 0;
        machineButton.DOPunchPosition(new Vector3(0.0f, 0.0f, 0.15f), 0.2f, 0, 0.0f).WaitForCompletion();
        yield return new WaitForSeconds(0.25f);
        var i = 0;
        while (i < gemPool.Length)
        {
            gemPool[i].transform.DOMoveY(gameObject.transform.position.y, 0.5f).OnComplete(() =>
            {
                gameObject.transform.DOPunchScale(new Vector3(0.0f, -0.03f), 0.09f, 1, 0.0f);
                // Gems complete in launch order, since every tween lasts 0.5 s and they start 0.1
                // s apart, so arrival n lights indicator n and destroys gemPool[n];
                // powerIndicators needs at least as many entries as gems.
                powerIndicators[index].material = powerOn;
                Destroy(gemPool[index]);
                ++index;
                soundFX[0].Play();
                // The follow-up starts on exactly the tenth arrival; with fewer than ten gems it
                // is never reached.
                if(index == 10)
                {
                    StartCoroutine(AnimationSequenceContinued());
                    StartCoroutine(WarpSound());
                }
            });
            // Staggers launches by 0.1 s, so with ten gems the last one lands about 0.9 + 0.5 =
            // 1.4 s after the loop starts.
            yield return new WaitForSeconds(0.1f);
            ++i;
        }
    }

    private IEnumerator AnimationSequenceContinued()
    {
        soundFX[2].Play();
        gameObject.transform.DORotate(new Vector3(0.0f, 1800f, 0.0f), 1f, RotateMode.WorldAxisAdd).SetEase(Ease.InCirc);
        yield return new WaitForSeconds(0.4f);
        gameObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1.2f, 10, 1f).SetEase(Ease.InOutBounce);
        yield return new WaitForSeconds(0.6f);
        soundFX[1].Play();
        blastFlash.color = Color.yellow;
        blastFlash.DOFade(0.0f, 1f).SetEase(Ease.InExpo);
        // Hides the machine before ShowItem spawns the prize; ShowItem(true) deducts the prize
        // cost.
        gameObject.SetActive(false);
        unlockPrizeScript.ShowItem(true);
    }

    private IEnumerator WarpSound()
    {
        while (true)
        {
            // Plays the flicker and warp sound while the y scale is at least 0.33, at most one
            // burst every 0.08 s; the loop stops when the object is deactivated, since Unity halts
            // its coroutines.
            if(transform.localScale.y >= 0.33f)
            {
                flickerParticles.Play();
                soundFX[3].Play();
                yield return new WaitForSeconds(0.08f);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}

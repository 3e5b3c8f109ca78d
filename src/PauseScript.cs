/*
 * Pauses gameplay by zeroing Time.timeScale, hiding pausedItems and showing the pause screen.
 * After Resume clears paused, it counts 3-2-1 on the resume text and then restores the previous
 * time scale. A single coroutine started by PressPause runs the whole cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class PauseScript : MonoBehaviour
{
    float tempTime;

    public bool paused;

    public Text resumeT;

    public GameObject[] pausedItems;

    public GameObject pauseScreen;

    public void PressPause()
    {
        StartCoroutine(Paused());
    }

    public void Resume()
    {
        resumeT.gameObject.GetComponent<Button>().interactable = false;
        paused = false;
    }

    IEnumerator Paused()
    {
        Color c = resumeT.color;

        foreach (GameObject gO in pausedItems)
        {
            gO.SetActive(false);
        }
        

        resumeT.text = "GO";
        paused = true;
        // Stores the current scale so the exact previous speed comes back, not just 1.
        tempTime = Time.timeScale;
        Time.timeScale = 0;
       
        pauseScreen.SetActive(true);

        // Enforces at least one real second of pause. Real time is used because scaled time is
        // frozen. A Resume inside that second still waits until the second ends.
        float pauseTick = Time.realtimeSinceStartup + 1;
        while (Time.realtimeSinceStartup < pauseTick)
        {
            yield return null;
        }

        // Resume clears paused and disables its own button, which is re-enabled only after the
        // countdown.
        while (paused)
        {
            yield return null;
        }

        resumeT.text = "3";
        // The colour is reset before each digit because the previous fade left its alpha at 0.
        resumeT.color = c;
        // SetUpdate(true) runs these tweens on real time, since the countdown advances while
        // timeScale is still 0.
        yield return resumeT.DOFade(0, 1).SetUpdate(true).WaitForCompletion();
        resumeT.text = "2";
        resumeT.color = c;
        yield return resumeT.DOFade(0, 1).SetUpdate(true).WaitForCompletion();
        resumeT.text = "1";
        resumeT.color = c;
        yield return resumeT.DOFade(0, 1).SetUpdate(true).WaitForCompletion();

        Time.timeScale = tempTime;

        foreach (GameObject gO in pausedItems)
        {
            gO.SetActive(true);
        }

        resumeT.gameObject.GetComponent<Button>().interactable = true;
        resumeT.color = c;

        pauseScreen.SetActive(false);
    }

   
}

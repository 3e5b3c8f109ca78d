/*
 * Fades a full-screen CanvasGroup down when a scene starts and back up to full before loading a
 * build-index scene. Both run as coroutines on the object exposed through the static instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BlackFade : MonoBehaviour
{
    bool exiting;

    public static BlackFade instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;
        StartCoroutine(Entering());

    }

    public IEnumerator ExitTo(int level)
    {
        exiting = true;

        // Alpha rises by 0.2 per wait, so from 0 it takes five steps to reach 1 before the scene
        // loads.
        while(GetComponent<CanvasGroup>().alpha < 1)
        {
            GetComponent<CanvasGroup>().alpha += 0.2f;
            yield return new WaitForSeconds(Time.deltaTime * Time.timeScale);
        }

        SceneManager.LoadScene(level);
    }

    public IEnumerator Entering()
    {
        // The exiting check ends this fade-down once ExitTo starts, so the two loops don't pull
        // alpha in opposite directions.
        while (GetComponent<CanvasGroup>().alpha > 0 &&  !exiting)
        {
            GetComponent<CanvasGroup>().alpha -= 0.2f;
            yield return new WaitForSeconds(Time.deltaTime * Time.timeScale);
        }
    }
}

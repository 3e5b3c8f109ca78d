/*
 * Closes a menu scene that was loaded by name by unloading it, optionally plays a back sound, and
 * then re-enables the game-over menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour
{

    [SerializeField]
    string currentScene;

    AudioSource backSound;

    [SerializeField]
    bool playSound;

    void Start()
    {
        if (playSound)
        {
            // The sound is the third AudioSource on the EventSystem object, so the order of those
            // components decides which clip plays.
            backSound = GameObject.Find("EventSystem").GetComponents<AudioSource>()[2];
        }
    }


    public void Press()
    {
        if (playSound)
        {
            backSound.Play();
        }

        SceneManager.UnloadScene(currentScene);
        GameOverMenuScript.instance.gameObject.SetActive(true);
    }

}

/*
 * Gets every AudioSource on the scene object named EventSystem at Awake, then plays one of them by
 * index on request.
 */
using UnityEngine;

public class FindSFX : MonoBehaviour
{
    public AudioSource[] soundFX;

    private void Awake()
    {
        soundFX = GameObject.Find("EventSystem").GetComponents<AudioSource>();
    }

    public void PlaySound (int audioNumber)
    {
        soundFX[audioNumber].Play();
    }
}

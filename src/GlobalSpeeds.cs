using UnityEngine;

/// <summary>
/// Shared speeds and spawn timings, in units per second and seconds.
/// </summary>
public class GlobalSpeeds : MonoBehaviour
{
    public static GlobalSpeeds instance { get; private set; }
    void Awake() { instance = this; }

    // 40 units per second at time scale 1, the speed SpeedTextUpdater shows.
    public float moveForwardSpeed = 40f;
    public float shipManoeuvreSpeed = 30f;
    public float asteroidMinST = 0.5f;
    public float asteroidMaxST = 1f;
    public float secondAsteroidMinSt = 1f;
    public float secondAsteroidMaxST = 3f;
}

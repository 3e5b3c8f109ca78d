using UnityEngine;

/// <summary>
/// The round's wave count: WaveMarker adds to it and GameOverMenuScript reads it.
/// </summary>
public class GameScoring : MonoBehaviour
{
    public int gameScore;
}

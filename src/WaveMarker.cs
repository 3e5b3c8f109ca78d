/*
 * Adds one to the score when something enters this marker's trigger, then updates the score text
 * and the wave banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveMarker : MonoBehaviour 
{
	[SerializeField] GameScoring gameScoring;
	[SerializeField] Text scoreText;
	[SerializeField] WaveBanner waveBanner;
	void OnTriggerEnter(Collider other)
	{
		gameScoring.gameScore += 1;
		scoreText.text = gameScoring.gameScore.ToString();
		waveBanner.WaveMessage(gameScoring.gameScore.ToString());
		// Deactivating the marker makes it count only once until it is turned back on.
		this.gameObject.SetActive(false);
	}
}

/*
 * Toggles time scale: first press slows time to 0.01, next sets 3.
 */
using UnityEngine;

public class ScreenShotModeButton : MonoBehaviour {

	bool on;

	public void Press () {
		if (!on)
			Time.timeScale = 0.01F;
		else
			Time.timeScale = 3F;
		on = !on;
	}
}

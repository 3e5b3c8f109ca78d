/*
 * Maps the upper-case category names received by OnTextShuffled to Resources folders; any other
 * name is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetHatCategory : MonoBehaviour {

	void OnTextShuffled (string category) {
		switch (category) {
		case "THRUSTERS":
			EnumerateGameObjects.instance.ShowCosmetics ("Unlocks/Thrusters");
			break;
		case "HATS":
			EnumerateGameObjects.instance.ShowCosmetics ("Unlocks/Hats");
			break;
		case "SHIPS":
			EnumerateGameObjects.instance.ShowCosmetics ("Unlocks/Ships");
			break;
		}
	}
}

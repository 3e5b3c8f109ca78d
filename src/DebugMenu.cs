/*
 * Debug actions that edit the saved-game singletons in memory and report each result in a text
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DebugMenu : MonoBehaviour {

	[SerializeField]
	Text debugOutput;

	public void ResetData () {
		// Replaces each singleton with a fresh instance; nothing is written until Save is pressed.
		Ship.instance = new Ship ();
		Unlocks.instance = new Unlocks ();
		Matter.instance = new Matter ();
		GSettings.instance = new GSettings ();
		AchievementTracking.instance = new AchievementTracking ();
		debugOutput.text = "Local data reset";
	}

	public void Save () {
		SaveAndLoadCloud.AutoSave (); 
		debugOutput.text = "Game Saved";
	}

	public void Load () {
		SaveAndLoadCloud.AutoLoad ();
		debugOutput.text = "Game Loaded";
	}

	public void PrintStats () {
		debugOutput.text = "Matter: " + Matter.instance.amount.ToString () + 
			" | Unlocks: " + Unlocks.instance.unlockedItems.Count.ToString () +
			" | Current Ship/Thruster: " + Ship.instance.body + "/" + Ship.instance.thrusters + 
			" | Asteroids Dodged: " + AchievementTracking.instance.asteroidsDodged.ToString() + 
			" | Shields Maxed: " + AchievementTracking.instance.maxShieldsMade.ToString() +
			" | Prizes Opened: " + AchievementTracking.instance.matterPrizesOpened.ToString();
	}

	public void UnlockAll () {
		// Adds every name in the first two winnable prize arrays to the unlocks.
		for (int i = 0; i < Prizes.winnable [0].Length; i++) {
			Unlocks.instance.unlockedItems.Add (Prizes.winnable [0] [i]);
		}
		for (int i = 0; i < Prizes.winnable [1].Length; i++) {
			Unlocks.instance.unlockedItems.Add (Prizes.winnable [1][i]);
		}
		debugOutput.text = "All items unlocked";
	}

	public void GiveMatter () {
		Matter.instance.amount += 1000;
		debugOutput.text = "+1000 Matter Given";
	}

	public void AdTimer () {
		// The int cast truncates, so 4.9 minutes counts as 4 and shows "3 Minutes" until the
		// 7-minute mark.
		int difference = (int)DateTime.Now.Subtract (GSettings.instance.lastAdWatched).TotalMinutes;
		if (difference < 7) {
			debugOutput.text = "Next Ad Available: " + (7 - difference) + " Minutes";
		} else {
			// Past the 7-minute mark, reports how long the ad has been ready instead.
			debugOutput.text = "Ad has been ready for: " + (difference - 7) + " Minutes";
		}
	}
}

/*
 * Drives the main action button for the selected cosmetic, switching it among locked, buy, equip
 * and unequip. ItemScrollerSelection works out the item's state and calls ButtonModeSetting; Press
 * then acts on the stored mode. Equipping writes the choice to Ship, rebuilds the affected part
 * through BuildShip, saves, and refreshes the selection so the button shows the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;	
using System.Collections.Generic;

public class EquipButton : MonoBehaviour {

	public static EquipButton instance {get; private set;}

	void Awake () {
		instance = this;
		equipSound = GetComponent<AudioSource> ();
	}

	public string currentCategory;

	[SerializeField]
	Text selectedT;
	[SerializeField]
	Button buttonB;
	[SerializeField]
	Image buttonBG;
	[SerializeField]
	Text buttonT;
	[SerializeField]
	Text buyButtonT;
	[SerializeField]
	GameObject buyButton;
	[SerializeField]
	Shadow shadow;

	[HideInInspector]
	public GameObject selectedItem;

	[SerializeField]
	AudioSource equipSound;

	[SerializeField]
	InAppPurchasing iAP;

	enum ButtonMode 
	{
		locked = 0,
		equip = 1,
		unequip = 2,
		buy = 3
	}

	ButtonMode buttonMode;
	string selectedItemPurchaseID;

	public void Press () {
		switch (buttonMode) {
		case ButtonMode.locked:
			break;
		case ButtonMode.equip:
			Equip ();
			break;
		case ButtonMode.unequip:
			// Equip reads buttonMode itself to choose between the selected item and "Default".
			Equip();
			break;
		case ButtonMode.buy:
			buttonB.interactable = false;
			// The main button stays disabled until the purchase flow refreshes the selection.
			iAP.BuyItem(selectedItemPurchaseID);
			break;
		}
	}

	void Equip() {
		// Only "Ships" and "Thrusters" change the ship; other categories still save and refresh.
		switch (currentCategory) {
		case "Ships":
			if (buttonMode == ButtonMode.equip)
				Ship.instance.body = selectedT.text;
			else
				Ship.instance.body = "Default";
			// A new body can change thruster size and position, so both parts are rebuilt.
			BuildShip.instance.RebuildShip ();
			break;
		case "Thrusters":
			if (buttonMode == ButtonMode.equip)
				Ship.instance.thrusters = selectedT.text;
			else
				Ship.instance.thrusters = "Default";
			BuildShip.instance.BuildThrusters ();
			break;
		}
		// The achievement is reported only when signed in and both body and thrusters are
		// non-default. A successful report sets the flag and saves the achievements.
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
		if (!AchievementTracking.instance.customizerUnlocked) {
			if (Ship.instance.thrusters != "Default" && Ship.instance.body != "Default") {
                Social.ReportProgress("ACHIEVEMENT_ID_CUSTOMIZER", 100.0f, (bool success) => {if (success) {AchievementTracking.instance.customizerUnlocked = true; SaveAndLoad.SaveAchievements();}});
			}
		}
		}
		SaveAndLoad.SaveShip ();
		ItemScrollerSelection.instance.RefreshSelection ();
	}

	public void ButtonModeSetting(bool unequip, bool locked, string purchaseID = null) {
		// Stops any price polling left from the previous selection.
		StopAllCoroutines ();
		selectedItemPurchaseID = purchaseID;
		if (locked) {
			if (purchaseID != null && GSettings.instance.inAppPurchasing) {
				if (iAP.IsInitialized ()) {
					string price = iAP.ProductPrice (purchaseID);
					// An item the store reports as owned is unlocked locally, and the refresh
					// re-enters here with locked now false.
					if (price == "OWNED") {
						Unlocks.instance.unlockedItems.Add (selectedItem.name);
						ItemScrollerSelection.instance.RefreshSelection ();
						return;
					}
					buttonMode = ButtonMode.buy;
					buyButtonT.text = price;
					buyButton.SetActive (true);
					shadow.enabled = false;
					buttonT.text = "LOCKED";
					buttonBG.color = Color.gray;
					buttonB.interactable = false;
				} else {
					buttonMode = ButtonMode.buy;
					buttonB.interactable = false;
					shadow.enabled = false;
					buttonT.text = "LOCKED";
					buttonBG.color = Color.gray;
					// Polls until the store is ready, then shows the price.
					StartCoroutine (CheckOnlineStatus (purchaseID));
				}
			} else {
				buttonMode = ButtonMode.locked;
				shadow.enabled = false;
				buttonT.text = "LOCKED";
				buttonBG.color = Color.gray;
				buttonB.interactable = false;

				buyButtonT.text = "-";
				buyButton.SetActive (false);
			}
		} else {
			shadow.enabled = true;
			if (unequip) {
				buttonMode = ButtonMode.unequip;
				// Equip and unequip modes set different pitches on the same sound.
				equipSound.pitch = 1.0F;
				buttonT.text = "UNEQUIP";
				buttonBG.color = Color.yellow;
				buttonB.interactable = true;

				buyButtonT.text = "-";
				buyButton.SetActive (false);
			} else {
				buttonMode = ButtonMode.equip;
				equipSound.pitch = 0.8F;
				buttonT.text = "EQUIP";
				buttonBG.color = Color.white;
				buttonB.interactable = true;

				buyButtonT.text = "-";
				buyButton.SetActive (false);
			}
		}
	}

	IEnumerator CheckOnlineStatus (string purchaseID) {
		bool loadDotTick = false;
		// Toggles between three and four dots each half second while waiting.
		while (!iAP.IsInitialized ()) {
			if (!loadDotTick) {
				buyButtonT.text = "...";
			} else {
				buyButtonT.text = "....";
			}
			loadDotTick = !loadDotTick;
			yield return new WaitForSeconds (0.5F);
		}
		buttonMode = ButtonMode.buy;
		buyButtonT.text = iAP.ProductPrice(purchaseID);
		buyButton.SetActive (true);
	}
}

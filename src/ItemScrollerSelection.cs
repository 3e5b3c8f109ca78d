/*
 * Tracks which strip item sits in the selection trigger and raises it with a short tween, lowering
 * the previous one. SetSelection works out whether the named item is equipped, locked or
 * purchasable and passes that to EquipButton.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemScrollerSelection : MonoBehaviour {

	public static ItemScrollerSelection instance {get; private set;}

	void Awake () {
		instance = this;
	}

	[SerializeField]
	Text textT;
	[SerializeField]
	Transform cameraPos;
	[SerializeField]
	PurchasablePrizes purchasablePrizes;
	GameObject currentSelection;

	public void SetSelection (string given) {
		bool equiped = false;
		bool locked = true;
		string purchaseID = null;

		textT.text = given.ToUpper ();
		// An empty name is shown as locked and not equipped.
		if (given == string.Empty) {
			EquipButton.instance.ButtonModeSetting (equiped, locked);
			return;
		}
		string[] currentEquiped = {Ship.instance.body, Ship.instance.hat, Ship.instance.thrusters};
		foreach (string equipString in currentEquiped) {
			// Matching ignores case against the body, hat and thrusters.
			if (given.ToUpper() == equipString.ToUpper()) {
				equiped = true;
				break;
			}
		}
		if (Unlocks.instance.unlockedItems.Contains(given)) {
			locked = false;
		}
		for (int i = 0; i < purchasablePrizes.purchasable[0].Length; i++) {
			if (purchasablePrizes.purchasable[0][i].name == given) {
				purchaseID = purchasablePrizes.purchasable[0][i].storeID;
			}
		}
		// The second purchasable array is searched only when the first has no match; within an
		// array the last matching entry wins.
		if (purchaseID == null) {
			for (int i = 0; i < purchasablePrizes.purchasable[1].Length; i++) {
				if (purchasablePrizes.purchasable[1][i].name == given) {
					purchaseID = purchasablePrizes.purchasable[1][i].storeID;
				}
			}
		}
		EquipButton.instance.ButtonModeSetting (equiped, locked, purchaseID);
	}

	public void RefreshSelection() {
		SetSelection (currentSelection.name);
	}	

	void OnTriggerEnter(Collider other) {
		if (other.tag == "TouchBox") 
			return;
		if (currentSelection != null) {
			// Finishing any running tween first keeps a new move from starting at a midway
			// position.
			currentSelection.transform.DOComplete ();
			Vector3 pos = currentSelection.transform.localPosition;
			currentSelection.transform.DOLocalMove (new Vector3 (pos.x, 0, 0), 0.15F);
		}
		currentSelection = other.gameObject;
		currentSelection.transform.DOComplete();
		EquipButton.instance.selectedItem = other.gameObject;
		SetSelection (other.name);
		Vector3 pos2 = other.gameObject.transform.localPosition;
		currentSelection.transform.DOLocalMove (new Vector3 (pos2.x, cameraPos.position.y / 3.3f, -0.3f), 0.15F);

	}
}

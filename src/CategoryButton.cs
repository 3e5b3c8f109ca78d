/*
 * Handles one category tab: pressing it lowers and disables it, reloads the cosmetic list for that
 * category, and tells the other tabs to raise and re-enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryButton: MonoBehaviour {
		
	[SerializeField]
	GameObject[] otherCategories;
	Button thisCategory;
	[SerializeField]
	GameObject shadow;
	[SerializeField]
	EquipButton equipButton;
	[SerializeField]
	Button leftArrow, rightArrow;

	void Start () {
		thisCategory = GetComponent<Button> ();
	}

	public void Press(string category) {
		equipButton.currentCategory = category;
		thisCategory.interactable = false;
		// Pressed look. Enable raises a pressed tab by the same 5 units.
		gameObject.transform.position -= new Vector3(0, 5F);
		EnumerateGameObjects.instance.ShowCosmetics ("Unlocks/" + category);
		foreach (GameObject cat in otherCategories)
			cat.SendMessage ("Enable");
		// The list restarts at its first item, so scrolling left is disabled and scrolling right
		// enabled.
		leftArrow.interactable = false;
		rightArrow.interactable = true;
	}

	void Enable() {
		// Guards against raising a tab that is already up.
		if (thisCategory.interactable)
			return;
		thisCategory.interactable = true;
		gameObject.transform.position += new Vector3(0, 5F);
	}
		
}

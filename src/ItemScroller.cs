/*
 * Steps the item strip one spacing per arrow tap and enables or disables the arrows at either end.
 * The bounds read scrollBeginning's world position: left end at the origin, right end at minus the
 * last item's offset, e.g. x = -2 for three items at spacing 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemScroller : MonoBehaviour {

	RaycastHit hit;
	[SerializeField]
	Camera cam;
	[SerializeField]
	GameObject scrollBeginning;
	[SerializeField]
	Button leftButton, rightButton;

	[HideInInspector]
	public float scrollSpeed = 0.01f;

	public void TapRight () {
		if (scrollBeginning.transform.position.x != -EnumerateGameObjects.instance.itemPosition) {
			// Moving the strip left brings the next item to the right into view.
			transform.position = new Vector3 (transform.position.x - EnumerateGameObjects.instance.itemSpacing, transform.position.y, transform.position.z);
		}
		if (scrollBeginning.transform.position.x == -EnumerateGameObjects.instance.itemPosition) {
			rightButton.interactable = false;
		}
		if (!leftButton.IsInteractable()) {
			leftButton.interactable = true;
		}
	}

	public void TapLeft() {
		if (scrollBeginning.transform.position != Vector3.zero) {
			transform.position = new Vector3 (transform.position.x + EnumerateGameObjects.instance.itemSpacing, transform.position.y, transform.position.z);
		} 
		if (scrollBeginning.transform.position.x == 0.0F) {
			leftButton.interactable = false;
		}
		if (!rightButton.IsInteractable()) {
			rightButton.interactable = true;
		}
	}
}

/*
 * Destroys the listed objects, then acts as if the back button was pressed.
 */
using UnityEngine;

public class CleanScreen : MonoBehaviour {

	[SerializeField]
	GameObject[] itemsToClean;
	[SerializeField]
	BackButton backButton;

	public void Clean () {
		foreach (GameObject item in itemsToClean)
			Destroy (item);
		backButton.Press ();
	}
}

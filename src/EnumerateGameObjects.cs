/*
 * Fills the selection strip with every prefab in a Resources folder, spaced evenly along x, one
 * item every 0.05 seconds. Each category sets its own spacing, strip position and, for ships and
 * thrusters, camera pose and scroll speed; hats keep whichever camera and scroll speed were set
 * last. ItemScroller reads itemPosition and itemSpacing to bound its scrolling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnumerateGameObjects : MonoBehaviour {

	public static EnumerateGameObjects instance {get; private set;}

	void Awake() {
		instance = this;
	}

	List<GameObject> currentlyLoaded = new List<GameObject>();

	[HideInInspector]
	public float itemPosition;

	[HideInInspector]
	public float itemSpacing;

	[SerializeField]
	Material lockedMaterial;

	[SerializeField]
	Transform cam;

	Vector3 thrustersCameraPosition = new Vector3(0,0,-23F);
	Vector3 shipsCameraPosition = new Vector3(0, 1F, -22.30F);
	Quaternion shipsCameraRotation = new Quaternion(0.30F,0,0,1);
	Quaternion thrustersCameraRotation = new Quaternion(0,0,0,1);

	[SerializeField]
	ItemScroller itemScroller;

	GameObject[] objectList;

	void Start () {
		StartCoroutine (populateList ("Unlocks/Thrusters"));
	}

	public void ShowCosmetics (string category) {
		// Stopping a half-finished fill first keeps two fills from interleaving; objects it
		// already spawned are in currentlyLoaded and are destroyed by the next fill.
		StopAllCoroutines ();
		StartCoroutine (populateList (category));
	}
	public IEnumerator populateList(string category) {
		float colliderRadiusBase = 0.4F;
		foreach (GameObject gO in currentlyLoaded)
			Destroy (gO);
		Quaternion spawnRot = new Quaternion ();
		if (category == "Unlocks/Hats") {
			transform.position = new Vector3 (0, 0, -21.5F);
			itemSpacing = 1.5F;
		}
		if (category == "Unlocks/Thrusters") {
			itemScroller.scrollSpeed = 0.01f;
			colliderRadiusBase = 0.4F;
			cam.position = thrustersCameraPosition;
			cam.rotation = thrustersCameraRotation;
			transform.position = new Vector3 (0, -0.4F, -21.3F);
			spawnRot = Quaternion.Euler (90, 0, 0);
			itemSpacing = 1F;
		}
		if (category == "Unlocks/Ships") {
			itemScroller.scrollSpeed = 0.03f;
			colliderRadiusBase = 1F;
			cam.position = shipsCameraPosition;
			cam.rotation = shipsCameraRotation;
			transform.position = new Vector3 (0, -0.4F, -19.8F);
			itemSpacing = 4F;
		}
		// Starts one spacing back so the first item lands at offset 0; after the loop itemPosition
		// is the last item's offset, e.g. 0, 1, 2 for three thrusters at spacing 1.
		itemPosition = -itemSpacing;
		currentlyLoaded.Clear ();
		objectList = Resources.LoadAll<GameObject>(category);
		foreach (GameObject currentObject in objectList) {
			itemPosition += itemSpacing;
			//add new game object
			GameObject tempGO = Instantiate (currentObject, transform.position + new Vector3(itemPosition, 0, 0), spawnRot);
			if (category == "Unlocks/Hats") tempGO.transform.rotation = currentObject.transform.rotation;
			tempGO.transform.SetParent (transform);
			tempGO.name = currentObject.name;
			//add spinny script
			tempGO.AddComponent<ItemRotater>();
			//add collider
			//find the largest scale component
			float largestX = 0;
			float[] cRCalc = {tempGO.transform.localScale.x, tempGO.transform.localScale.y, tempGO.transform.localScale.z};
			for (int i = 0; i < 3; i++)
				if (cRCalc [i] > largestX)
					largestX = cRCalc [i];
			//add collider with correctly sized radi using largestx
			SphereCollider tempCollider = tempGO.AddComponent<SphereCollider>();
			tempCollider.center = new Vector3 (0, 0, 0);
			// Dividing by the largest local scale keeps the collider's world size near
			// colliderRadiusBase: scale (2, 0.5, 1) with base 0.4 gives radius 0.2.
			tempCollider.radius = colliderRadiusBase / largestX;
			//add to list of thingies
			currentlyLoaded.Add(tempGO);

			yield return new WaitForSeconds (0.05F);
		}
		yield return null;
	}
}

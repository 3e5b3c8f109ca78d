/*
 * Builds the player's ship from the current Ship choice: a body prefab under bodyAssembly and a
 * thrusters prefab under this transform. Each is loaded from Resources by name, falling back to
 * the default prefab. Awake caches the start positions before OnEnable can rebuild, and each
 * rebuild destroys the previous object. Thruster scale and placement come from ShipsList for the
 * current body, so the body choice decides where thrusters sit.
 */
using UnityEngine;

public class BuildShip : MonoBehaviour {

	public static BuildShip instance {get; private set;}

	void Awake() {
		instance = this;
		bodyPos = bodyAssembly.transform.localPosition;
		thrustersPos = thrusters.transform.localPosition;
	}

	public Transform bodyAssembly;
	public GameObject body;
	public GameObject thrusters;
	Vector3 bodyPos;
	Vector3 thrustersPos;
	Vector3 thrusterSize;

	[SerializeField]
	private bool
        inGame,
        screenshotMode;

	[SerializeField]
	Material thrusterMaterial;

	public bool autoBuildShip = true;

	void OnEnable() {
		if (autoBuildShip) {
			RebuildShip ();
		}
	}

	public void RebuildShip() {
		autoBuildShip = true;
		BuildBody ();
		BuildThrusters ();
	}

	public void BuildBody () {
		Destroy (body);
		GameObject currentBody;
		if (Ship.instance.body != "Default")
			currentBody = Resources.Load<GameObject>("Unlocks/Ships/" + Ship.instance.body);
		else
			currentBody = Resources.Load<GameObject>("Defaults/DefaultShip");
		GameObject bodyTemp;
		// If the named prefab is absent, Resources.Load yields null and Instantiate throws; the
		// catch resets the saved choice to "Default" so later builds load the default directly.
		try {
			bodyTemp = Instantiate(currentBody, bodyPos, new Quaternion(0,0,0,0));
		} catch {
			Ship.instance.body = "Default";
			currentBody = Resources.Load<GameObject>("Defaults/DefaultShip");
			bodyTemp = Instantiate(currentBody, bodyPos, new Quaternion(0,0,0,0));
		}
		bodyTemp.transform.SetParent (bodyAssembly, false);
		bodyTemp.transform.localPosition = Vector3.zero;
		bodyTemp.name = currentBody.name;
		body = bodyTemp;
	}

	public void BuildThrusters () {
        ShipsList shipsList = new ShipsList ();
		ShipThrusterParameters thrusterRef = shipsList.GetShipParameters (Ship.instance.body);
		Destroy (thrusters);
		GameObject thrusterTemp;
		if (Ship.instance.thrusters != "Default")
			thrusterTemp = Resources.Load<GameObject> ("Unlocks/Thrusters/" + Ship.instance.thrusters);
		else
			thrusterTemp = Resources.Load<GameObject> ("Defaults/DefaultThrusters");
		GameObject thrust;
		try {
			thrust = Instantiate (thrusterTemp, Vector3.zero, transform.rotation);
		} catch {
			Ship.instance.thrusters = "Default";
			thrusterTemp = Resources.Load<GameObject> ("Defaults/DefaultThrusters");
			// The position passed here does not matter, since localPosition is overwritten after
			// parenting.
			thrust = Instantiate (thrusterTemp, thrustersPos, transform.rotation);
		}
		thrust.transform.localScale = thrusterRef.thrusterSize;
		thrust.transform.SetParent (transform);
		thrust.transform.localPosition = thrusterRef.thrusterPosition;
		thrust.transform.localRotation = thrusterTemp.transform.rotation;
		thrust.name = thrusterTemp.name;
		thrusters = thrust;

		Renderer thrustRen = thrust.GetComponentInChildren<Renderer> ();
		// Copies the colour of the first renderer under the thrusters onto the serialized
		// material.
		thrusterMaterial.color = thrustRen.material.color;
			
		if (screenshotMode) {
			float spaceBetween = 0f;
			foreach (Transform child in thrust.GetComponentInChildren<Transform>()) {
				// Shifts each child left by half the summed x scales of the children before it;
				// three children of x scale 1 shift by 0, 0.5 and 1.
				child.transform.localPosition -= new Vector3 (spaceBetween, 0, 0);
				spaceBetween += child.transform.localScale.x / 2;
			}
		}

        if (inGame)
        {
            Transform lastPart = null;
			foreach (Transform child in thrust.GetComponentInChildren<Transform>())
            { 
				if (child.name == "Master") {
					ThrusterMaster newMaster = child.gameObject.AddComponent<ThrusterMaster> ();
					newMaster.yPosition = thrusterRef.thrusterPosition.y;
				} else {
					ThrusterCubeConnectors newThruster = child.gameObject.AddComponent<ThrusterCubeConnectors> ();
					// Each non-Master child follows the child iterated just before it, so the
					// chain follows child order; a first child not named Master gets a null
					// master.
					newThruster.master = lastPart;
				}
				lastPart = child;
            }
        }
	}
}

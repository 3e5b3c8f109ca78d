/*
 * Spins the object about its local y axis at 40 degrees per second.
 */
using UnityEngine;

public class ItemRotaterFast : MonoBehaviour {

	void Update () {
		transform.Rotate (0, 40F * Time.deltaTime, 0);
	}
}

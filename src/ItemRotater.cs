/*
 * Spins the object about its local y axis at 20 degrees per second.
 */
using UnityEngine;

public class ItemRotater : MonoBehaviour {
	
	void Update () {
		transform.Rotate (0, 20F * Time.deltaTime, 0);
	}
}

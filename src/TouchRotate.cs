using UnityEngine;

public class TouchRotate : MonoBehaviour {
	
	RaycastHit hit;
	public Camera cam;

	/// <summary>
	/// Rotates this object about y as the first touch drags horizontally, only when the touch began
	/// on its collider within 20 units. The stored hit is cleared when the touch ends.
	/// </summary>
	void Update () {
		if (Input.touchCount > 0) {					
			switch (Input.GetTouch (0).phase) {
			case TouchPhase.Began:
				Vector3 v3temp = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y);
				Ray ray = cam.ScreenPointToRay (v3temp);
				Physics.Raycast (ray, out hit, 20);
				break;
			case TouchPhase.Moved:
				Vector2 input = Input.GetTouch (0).deltaPosition;
				if (hit.collider != null && hit.collider.gameObject == gameObject) {
					transform.Rotate (0, -input.x, 0);
				}
				break;
			case TouchPhase.Ended:
				hit = new RaycastHit();
				break;
			}
		} 
	}
}

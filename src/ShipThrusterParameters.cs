/*
 * Plain data for a ship thruster's size, position and rotation. The constructors fill in defaults
 * for anything not passed.
 */
using UnityEngine;

public class ShipThrusterParameters {

    public Vector3 thrusterSize { get; set; }
    public Vector3 thrusterPosition { get; set; }
    public Quaternion thrusterOrientation { get; set; }

    public ShipThrusterParameters(Vector3 size, Vector3 position, Quaternion orientation) {
        thrusterSize = size;
        thrusterPosition = position;
        thrusterOrientation = orientation;
    }

    public ShipThrusterParameters(Vector3 size, Vector3 position) {
        thrusterSize = size;
        thrusterPosition = position;
        // (0, 0, 0, 1) is the identity quaternion, meaning no rotation.
        thrusterOrientation = new Quaternion(0f, 0f, 0f, 1f);
    }

    public ShipThrusterParameters() {
        // Defaults to unit size with no rotation, placed at the fixed offset below.
        thrusterSize = Vector3.one;
        thrusterPosition = new Vector3(0f, 0f, -1.23f);
        thrusterOrientation = new Quaternion(0f, 0f, 0f, 1f);
    }
}

using UnityEngine;

/// <summary>
/// Head of the in-game thruster chain that BuildShip makes: holds the thruster height.
/// </summary>
public class ThrusterMaster : MonoBehaviour
{
    public float yPosition;

    void Update()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, yPosition, transform.localPosition.z);
    }
}

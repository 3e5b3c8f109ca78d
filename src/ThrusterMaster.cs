using UnityEngine;

/// <summary>
/// Head of the in-game thruster chain that BuildShip makes: holds the thruster height.
/// </summary>
public class ThrusterMaster : MonoBehaviour
{
    public float yPosition;

    void Update()
    {
        transform.position = new Vector3(transform.position.x, yPosition, transform.position.z);
    }
}

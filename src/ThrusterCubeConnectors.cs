using UnityEngine;

/// <summary>
/// A link of the in-game thruster chain: trails sideways after the part before it.
/// </summary>
public class ThrusterCubeConnectors : MonoBehaviour
{
    public Transform master;

    void Update()
    {
        if (master == null)
            return;
        Vector3 target = new Vector3(master.position.x, transform.position.y, transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, target, 20f * Time.deltaTime);
    }
}

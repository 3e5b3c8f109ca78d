/*
 * Each frame, slides the object toward negative z at the shared forward speed, scaled by frame
 * time.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
    void Update()
    {
        transform.position += new Vector3(0, 0, -GlobalSpeeds.instance.moveForwardSpeed) * Time.deltaTime;
    }
}

/*
 * Holds the number PickMessage reads to choose which message to show.
 */
using UnityEngine;

public class SetMessageValue : MonoBehaviour {

    public int messageValue;
}

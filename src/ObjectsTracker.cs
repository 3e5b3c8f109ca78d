/*
 * Holds scene object references assigned in the Inspector. Other code reaches them through a
 * static instance that Awake sets.
 */
using UnityEngine;

public class ObjectsTracker : MonoBehaviour
{
    public static ObjectsTracker instance { get; private set; }
    void Awake() { instance = this; }

    public GameObject bodyAssembly;
    public GameObject shipContainer;
    public GameObject playerAssembly;
    public GameObject HUD;
    public GameObject gameCamera;
    public GameObject mainLight;
}

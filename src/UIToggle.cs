/*
 * Shows, hides or destroys a list of UI objects as a group, reached through a static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour {

    public static UIToggle instance { get; private set; }
    public List<GameObject> itemsToToggle = new List<GameObject>();
	// Use this for initialization
	void Awake () {
        // Each Awake overwrites instance, so with several copies the last to wake wins.
        instance = this;	
	}

    public void Enabled() {
        foreach(GameObject item in itemsToToggle) {
            item.SetActive(true);
        }
    }
    public void Disabled() {
        foreach(GameObject item in itemsToToggle) {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Destroys the listed objects but keeps their entries in the list.
    /// </summary>
    public void DestroyUI() {
        foreach(GameObject item in itemsToToggle) {
            Destroy(item);
        }
    }
}

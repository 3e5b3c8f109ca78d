/*
 * Refreshes the text with the current Matter amount each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatterNumberUpdate : MonoBehaviour {
    public Text t;

    void OnEnable() {
        UpdateMatter();
    }

    void UpdateMatter() {
        t.text = Matter.instance.amount.ToString();
    }
}

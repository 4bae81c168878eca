/*
 * Shows a text label set by Init and destroys its own object when OnHided is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {

	public Text label;

	public void Init(string text) {
		label.text = text;
	}

	public void OnHided() {
		Destroy(gameObject);
	}
}

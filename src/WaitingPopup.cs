/*
 * Popup body that only sets its label text; the action returned by PopupManager destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using URandom = UnityEngine.Random;

public class WaitingPopup : MonoBehaviour {

	public Text label;

	public void Init(string text) {
		label.text = text;
    }
}

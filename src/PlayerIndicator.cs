/*
 * A leaderboard marker that sets its colour and vertical anchored position. The _isEnabled flag
 * limits SetActive calls to actual state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerIndicator : MonoBehaviour {

	public RectTransform rectTransform;
	public Image colorCircle;
	private bool _isEnabled;
	
	public void UpdateIndicator(Color c, string name, float yPos) {
		if(!_isEnabled) {
			_isEnabled = true;
			gameObject.SetActive(true);
        }
		colorCircle.color = c;
		rectTransform.anchoredPosition = new Vector3(0f, yPos, 0f);
	}

	public void Hide() {
		if(_isEnabled) {
			_isEnabled = false;
			gameObject.SetActive(false);
		}
	}
}

/*
 * Turns on a tutorial object and its camera while shown and turns both off after hiding. It keeps
 * the passed data so it can undo the activation.
 */
using UnityEngine;

public class TutorialPopupData {

	public GameObject tutorialObject;
	public GameObject tutorialCamera;

	public TutorialPopupData(GameObject tutorialObject, GameObject tutorialCamera) { 
		this.tutorialObject = tutorialObject;
		this.tutorialCamera = tutorialCamera;
	}
}

public class TutorialPopup : BasePopup {

	private TutorialPopupData tutorialPopupData;

	public override void Show<T>(T data, PopupManager popupManager) {
		base.Show<T>(data, popupManager);
		// data must be a TutorialPopupData with both objects set, since OnHided uses them again.
		tutorialPopupData = data as TutorialPopupData;
		tutorialPopupData.tutorialObject.SetActive(true);
		tutorialPopupData.tutorialCamera.SetActive(true);
	}

	public void OnButtonClose() {
		Hide();
	}

	public override void OnHided() {
		base.OnHided();
		tutorialPopupData.tutorialObject.SetActive(false);
		tutorialPopupData.tutorialCamera.SetActive(false);
	}
} 

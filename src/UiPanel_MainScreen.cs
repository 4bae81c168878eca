/*
 * Main menu panel whose buttons open the lobby, the more-games popup, the tutorial popup and
 * settings. The first time it is shown, it opens the tutorial by itself.
 */
using UnityEngine;

public class UiPanel_MainScreen : QUALARA.MView<UiPanelType> {

	public override UiPanelType Type {
		get {
			return UiPanelType.MainScreen;
		}
	}


	public GameObject tutorialObject;
	public GameObject tutorialCamera;
	public GameState_MainMenu sMainMenu;

	public override void OnShowed() {
		base.OnShowed();
		if(!PlayerPrefs.HasKey("tutorialDone")) {
			// The key is written straight away, so the tutorial opens one second later only on the
			// very first show.
			Invoke("OnButtonTutorial", 1f);
			PlayerPrefs.SetInt("tutorialDone", 1);
        }
    }

	public void OnButtonLobby() {
		sMainMenu.OpenLobby();
	}

	public void OnButtonOffline() {
		PopupManager.Instance.CreatePopup(PopupType.MoreGames, new MoreGamesPopupData());
	}

	public void OnButtonTutorial() {
		PopupManager.Instance.CreatePopup(PopupType.Tutorial, new TutorialPopupData(tutorialObject, tutorialCamera));
	}

	public void OnButtonSettings() {
		sMainMenu.OpenSettings();
	}
}

/*
 * A popup with a close button and two store links. Each link opens the iOS URL on an iPhone player
 * and the Android URL on every other platform, the editor included.
 */
using UnityEngine;

public class MoreGamesPopupData {}

public class MoreGamesPopup : BasePopup {

	public string iOSRexUrl;
	public string iOSSnatchUrl;
	public string androidRexUrl;
	public string androidSnatchUrl;
	public override void Show<T>(T data, PopupManager popupManager) {
		base.Show<T>(data, popupManager);
	}

	public void OnButtonClose() {
		Hide();
	}

	public void OpenRexStore() {
		Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? iOSRexUrl : androidRexUrl);
	}

	public void OpenSnatchStore() {
		Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? iOSSnatchUrl : androidSnatchUrl);
	}
}

/*
 * Asks whether to quit the game. The quit button runs the supplied callback and then hides, and
 * the popup also hides itself if the run ends while it is open.
 */
using UnityEngine;

public class CancelGamePopupData {

	public System.Action onBtnQuit;

	public CancelGamePopupData(System.Action onBtnQuit) { 
		this.onBtnQuit = onBtnQuit;
	}
}

public class CancelGamePopup : BasePopup {

	private System.Action _onQuitAction;

	public override void Show<T>(T data, PopupManager popupManager) {
		// It listens only while shown; OnHided removes the listener again.
		QuickCall<OnRunDone>.RegisterListener(OnRunDone);
		base.Show<T>(data, popupManager);
		CancelGamePopupData cancelGamePopuData = data as CancelGamePopupData;
		// data must be a CancelGamePopupData, because any other type makes the cast null.
		_onQuitAction = cancelGamePopuData.onBtnQuit;
	}

	public override void OnHided() {
		base.OnHided();
		QuickCall<OnRunDone>.RemoveListner(OnRunDone);
	}

	public void OnButtonCancelGame() {
		if(_onQuitAction != null) {
			_onQuitAction();
		}
		Hide();
	}

	public void OnButtonBackToGame() {
		Hide();
	}

	private void OnRunDone(OnRunDone o) {
		Hide();
	}
} 

/*
 * A panel with no content, registered as the Empty panel type.
 */
using UnityEngine;
using QUALARA;

public class UiPanel_Empty : QUALARA.MView<UiPanelType> {

	public override UiPanelType Type {
		get {
			return UiPanelType.Empty;
		}
	}

	public override void OnShowed() {
		base.OnShowed();
	}

	public override void Hide() {
		// Stops any running show coroutines so a fade-in cannot overlap the hide.
		StopAllCoroutines();
		base.Hide();
	}
}

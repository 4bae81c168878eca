/*
 * Singleton that instantiates popups under popupContainer. Typed popups come from prefab
 * references matched by PopupType and are destroyed once they report being hidden. Tooltip and
 * waiting popups are plain instances given a text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class PopupManager : MSingleton<PopupManager> {

	public Transform popupContainer;
	public List<BasePopup> popupReferences;
	public GameObject tooltipPopupRef;
	public GameObject watingPopupRef;

	public Action CreateWaitingPopup(string text) {
		var waitingPopup = Instantiate(watingPopupRef, popupContainer);
		waitingPopup.GetComponent<WaitingPopup>().Init(text);
		// The returned action destroys the waiting popup, so the caller is responsible for closing
		// it.
		return () => {
			Destroy(waitingPopup);
		};
	}

	public void CreateTooltipPopup(string text) {
		var tooltipPopup = Instantiate(tooltipPopupRef, popupContainer);
		tooltipPopup.GetComponent<Tooltip>().Init(text);
	}

	public void OnPopupHided(BasePopup popup) {
		Destroy(popup.gameObject);
	}

	public void CreatePopup<T>(PopupType type, T data) {
		if(popupContainer == null) {
			Debug.LogError("Can't find popup container!");
			return;
		}
		// SingleOrDefault throws if two references share a type; no match gives null and logs an
		// error.
		var popupRef = popupReferences.SingleOrDefault(o => o.Type == type);
		if(popupRef != null) {
			var popup = Instantiate(popupRef, popupContainer);
			var basePopup = popup.GetComponent<BasePopup>();
			basePopup.Show(data, this);
		}
		else {
			Debug.LogError("Can't find popup reference!");
		}
    }
}

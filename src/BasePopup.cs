/*
 * Base for animated popups. Show blocks input and plays "Show", and OnShowed turns input back on.
 * Hide blocks input and plays "Hide", and OnHided hands the popup to its PopupManager, which
 * destroys it.
 */
using System;
using UnityEngine;

public abstract class BasePopup : MonoBehaviour {

	public PopupType Type;
	private Animator _animator;
	private CanvasGroup _canvasGroup;
	private PopupManager _popupManager;

	public void Awake() {
		_animator = GetComponent<Animator>();
		_canvasGroup = GetComponent<CanvasGroup>();
	}

	public virtual void Show<T>(T data, PopupManager popupManager) {
		_popupManager = popupManager;
		_canvasGroup.interactable = false;
		_animator.Play("Show", 0, 0f);
	}

	public virtual void OnShowed() {
		_canvasGroup.interactable = true;
    }

	public virtual void Hide() {
		_canvasGroup.interactable = false;
		_animator.Play("Hide", 0, 0f);
	}

	public virtual void OnHided() {
		// With no manager, either null or already destroyed, the popup object stays in the scene
		// after hiding.
		if(_popupManager) {
			_popupManager.OnPopupHided(this);
		}
	}
}

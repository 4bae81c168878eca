/*
 * A small panel framework. An MController holds MView panels keyed by a T value and switches them
 * one at a time in a coroutine that waits out each hide and show. Views fade a CanvasGroup using
 * unscaled time and play extra MTransition animations in order. A view can own a sub controller:
 * its default panel opens after the view shows, and its current panel closes before the view
 * hides. The isInTransition flags are the only signal the waiting loops poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace QUALARA {

	public abstract class MBaseController : MonoBehaviour {

		public bool showDefaultPanel;
		public abstract MBaseView ShowDefaultPanel();
		public abstract MBaseView HideCurrentPanel();
		public abstract MBaseView CurrentView { get; set; }
	}

	public abstract class MController<T> : MBaseController {

		/// <summary>
		/// Filled from ViewReferences in Awake; an entry that is not an MView&lt;T&gt; is added as
		/// null.
		/// </summary>
		public List<MView<T>> panels = new List<MView<T>>();
		public T defaultPanel;
		public MBaseView[] ViewReferences;
		private MBaseView _currentView;
		/// <summary>
		/// Set while a switch runs, and later switches wait on it, so switches run one after
		/// another rather than overlapping.
		/// </summary>
		public bool isBussy;
		public override MBaseView CurrentView {
			get {
				return _currentView;
			}

			set {
				_currentView = value;
			}
		}

		public virtual void Awake() {
			foreach(MBaseView o in ViewReferences) {
				panels.Add(o as MView<T>);
				// Every panel starts inactive and transparent, and no panel is current.
				o.HideImmediately();
			}
			_currentView = null;
		}

		public virtual void SwitchPanel(T panelToOpen) {
			MBaseView view = GetPanel(panelToOpen);
			if(_currentView == view) {
				return;
			}
			StartCoroutine("SwitchPanelOverTime", view);
		}

		/// <summary>
		/// Started by name from SwitchPanel, so the method name must match that string.
		/// </summary>
		private IEnumerator SwitchPanelOverTime(MBaseView newView) {
			while(isBussy) {
				yield return null;
			}
			isBussy = true;
			// The old view is fully hidden before the new one starts to show.
			if(_currentView != null) {
				_currentView.Hide();
				while(_currentView.isInTransition) {
					yield return null;
				}
				_currentView = null;
			}
			_currentView = newView;
			_currentView.Show();
			while(_currentView.isInTransition) {
				yield return null;
			}
			isBussy = false;
		}
	       
		private MView<T> GetPanel(T panelType) {
			// Returns null when no panel has this type, and throws if two panels share it.
			return panels.SingleOrDefault(o => EqualityComparer<T>.Default.Equals(o.Type, panelType));
		}

		public override MBaseView HideCurrentPanel() {
			if(_currentView != null) {
				_currentView.Hide();
				// Returns the view while it is still hiding so the caller can wait on its
				// isInTransition. The reference is cleared by the caller, not here.
				return _currentView;
			}
			return null;
		}

		public override MBaseView ShowDefaultPanel() {
			SwitchPanel(defaultPanel);
			// Returns the panel at once; the switch itself runs later in the coroutine.
			return GetPanel(defaultPanel);
        }
    }

	public abstract class MBaseView : MonoBehaviour {

		[HideInInspector]
		public bool isInTransition;

		public abstract void Show();
		public abstract void OnShowed();
		public abstract void Hide();
		public abstract void OnHided();
		public abstract void HideImmediately();
	}

	[RequireComponent(typeof(CanvasGroup))]
	public abstract class MView<T> : MBaseView {

		public abstract T Type { get; }
		public float fadeinTime = .15f;
		public float fadeOutTime = .05f;
		public MBaseController subController;
		private CanvasGroup _canvasGroup;
		public List<MTransition> additionalTransitions = new List<MTransition>();

		public virtual void Awake() {
			_canvasGroup = GetComponent<CanvasGroup>();
		}

		public override void Show() {
			gameObject.SetActive(true);
			isInTransition = true;
			StartCoroutine("ShowOverTime");
		}

		public IEnumerator ShowOverTime() {
			// The fade and any extra transitions finish before OnShowed runs and isInTransition
			// clears.
			yield return StartCoroutine("ShowAnimation");
			OnShowed();
			isInTransition = false;

			// The sub panel opens after this view has already reported done, so a parent switch
			// does not wait for it.
			if(subController != null && subController.showDefaultPanel) {
				MBaseView subPanel = subController.ShowDefaultPanel();
				while(subPanel.isInTransition) {
					yield return null;
				}
			}
		}

		private IEnumerator ShowAnimation() {
			// Uses real time, so fades still run when Time.timeScale is zero.
			float startTime = Time.realtimeSinceStartup;
			float startAlpha = _canvasGroup.alpha;
			float targetAlpha = 1f;
			while(Time.realtimeSinceStartup < startTime + fadeinTime) {
				// Starts from the current alpha: a view at 0.5 fades in only the remaining half
				// over fadeinTime.
				_canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, (Time.realtimeSinceStartup - startTime) / fadeinTime);
				yield return null;
			}
			_canvasGroup.alpha = targetAlpha;
			_canvasGroup.interactable = true;
			// Extra transitions play one at a time. Each must clear its flag through
			// OnTransitionDone before the next one starts.
			foreach(MTransition animatedObject in additionalTransitions) {
				animatedObject.Show();
				while(animatedObject.isInTransition) {
					yield return null;
				}
			}
		}

		public override void OnShowed() {
		}

		public override void Hide() {
			isInTransition = true;
			StartCoroutine("HideOverTime");
		}

		public IEnumerator HideOverTime() {
			// The sub panel is hidden first and cleared as current, so the sub controller's next
			// switch does not try to hide it again.
			if(subController != null) {
				MBaseView subView = subController.HideCurrentPanel();
				if(subView != null) {
					while(subView.isInTransition) {
						yield return null;
					}
					subController.CurrentView = null;
				}
			}

			yield return StartCoroutine("HideAnimation");
			// OnHided deactivates the object and clears isInTransition, which ends the parent
			// controller's wait.
			OnHided();
		}

		private IEnumerator HideAnimation() {
			_canvasGroup.interactable = false;
			// Mirrors showing: extra transitions play first, then the fade.
			foreach(MTransition animatedObject in additionalTransitions) {
				animatedObject.Hide();
				while(animatedObject.isInTransition) {
					yield return null;
				}
			}
			float startTime = Time.realtimeSinceStartup;
			float startAlpha = _canvasGroup.alpha;
			float targetAlpha = 0f;
			while(Time.realtimeSinceStartup < startTime + fadeOutTime) {
				_canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, (Time.realtimeSinceStartup - startTime) / fadeOutTime);
				yield return null;
			}
			_canvasGroup.alpha = targetAlpha;
			_canvasGroup.interactable = false;
		}

		public override void OnHided() {
			gameObject.SetActive(false);
			isInTransition = false;
		}

		/// <summary>
		/// Called from the controller's Awake, which may run before this view's Awake, so the
		/// CanvasGroup is fetched here if it is missing.
		/// </summary>
		public override void HideImmediately() {
			if(_canvasGroup == null) {
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			_canvasGroup.alpha = 0f;
			_canvasGroup.interactable = false;
			isInTransition = false;
			// Stops any running fade so it cannot change alpha or finish a hide after this call.
			StopAllCoroutines();
			gameObject.SetActive(false);
		}
	}

	public class MTransition : MonoBehaviour {

		[HideInInspector]
		public bool isInTransition;

		private Animator _animator;

		public virtual void Awake() {
			_animator = GetComponent<Animator>();
		}

		public virtual void Show() {
			isInTransition = true;
			_animator.Play("Show", 0, 0f);
		}

		public virtual void Hide() {
			isInTransition = true;
			_animator.Play("Hide", 0, 0f);
		}

		/// <summary>
		/// Clears the flag that the MView loops wait on. It must be called when each Show or Hide
		/// animation ends.
		/// </summary>
		public void OnTransitionDone() {
			isInTransition = false;
        }
    }
}

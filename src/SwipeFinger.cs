/*
 * Drives an on-screen pull-to-shoot control: a press moves the control to the pointer, a drag
 * moves the knob vertically up to _maxDrag pixels and shows the pull as a percentage, and a
 * release reports through onShooted. A release with the knob above center reports 0 and hides the
 * control; otherwise ShootAnimation returns the knob to center, reports the percentage and plays
 * Shoot. _isLocked ignores input while that runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

//Swipe to shoot from bottom to top 
public class SwipeFinger : MonoBehaviour {

	public Transform mainTransform;
	public Transform knob;

	private bool _isLocked = false;
	private bool _isDragging = false;
	
	private CanvasGroup _canvasGroup;
	private Text _energyInfo;
	private Animator _animator;

	public Action<int> onShooted;
	
	private float _releaseAnimationTime = 0.075f; //duration of knob movement on relase
	private float _maxDrag = 200.0f;
	
	void Awake(){
		_canvasGroup = GetComponent<CanvasGroup>();
		_energyInfo = transform.Find("TextLabel").GetComponent<Text>();
		
		_animator = GetComponent<Animator>();
	}

	void Update () {

		if (_isLocked)
			return;

		if (Input.GetMouseButtonDown(0)) {
			mainTransform.position = Input.mousePosition;
			_isDragging = true;

			_animator.Play("Show", 0, 0);

		}
		
		if (Input.GetMouseButtonUp (0)) {
			OnRealease ();
		}
		
		if (_isDragging && Input.GetMouseButton (0)) {
			
			Vector3 desiredKnobPossition = new Vector3(mainTransform.position.x, 
			                                           Input.mousePosition.y, 
			                                           Input.mousePosition.z);

			float knobDistance = Vector3.Distance(desiredKnobPossition, mainTransform.position);
			
			// Past _maxDrag the knob keeps its last position, so the shown value stays at or below
			// 100.
			if ( knobDistance <= _maxDrag){


				//hide text prior to min distance
				if(mainTransform.position.y < knob.position.y){
					_energyInfo.text = String.Empty;
				}
				else {
					// Example: knob 150 pixels below center shows 150 * 100 / 200 = 75%.
					_energyInfo.text = (int)(knobDistance * 100 / _maxDrag) + "%";
				}

				
				knob.position = desiredKnobPossition;

			}
		}
		
		
	}
	
	void OnRealease(){
		_isDragging = false;
		
		StopAllCoroutines ();
		
		//hide finger on release prior to min distance
		if (mainTransform.position.y < knob.position.y) {
			if (onShooted != null){
				onShooted(0);
			}

			_animator.Play ("Hide", 0, 0);
		} else {
			// Started by method name, so renaming ShootAnimation breaks this call.
			StartCoroutine ("ShootAnimation");
		}
	}
	
	//Lerp animation for knob position
	private IEnumerator ShootAnimation(){
		_isLocked = true;

		float elapsedTime = 0;
		
		Vector3 startPos = knob.position;

		float knobDistance = Vector3.Distance (startPos, mainTransform.position);
		// Percentage is taken at release, before the knob moves back.
		int precent = (int)(knobDistance * 100 / _maxDrag);

		while(elapsedTime < _releaseAnimationTime)
		{
			knob.position = Vector3.Lerp(startPos, mainTransform.position, (elapsedTime / _releaseAnimationTime));
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		// Sets the exact center, since the loop can end before the lerp reaches 1.
		knob.position = mainTransform.position;
		
		if (onShooted != null){
			onShooted(precent);
		}

		_animator.Play ("Shoot", 0, 0);
		
		_energyInfo.text = String.Empty;
		_isDragging = false;

		_isLocked = false;
	}
}

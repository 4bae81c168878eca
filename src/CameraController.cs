/*
 * Follows the local player along x and sets the animator's "InGame" flag from game events.
 * OnLocalPlayerCreated sets the player reference and OnRunDone clears it, so Update only moves the
 * camera between those two events. SetFov separately eases the main camera's orthographic size.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {

	private Camera _mainCamera;
	private PlayerController _localPlayer;
	public float speed = 5f;
	public Animator animator;

	private void Awake() {
		_mainCamera = Camera.main;
		QuickCall<OnLocalPlayerCreated>.RegisterListener(OnLocalPlayerCreatedListener);
		QuickCall<OnGameStarted>.RegisterListener(OnGameStarted);
		QuickCall<OnRunDone>.RegisterListener(OnRunDone);
	}

	private void OnLocalPlayerCreatedListener(OnLocalPlayerCreated o) {
		_localPlayer = o.controller;
	}

	/// <summary>
	/// Also runs on OnRunDone: clearing the player stops Update from following, and the camera
	/// returns to x 0, y 0, z -10.
	/// </summary>
	public void Reset() {
		animator.SetBool("InGame", false);
		_localPlayer = null;
		transform.position = new Vector3(0, 0, -10);
	}

	private void OnGameStarted(OnGameStarted o) {
		animator.SetBool("InGame", true);
	}

	private void OnRunDone(OnRunDone o) {
		Reset();
	}

	void Update () {
		if(!_localPlayer) {
			return;
		}
		// Only x follows the target. With speed 5 and a 0.02 s frame the factor is 0.1, so each
		// frame closes a tenth of the remaining gap.
		transform.position = Vector3.Lerp(transform.position, new Vector3(_localPlayer.cameraLerpTarget.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
	}

	private void OnDestroy() {
		QuickCall<OnLocalPlayerCreated>.RemoveListner(OnLocalPlayerCreatedListener);

		QuickCall<OnGameStarted>.RemoveListner(OnGameStarted);
		QuickCall<OnRunDone>.RemoveListner(OnRunDone);
	}

	public void SetFov(float targetFov) {
		// Stopping by name first lets a new call take over from the current size, so two eases
		// never run at once.
		StopCoroutine("SetFovOverTime");
		StartCoroutine("SetFovOverTime", targetFov);
	}

	private IEnumerator SetFovOverTime(float target) {
		float startTime = Time.time;
		float startFov = _mainCamera.orthographicSize;
		// A fixed one-second ease. The assignment after the loop lands exactly on the target.
		while(Time.time < startTime + 1f) {
			_mainCamera.orthographicSize = Mathf.Lerp(startFov, target, (Time.time - startTime) / 1f);
			yield return null;
		}
		_mainCamera.orthographicSize = target;
	}
}

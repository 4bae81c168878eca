/*
 * Shakes the transform around its local pose. Strength and decay come from the settings entry
 * indexed by the ShakeType value, and the last Awake sets the static action reference used to
 * reach this component.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShakeSetings {
	public float baseShake_intensity;
	public float shake_decay;
}

public class CameraShake : MonoBehaviour {

	public ShakeSetings[] settings;
	public static CameraShake action;

	private Vector3  originPosition;
	private Quaternion originRotation;
	private float shake_decay = 0.002f;
	private float shake_intensity = 0.1f;
	private bool shaking;
	private Transform _transform;

	void Awake() {
		action = this;
		_transform = transform;
	}

	public void Shake(ShakeType type) {
		// A shake requested while one runs is ignored, so the origin stays the pose from before
		// the first shake.
		if(shaking) {
			return;
		}
		ShakeSetings set = settings[(int)type];
		shake_decay = set.shake_decay;
		shake_intensity = set.baseShake_intensity;
		originPosition = _transform.localPosition;
		originRotation = _transform.localRotation;
		shaking = true;
       
    }

	void Update () {
		if(!shaking) {
			return;
		}
		if(shake_intensity > 0) {
			_transform.localPosition = originPosition + Random.insideUnitSphere * shake_intensity;
			_transform.localRotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
				originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
				originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
				originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
			// Decay is applied per frame, not per second: intensity 0.1 with decay 0.002 lasts 50
			// frames.
			shake_intensity -= shake_decay;
		}
		else {
			// Once intensity drops to zero or below, the exact origin pose is restored.
			shaking = false;
			_transform.localPosition = originPosition;
			_transform.localRotation = originRotation;
        }
    }
}

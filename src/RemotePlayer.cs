/*
 * Moves a remote player's object right along the terrain each frame at a speed that eases toward a
 * base speed times a temporary boost or slow factor.
 */
using UnityEngine;
using System.Collections;

public class RemotePlayer : MonoBehaviour {

	public ColorType currentColor;

	public float currentSpeed = 5;
	private float normalSpeed = 5;
	private float currentAcceleration = 1;

	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards (transform.position, transform.position + Vector3.right, currentSpeed * Time.deltaTime);
		// Snaps y to the terrain height at the new x and pins z to 0.
		transform.position = new Vector3 (transform.position.x, MSingleton<TerrainGenerator>.Instance.GetHeight(transform.position.x), 0);

		// Eases toward 5 times the factor, for example 7 while the factor is 1.4.
		currentSpeed = Mathf.Lerp (currentSpeed, normalSpeed * currentAcceleration, 10 * Time.deltaTime);
	}

	IEnumerator TurboCorutine(float t){
		currentAcceleration = 1.4f;
		yield return new WaitForSeconds (t);
		currentAcceleration = 1;

	}

	IEnumerator SlowCorutine(float t){
		currentAcceleration = 0.8f;
		yield return new WaitForSeconds (t);
		currentAcceleration = 1;
	}
}

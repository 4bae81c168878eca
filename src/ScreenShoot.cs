/*
 * Saves a timestamped PNG screenshot, upscaled by scale, when S is pressed.
 */
using UnityEngine;
using System;

public class ScreenShoot : MonoBehaviour {

	public int scale = 5;
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.S)){
		string fileName = "Screenshot__" +  DateTime.Now.ToString ("yyyy-MM-dd_HH-mm-ss") + ".png";

		ScreenCapture.CaptureScreenshot(fileName, scale);
		}
	}
}

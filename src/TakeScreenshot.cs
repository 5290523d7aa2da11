/*
 * Saves a numbered PNG screenshot whenever F9 is pressed.
 */
using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour {
	private int screenshotCount = 0;
	
	void Update () {
		if (Input.GetKeyDown("f9")) {
			string filename;

	        // Skips numbers whose file exists, so older shots are not overwritten.
	        do {
	            screenshotCount++;
	            filename = "screenshot" + screenshotCount + ".png";
	        } while (File.Exists(filename));

			Application.CaptureScreenshot(filename);
		}
	}
}

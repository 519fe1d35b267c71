/*
 * Forwards a UI screenshot request to the scene's ScreenshotController, finding it on first use.
 */
using UnityEngine;

public class UIScreenshot : MonoBehaviour {

	ScreenshotController _screenshotController;


	public void TakeScreenshot () {

		// The lookup happens once and is reused on later calls.
		if (!_screenshotController) {
			_screenshotController = FindObjectOfType<ScreenshotController>();
		}


		_screenshotController.TakeScreenshot();


	}
}

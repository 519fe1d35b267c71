using UnityEngine;

public class UIScreenshot : MonoBehaviour {

	ScreenshotController _screenchoController;


	public void TakeScreenshot () {

		// The lookup runs only on the first click, and again whenever the cached controller has
		// been destroyed.
		if (!_screenchoController) {
			_screenchoController = FindObjectOfType<ScreenshotController>();
		}


		_screenchoController.TakeScreenshot();


	}
}

using System;
using System.IO;
using UnityEngine;

public class ScreenshotController : MonoBehaviour
{
    /// <summary>
    /// Saves the screen as a PNG in the persistent data folder, named after the moment it was taken.
    /// </summary>
    public void TakeScreenshot()
    {
        string fileName = "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
        ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, fileName));
    }
}

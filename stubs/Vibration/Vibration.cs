// Stand-in for the device vibration plugin (global Vibration class), written for this project.
using UnityEngine;

/// <summary>
/// This machine cannot vibrate; the call is only logged.
/// </summary>
public static class Vibration
{
    public static void VibrateHeavy()
    {
        Debug.Log("Vibration: heavy");
    }
}

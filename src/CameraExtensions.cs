/*
 * Gives the world-space rectangle an orthographic camera sees, centred on the camera and with zero
 * depth.
 */
using UnityEngine;
public static class CameraExtensions
{
	public static Bounds OrthographicBounds(this Camera camera)
	{
		// The aspect comes from the whole screen, not the camera's viewport rect; integer division
		// is avoided by the cast.
		float screenAspect = (float)Screen.width / Screen.height;
		// With orthographicSize 5 on a 16:9 screen the height is 10 and the width about 17.78.
		float cameraHeight = camera.orthographicSize * 2;
		Bounds bounds = new Bounds(
			camera.transform.position,
			new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
		return bounds;
	}
}

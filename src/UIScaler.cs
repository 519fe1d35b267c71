/*
 * On start, switches the canvas scaler's reference resolution to 2050×900 when the camera is wider
 * than 16:9.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScaler : MonoBehaviour {

  public Camera camera;
  CanvasScaler canvasScaler;

  void Start() {
    canvasScaler = GetComponent<CanvasScaler>();

    if( camera.aspect > 16.0f / 9.0f ) {
      canvasScaler.referenceResolution = new Vector2(2050, 900);
    }
  }
}

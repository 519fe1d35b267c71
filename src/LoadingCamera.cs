/*
 * Shows this object's camera only while a level is loading: it starts hidden, turns on when
 * LevelManager announces a level change, and turns off again once the level has loaded.
 */
using UnityEngine;

public class LoadingCamera : Singleton<LoadingCamera> {

#region Private Variables
  Camera thisCamera;
#endregion Private Variables

#region MonoBehavior Functions

  void Start() {
    thisCamera = GetComponent<Camera>();
    thisCamera.enabled = false;
    // Start runs only once, so the object must be active when the scene starts; the subscriptions
    // below still reach it after it is deactivated here.
    gameObject.SetActive( false );
    LevelManager.OnWillChangeLevel += WillLoadLevel;
    LevelManager.OnLevelLoaded += AfterLevelLoaded;
  }

  /// <summary>
  /// A destroyed camera leaves the level events, so they never call it again.
  /// </summary>
  void OnDestroy() {
    LevelManager.OnWillChangeLevel -= WillLoadLevel;
    LevelManager.OnLevelLoaded -= AfterLevelLoaded;
  }
#endregion MonoBehavior Functions

#region Helper Functions
  private void WillLoadLevel() {
    SetLoadingCameraVisibility( true );
  }

  private void AfterLevelLoaded() {
    SetLoadingCameraVisibility( false );
  }

  /// <summary>
  /// The object and the camera component are switched together, since Start turned each one off
  /// separately.
  /// </summary>
  private void SetLoadingCameraVisibility( bool activate ) {
    gameObject.SetActive( activate );
    thisCamera.enabled = activate;
  }
#endregion Helper Functions

}

/*
 * Binds a UI toggle to GameSettings.ThumbControl: OnEnable loads the stored value into the toggle,
 * and each change writes it back and swaps the toggle's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThumbControlToggleHandler : MonoBehaviour {
#region Public Variables
  public Toggle Toggle;
#endregion Public Variables

#region Serialized Variables
  [SerializeField]
  Sprite onImage;
  [SerializeField]
  Sprite offImage;
#endregion Serialized Variables

#region Monobehavior Functions
  void Awake() {
    Toggle.onValueChanged.AddListener( delegate { OnChangeValue(); } );
  }

  void OnEnable() {
    // Setting isOn raises onValueChanged only when the value actually changes, so the sprite is
    // refreshed only then.
    Toggle.isOn = GameSettings.ThumbControl;
  }
#endregion Monobehavior Functions

#region Private functions
  void OnChangeValue() {
    GameSettings.ThumbControl = Toggle.isOn;
    if( Toggle.isOn ) {
      Toggle.image.sprite = onImage;
    } else {
      Toggle.image.sprite = offImage;
    }
  }
#endregion Private functions
}

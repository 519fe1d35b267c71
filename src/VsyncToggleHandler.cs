/*
 * Binds a toggle to GameSettings.Vsync: the toggle shows on when the stored value is above zero,
 * and each change stores 1 or 0 and sets the matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class VsyncToggleHandler : MonoBehaviour {
#region Public Variables
  public Toggle Toggle;
#endregion Public Variables

#region Serialized Variables
  [SerializeField] Sprite onImage;
  [SerializeField] Sprite offImage;
#endregion Serialized Variables

#region Monobehavior Functions
  void Awake() {
    Toggle.onValueChanged.AddListener( delegate { OnChangeValue(); } );
  }

  void OnEnable() {
    // Any positive stored value, such as 2, shows as on; toggling afterwards stores 1.
    Toggle.isOn = GameSettings.Vsync > 0;
  }
#endregion Monobehavior Functions

#region Private Functions
  void OnChangeValue() {
    GameSettings.Vsync = Toggle.isOn ? 1 : 0;
    if( Toggle.isOn ) {
      Toggle.image.sprite = onImage;
    } else {
      Toggle.image.sprite = offImage;
    }
  }
#endregion Private Functions
}

/*
 * Binds the Toggle and Image on this object to GameSettings.TouchVibration. On enable it shows the
 * stored value and its sprite. On each change it saves the value, swaps the sprite and plays a
 * heavy vibration when the toggle is switched on.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrationToggleHandler : MonoBehaviour {

#region Private Functions
  Toggle _toggle;
  Image _image;
#endregion Private Functions

#region Serialized Variables
  [SerializeField] Sprite onImage;
  [SerializeField] Sprite offImage;
#endregion Serialized Variables

#region Monobehavior Functions
  void Start() {
    _image = GetComponent<Image>();
    _toggle = GetComponent<Toggle>();
    // The listener is added after the first OnEnable has set the stored value, so that first load
    // neither vibrates nor writes the value back.
    _toggle.onValueChanged.AddListener( delegate { OnChangeValue(); } );
  }

  void OnEnable() {
    // The components are fetched here too because OnEnable runs before Start on the first enable.
    _toggle = GetComponent<Toggle>();
    _toggle.isOn = GameSettings.TouchVibration;
    _image = GetComponent<Image>();
    _image.sprite = _toggle.isOn ? onImage : offImage;
  }
#endregion Monobehavior Functions

#region Private Functions
  void OnChangeValue() {
    GameSettings.TouchVibration = _toggle.isOn;
    if( _toggle.isOn ) {
      Vibration.VibrateHeavy();
      _image.sprite = onImage;
    } else {
      _image.sprite = offImage;
    }
  }
#endregion Private Functions
}

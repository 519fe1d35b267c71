/// <summary>
/// Loads the stored SFX volume into the slider on Awake and writes each volume computed by the base
/// class back to GameSettings.
/// </summary>
public class SFXVolumeSliderHandler : BaseVolumeSliderHandler {
#region Monobehavior Functions
  void Awake() {
    mainSlider.value = GameSettings.InternalSfxVolume;
  }
  public override void ValueChangeCheck() {
    base.ValueChangeCheck();
    GameSettings.InternalSfxVolume = volume;
  }
#endregion Monobehavior Functions
}

/// <summary>
/// Loads the stored music volume into the slider on Awake and writes each volume computed by the
/// base class back to GameSettings.
/// </summary>
public class MusicVolumeSliderHandler : BaseVolumeSliderHandler {

#region Monobehavior Functions
  void Awake() {
    mainSlider.value = GameSettings.InternalMusicVolume;
  }

  public override void ValueChangeCheck() {
    base.ValueChangeCheck();
    GameSettings.InternalMusicVolume = volume;
  }
#endregion Monobehavior Functions
}

/*
 * Represents one row of a navigable menu. An arrow that moves back and forth marks the row as
 * selected, and UpdateItem turns direction and confirm input into changes on whichever slider,
 * toggle, button or carousel is assigned. UiMenuHandler calls SelectItem, DeselectItem, UpdateItem
 * and ForceExecute.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UI.InteractionsComponent;

public class UiMenuItem : MonoBehaviour {

#region Public Variables
  public RectTransform ArrowRefPos;
  public Slider Slider;
  public Toggle Toggle;
  public Button Button;
  public OneItemCarousel Carousel;
#endregion Public Variables

#region Monobehavior Fucntions

  void Awake() {
    // The arrow stays hidden until SelectItem shows it, and is hidden again whenever the item is
    // disabled.
    ArrowRefPos.gameObject.SetActive( false );
  }

  void OnEnable() {
  }

  void OnDisable() {
    ArrowRefPos.gameObject.SetActive( false );
  }
#endregion Monobehavior Fucntions

#region Public Functions
  public void SelectItem() {
    // DORestart returns how many tweens it restarted, so zero means none exists yet. In that case
    // one tween is created: it moves the arrow 5 units right over 0.25 s and back, looping forever
    // on unscaled time so it still moves while the game is paused.
    if( ArrowRefPos.DORestart() == 0 ) {
      ArrowRefPos.DOLocalMoveX( ArrowRefPos.transform.localPosition.x + 5f, 0.25f ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo ).SetUpdate( true );
    }
    ArrowRefPos.gameObject.SetActive( true );
  }

  public void DeselectItem() {
    ArrowRefPos.gameObject.SetActive( false );
  }

  public bool UpdateItem() {
    // The checks run in a fixed order and the first match returns true; each press moves the
    // slider by 0.1, so a 0–1 slider at 0.5 goes to 0.4 on a left press.
    if( Slider ) {
      if( PressedLeft() ) {
        Slider.value -= 0.1f;
        return true;
      }
      if( PressedRight() ) {
        Slider.value += 0.1f;
        return true;
      }
    }
    if( Toggle && Singleton<ApplicationManager>.instance.Input.Confirm.WasPressed ) {
      Toggle.isOn = !Toggle.isOn;
      return true;
    }
    if( Button && Singleton<ApplicationManager>.instance.Input.Confirm.WasPressed ) {
      Button.onClick.Invoke();
      return true;
    }
    if( Carousel != null ) {
      if( PressedLeft() ) {
        Carousel.SelectLeft();
        return true;
      }
      if( PressedRight() ) {
        Carousel.SelectRight();
        return true;
      }
    }
    return false;
  }

  public void ForceExecute( AudioClip confimAudioClip ) {
    Singleton<SoundManager>.instance.PlayAndDestroy( confimAudioClip );
    // Button must be assigned; the clip starts before the click handlers run.
    Button.onClick.Invoke();
  }
#endregion Public Functions

#region Private Functions
  /// <summary>
  /// Left counts only when it is pressed and at least as strong as up and down, so a tie goes to
  /// horizontal, while UiMenuHandler needs vertical to be strictly larger.
  /// </summary>
  bool PressedLeft() {
    return Singleton<ApplicationManager>.instance.Input.Left.WasPressed && Singleton<ApplicationManager>.instance.Input.Left.Value >= Singleton<ApplicationManager>.instance.Input.Up.Value && Singleton<ApplicationManager>.instance.Input.Left.Value >= Singleton<ApplicationManager>.instance.Input.Down.Value;
  }
  bool PressedRight() {
    return Singleton<ApplicationManager>.instance.Input.Right.WasPressed && Singleton<ApplicationManager>.instance.Input.Right.Value >= Singleton<ApplicationManager>.instance.Input.Down.Value && Singleton<ApplicationManager>.instance.Input.Right.Value >= Singleton<ApplicationManager>.instance.Input.Up.Value;
  }
#endregion Private Functions
}

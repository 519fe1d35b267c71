/*
 * Runs the options screen. On each enable it shows the mobile or standalone button group for the
 * current build, then either creates a UiMenuHandler (first enable) or moves its selection back to
 * the first item. Every frame that handler reads keyboard or controller input. Disabling the
 * screen raises ListenOnClose, and ToggleOptionsMenuVisibility shows or hides the screen while
 * setting whether the mobile buttons can be pressed.
 */
using Cat.LogSystem;
using Cat.PlataformUtils;
using UnityEngine;
using UnityEngine.UI;

public class OptionsScreen : MonoBehaviour {

#region Private Variables
  private static readonly CatLog<OptionsScreen> Log = new CatLog<OptionsScreen>();
#endregion Private Variables

#region Serialized Variables
  [SerializeField]
  GameObject _standaloneBtns;
  [SerializeField]
  GameObject _mobileBtns;
  [SerializeField]
  UiMenuData _menuData;
#endregion Serialized Variables

#region  Private Variables
  UiMenuHandler _menuHandler;
  private Button[] allMobileButtons;
#endregion Private Variables

#region Events
  public delegate void OnClose();
  public event OnClose ListenOnClose;
#endregion Events
#region MonoBehaviour API

  void OnEnable()
  {
    _mobileBtns.SetActive( PlatformUtils.IsMobileBuild );
    _standaloneBtns.SetActive( !PlatformUtils.IsMobileBuild );
    if( _menuHandler != null ) {
      _menuHandler.SelectMenuItem( 0, false );
    } else {
      _menuHandler = new UiMenuHandler( _menuData );
    }

    // Collected on every enable so ToggleOptionsMenuVisibility sees the current mobile buttons; it
    // stays null until the first enable.
    allMobileButtons = _mobileBtns.GetComponentsInChildren<Button>();
  }

  void OnDisable() {
    if( ListenOnClose != null ) {
      ListenOnClose();
    }
  }

  void Update() {
    // Unity calls OnEnable before Update, so _menuHandler has already been created here.
    _menuHandler.HandleInput();
  }
#endregion Private Functions

#region Public Functions
  public void ResumeGame() {
    Singleton<GameManager>.instance.UIManager.ResumeGame();
  }

  public void ToggleOptionsMenuVisibility( bool active ) {
    gameObject.SetActive( active );

    if( allMobileButtons != null ) {
      foreach( var button in allMobileButtons ) {
        if( button != null ) {
          button.interactable = active;
        }
      }
    }
  }
#endregion Public Functions
}

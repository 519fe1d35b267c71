/*
 * Drives keyboard and controller navigation over the items in a UiMenuData, tracking which item is
 * selected. Its owner calls HandleInput each frame, and it checks input in this order: pause to
 * resume the game, cancel to run the cancel item, the selected item's own input, then up or down
 * to move the selection. On mobile builds it ignores all input. The static _lastBtnPress, shared
 * by every handler, blocks input for 0.1 s after a selection or a confirm press.
 */
using Cat.PlataformUtils;
using UnityEngine;

public class UiMenuHandler {

#region Public Functions
  static float _lastBtnPress = -1;
#endregion Public Functions

  readonly UiMenuData _menuData;
  /// <summary>
  /// This starts at 0, so the constructor's first SelectMenuItem deselects item 0 and then selects
  /// it again.
  /// </summary>
  int _menuItemIndex;

#region Public API
  public UiMenuHandler( UiMenuData menuData ) {
    _menuData = menuData;
    SelectMenuItem( 0, false );
  }

  public void HandleInput() {
    if( PlatformUtils.IsMobileBuild ) {
      return;
    }
    if( Time.unscaledTime - _lastBtnPress < 0.1f ) {
      // to prevent screen transition from setting focus in a button when it is not wanted (when the buttons appear on top of active menu item)
      return;
    }
    if( Singleton<ApplicationManager>.instance.Input.Pause.WasPressed && !Singleton<ApplicationManager>.instance.Input.Confirm.WasPressed && Singleton<GameManager>.instance != null )
    {
      Singleton<GameManager>.instance.UIManager.ResumeGame();
      return;
    }
    // This point is reached with Pause pressed only when no GameManager exists, so Pause then acts
    // like Cancel.
    if( Singleton<ApplicationManager>.instance.Input.Cancel.WasPressed || ( Singleton<ApplicationManager>.instance.Input.Pause.WasPressed && !Singleton<ApplicationManager>.instance.Input.Confirm.WasPressed ) ) {
      _menuData.CancelMenuItem.ForceExecute( _menuData.menuConfirmClip );
      return;
    }
    // When the selected item handles the input, the confirm clip plays and the selection does not
    // move this frame.
    if( _menuData.MenuItems[_menuItemIndex].UpdateItem() ) {
      Singleton<SoundManager>.instance.PlayAndDestroy( _menuData.menuConfirmClip );
      return;
    }
    var maxHorizontal = Mathf.Max( Singleton<ApplicationManager>.instance.Input.Left.Value, Singleton<ApplicationManager>.instance.Input.Right.Value );
    // A vertical move counts only when the pressed up or down value is greater than both
    // horizontal values; for example, Up at 0.6 with Right at 0.8 is not a vertical move.
    if( Singleton<ApplicationManager>.instance.Input.Up.WasPressed && Singleton<ApplicationManager>.instance.Input.Up.Value > maxHorizontal || Singleton<ApplicationManager>.instance.Input.Down.WasPressed && Singleton<ApplicationManager>.instance.Input.Down.Value > maxHorizontal ) {
      var dir = Singleton<ApplicationManager>.instance.Input.Up.WasPressed ? -1 : 1;
      SelectItem( _menuItemIndex, dir );
      return;
    }

    if( Singleton<ApplicationManager>.instance.Input.Confirm.WasPressed ) {
      _lastBtnPress = Time.unscaledTime;
    }
  }

  void SelectItem( int itemIndex, int dir ) {
    // Steps the index by dir through MathUtils.CycleIndex and recurses in the same direction while
    // the target item's object is inactive in the hierarchy.
    itemIndex = MathUtils.CycleIndex( _menuData.MenuItems.Length, itemIndex, dir );
    if( !SelectMenuItem( itemIndex, true ) ) {
      SelectItem( itemIndex, dir );
    }
  }

  public bool SelectMenuItem( int cursorIndex, bool playAudio ) {
    // Returns false and changes nothing for an inactive item; otherwise it deselects the previous
    // item, selects the new one, optionally plays the selection clip and restarts the input delay.
    if( !_menuData.MenuItems[cursorIndex].gameObject.activeInHierarchy ) {
      return false;
    }
    var prevItemIndex = _menuItemIndex;
    if( prevItemIndex != -1 ) {
      _menuData.MenuItems[prevItemIndex].DeselectItem();
    }
    _menuData.MenuItems[cursorIndex].SelectItem();
    if( playAudio ) {
      Singleton<SoundManager>.instance.PlayAndDestroy( _menuData.menuSelectionClip );
    }
    _lastBtnPress = Time.unscaledTime;
    _menuItemIndex = cursorIndex;

    return true;
  }
#endregion Public API
}

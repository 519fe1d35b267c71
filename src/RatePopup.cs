/*
 * Lets the player rate the game from a popup, records that it was rated, and closes the popup with
 * an optional unpause.
 */
using UnityEngine;

public class RatePopup : MonoBehaviour {

  public bool unpause = true;
  const string GAME_ID = "YOUR_APP_ID";

  public void RateGame() {
    Application.OpenURL("market://details?id="+GAME_ID);
    PlayerPrefs.SetInt("rated", 1);

    Singleton<ApplicationManager>.instance.ratedGame = true;

    ClosePopUp();
  }

  public void ClosePopUp() {
    if( unpause ) {
      Singleton<GameManager>.instance.UnpauseGame( true );
    }
    // The flag is reset after every close, so setting it to false skips the unpause for one close
    // only.
    unpause = true;
    gameObject.SetActive( false );
  }
}

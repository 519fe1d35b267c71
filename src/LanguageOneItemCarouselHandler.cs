using UI.InteractionsComponent;
using UnityEngine;

public class LanguageOneItemCarouselHandler : MonoBehaviour {
#region Public Variables
  public OneItemCarousel OneItemCarousel;
#endregion Public Variables

#region Monobehavior Functions
  /// <summary>
  /// Reset runs when the component is added or reset in the editor, so a carousel already assigned
  /// by hand is kept.
  /// </summary>
  private void Reset() {
    if( OneItemCarousel == null ) {
      OneItemCarousel = GetComponent<OneItemCarousel>();
    }
  }

  private void OnEnable() {
    var languageOptions = LocalizationManager.GetLanguageNames();
    var startingLanguage = Singleton<LocalizationManager>.instance.Language;
    // FindIndex gives -1 when the current language is not among the names, and that index is
    // passed on to Setup unchanged.
    var index = FindIndex( languageOptions, startingLanguage );
    if( Singleton<LocalizationManager>.instance.LocalizationLanguage.IsTraditionalChinese ) {
      // We dont want the extra TC entry here (its for the native menu only to differentiate TC/SC
      // which are the same language)
      index += 1;
    }
    OneItemCarousel.Setup( languageOptions, index );
    // Subscribed on enable and removed on disable, so toggling the object never stacks duplicate
    // handlers.
    OneItemCarousel.OnValueChanged += OnChangeValue;
  }

  private void OnDisable() {
    OneItemCarousel.OnValueChanged -= OnChangeValue;
  }
#endregion Monobehavior Functions

#region Private Functions
  private void OnChangeValue( string value ) {
    Singleton<LocalizationManager>.instance.Language = value;
  }

  private int FindIndex( string[] options, string str ) {
    for( var i = 0;i < options.Length;i++ ) {
      if( options[i] == str ) {
        return i;
      }
    }
    return -1; // If value not found, returns -1
  }
#endregion Private Functions
}

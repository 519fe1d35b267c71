using Cat.PlataformUtils;
using UnityEngine;

public class UIStandaloneCheck : MonoBehaviour {
  void Start() {
    // Hides this object once it starts on a mobile build.
    if( PlatformUtils.IsMobileBuild ) {
      gameObject.SetActive( false );
    }
  }
}

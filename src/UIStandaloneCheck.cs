using UnityEngine;

public class UIStandaloneCheck : MonoBehaviour {
  void Start() {
    // Hides this object once it starts.
    gameObject.SetActive( false );
  }
}

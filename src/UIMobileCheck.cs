/*
 * Sets this object active when its Start runs.
 */
using UnityEngine;

public class UIMobileCheck : MonoBehaviour {
  void Start() {
    gameObject.SetActive( true );
  }
}

using UnityEngine;

/// <summary>
/// Keeps its sprite hidden in play, for objects that are only visible in the editor.
/// </summary>
public class HideSprite : MonoBehaviour
{
    private void Awake()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
    }
}

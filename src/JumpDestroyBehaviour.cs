/*
 * A jump object that vanishes when used: the jump plays the animation and particles, fades the
 * sprite to 15% alpha and turns off its collider, then 0.9 seconds later flashes back to white and
 * turns the collider on again.
 */
using DG.Tweening;
using UnityEngine;

public class JumpDestroyBehaviour : JumpBehaviour
{
    private SpriteRenderer _spriteRenderer;
    private BoxCollider2D _boxCollider;
    private Color _opaqueColor;
    private Color _clearColor;
    [SerializeField] private ParticleSystem particles;

    protected override void Awake()
    {
        base.Awake();

        _spriteRenderer = GetComponent<SpriteRenderer>();
        _boxCollider = GetComponent<BoxCollider2D>();

        _opaqueColor = Color.white;
        _clearColor = new Color(1f, 1f, 1f, 0.15f);

        // Replaces the prefab reference with a copy parented to this object, so Play acts on that
        // child instance.
        particles = Instantiate(particles, transform);
    }

    private void OnDisable()
    {
        // Drops a pending Reactivate so a disabled object doesn't flash back later.
        CancelInvoke();
    }

    public override void DoJumpAnimation()
    {
        base.DoJumpAnimation();
        particles.Play();
        _spriteRenderer.color = _clearColor;
        Invoke("Reactivate", .9f);
        _boxCollider.enabled = false;
    }

    public void Reactivate()
    {
         // Five 0.05 s yoyo loops end on white, and the collider returns only when the tween
         // completes.
         _spriteRenderer.DOColor(Color.white, .05f).SetLoops(5, LoopType.Yoyo)
                          .SetEase(Ease.Flash).OnComplete(() => _boxCollider.enabled = true);
    }

}

using System;
using InControl;
using Necro;
using UnityEngine;

/// <summary>
/// Walks the player left and right from its own action set, and raises the death and respawn
/// events.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static event Action OnPlayerDies;
    public static event Action OnPlayerRespawn;

    [SerializeField] private float runSpeed = 4f;

    public float jetpackDuration = 3f;

    [HideInInspector] public Transform _transform;
    [HideInInspector] public Vector2 _velocity;
    [HideInInspector] public float normalizedHorizontalSpeed;

    public PlayerControllerActions CharacterInput { get; private set; }
    public BoxCollider2D BoxCollider { get; private set; }
    public PowerUpLevels PupLevel { get; set; }

    /// <summary>
    /// Set when input comes back from the pause menu; the input of that frame is skipped so the
    /// press that resumed does not move the player.
    /// </summary>
    public bool HACKjustUnlockedInput { get; set; }

    private Animator _animator;
    private PlayerAnimationState _animState;
    private PlayerAnimationState _lastAnimState;
    private bool _inputLocked;
    private bool _isDead;
    private bool _ignoreNextGroundPoundAudio;
    private readonly Collider2D[] _solidHits = new Collider2D[4];
    private readonly Collider2D[] _solidStoodIn = new Collider2D[4];

    private void Awake()
    {
        gameObject.tag = "Player";
        _transform = transform;
        BoxCollider = GetComponent<BoxCollider2D>();
        _animator = GetComponent<Animator>();

        CharacterInput = new PlayerControllerActions();
        CharacterInput.Left.AddDefaultBinding(Key.LeftArrow);
        CharacterInput.Right.AddDefaultBinding(Key.RightArrow);

        _animState.Grounded = true;
        if (_animator != null)
        {
            _animState.ForceUpdateAnim(_animator);
        }
        _lastAnimState = _animState;
    }

    private void Update()
    {
        if (_inputLocked || _isDead || Singleton<GameManager>.instance.paused)
        {
            normalizedHorizontalSpeed = 0f;
        }
        else if (HACKjustUnlockedInput)
        {
            HACKjustUnlockedInput = false;
        }
        else if (CharacterInput.Right.IsPressed)
        {
            normalizedHorizontalSpeed = 1f;
        }
        else if (CharacterInput.Left.IsPressed)
        {
            normalizedHorizontalSpeed = -1f;
        }
        else
        {
            normalizedHorizontalSpeed = 0f;
        }

        _velocity.x = normalizedHorizontalSpeed * runSpeed;
        Vector3 position = _transform.position;
        position.x += _velocity.x * Time.deltaTime;
        if (!IsBlocked(position))
        {
            _transform.position = position;
        }

        _animState.Walk = Mathf.Abs(normalizedHorizontalSpeed);
        if (_animator != null)
        {
            _animState.UpdateAnimator(_animator, _lastAnimState);
        }
        _lastAnimState = _animState;
    }

    /// <summary>
    /// A step is not taken when it would put the player's box into an enabled solid collider, such
    /// as a closed door, that the box is not already in.
    /// </summary>
    private bool IsBlocked(Vector3 position)
    {
        Bounds box = BoxCollider.bounds;
        Vector2 center = box.center;
        Vector2 step = position - _transform.position;
        Vector2 extents = box.extents;
        int mask = LayerMask.GetMask("Solid", "MovingPlatform");
        int stoodIn = Physics2D.OverlapAreaNonAlloc(center - extents, center + extents, _solidStoodIn, mask);
        int hits = Physics2D.OverlapAreaNonAlloc(center + step - extents, center + step + extents, _solidHits, mask);
        for (int i = 0; i < hits; i++)
        {
            if (Array.IndexOf(_solidStoodIn, _solidHits[i], 0, stoodIn) < 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Touching a jump activator activates its jump bubble once.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        JumpMoveActivator activator = collision.GetComponent<JumpMoveActivator>();
        if (activator != null && !activator.jump.active)
        {
            activator.jump.Activate();
            Singleton<InteractionsManager>.instance.PseudoSaveJumpBubble(activator.jump.jumpId);
        }
    }

    public void LockInput()
    {
        _inputLocked = true;
    }

    public void UnlockInput()
    {
        _inputLocked = false;
    }

    public void IgnoreNextGroundPoundAudio()
    {
        _ignoreNextGroundPoundAudio = true;
    }

    /// <summary>
    /// A second death before the respawn is ignored.
    /// </summary>
    public void Die()
    {
        if (_isDead)
        {
            return;
        }

        _isDead = true;
        normalizedHorizontalSpeed = 0f;
        _velocity = Vector2.zero;

        if (OnPlayerDies != null)
        {
            OnPlayerDies();
        }
    }

    public void Respawn(Vector3 position)
    {
        _transform.position = position;
        _isDead = false;

        if (OnPlayerRespawn != null)
        {
            OnPlayerRespawn();
        }
    }
}

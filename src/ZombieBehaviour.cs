using Necro;
using UnityEngine;

/// <summary>
/// A zombie: once awake (isActive) and alive it kills the player on touch. Its animation state is
/// pushed to its Animator each frame.
/// </summary>
public class ZombieBehaviour : MonoBehaviour
{
    public int enemyId;
    public bool isActive;

    [HideInInspector] public bool isBeaten;
    [HideInInspector] public Vector3 initialPosition;
    [HideInInspector] public bool modifiedInitialPos;

    private Animator _animator;
    private ZombieAnimationState _animState;
    private ZombieAnimationState _lastAnimState;

    public bool IsDead
    {
        get { return isBeaten; }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        if (!modifiedInitialPos)
        {
            initialPosition = transform.position;
        }
        _animState.Grounded = true;
        if (_animator != null)
        {
            _animState.ForceUpdateAnim(_animator);
        }
        _lastAnimState = _animState;
    }

    private void Update()
    {
        if (_animator != null)
        {
            _animState.UpdateAnimator(_animator, _lastAnimState);
        }
        _lastAnimState = _animState;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isActive && !IsDead && collision.CompareTag("Player"))
        {
            Singleton<GameManager>.instance.PlayerController.Die();
        }
    }

    public void AwakeZombie()
    {
        if (IsDead)
        {
            return;
        }

        gameObject.SetActive(true);
        isActive = true;
        _animState.AnimationPlay = "Awake";
    }

    public void DisableZombie()
    {
        gameObject.SetActive(false);
    }

    public void Stop()
    {
        _animState.Walk = 0f;
    }

    /// <summary>
    /// Brings a zombie killed since the last checkpoint back to life, standing still.
    /// </summary>
    public void Reset()
    {
        isBeaten = false;
        _animState.Walk = 0f;
        _animState.AnimationPlay = "Idle";
    }

    /// <summary>
    /// Returns the zombie to where it was placed in the level.
    /// </summary>
    public void ResetPosition()
    {
        transform.position = initialPosition;
        modifiedInitialPos = false;
    }
}

/*
 * Base component for a jump-triggered object: it restarts the Animator's "Jump" state on demand
 * and can switch on its sine motion.
 */
using Cat.LogSystem;
using UnityEngine;

public class JumpBehaviour : MonoBehaviour
{
    public bool active { get; private set; }
    public int jumpId;
    protected Animator _animator;

    protected virtual void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public virtual void DoJumpAnimation()
    {
        _animator.Play("Jump", 0, 0f);
    }

    /// <summary>
    /// Needs a SineBehaviour on the same GameObject, which is enabled and reset to its start before
    /// active is set.
    /// </summary>
    public void Activate()
    {
        SineBehaviour sine = GetComponent<SineBehaviour>();
        sine.enabled = true;
        sine.GotoStartingPos();
        active = true;
    }
}

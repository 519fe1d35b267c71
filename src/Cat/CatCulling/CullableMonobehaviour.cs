/*
 * Switches a component, and any Animator on the same GameObject, on and off as its renderer
 * becomes visible or invisible. Once a culling group has set ManagedByCullingGroup, only
 * ForceChangeState changes it.
 */
using Cat.Extensions;
using Cat.LogSystem;
using UnityEngine;

namespace Cat.CatCulling
{
    public class CullableMonobehaviour : MonoBehaviour
    {
        private Animator _anim;
        public bool DebugThis;

        public bool ManagedByCullingGroup;

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        private void Awake()
        {
            _anim = GetComponent<Animator>();
        }

        protected virtual void OnBecameVisible()
        {
            if (ManagedByCullingGroup)
                return;

            ChangeState(true);
        }

        protected virtual void OnBecameInvisible()
        {
            if (ManagedByCullingGroup)
                return;

            ChangeState(false);
        }

        public void ForceChangeState(bool enable)
        {
            ChangeState(enable);
        }

        private void ChangeState(bool enable)
        {
            // A disabled component no longer gets Update-style messages. The Animator is looked up
            // once in Awake and may be absent.
            enabled = enable;
            if (_anim != null)
            {
                _anim.enabled = enable;
            }
        }

        private static readonly CatLog<CullableMonobehaviour> Log = new CatLog<CullableMonobehaviour>();
    }
}

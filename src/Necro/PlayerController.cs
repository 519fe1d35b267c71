/*
 * Holds per-frame animation and input state for the player and zombies. The animation structs push
 * values to an Animator only when they differ from the previous state, or push all of them when
 * forced, so unchanged parameters are not set again. The input struct keeps held buttons apart
 * from one-frame press and release edges.
 */
using Cat.PlataformUtils;
using UnityEngine;

namespace Necro{
    public struct PlayerAnimationState
    {
        public bool Grounded;
        public float Walk;
        public float yVelocity;
        public bool Jetpacking;

        /// <summary>
        /// Passes itself as the last state, so only the force flag causes values to be written.
        /// </summary>
        public void ForceUpdateAnim(Animator anim)
        {
            UpdateAnimator(true, anim, this);
        }
        public void UpdateAnimator(Animator anim, PlayerAnimationState lastAnimState)
        {
            UpdateAnimator(false, anim, lastAnimState);
        }
        /// <summary>
        /// Float fields are compared for exact equality, so any tiny change in Walk or yVelocity
        /// still sets the parameter.
        /// </summary>
        private void UpdateAnimator(bool force, Animator anim, PlayerAnimationState lastAnimState)
        {
            if (force || Grounded != lastAnimState.Grounded)
            {
                anim.SetBool("Grounded", Grounded);
            }
            if (force || Walk != lastAnimState.Walk)
            {
                anim.SetFloat("Walk", Walk);
            }
            if (force || yVelocity != lastAnimState.yVelocity)
            {
                anim.SetFloat("yVelocity", yVelocity);
            }
            if (force || Jetpacking != lastAnimState.Jetpacking)
            {
                anim.SetBool("Jetpacking", Jetpacking);
            }
        }
    }

    public struct ZombieAnimationState
    {
        public bool Grounded;
        public float Walk;
        public float yVelocity;
        public string AnimationPlay;

        public void ForceUpdateAnim(Animator anim)
        {
            UpdateAnimator(true, anim, this);
        }
        public void UpdateAnimator(Animator anim, ZombieAnimationState lastAnimState)
        {
            UpdateAnimator(false, anim, lastAnimState);
        }
        private void UpdateAnimator(bool force, Animator anim, ZombieAnimationState lastAnimState)
        {
            if (force || Grounded != lastAnimState.Grounded)
            {
                anim.SetBool("Grounded", Grounded);
            }
            if (force || Walk != lastAnimState.Walk)
            {
                anim.SetFloat("Walk", Walk);
            }
            if (force || yVelocity != lastAnimState.yVelocity)
            {
                anim.SetFloat("yVelocity", yVelocity);
            }

            // AnimationPlay is a one-shot request: it is played and then cleared on the instance
            // this method runs on, so the next call does not restart it, though a copy of the
            // struct keeps its value.
            if (!string.IsNullOrEmpty(AnimationPlay))
            {
                anim.Play(AnimationPlay);
                AnimationPlay = null;
            }

        }
    }

	public struct NecroInputState
	{
		public int FrameCount;

		public bool RightIsPressed;
		public bool RightWasPressed;
		public bool RightWasReleased;

		public bool LeftIsPressed;
		public bool LeftWasPressed;
		public bool LeftWasReleased;

		/// <summary>
		/// Clears only the one-frame press and release flags; the IsPressed flags and FrameCount
		/// keep their values.
		/// </summary>
		public void ResetWas()
		{
			RightWasPressed = RightWasReleased = LeftWasPressed = LeftWasReleased = false;
		}

		public override string ToString()
		{
			return string.Format("FrameCount:{0} RIsP:{1} RWasP:{2} RWasR:{3} LIsP:{4} LWasP:{5} LWasR:{6}",
								 FrameCount, RightIsPressed, RightWasPressed, RightWasReleased, LeftIsPressed, LeftWasPressed, LeftWasReleased);
		}
	}
}

/*
 * Switches a set of cullable components on and off together, instead of each following its own
 * renderer visibility. In the editor, validation can fill the member list from scene objects
 * inside a box. At runtime Awake marks each member as group-managed, and CullingGroupManager later
 * calls ForceChangeState when the group's activation sphere enters or leaves the camera view.
 * Gizmos draw the sphere and the box.
 */
using System;
using System.Collections.Generic;
using Cat.Extensions;
using Cat.LogSystem;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Cat.CatCulling
{
    [Serializable]
    public class CatCullingGroup : MonoBehaviour
    {
        public ECullingGroupObjectArea CullingType;
        [Header("Radius to activate the group")]
        public float ActivationRadius;
        [Header("Box to select sine objectcs that should be activated/deactivated")]
        public Vector3 ObjectsArea;
        [Header("If you mark any, won't add only SineBehaviour")]
        public bool AnyCullable;
        public List<CullableMonobehaviour> Cullables = new List<CullableMonobehaviour>();

        /// <summary>
        /// Runs in the editor when values change. Manual mode keeps the hand-filled list. Any other
        /// mode clears the list first, and only Box adds members back.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (CullingType == ECullingGroupObjectArea.Manual)
                return;

            Cullables.Clear();

            // SineBehaviour results go into the same list, so they are CullableMonobehaviour
            // instances too.
            var sines = AnyCullable ? FindObjectsOfType<CullableMonobehaviour>() : FindObjectsOfType<SineBehaviour>();
            switch (CullingType)
            {
                case ECullingGroupObjectArea.Box:
                    // ObjectsArea is the full size, not half, so (4, 2, 0) spans two units either
                    // side of the centre and one up and down.
                    var b = new Bounds(transform.position, ObjectsArea);
                    foreach (var sine in sines)
                    {
                        if (b.Contains(sine.transform.position))
                        {
                            Cullables.Add(sine);
                        }
                    }
                    break;
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;

            //Draw circle range to Activation Radius
            Gizmos.DrawWireSphere(transform.position, this.ActivationRadius);

            if (CullingType == ECullingGroupObjectArea.Manual)
                return;

            Gizmos.color = Color.white;
            switch (CullingType)
            {
                case ECullingGroupObjectArea.Box:
                    Gizmos.DrawWireCube(transform.position, ObjectsArea);
                    break;
                
                case ECullingGroupObjectArea.Manual:
                    break;
                
                default:
                    Debug.LogError("Unknown CullingActivationType");
                    break;
            }
        }

        private void Awake()
        {
            for (int i = 0; i < Cullables.Count; i++)
            {
                CullableMonobehaviour c = Cullables[i];

                if (c == null)
                    continue;

                // From here on the member ignores its own visibility callbacks and changes only
                // through ForceChangeState.
                c.ManagedByCullingGroup = true;

                //Hack for combine sines - need to be better if you want add more Combined types
                var combine = c as SineCombineBehaviour;
                // A combined behaviour's two inner sines are flagged too, so they do not toggle on
                // their own.
                if (combine != null)
                {
                    combine.sine1.ManagedByCullingGroup = true;
                    combine.sine2.ManagedByCullingGroup = true;
                }
            }
        }

        public void ForceChangeState(bool enable)
        {
            for (int i = 0; i < Cullables.Count; i++)
            {
                CullableMonobehaviour c = Cullables[i];

                if (c == null)
                    continue;

                c.ForceChangeState(enable);
            }
        }
    }
}

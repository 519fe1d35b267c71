/*
 * Registers one bounding sphere per CatCullingGroup with a Unity CullingGroup tied to the game
 * camera, and passes each visibility change to that group's ForceChangeState. Start waits for the
 * GameManager before setup, and OnDestroy releases the CullingGroup.
 */
using System.Collections;
using Cat.Extensions;
using Cat.LogSystem;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Cat.CatCulling
{
    public class CullingGroupManager : MonoBehaviour
    {
        private CullingGroup cg;
        private BoundingSphere[] spheres;
        private Camera _cameraTarget;

        public System.Collections.Generic.List<CatCullingGroup> CatCullingGroups;

        IEnumerator Start()
        {
            // Polls once per frame until the GameManager exists, because the camera comes from it.
            while (Singleton<GameManager>.instance == null)
            {
                yield return 0;
            }
            _cameraTarget = Singleton<GameManager>.instance.CameraController.Camera;
            cg = new CullingGroup {targetCamera = _cameraTarget};

            spheres = new BoundingSphere[CatCullingGroups.Count];
            for (int i = 0; i < CatCullingGroups.Count; i++)
            {
                CatCullingGroup g = CatCullingGroups[i];
                // Position and radius are read once here, so later moving a group or changing its
                // radius does not update its sphere.
                spheres[i] = new BoundingSphere(g.transform.position, g.ActivationRadius);
            }

            cg.SetBoundingSpheres(spheres);
            cg.SetBoundingSphereCount(CatCullingGroups.Count);
            cg.onStateChanged = StateChangedMethod;
        }

        void OnDestroy()
        {
            // Start may not have created the CullingGroup yet.
            if (cg == null)
                return;

            cg.onStateChanged = null;
            cg.Dispose();
            cg = null;
        }

        /// <summary>
        /// evt.index is the sphere's slot in the array, which matches the CatCullingGroups entry it
        /// was built from.
        /// </summary>
        void StateChangedMethod(CullingGroupEvent evt)
        {
            if (evt.hasBecomeVisible)
            {
                CatCullingGroups[evt.index].ForceChangeState(true);
            }
            if (evt.hasBecomeInvisible)
            {
                CatCullingGroups[evt.index].ForceChangeState(false);
            }
        }
    }
}

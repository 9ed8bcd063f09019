// Stand-in for the input framework's raycasters. No physics scene is here to cast into: a raycaster
// is a behaviour that holds its method modes and tells its owner when it is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SRInputDeviceLib
{
    public enum SRRaycastMode
    {
        Default = 0,
        POINT = 1,
        CONE = 2,
        NearCurve = 3,
    }

    public enum SRRaycastMethodMode
    {
        RAY = 0,
        SPHERE = 1,
        CONE = 2,
        Keyboard = 3,
    }

    /// <summary>
    /// The kinds of tracker a camera can follow; the desktop device names none.
    /// </summary>
    public enum ETrakerType
    {
    }

    public interface ISRRaycaster
    {
        List<SRRaycastMethodMode> raycastMethodContainer { get; }
        bool enabled { get; set; }
        void Init();
    }

    public static class SRRaycasterFactory
    {
        /// <summary>
        /// Adds a raycaster to the object; destroying it calls onRemove. With nothing to cast
        /// into, every mode is the same plain raycaster.
        /// </summary>
        public static ISRRaycaster createRay(SRRaycastMode mode, GameObject gameObject, Action onRemove)
        {
            SRRaycaster raycaster = gameObject.AddComponent<SRRaycaster>();
            raycaster.onRemove = onRemove;
            return raycaster;
        }
    }

    public class SRRaycaster : MonoBehaviour, ISRRaycaster
    {
        internal Action onRemove;

        public List<SRRaycastMethodMode> raycastMethodContainer { get; } = new List<SRRaycastMethodMode>();

        /// <summary>
        /// Nothing to prepare: there is no physics scene to cast into.
        /// </summary>
        public void Init()
        {
        }

        private void OnDestroy()
        {
            onRemove?.Invoke();
        }
    }
}

// Stand-in for the input framework's device manager, its part manager and the device base class.
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using UnityEngine;

namespace SRInputDeviceLib
{
    /// <summary>
    /// Holds the active device and its parts.
    /// </summary>
    public static class SRVLInputManager
    {
        private static string activeDeviceKey;
        private static string assetLoaderKey;
        private static ISRDeviceInputBase activeDevice;
        private static SRDevicePartManager activePartManager;

        /// <summary>
        /// For the host: resolves the device registered under the key, gives it a new part
        /// manager, then runs its Init and InitDefault.
        /// </summary>
        public static ISRDeviceInputBase ActivateDevice(string deviceKey, string currentAssetLoaderKey)
        {
            activeDevice = DependencyInjection.Container.ResolveKeyed<ISRDeviceInputBase>(deviceKey);
            activeDeviceKey = deviceKey;
            assetLoaderKey = currentAssetLoaderKey;
            activePartManager = new SRDevicePartManager();
            activeDevice.Init();
            activeDevice.InitDefault();
            return activeDevice;
        }

        /// <summary>
        /// For the host: runs the active device's Update, once each frame.
        /// </summary>
        public static void Update()
        {
            activeDevice?.Update();
        }

        public static SRDevicePartManager GetActiveDevicePartManager()
        {
            return activePartManager;
        }

        public static string GetcurrentAssetLoaderKey()
        {
            return assetLoaderKey;
        }

        public static void RemoveDevice(string deviceKey)
        {
            if (deviceKey == activeDeviceKey)
            {
                activeDeviceKey = null;
                activeDevice = null;
                activePartManager = null;
            }
        }
    }

    /// <summary>
    /// The parts of the active device, found by the type they implement.
    /// </summary>
    public class SRDevicePartManager
    {
        private readonly List<object> parts = new List<object>();

        public void AddDevicePart<T>(T part)
        {
            parts.Add(part);
        }

        public T GetDevicePartByType<T>()
        {
            return parts.OfType<T>().FirstOrDefault();
        }

        public List<T> GetDevicePartsByType<T>()
        {
            return parts.OfType<T>().ToList();
        }
    }

    public interface ISRDeviceInputBase
    {
        Vector2 compositionCursorPos { get; set; }
        string VRSdkName { get; }
        ISRDeviceMainInput deviceMainInput { get; }
        bool unityKeyCodeSurpport { set; }
        void Init();
        void InitDefault();
        void Update();
        int GetControllerIndex(Transform target);
        void CreateGamePad(Action<int> OnPreCreateGamePadFinish = null, Action<int> OnAfterCreateGamePadFinish = null);
        ISRDeviceGamePad GetGamePad(int id);
    }

    /// <summary>
    /// What a device does by default; a device overrides what it has.
    /// </summary>
    public abstract class SRDeviceInputBase : ISRDeviceInputBase
    {
        public virtual Vector2 compositionCursorPos { get; set; }

        public virtual string VRSdkName
        {
            get { return string.Empty; }
        }

        public virtual ISRDeviceMainInput deviceMainInput
        {
            get { return null; }
        }

        public virtual bool unityKeyCodeSurpport
        {
            set { }
        }

        public virtual void Init()
        {
        }

        public virtual void InitDefault()
        {
        }

        public virtual void Update()
        {
        }

        public virtual int GetControllerIndex(Transform target)
        {
            return -1;
        }

        public virtual void CreateGamePad(Action<int> OnPreCreateGamePadFinish = null, Action<int> OnAfterCreateGamePadFinish = null)
        {
        }

        /// <summary>
        /// The active device's gamepad of that ID, or null.
        /// </summary>
        public ISRDeviceGamePad GetGamePad(int id)
        {
            return SRVLInputManager.GetActiveDevicePartManager()?.GetDevicePartsByType<ISRDeviceGamePad>().Find(pad => pad.ID == id);
        }
    }
}

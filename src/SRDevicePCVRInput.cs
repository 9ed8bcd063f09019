/*
 * Registers the PC VR input device under the key SRDevicePCVRInput and adds its parts to the
 * active part manager. InitDefault resolves the main input registered under the same key, a
 * key-code part and two gamepads with IDs 1 and 2, and adds them to the manager; Update then calls
 * Process on each registered gamepad every frame. The gamepad position, ray and index queries map
 * ID 1 to the device singleton's left hand model and ID 2 to its right hand model, and
 * CreateGamePad binds each pad to its wand object.
 */
using System;
using UnityEngine;
using SRInputDeviceLib;
using Autofac;

[RegisterAttribute(typeof(ISRDeviceInputBase), "SRDevicePCVRInput")]
public class SRDevicePCVRInput : SRDeviceInputBase
{
    ISRDeviceMainInput m_PCVRCamera = null;

    /// <summary>
    /// Forwards to the static SRPCVRInput value, so every instance shares one cursor position.
    /// </summary>
    public override Vector2 compositionCursorPos 
    {
        get
        {
            return SRPCVRInput.compositionCursorPos;
        }
        set
        {
            SRPCVRInput.compositionCursorPos = value;
        }
    }

    public override string VRSdkName
    {
        get { return "PCVR"; }
    }

    /// <summary>
    /// Fetched from the active part manager on first use and cached once it is non-null; while
    /// there is no manager or no such part, it returns null and tries again on the next access.
    /// </summary>
    public override ISRDeviceMainInput deviceMainInput
    {
        get
        {
            if(m_PCVRCamera==null)
                m_PCVRCamera = SRVLInputManager.GetActiveDevicePartManager()?.GetDevicePartByType<ISRDeviceMainInput>();
            return m_PCVRCamera;
        }
    }

    public override bool unityKeyCodeSurpport
    {
        set { }
    }

    /// <summary>
    /// 创建的函数用于初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        unityKeyCodeSurpport = true;
    }
    /// <summary>
    ///  创建的函数用于创建DevicePart到系统中
    /// </summary>
    public override void InitDefault()
    {
        base.InitDefault();
        // Each part is resolved from the DI container even when there is no active manager; in
        // that case the null-conditional only skips the registration.
        SRVLInputManager.GetActiveDevicePartManager()?.AddDevicePart<ISRDeviceMainInput>(
       DependencyInjection.Container.ResolveKeyed<ISRDeviceMainInput>("SRDevicePCVRInput"));

        ISRDeviceKeyCode _keyCodeDevice = DependencyInjection.Container.ResolveKeyed<ISRDeviceKeyCode>("SRDevicePCVRInput");
        SRVLInputManager.GetActiveDevicePartManager()?.AddDevicePart<ISRDeviceKeyCode>(_keyCodeDevice);

        ISRDeviceGamePad _gamePad = DependencyInjection.Container.ResolveKeyed<ISRDeviceGamePad>("SRDevicePCVRInput");
        // IDs 1 and 2 are the only indexes that GetGamePadPosition, GetGamePadRay and
        // GetControllerIndex accept.
        _gamePad.ID = 1;
        SRVLInputManager.GetActiveDevicePartManager()?.AddDevicePart<ISRDeviceGamePad>(_gamePad);

        ISRDeviceGamePad _gamePad2 = DependencyInjection.Container.ResolveKeyed<ISRDeviceGamePad>("SRDevicePCVRInput");
        _gamePad2.ID = 2;
        SRVLInputManager.GetActiveDevicePartManager()?.AddDevicePart<ISRDeviceGamePad>(_gamePad2);

        unityKeyCodeSurpport = true;
    }
    /// <summary>
    ///  创建的函数用于每帧刷新
    /// </summary>
    public override void Update()
    {
        base.Update();
        var ls = SRVLInputManager.GetActiveDevicePartManager()?.GetDevicePartsByType<ISRDeviceGamePad>();
        // Process runs once per frame per pad; with no active part manager there is no pad.
        if (ls == null)
        {
            return;
        }
        foreach (var gamePad in ls)
        {
            gamePad.Process();
        }
    }

    public bool GetGamePadPosition(int index, out Vector3 position)
    {
        // Both hand models must exist even when only one is requested: index 1 with the right
        // model missing returns false and a zero position.
        if (SRSingleton<SRPCVRDevice>.Instance.LeftHandModel == null || SRSingleton<SRPCVRDevice>.Instance.RightHandModel == null)
        {
            position = Vector3.zero;
            return false;
        }

        if (index == 1)
        {
            position = SRSingleton<SRPCVRDevice>.Instance.LeftHandModel.transform.position;
            return true;
        }
        else if (index == 2)
        {
            position = SRSingleton<SRPCVRDevice>.Instance.RightHandModel.transform.position;
            return true;
        }

        // Any index other than 1 or 2 gives a zero position and false.
        position = Vector3.zero;
        return false;
    }
    /// <summary>
    /// The ray starts at the model's position and points along the model's up axis, not its forward
    /// axis; only the requested model has to exist.
    /// </summary>
    public bool GetGamePadRay(int index, out Ray ray)
    {
        if (index == 1)
        {
            if (SRSingleton<SRPCVRDevice>.Instance.LeftHandModel != null)
            {
                ray = new Ray(SRSingleton<SRPCVRDevice>.Instance.LeftHandModel.transform.position, SRSingleton<SRPCVRDevice>.Instance.LeftHandModel.transform.up);
                return true;
            }
        }
        else if (index == 2)
        {
            if (SRSingleton<SRPCVRDevice>.Instance.RightHandModel != null)
            {
                ray = new Ray(SRSingleton<SRPCVRDevice>.Instance.RightHandModel.transform.position, SRSingleton<SRPCVRDevice>.Instance.RightHandModel.transform.up);
                return true;
            }
        }
        // An unknown index or a missing model gives a default Ray and false.
        ray = new Ray();
        return false;
    }

    public override int GetControllerIndex(Transform target)
    {
        // A missing model matches no transform. Any other transform gives -1.
        if (SRSingleton<SRPCVRDevice>.Instance.LeftHandModel != null && target == SRSingleton<SRPCVRDevice>.Instance.LeftHandModel.transform)
            return 1;
        else if (SRSingleton<SRPCVRDevice>.Instance.RightHandModel != null && target == SRSingleton<SRPCVRDevice>.Instance.RightHandModel.transform)
            return 2;
        return -1;
    }

    /// <summary>
    /// Each block notifies the caller with the literal ID before the pad is fetched, then binds the
    /// wand object for the pad's own ID, runs CheckRaycastExist and reports the pad's ID
    /// afterwards.
    /// </summary>
    public override void CreateGamePad(Action<int> OnPreCreateGamePadFinish = null, Action<int> OnAfterCreateGamePadFinish = null)
    {
        {
            OnPreCreateGamePadFinish?.Invoke(1);
            ISRDeviceGamePad gamePad = GetGamePad(1);
            // The wand object is assigned before CheckRaycastExist runs, so the check sees the
            // pad's new object.
            gamePad.gameobject = SRSingleton<SRPCVRDevice>.Instance.GetWandGameObjectByID(gamePad.ID, true);
            gamePad.CheckRaycastExist();
            OnAfterCreateGamePadFinish?.Invoke(gamePad.ID);
        }

        {
            OnPreCreateGamePadFinish?.Invoke(2);
            ISRDeviceGamePad gamePad = GetGamePad(2);
            gamePad.gameobject = SRSingleton<SRPCVRDevice>.Instance.GetWandGameObjectByID(gamePad.ID, true);
            gamePad.CheckRaycastExist();
            OnAfterCreateGamePadFinish?.Invoke(gamePad.ID);
        }
    }
}

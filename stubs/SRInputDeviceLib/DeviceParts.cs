// Stand-in for the input framework's device part interfaces: the camera, the key input and the
// gamepad, as the plug-in's parts implement them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SRInputDeviceLib
{
    /// <summary>
    /// The device's camera rig.
    /// </summary>
    public interface ISRDeviceMainInput
    {
        GameObject Root { get; set; }
        GameObject Slider { get; set; }
        GameObject Rotator { get; set; }
        GameObject Scaler { get; set; }
        GameObject CameraGameObject { get; set; }
        Camera CameraComponent { get; set; }
        bool YAxisMoveIgnore { get; set; }
        bool IsHMDMount { get; }
        bool IsInitFinish { get; }
        GameObject PuppetCamera { get; }
        bool IsVRDeviceCameraSupport { get; }
        bool EnableRaycaster { get; set; }
        bool Is3DRenderingSupport { get; }
        bool StereoEnabled { get; }
        Camera.MonoOrStereoscopicEye stereoActiveEye { get; }
        ISRRaycaster Raycaster(SRRaycastMode raycastType);
        void Create(Action<ISRDeviceMainInput> OnCreate3DInputModelFinish);
        bool Init(Action<ISRDeviceMainInput> OnCreate3DInputModelFinish);
        bool Destroy(bool isImmediate = false);
        void InitSDK(Action<ISRDeviceMainInput> OnDeviceInitFinish);
        Vector3 GetForwardDir();
        Vector3 GetUpDir();
        Vector3 GetRightDir();
        bool GetName(out string name);
        Vector3 GetRootEulerAngles(bool isLocal = false);
        Vector3 GetRootPosition(bool isLocal = false);
        Quaternion GetRootRotation(bool isLocal = false);
        Vector3 GetRootScale();
        Vector3 GetVector3Rotator(bool isLocal = false);
        Vector3 GetSlider(bool isLocal = false);
        Quaternion GetQuaternionRotator(bool isLocal = false);
        Vector3 GetScaler();
        void SetTransformNode(Transform node);
        bool SetCamera(GameObject cameraObject, Action<bool> callback = null, bool isTransformNode = true);
        bool Show();
        bool Hide();
        bool SetRotator(Vector3 angle, bool isLocal = false);
        bool SetRotator(Quaternion rotation, bool isLocal = false);
        bool SetSlider(Vector3 pos, bool isLocal = false);
        bool TranslateSlider(Vector3 pos, bool isLocal = false);
        bool SetScaler(Vector3 scale);
        bool SetRootPosition(Vector3 pos, bool isLocal = false);
        bool TranslateRoot(Vector3 pos, bool isLocal = false);
        bool SetRootRotation(Quaternion rotation, bool isLocal = false);
        bool SetRootEulerAngles(Vector3 angle, bool isLocal = false);
        bool SetRootScale(Vector3 scale);
        bool LookAt(GameObject obj);
        bool LookAt(Vector3 target);
        void SetTrakerType(ETrakerType type);
        void SetTrakerGameObject(GameObject obj);
        void Update();
        float GetStereoConvergence();
        float GetStereoSeparation();
        StereoTargetEyeMask GetStereoTargetEye();
        void SetStereoConvergence(float data);
        void SetStereoSeparation(float data);
        void SetStereoTargetEye(StereoTargetEyeMask eyeMask);
    }

    /// <summary>
    /// The device's key input, as the application sees it.
    /// </summary>
    public interface ISRDeviceKeyCode
    {
        List<VLKeyCode> keyCodes { get; }
        bool anyKey { get; }
        bool anyKeyDown { get; }
        string compositionString { get; }
        Gyroscope gyro { get; }
        bool mousePresent { get; }
        Vector2 mouseScrollDelta { get; }
        void Init();
        bool GetKey(string keyName);
        bool GetKey(VLKeyCode key);
        bool GetKeyDown(string keyName);
        bool GetKeyDown(VLKeyCode key);
        bool GetKeyUp(string keyName);
        bool GetKeyUp(VLKeyCode key);
        VLKeyCode[] GetVLKeyCode();
    }

    /// <summary>
    /// One hand controller of the device.
    /// </summary>
    public interface ISRDeviceGamePad
    {
        int ID { get; set; }
        GameObject gameobject { get; set; }
        bool anyKeyDown { get; }
        ISRRaycaster Raycaster(SRRaycastMode raycastType = SRRaycastMode.Default);
        ISRRaycaster AddRaycaster(SRRaycastMode raycastType);
        void GetCursor(Action<GameObject> callBack);
        void PlayAnimation(string strAni);
        void SetModelShow(bool bShow);
        int GetControlIndex(Transform target);
        void Process();
        bool Is3DDevice();
        bool Shock(float time, int strength);
        GameObject GetGameObject(string path);
        Vector3? GetGamePadPosition();
        Ray? GetGamePadRay();
        void ChangePadModel(GameObject abObject, Action<GameObject> callback);
        void SetModelLocalRotation(Vector3 rotation);
        void SetModelLocalScate(Vector3 scale);
        void SetModelLocalPositon(Vector3 pos);
        void Destroy();
        void CheckRaycastExist();
    }
}

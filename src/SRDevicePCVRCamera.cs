/*
 * Adapts a PC VR rig to the ISRDeviceMainInput contract and registers it under the key
 * SRDevicePCVRInput. Create loads the camera prefab from an asset bundle, makes it a persistent
 * root and starts the SRPCVRDevice singleton. InitSDK then takes the rig's camera, head and hand
 * objects from that singleton, parents the rig's camera root under the root and builds raycasters
 * on the camera, so Create's load callback must have run before InitSDK is called. After that, the
 * getters and setters read or write four shared nodes: the root, the slider (the head) and the
 * rotator and scaler (both the rig's camera root). Each node or camera accessor checks its target
 * for null first and then returns false, a zero value or nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using SRInputDeviceLib;
using Autofac;

[RegisterAttribute(typeof(ISRDeviceMainInput), "SRDevicePCVRInput")]
public class SRDevicePCVRCamera : ISRDeviceMainInput
{
    /// <summary>
    /// Name given to the instantiated prefab; GetName reports it back while the root is that
    /// instance.
    /// </summary>
    private const string ROOTNAME = "[SRCameraRoot]";

    #region 成员变量
    /// <summary>
    /// Holds one raycaster per mode, filled with POINT and CONE on the current camera by
    /// SetRaycasterEnable; entries are dropped by the callback handed to the factory.
    /// </summary>
    private Dictionary<SRRaycastMode, ISRRaycaster> dicraycast = new Dictionary<SRRaycastMode, ISRRaycaster>();

    private GameObject m_root;
    private GameObject m_slider;
    private GameObject m_rotator;
    private GameObject m_Scaler;
    private GameObject m_cameraObject;
    /// <summary>
    /// Camera component used by the stereo accessors and by raycaster creation; it is set by
    /// InitSDK or SetCamera.
    /// </summary>
    private Camera m_culCamera;
    private bool m_isInitFinish = false;
    private bool m_yAxisMoveIgnore = false;

    /// <summary>
    /// Hand and hand-model objects taken from the device singleton by InitSDK.
    /// </summary>
    GameObject _leftWand = null;
    GameObject _rightWand = null;
    GameObject _leftWandModel = null;
    GameObject _rightWandModel = null;

    private ISRInputAssetLoader inputAssetLoader = null;

    /// <summary>
    /// Resolved from the DI container on first use, with the key SRVLInputManager reports at that
    /// moment, and then cached, so a later key change does not switch loaders.
    /// </summary>
    private ISRInputAssetLoader InputAssetLoader
    {
        get
        {
            if (inputAssetLoader == null)
            {
                inputAssetLoader = DependencyInjection.Container.ResolveKeyed <ISRInputAssetLoader>(SRVLInputManager.GetcurrentAssetLoaderKey());
            }
            return inputAssetLoader;
        }
    }
    #endregion

    #region 属性
    public GameObject Root
    {
        set { m_root = value; }
        get { return m_root; }
    }

    public GameObject Slider
    {
        set { m_slider = value; }
        get { return m_slider; }
    }

    public GameObject Rotator
    {
        set { m_rotator = value; }
        get { return m_rotator; }
    }

    public GameObject Scaler
    {
        set { m_Scaler = value; }
        get { return m_Scaler; }
    }

    public GameObject CameraGameObject
    {
        set { m_cameraObject = value; }
        get { return m_cameraObject; }
    }

    public Camera CameraComponent
    {
        set { m_culCamera = value; }
        get { return m_culCamera; }
    }

    public bool YAxisMoveIgnore
    {
        set { m_yAxisMoveIgnore = value; }
        get { return m_yAxisMoveIgnore; }
    }

    public bool IsHMDMount
    {
        get { return true; }
    }

    public bool IsInitFinish
    {
        get { return m_isInitFinish; }
    }

    public GameObject PuppetCamera
    {
        get { return null; }
    }

    public bool IsVRDeviceCameraSupport
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Returns null for a mode until SetRaycasterEnable has built it, or after its entry has been
    /// removed.
    /// </summary>
    public ISRRaycaster Raycaster(SRRaycastMode raycastType)
    {
        if (dicraycast.ContainsKey(raycastType))
        {
            return dicraycast[raycastType];
        }
        return null;
    }

    private bool enableRaycaster;

    /// <summary>
    /// Setting this also creates or toggles the POINT and CONE raycasters, so m_culCamera must be
    /// assigned first; InitSDK and SetCamera set the camera before they assign true.
    /// </summary>
    public bool EnableRaycaster
    {
        get { return enableRaycaster; }
        set
        {
            enableRaycaster = value;
            SetRaycasterEnable(value);
        }
    }

    public bool Is3DRenderingSupport
    {
        get { return false; }
    }

    #endregion

    #region 方法实现

    /// <summary>
    /// The load is asynchronous and the lambda runs when it completes; if the bundle gives null,
    /// the lambda returns early, so m_root stays unset and OnCreate3DInputModelFinish is never
    /// called.
    /// </summary>
    public void Create(Action<ISRDeviceMainInput> OnCreate3DInputModelFinish)
    {
        string cameraAssetPath = Path.Combine(InputAssetLoader.CameraAssetPath, InputAssetLoader.CameraAssetName);
        
        SRAssetBoundleLoader.Instance.LoadAssetBundle<GameObject>(cameraAssetPath, (GameObject assetGo) =>
        {
            if (null == assetGo)
            {
                return;
            }
            m_root = GameObject.Instantiate(assetGo);
            m_root.name = ROOTNAME;
            // The device singleton is started only after the root exists; InitSDK needs both the
            // singleton's objects and m_root.
            GameObject.DontDestroyOnLoad(m_root);

            SRSingleton<SRPCVRDevice>.Instance.Start();

            if (OnCreate3DInputModelFinish != null)
            {
                OnCreate3DInputModelFinish(this);
            }
        });
    }

    /// <summary>
    /// 初始化，创建树状结构
    /// </summary>
    public bool Init(Action<ISRDeviceMainInput> OnCreate3DInputModelFinish)
    {
        // InitTreeStructure always returns true, so Init reports success before the asynchronous
        // load in Create has finished, or even if that load fails.
        m_isInitFinish = InitTreeStructure();
        Create(OnCreate3DInputModelFinish);
        return m_isInitFinish;
    }

    /// <summary>
    /// 销毁初始化出来的内容
    /// </summary>
    public bool Destroy(bool isImmediate = false)
    {
        // Unregisters the device under its registration key before its scene objects are
        // destroyed.
        SRVLInputManager.RemoveDevice("SRDevicePCVRInput");
        GameObject.Destroy(m_root);

        // Returns false when no root was ever assigned or the root has already been destroyed.
        if (m_root == null)
        {
            return false;
        }

        if (isImmediate == true)
        {
            GameObject.DestroyImmediate(m_root);
        }
        else
        {
            GameObject.Destroy(m_root);
        }

        // With these references cleared, the root, slider and rotator getters return zero values
        // and their setters return false.
        m_root = null;
        m_rotator = null;
        m_slider = null;
        m_cameraObject = null;
        m_culCamera = null;

        // With the table empty, the next EnableRaycaster assignment builds new raycasters.
        dicraycast.Clear();
        return true;
    }

    /// <summary>
    /// 创建树状结构
    /// </summary>
    private bool InitTreeStructure()
    {
        return true;
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public void InitSDK(Action<ISRDeviceMainInput> OnDeviceInitFinish)
    {
        // Reads the rig from the SRPCVRDevice singleton started in Create; m_root must already
        // exist because the camera root is parented under it below.
        GameObject cameraRoot = SRSingleton<SRPCVRDevice>.Instance.CameraRoot;
        CameraGameObject = SRSingleton<SRPCVRDevice>.Instance.Camera;
        m_culCamera = CameraGameObject.GetComponent<Camera>();

        _leftWand = SRSingleton<SRPCVRDevice>.Instance.LeftHand;
        _rightWand = SRSingleton<SRPCVRDevice>.Instance.RightHand;
        _leftWandModel = SRSingleton<SRPCVRDevice>.Instance.RightHandModel; //调换左右手（因为AddPrefab后，左右手名称相反）
        _rightWandModel = SRSingleton<SRPCVRDevice>.Instance.LeftHandModel;
        
        // From here on the scaler and the rotator are the same camera-root object, so scaling and
        // rotating act on one transform, while the slider moves only the head object.
        cameraRoot.transform.SetParent(m_root.transform);
        m_Scaler = cameraRoot;
        m_rotator = cameraRoot;
        m_slider = SRSingleton<SRPCVRDevice>.Instance.Head;
        // Builds the raycasters on the rig camera read above, or re-enables them if they already
        // exist.
        EnableRaycaster = true;

        if (OnDeviceInitFinish != null)
        {
            OnDeviceInitFinish(this);
        }
    }
    /// <summary>
    /// 获取相机或者许的正方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetForwardDir()
    {
        // Directions come from the camera object's world axes; without a camera the result is a
        // zero vector, not a unit axis.
        if (m_cameraObject != null)
        {
            return m_cameraObject.transform.forward;
        }
        return new Vector3();
    }

    /// <summary>
    /// 获取相机或者许的上方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetUpDir()
    {
        if (m_cameraObject != null)
        {
            return m_cameraObject.transform.up;
        }
        return new Vector3();
    }

    /// <summary>
    /// 获取相机或者许的右方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetRightDir()
    {
        if (m_cameraObject != null)
        {
            return m_cameraObject.transform.right;
        }
        return new Vector3();
    }


    #region 非成像节点属性


    /// <summary>
    /// 获取名称
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool GetName(out string name)
    {
        // name is set to null first because an out parameter must be assigned on the false path as
        // well.
        name = null;
        if (m_root == null)
        {
            return false;
        }
        name = m_root.name;
        return true;
    }

    /// <summary>
    /// 获得3D设备对象的Euler角
    /// </summary>
    /// <returns></returns>
    public Vector3 GetRootEulerAngles(bool isLocal = false)
    {
        if (m_root != null)
        {
            // isLocal selects values relative to the parent; otherwise world values are returned.
            return isLocal ? m_root.transform.localEulerAngles : m_root.transform.eulerAngles;
        }
        return new Vector3();
    }

    /// <summary>
    /// 获得3D设备对象的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetRootPosition(bool isLocal = false)
    {
        if (m_root != null)
        {
            return isLocal ? m_root.transform.localPosition : m_root.transform.position;
        }
        return new Vector3();
    }

    /// <summary>
    /// 获得3D设备对象的Quaternion角
    /// </summary>
    /// <returns></returns>
    public Quaternion GetRootRotation(bool isLocal = false)
    {
        if (m_root != null)
        {
            // Without a root the result is new Quaternion(), which is all zeros, not
            // Quaternion.identity.
            return isLocal ? m_root.transform.localRotation : m_root.transform.rotation;
        }
        return new Quaternion();
    }

    /// <summary>
    /// Only the local scale is read; without a root the result is a zero vector, not (1,1,1).
    /// </summary>
    public Vector3 GetRootScale()
    {
        if (m_root != null)
        {
            return m_root.transform.localScale;
        }
        return new Vector3();
    }

    #endregion

    #region 相机节点属性

    /// <summary>
    /// 获得3D设备XYZ轴欧拉角
    /// </summary>
    /// <returns></returns>
    public Vector3 GetVector3Rotator(bool isLocal = false)
    {
        // After InitSDK the rotator is the rig's camera root, so these values describe that node,
        // not the headset camera.
        if (m_rotator != null)
        {
            return isLocal ? m_rotator.transform.localEulerAngles : m_rotator.transform.eulerAngles;
        }
        return new Vector3();
    }


    /// <summary>
    /// 获得3D设备的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetSlider(bool isLocal = false)
    {
        // Reads the slider node, which InitSDK sets to the head object.
        if (m_slider != null)
        {
            return isLocal ? m_slider.transform.localPosition : m_slider.transform.position;
        }
        return new Vector3();
    }

    /// <summary>
    /// 获得3D设备的Quaternion
    /// </summary>
    /// <returns></returns>
    public Quaternion GetQuaternionRotator(bool isLocal = false)
    {
        if (m_rotator != null)
        {
            return isLocal ? m_rotator.transform.localRotation : m_rotator.transform.rotation;
        }
        return new Quaternion();
    }

    public Vector3 GetScaler()
    {
        if (m_Scaler != null)
        {
            return m_Scaler.transform.localScale;
        }
        return new Vector3();
    }

    public void SetTransformNode(Transform node)
    {
    }
    /// <summary>
    /// 设置成像节点属性
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool SetCamera(GameObject cameraObject, Action<bool> callback = null, bool isTransformNode = true)
    {
        // A null object is reported through both the callback and the return value.
        if (cameraObject == null)
        {
            if (callback != null)
            {
                callback(false);
            }
            return false;
        }

        // The root is replaced before the camera lookup, so from here on the root getters and
        // setters act on cameraObject, even if no camera is found next.
        m_root = cameraObject;
        m_culCamera = cameraObject.GetComponent<Camera>();
        // Searches the object first and then its children; GetComponentInChildren also checks the
        // object itself and returns the first match.
        if (m_culCamera == null)
        {
            m_culCamera = cameraObject.GetComponentInChildren<Camera>();
        }

        if (m_culCamera == null)
        {
            if (callback != null)
            {
                callback(false);
            }
            return false;
        }
        // The camera may sit on a child of cameraObject; Show, Hide and the direction getters use
        // this object.
        m_cameraObject = m_culCamera.gameObject;
        // Uses the camera just found; raycasters on an earlier camera are rebuilt on this one.
        EnableRaycaster = true;

        if (callback != null)
        {
            callback(true);
        }
        return true;
    }

    /// <summary>
    /// 显示成像节点
    /// </summary>
    /// <param name="roots"></param>
    /// <returns></returns>
    public bool Show()
    {
        if (m_cameraObject == null)
        {
            return false;
        }
        // Changes only the camera object's active state; the root and the rig nodes stay as they
        // are.
        m_cameraObject.SetActive(true);
        return true;
    }

    /// <summary>
    /// 隐藏成像节点
    /// </summary>
    /// <param name="roots"></param>
    /// <returns></returns>
    public bool Hide()
    {
        if (m_cameraObject == null)
        {
            return false;
        }
        m_cameraObject.SetActive(false);
        return true;
    }

    /// <summary>
    /// 左右旋转
    /// </summary>
    /// <param name="a"></param>
    public bool SetRotator(Vector3 angle, bool isLocal = false)
    {
        // Euler overload; the Quaternion overload below writes the same node.
        if (m_rotator == null)
        {
            return false;
        }

        if (isLocal)
        {
            // Assigning Euler angles replaces the rotation and does not add to it: setting
            // (0,90,0) twice leaves the node at 90 degrees.
            m_rotator.transform.localEulerAngles = angle;
        }
        else
        {
            m_rotator.transform.eulerAngles = angle;
        }
        return true;
    }


    /// <summary>
    /// 上下移动
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool SetSlider(Vector3 pos, bool isLocal = false)
    {
        if (m_slider == null)
        {
            return false;
        }

        if (isLocal)
        {
            m_slider.transform.localPosition = pos;
        }
        else
        {
            m_slider.transform.position = pos;
        }

        return true;
    }

    /// <summary>
    /// 在已有的坐标上移动
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool TranslateSlider(Vector3 pos, bool isLocal = false)
    {
        if (m_slider == null)
        {
            return false;
        }

        if (isLocal)
        {
            // Translate adds to the current position: with Space.Self, (0,0,1) moves one unit
            // along the slider's own forward axis, while Space.World moves it along world Z.
            m_slider.transform.Translate(pos, Space.Self);
        }
        else
        {
            m_slider.transform.Translate(pos, Space.World);
        }
        return true;
    }

    /// <summary>
    /// 左右旋转
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public bool SetRotator(Quaternion rotation, bool isLocal = false)
    {
        if (m_rotator == null)
        {
            return false;
        }

        if (isLocal)
        {
            m_rotator.transform.localRotation = rotation;
        }
        else
        {
            m_rotator.transform.rotation = rotation;
        }
        return true;
    }

    /// <summary>
    /// Writes only the local scale; after InitSDK this scales the camera root, which is also the
    /// rotator.
    /// </summary>
    public bool SetScaler(Vector3 scale)
    {
        if (m_Scaler == null)
        {
            return false;
        }
        m_Scaler.transform.localScale = scale;
        return true;
    }

    /// <summary>
    /// The root setters move the whole prefab instance, or the object passed to SetCamera, together
    /// with the rig parented under it.
    /// </summary>
    public bool SetRootPosition(Vector3 pos, bool isLocal = false)
    {
        if (m_root == null)
        {
            return false;
        }

        if (isLocal)
        {
            m_root.transform.localPosition = pos;
        }
        else
        {
            m_root.transform.position = pos;
        }

        return true;
    }

    public bool TranslateRoot(Vector3 pos, bool isLocal = false)
    {
        if (m_root == null)
        {
            return false;
        }

        if (isLocal)
        {
            m_root.transform.Translate(pos, Space.Self);
        }
        else
        {
            m_root.transform.Translate(pos, Space.World);
        }
        return true;
    }


    public bool SetRootRotation(Quaternion rotation, bool isLocal = false)
    {
        if (m_root == null)
        {
            return false;
        }

        if (isLocal)
        {
            m_root.transform.localRotation = rotation;
        }
        else
        {
            m_root.transform.rotation =  rotation;
        }
        return true;
    }

    public bool SetRootEulerAngles(Vector3 angle, bool isLocal = false)
    {
        if (m_root == null)
        {
            return false;
        }

        if (isLocal)
        {
            m_root.transform.localEulerAngles = angle;
        }
        else
        {
            m_root.transform.eulerAngles =  angle;
        }
        return true;
    }

    public bool SetRootScale(Vector3 scale)
    {
        if (m_root == null)
        {
            return false;
        }
        m_root.transform.localScale = scale;
        return true;
    }

    /// <summary>
    /// 朝向目标
    /// </summary>
    /// <param name="obj"></param>
    public bool LookAt(GameObject obj)
    {
        // Turns the rotator so its forward axis points at the target's world position; this
        // overwrites any rotation set through SetRotator.
        if (obj == null || m_rotator == null)
        {
            return false;
        }

        m_rotator.transform.LookAt(obj.transform.position);
        return true;
    }

    /// <summary>
    /// 朝向目标
    /// </summary>
    /// <param name="obj"></param>
    public bool LookAt(Vector3 target)
    {
        if (m_rotator == null)
        {
            return false;
        }

        m_rotator.transform.LookAt(target);
        return true;
    }

    public void SetTrakerType(ETrakerType type)
    {

    }

    public void SetTrakerGameObject(GameObject obj)
    {

    }

    public void Update()
    {

    }

    #endregion 相机节点属性



    #region Stereo Rendering

    public bool StereoEnabled
    {
        get
        {
            // Without a camera the stereo getters return false, Mono, 0 or None, and the setters
            // do nothing.
            if (m_culCamera == null)
            {
                return false;
            }

            return m_culCamera.stereoEnabled;
        }
    }

    public Camera.MonoOrStereoscopicEye stereoActiveEye
    {
        get
        {
            if (m_culCamera == null)
            {
                return Camera.MonoOrStereoscopicEye.Mono;
            }

            return m_culCamera.stereoActiveEye;
        }
    }

    public float GetStereoConvergence()
    {
        if (m_culCamera == null)
        {
            return 0.0f;
        }

        return m_culCamera.stereoConvergence;
    }

    public float GetStereoSeparation()
    {
        if (m_culCamera == null)
        {
            return 0.0f;
        }

        return m_culCamera.stereoSeparation;
    }

    public StereoTargetEyeMask GetStereoTargetEye()
    {
        if (m_culCamera == null)
        {
            return StereoTargetEyeMask.None;
        }

        return m_culCamera.stereoTargetEye;
    }

    public void SetStereoConvergence(float data)
    {
        if (m_culCamera == null)
        {
            return;
        }
        m_culCamera.stereoConvergence = data;
    }

    public void SetStereoSeparation(float data)
    {
        if (m_culCamera == null)
        {
            return;
        }
        m_culCamera.stereoSeparation = data;
    }

    public void SetStereoTargetEye(StereoTargetEyeMask eyeMask)
    {
        if (m_culCamera == null)
        {
            return;
        }
        m_culCamera.stereoTargetEye = eyeMask;
    }

    #endregion

    #region Raycast
    /// <summary>
    /// Iterates over a copy of the values because destroying a component can run a callback that
    /// removes its entry from dicraycast during the loop.
    /// </summary>
    void SetRaycasterEnable(bool enable)
    {
        // Raycasters built on another camera are destroyed, and their removal callbacks drop them,
        // so that they are built again on m_culCamera below.
        foreach (ISRRaycaster raycaster in new List<ISRRaycaster>(dicraycast.Values))
        {
            // Only raycasters that are Components can be checked and destroyed this way; any other
            // implementation is left as it is.
            if (raycaster is Component built && built.gameObject != m_culCamera.gameObject)
            {
                GameObject.DestroyImmediate(built);
            }
        }
        // Created once per mode and camera; later calls only toggle enabled.
        if (false == dicraycast.ContainsKey(SRRaycastMode.POINT))
        {
            // The removal callback keeps the table in step with the component, so once it fires,
            // the next call creates a new POINT raycaster.
            dicraycast[SRRaycastMode.POINT] = SRRaycasterFactory.createRay(SRRaycastMode.POINT, m_culCamera.gameObject, ()=> 
            {
                dicraycast.Remove(SRRaycastMode.POINT);
            });
            dicraycast[SRRaycastMode.POINT].Init();
            // POINT combines a ray test and a sphere test, while CONE below uses only a cone test.
            dicraycast[SRRaycastMode.POINT].raycastMethodContainer.Add(SRRaycastMethodMode.RAY);
            dicraycast[SRRaycastMode.POINT].raycastMethodContainer.Add(SRRaycastMethodMode.SPHERE);
        }       
        // Runs on every call, so EnableRaycaster = false disables both modes without removing
        // them, and true enables them again.
        dicraycast[SRRaycastMode.POINT].enabled = enable;
        if (false == dicraycast.ContainsKey(SRRaycastMode.CONE))
        {
            dicraycast[SRRaycastMode.CONE] = SRRaycasterFactory.createRay(SRRaycastMode.CONE, m_culCamera.gameObject, () => 
            {
                dicraycast.Remove(SRRaycastMode.CONE);
            });
            dicraycast[SRRaycastMode.CONE].Init();
            dicraycast[SRRaycastMode.CONE].raycastMethodContainer.Add(SRRaycastMethodMode.CONE);
        }
        dicraycast[SRRaycastMode.CONE].enabled = enable;
    }
    #endregion 
    #endregion
}

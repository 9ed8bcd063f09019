/*
 * Drives a keyboard-and-mouse simulator of a VR rig: a head camera and two hand controllers found
 * under a spawned camera object. A generic lazy singleton holds one SRPCVRDevice. Its Start must
 * run first: it finds the rig objects, hands them to the SRPCVRInit singleton, records the hands'
 * rest positions and attaches SRPCVRSetup to the camera root. SRPCVRSetup then calls the device's
 * Update every frame. Update reads keys to switch between camera, left-hand and right-hand control
 * and adjusts the movement and rotation components on those objects. SimulatorCtrlPartSetActive
 * turns on the components of the chosen part and turns off those of the other parts.
 */
using UnityEngine;
using SRInputDeviceLib;
/// <summary>
/// 设置单例模式泛型
/// </summary>
/// <typeparam name="T"></typeparam>
class SRSingleton<T> where T : class,new()
{
    /// <summary>
    /// The instance is created on the first read of Instance through the new() constraint and is
    /// reused for every later read. SRSingleton&lt;SRPCVRDevice&gt; and
    /// SRSingleton&lt;SRPCVRInit&gt; are separate closed types, so each keeps its own instance.
    /// </summary>
    private static T _instance = null;
    /// <summary>
    /// 获取单例对象
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance != null)
                return _instance;
            // The assignment expression stores the new object and returns it in one step.
            return _instance = new T();
        }
    }

}
/// <summary>
/// This is not a MonoBehaviour, so Unity does not call its Start or Update by itself; Update
/// reaches it each frame through SRPCVRSetup.Update.
/// </summary>
class SRPCVRDevice:SRSingleton<SRPCVRDevice>
{
    /// <summary>
    /// 更换左右手柄按键：tab键
    /// </summary>
    public KeyCode changeHand = KeyCode.Tab;
    /// <summary>
    /// 更换控制模式按键：左Alt
    /// </summary>
    public KeyCode changeControlType = KeyCode.LeftAlt;
    /// <summary>
    /// 加速移动按键：左Shift
    /// </summary>
    public KeyCode accelerateMove = KeyCode.LeftShift;
    /// <summary>
    /// 手柄水平移动按键：左ctrl
    /// </summary>
    public KeyCode handHorizontalMove = KeyCode.LeftControl;
    /// <summary>
    /// 手柄移动按键1:左Shitf
    /// </summary>
    public KeyCode stophandmove01 = KeyCode.LeftShift;
    /// <summary>
    /// 手柄移动按键2:鼠标左键
    /// </summary>
    public KeyCode stophandmove02 = KeyCode.Mouse0;
    /// <summary>
    /// 上一次的PCVR控制模式
    /// </summary>
    public SRPCVRCtrlType _preCtrlType;
    /// <summary>
    /// 当前的PCVR控制模式
    /// </summary>
    public SRPCVRCtrlType _ctrlType;
    /// <summary>
    /// 相机根结点
    /// </summary>
    public GameObject CameraRoot;
    /// <summary>
    /// 头盔
    /// </summary>
    public GameObject Head;
    /// <summary>
    /// 相机
    /// </summary>
    public GameObject Camera;
    /// <summary>
    /// 左手柄节点
    /// </summary>
    public GameObject LeftHand;
    /// <summary>
    /// 右手柄节点
    /// </summary>
    public GameObject RightHand;
    /// <summary>
    /// 左手柄外观模型
    /// </summary>
    public GameObject LeftHandModel;
    /// <summary>
    /// 右手柄外观模型
    /// </summary>
    public GameObject RightHandModel;
    /// <summary>
    /// 缓存操作PCVR根节点控制脚本
    /// </summary>
    private SRPCVRMoveByKey _cameraRootMoveCom;
    /// <summary>
    /// 缓存操作左手柄控制脚本
    /// </summary>
    private SRPCVRMoveByMouse _lefthandRootMoveCom;
    /// <summary>
    /// 缓存操作右手柄控制脚本
    /// </summary>
    private SRPCVRMoveByMouse _righthandRootMoveCom;
    /// <summary>
    /// 用于缓存手柄信息的手柄组件
    /// </summary>
    private GameObject wandsObjectForPos;
    /// <summary>
    /// 用于缓存左手柄信息的手柄组件
    /// </summary>
    private GameObject leftWandObjectForPos;
    /// <summary>
    /// 用于缓存右手柄信息的手柄组件
    /// </summary>
    private GameObject rightWandObjectForPos;
    /// <summary>
    /// Must run once before Update. Every rig lookup below uses an exact path under the spawned
    /// "PCVRCamera(Clone)" object, so a renamed or not-yet-spawned rig leaves the fields null, and
    /// Update then logs an error and returns every frame.
    /// </summary>
    public void Start()
    {
        // GameObject.Find only finds active objects, so an inactive rig part also counts as
        // missing here.
        CameraRoot = GameObject.Find("PCVRCamera(Clone)");
        Head = GameObject.Find("PCVRCamera(Clone)/Rotater/Slider");
        Camera = GameObject.Find("PCVRCamera(Clone)/Rotater/Slider/Camera");
        LeftHand = GameObject.Find("PCVRCamera(Clone)/Rotater/LeftHand");
        RightHand = GameObject.Find("PCVRCamera(Clone)/Rotater/RightHand");
        // Head is not part of this check; the steps that follow dereference only the four objects
        // tested here.
        if (CameraRoot == null || Camera == null || LeftHand == null || RightHand == null)
        {
            UnityEngine.Debug.LogError("未找到对应的设备部件物体，请检查相机是否生成成功。");
            return;
        }
        // Each hand needs a direct child named Wand; Transform.Find returns null otherwise, and
        // reading gameObject from it throws.
        LeftHandModel = LeftHand.transform.Find("Wand").gameObject;
        RightHandModel = RightHand.transform.Find("Wand").gameObject;

        // The rig parts are passed to SRPCVRInit before AddComponentsToSimulatorParts is called.
        // The GetComponent calls below take whatever movement components are on the hands at that
        // point, and they cache null if there are none.
        SRSingleton<SRPCVRInit>.Instance.SetCameraRoot(CameraRoot);
        SRSingleton<SRPCVRInit>.Instance.SetCamera(Camera);
        SRSingleton<SRPCVRInit>.Instance.SetLeftHand(LeftHand);
        SRSingleton<SRPCVRInit>.Instance.SetRightHand(RightHand);
        SRSingleton<SRPCVRInit>.Instance.SetLeftHandModel(LeftHandModel);
        SRSingleton<SRPCVRInit>.Instance.SetRightHandModel(RightHandModel);
        SRSingleton<SRPCVRInit>.Instance.AddComponentsToSimulatorParts();
        // Both the current and the previous mode start as camera control.
        _ctrlType = _preCtrlType = SRPCVRCtrlType.CAMER;
        _lefthandRootMoveCom = LeftHand.GetComponent<SRPCVRMoveByMouse>();
        _righthandRootMoveCom = RightHand.GetComponent<SRPCVRMoveByMouse>();


        // These are reset markers, parented under CameraRoot and placed at the hands' start
        // positions. As the camera root later moves or turns they move with it, so
        // SimulatorCtrlPartSetActive can put the hands back at the same offset from the root.
        wandsObjectForPos = new GameObject("HandRoot[ForPosReset]");
        wandsObjectForPos.transform.parent = CameraRoot.transform;
        wandsObjectForPos.transform.position = CameraRoot.transform.position;

        leftWandObjectForPos = new GameObject("leftwand");
        leftWandObjectForPos.transform.parent = wandsObjectForPos.transform;
        leftWandObjectForPos.transform.position = LeftHand.transform.position;

        rightWandObjectForPos = new GameObject("rightwand");
        rightWandObjectForPos.transform.parent = wandsObjectForPos.transform;
        rightWandObjectForPos.transform.position = RightHand.transform.position;

        // The check keeps a second SRPCVRSetup off the root if Start runs again; a second one
        // would make this Update run twice per frame.
        if (CameraRoot.GetComponent<SRPCVRSetup>() == null)
        {
            CameraRoot.AddComponent<SRPCVRSetup>();
        }
    }
    /// <summary>
    /// Runs once per frame through SRPCVRSetup. Mode keys are read before the per-mode handling, so
    /// a mode switch takes effect in the same frame.
    /// </summary>
    public void Update()
    {
        if (CameraRoot == null || Camera == null || LeftHand == null || RightHand == null)
        {
            UnityEngine.Debug.LogError("未找到对应的设备部件物体，请检查相机是否生成成功。");
            return;
        }

        // Left Alt flips only between camera and right-hand control. It passes true so that the
        // hands' positions and model rotations are restored when the hand mode is entered; the
        // camera case ignores that flag.
        if (Input.GetKeyDown(changeControlType))
        {
            _preCtrlType = _ctrlType;
            _ctrlType = _ctrlType == SRPCVRCtrlType.CAMER ? SRPCVRCtrlType.RIGHTHAND : SRPCVRCtrlType.CAMER;
            SimulatorCtrlPartSetActive(_ctrlType, true);
        }
        if (_ctrlType == SRPCVRCtrlType.CAMER)
        {
            // Holding the accelerate key raises the camera root's speed to 10, and releasing it
            // sets 5. The move component is fetched lazily and cached. If the root has none, the
            // early return also skips the cursor lock at the end of this method.
            if (Input.GetKeyDown(accelerateMove))
            {
                _cameraRootMoveCom = _cameraRootMoveCom == null ? CameraRoot.GetComponent<SRPCVRMoveByKey>() : _cameraRootMoveCom;
                if (_cameraRootMoveCom == null)
                {
                    return;
                }
                // Once Shift has been pressed, the speed no longer goes back to the component's
                // default of 1; after release it stays at 5.
                _cameraRootMoveCom.MoveSpeed = 10f;
            }

            if (Input.GetKeyUp(accelerateMove))
            {
                _cameraRootMoveCom = _cameraRootMoveCom == null ? CameraRoot.GetComponent<SRPCVRMoveByKey>() : _cameraRootMoveCom;
                if (_cameraRootMoveCom == null)
                {
                    return;
                }
                _cameraRootMoveCom.MoveSpeed = 5f;
            }
        }
        else
        {
            // Tab swaps hands only while a hand mode is active: from the left hand it goes to the
            // right, otherwise to the left, with no transform reset.
            if (Input.GetKeyDown(changeHand))
            {
                _ctrlType = _ctrlType == SRPCVRCtrlType.LEFTHAND ? SRPCVRCtrlType.RIGHTHAND : SRPCVRCtrlType.LEFTHAND;

                SimulatorCtrlPartSetActive(_ctrlType);
            }
            if (_ctrlType == SRPCVRCtrlType.LEFTHAND)
            {
                if (_lefthandRootMoveCom != null)
                {
                    // Holding left Ctrl puts the hand in VERTICAL mode, where mouse Y pushes it
                    // forward, and adds a NORMAL Ctrl entry to the gate in
                    // SRPCVRMoveByMouse.Update, so the hand moves only while Ctrl is down.
                    // Releasing Ctrl returns it to HORIZONTAL mode, where mouse Y moves it up, and
                    // Reset empties the gate so the hand follows the mouse freely again.
                    if (Input.GetKeyDown(KeyCode.LeftControl))
                    {
                        _lefthandRootMoveCom.MoveType = SRMoveByKeyType.VERTICAL;
                        _lefthandRootMoveCom.SetKeyCodesToCtrlMove(new SRKeyCodeDataGroup[]{
                        new SRKeyCodeDataGroup{keyCode=KeyCode.LeftControl,pressType=SRKeyCodePressType.NORMAL}
                    });
                    }

                    if (Input.GetKeyUp(KeyCode.LeftControl))
                    {
                        _lefthandRootMoveCom.MoveType = SRMoveByKeyType.HORIZONTAL;
                        _lefthandRootMoveCom.Reset();
                    }
                }

                // Holding left Shift pauses left-hand movement and releasing it resumes; rotation
                // is not affected.
                if (Input.GetKeyDown(KeyCode.LeftShift))
                {
                    _lefthandRootMoveCom.Enable = false;
                }

                if (Input.GetKeyUp(KeyCode.LeftShift))
                {
                    _lefthandRootMoveCom.Enable = true;
                }
            }
            else if (_ctrlType == SRPCVRCtrlType.RIGHTHAND)
            {
                // Ctrl handling for the right hand mirrors the left hand.
                if (_righthandRootMoveCom != null)
                {
                    if (Input.GetKeyDown(KeyCode.LeftControl))
                    {
                        _righthandRootMoveCom.MoveType = SRMoveByKeyType.VERTICAL;
                        _righthandRootMoveCom.SetKeyCodesToCtrlMove(new SRKeyCodeDataGroup[]{
                        new SRKeyCodeDataGroup{keyCode=KeyCode.LeftControl,pressType=SRKeyCodePressType.NORMAL}
                    });
                    }

                    if (Input.GetKeyUp(KeyCode.LeftControl))
                    {
                        _righthandRootMoveCom.MoveType = SRMoveByKeyType.HORIZONTAL;
                        _righthandRootMoveCom.Reset();
                    }
                }

                // Right-hand movement pauses once both stop keys are held, triggered in the frame
                // the second of them goes down, in either order. Releasing either key resumes
                // movement. With the defaults the pair is left Shift plus the left mouse button.
                if (Input.GetKey(stophandmove01) && Input.GetKeyDown(stophandmove02) || Input.GetKeyDown(stophandmove01) && Input.GetKey(stophandmove02))
                {
                    _righthandRootMoveCom.Enable = false;
                }

                if (Input.GetKeyUp(stophandmove01) || Input.GetKeyUp(stophandmove02))
                {
                    _righthandRootMoveCom.Enable = true;
                }
            }
        }
        // A left click re-locks and hides the cursor, unless an early return above ended the frame
        // first.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            //锁定并隐藏光标
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }
    /// <summary>
    /// 获取手柄物体
    /// </summary>
    /// <param name="index">1.左手柄【索引】，2.右手柄【索引】</param>
    /// <param name="isModel">
    /// false.获取手柄对应的组件物体
    /// true.获取手柄对应的模型物体
    /// </param>
    /// <returns></returns>
    public GameObject GetWandGameObjectByID(int index, bool isModel = false)
    {
        // Index 1 selects the left side and 2 the right; any other index falls through to null.
        // isModel chooses between the hand node and its Wand child found in Start.
        if (isModel)
        {
            if (index == 1)
            {
                return LeftHandModel;
            }
            else if (index == 2)
            {
                return RightHandModel;
            }
        }
        else
        {
            if (index == 1)
            {
                return LeftHand;
            }
            else if (index == 2)
            {
                return RightHand;
            }
        }
        return null;
    }
    /// <summary>
    /// 模拟器PCVR部件激活/反激活
    /// </summary>
    /// <param name="ctrlType"></param>
    /// <param name="isResetTransform"></param>
    private void SimulatorCtrlPartSetActive(SRPCVRCtrlType ctrlType, bool isResetTransform = false)
    {
        // Components are looked up on every call rather than cached, and each one is null-checked,
        // so a missing component is skipped.
        SRPCVRRotateByAxis cameraRootRotate = CameraRoot.GetComponent<SRPCVRRotateByAxis>();
        SRPCVRRotateByAxis cameraRotate = Camera.GetComponent<SRPCVRRotateByAxis>();
        SRPCVRRotateByPoint leftHandRotate = LeftHand.GetComponent<SRPCVRRotateByPoint>();
        SRPCVRRotateByPoint rightHandRotate = RightHand.GetComponent<SRPCVRRotateByPoint>();
        SRPCVRMoveByKey cameraMove = CameraRoot.GetComponent<SRPCVRMoveByKey>();
        // Camera mode turns on axis rotation for the root and the camera and turns off rotation
        // and movement for both hands. A hand mode turns on only that hand's point rotation and
        // mouse movement and turns off the rest. A value that matches no case changes nothing.
        switch (ctrlType)
        {
            case SRPCVRCtrlType.CAMER:
                if (cameraRootRotate != null)
                {
                    cameraRootRotate.Enable = true;
                }
                if (cameraRotate != null)
                {
                    cameraRotate.Enable = true;
                }
                if (leftHandRotate != null)
                {
                    leftHandRotate.Enable = false;
                }
                if (rightHandRotate != null)
                {
                    rightHandRotate.Enable = false;
                }
                
                if (_lefthandRootMoveCom != null)
                {
                    _lefthandRootMoveCom.Enable = false;
                }
                if (_righthandRootMoveCom != null)
                {
                    _righthandRootMoveCom.Enable = false;
                }
                // All three cases lock and hide the cursor.
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                break;
            case SRPCVRCtrlType.LEFTHAND:
                if (cameraRootRotate != null)
                {
                    cameraRootRotate.Enable = false;
                }
                if (cameraRotate != null)
                {
                    cameraRotate.Enable = false;
                }
                if (leftHandRotate != null)
                {
                    leftHandRotate.Enable = true;
                }
                if (rightHandRotate != null)
                {
                    rightHandRotate.Enable = false;
                }
                
                if (_lefthandRootMoveCom != null)
                {
                    _lefthandRootMoveCom.Enable = true;
                }
                if (_righthandRootMoveCom != null)
                {
                    _righthandRootMoveCom.Enable = false;
                }
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;

                // The reset clears the local rotation of both wand models and moves both hands,
                // not just the active one, back to the markers made in Start, which have followed
                // CameraRoot since then.
                if (isResetTransform)
                {
                    LeftHandModel.transform.localEulerAngles = new Vector3(0, 0, 0);
                    RightHandModel.transform.localEulerAngles = new Vector3(0, 0, 0);
                    LeftHand.transform.position = leftWandObjectForPos.transform.position;
                    RightHand.transform.position = rightWandObjectForPos.transform.position;
                }
                break;
            case SRPCVRCtrlType.RIGHTHAND:
                if (cameraRootRotate != null)
                {
                    cameraRootRotate.Enable = false;
                }
                if (cameraRotate != null)
                {
                    cameraRotate.Enable = false;
                }
                if (leftHandRotate != null)
                {
                    leftHandRotate.Enable = false;
                }
                if (rightHandRotate != null)
                {
                    rightHandRotate.Enable = true;
                }
                
                if (_lefthandRootMoveCom != null)
                {
                    _lefthandRootMoveCom.Enable = false;
                }
                if (_righthandRootMoveCom != null)
                {
                    _righthandRootMoveCom.Enable = true;
                }
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                // Same reset as in the left-hand case, again covering both hands.
                if (isResetTransform)
                {
                    LeftHandModel.transform.localEulerAngles = new Vector3(0, 0, 0);
                    RightHandModel.transform.localEulerAngles = new Vector3(0, 0, 0);
                    LeftHand.transform.position = leftWandObjectForPos.transform.position;
                    RightHand.transform.position = rightWandObjectForPos.transform.position;
                }
                break;
        }
       
    }
}

/// <summary>
/// Added to the camera root by SRPCVRDevice.Start; this MonoBehaviour is what gives the device its
/// per-frame call.
/// </summary>
public class SRPCVRSetup : MonoBehaviour
{
    private void Start()
    {
        // Locks and hides the cursor as soon as the component starts, before any mode switch.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        // Instance returns the same device whose Start filled the rig fields; a new instance would
        // have null fields and would log an error every frame.
        SRSingleton<SRPCVRDevice>.Instance.Update();
    }
}

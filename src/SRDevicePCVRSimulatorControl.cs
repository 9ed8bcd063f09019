/*
 * Attaches and configures the simulator's movement components so the PC can stand in for VR
 * hardware. The camera rig is turned by mouse-axis rotation and moved by keys, and each hand can
 * be rotated around a point and moved by the mouse. SRKeyCodeDataGroup pairs a Unity key with a
 * press type, forming the key lists that gate each component. Callers hand the scene objects to
 * the SRPCVRInit singleton through its setters and then call AddComponentsToSimulatorParts; any
 * part not yet set is null and is skipped. Calling it again reconfigures the existing components
 * instead of adding new ones.
 */
using UnityEngine;
using SRInputDeviceLib;

/// <summary>
/// One entry in a gating key list: the key and how it must be pressed.
/// </summary>
public class SRKeyCodeDataGroup
{

    public KeyCode keyCode;
    public SRKeyCodePressType pressType;
}




class SRPCVRInit : SRSingleton<SRPCVRInit>
{
    /// <summary>
    /// Scene references filled by the setters below; each stays null until its setter runs.
    /// </summary>
    private GameObject _cameraRoot = null;
    private GameObject _cameraGo = null;
    private GameObject _lefthandModel = null;
    private GameObject _righthandModel = null;
    private GameObject _lefthand = null;
    private GameObject _righthand = null;

    public void SetCameraRoot(GameObject cameraRoot)
    {
        _cameraRoot = cameraRoot;
    }
    public void SetCamera(GameObject cameraGo)
    {
        _cameraGo = cameraGo;
    }
    public void SetLeftHandModel(GameObject lefthandmodel)
    {
        _lefthandModel = lefthandmodel;
    }
    public void SetRightHandModel(GameObject righthandmodel)
    {
        _righthandModel = righthandmodel;
    }
    public void SetLeftHand(GameObject lefthandGo)
    {
        _lefthand = lefthandGo;
    }
    public void SetRightHand(GameObject righthandGo)
    {
        _righthand = righthandGo;
    }
    /// <summary>
    /// The camera root turns about Y and the camera itself about X, which splits yaw and pitch
    /// across the two objects. Both rotation components start enabled and have no gating keys.
    /// </summary>
    public void AddComponentsToSimulatorParts()
    {
        //指针参数可设置
        AddRotateByAxisComponent(_cameraRoot, SRInputDeviceLib.SRRotateType.Y, true, 1, SRInputDeviceLib.SRAxisXRotateDirectType.OPPOSITEDIRECTION,
                                new SRKeyCodeDataGroup[]
                                 {
                                 });


        AddRotateByAxisComponent(_cameraGo, SRInputDeviceLib.SRRotateType.X, true, 1, SRInputDeviceLib.SRAxisXRotateDirectType.OPPOSITEDIRECTION,
                                new SRKeyCodeDataGroup[]
                                 {
                                 });


        // Hand rotation starts disabled (flag false) and runs at speed 10 instead of the method's
        // default of 5. The hand model is passed as the controller object, and the key list is
        // LeftShift and Mouse0, both NORMAL. The right hand below is set up the same way.
        AddRotateByPointComponent(_lefthand, SRInputDeviceLib.SRRotateType.XY, _lefthandModel, false, 10f, SRAxisXRotateDirectType.THESAMEDIRECTION,
                                new SRKeyCodeDataGroup[]
                                 {
                                     new SRKeyCodeDataGroup
                                     {
                                         keyCode = KeyCode.LeftShift,
                                         pressType = SRKeyCodePressType.NORMAL
                                     },
                                     new SRKeyCodeDataGroup
                                     {
                                         keyCode = KeyCode.Mouse0,
                                         pressType = SRKeyCodePressType.NORMAL
                                     }
                                 });


        AddRotateByPointComponent(_righthand, SRInputDeviceLib.SRRotateType.XY, _righthandModel, false, 10f, SRAxisXRotateDirectType.THESAMEDIRECTION,
                              new SRKeyCodeDataGroup[]
                                {
                                     new SRKeyCodeDataGroup
                                     {
                                         keyCode = KeyCode.LeftShift,
                                         pressType = SRKeyCodePressType.NORMAL
                                     },
                                     new SRKeyCodeDataGroup
                                     {
                                         keyCode = KeyCode.Mouse0,
                                         pressType = SRKeyCodePressType.NORMAL
                                     }
                                });




        // Only the camera root moves by key and starts enabled, at speed 5. The hands' mouse-move
        // components below start disabled.
        AddMoveByKeyComponent(_cameraRoot, SRInputDeviceLib.SRMoveByKeyType.HORIZONTAL, true, 5f,
                                new SRKeyCodeDataGroup[]
                                 {
                                 });

        AddMoveByMouseComponent(_lefthand, SRInputDeviceLib.SRMoveByKeyType.HORIZONTAL, false, 5f,
                                new SRKeyCodeDataGroup[]
                                 {
                                 });

        AddMoveByMouseComponent(_righthand, SRInputDeviceLib.SRMoveByKeyType.HORIZONTAL, false, 5f,
                                new SRKeyCodeDataGroup[]
                                 {
                                 });

    }





    /// <summary>
    /// Fetches the existing component or adds one, so repeated calls never stack duplicates, and a
    /// null object is ignored. Enable is assigned after all other settings. The direction argument
    /// is stored in AxisYRoateDirectType here.
    /// </summary>
    private void AddRotateByAxisComponent(GameObject gObject, SRInputDeviceLib.SRRotateType rType, bool flag = true, float fSpeed = 1f, SRInputDeviceLib.SRAxisXRotateDirectType axisRotateType = SRInputDeviceLib.SRAxisXRotateDirectType.OPPOSITEDIRECTION, params SRKeyCodeDataGroup[] keycodes)
    {
        if (gObject != null)
        {
            SRPCVRRotateByAxis phControl = gObject.GetComponent<SRPCVRRotateByAxis>();
            if (phControl == null)
            {
                phControl = gObject.AddComponent<SRPCVRRotateByAxis>();
            }

            phControl.RotateType = rType;
            phControl.AxisYRoateDirectType = axisRotateType;
            phControl.RotateSpeed = fSpeed;
            phControl.SetKeyCodesToCtrlRotate(keycodes);
            phControl.Enable = flag;
        }
    }

    /// <summary>
    /// Same get-or-add pattern as above. ctrlGo becomes ControllerGo, and the direction argument
    /// goes to AxisXRoateDirectType.
    /// </summary>
    private void AddRotateByPointComponent(GameObject gObject, SRInputDeviceLib.SRRotateType rType, GameObject ctrlGo, bool flag = true, float fSpeed = 5f, SRInputDeviceLib.SRAxisXRotateDirectType axisRotateType = SRInputDeviceLib.SRAxisXRotateDirectType.OPPOSITEDIRECTION, params SRKeyCodeDataGroup[] keycodes)
    {
        if (gObject != null)
        {
            //添加绕固定点旋转控制器
            SRPCVRRotateByPoint phControl = gObject.GetComponent<SRPCVRRotateByPoint>();
            if (phControl == null)
            {
                phControl = gObject.AddComponent<SRPCVRRotateByPoint>();
            }
            phControl.ControllerGo = ctrlGo;
            phControl.RotateType = rType;
            phControl.AxisXRoateDirectType = axisRotateType;
            phControl.RotateSpeed = fSpeed;
            phControl.SetKeyCodesToCtrlRotate(keycodes);
            phControl.Enable = flag;
        }
    }


    /// <summary>
    /// Get-or-add for the key-driven move component; a null object is skipped, and the keycodes
    /// array may be empty.
    /// </summary>
    private void AddMoveByKeyComponent(GameObject gObject, SRInputDeviceLib.SRMoveByKeyType mType, bool flag = true, float fSpeed = 1f, params SRKeyCodeDataGroup[] keycodes)
    {
        if (gObject != null)
        {
            SRPCVRMoveByKey phControl = gObject.GetComponent<SRPCVRMoveByKey>();
            if (phControl == null)
            {
                phControl = gObject.AddComponent<SRPCVRMoveByKey>();
            }

            phControl.MoveType = mType;
            phControl.MoveSpeed = fSpeed;
            phControl.SetKeyCodesToCtrlMove(keycodes);
            phControl.Enable = flag;
        }
    }

    /// <summary>
    /// Same as AddMoveByKeyComponent, but for the mouse-driven move component.
    /// </summary>
    private void AddMoveByMouseComponent(GameObject gObject, SRInputDeviceLib.SRMoveByKeyType mType, bool flag = true, float fSpeed = 1f, params SRKeyCodeDataGroup[] keycodes)
    {
        if (gObject != null)
        {
            SRPCVRMoveByMouse phControl = gObject.GetComponent<SRPCVRMoveByMouse>();
            if (phControl == null)
            {
                phControl = gObject.AddComponent<SRPCVRMoveByMouse>();
            }
            phControl.MoveType = mType;
            phControl.MoveSpeed = fSpeed;
            phControl.SetKeyCodesToCtrlMove(keycodes);
            phControl.Enable = flag;
        }
    }
}

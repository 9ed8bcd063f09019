/*
 * Turns the object it controls from mouse motion while Enable is set, gated like the other
 * simulator components by a list of key conditions that must all hold. Each turn pivots on the
 * object's own position about its current right or up direction, so the object turns in place and
 * its axes follow earlier turns. Unlike SRPCVRRotateByAxis, there is no pitch limit. SRPCVRDevice
 * turns this component on only for the hand being controlled.
 */
using System.Collections.Generic;
using UnityEngine;
using SRInputDeviceLib;

/// <summary>
/// 控制物体绕特定点的旋转
/// </summary>
public class SRPCVRRotateByPoint : MonoBehaviour
{

    /// <summary>
    /// 是否启动物体旋转
    /// </summary>
    public bool Enable;
    /// <summary>
    /// 除鼠标控制该模块外，其余要控制该模块的键位集合
    /// </summary>
    public List<SRKeyCodeDataGroup> List_keyCodeDataExceptMouse { get; private set; } = new List<SRKeyCodeDataGroup>();
    /// <summary>
    /// 旋转速率
    /// </summary>
    public float RotateSpeed = 1f;
    /// <summary>
    /// 物体x轴旋转角度偏移类型
    /// </summary>
    public SRRotateType RotateType = SRRotateType.XY;
    /// <summary>
    /// 物体x轴旋转正方向类型
    /// </summary>
    public SRAxisXRotateDirectType AxisXRoateDirectType = SRAxisXRotateDirectType.THESAMEDIRECTION;

    /// <summary>
    /// 物体控制器
    /// </summary>
    private GameObject _controllerGo;

    /// <summary>
    /// 物体控制器
    /// </summary>
    public GameObject ControllerGo { get => _controllerGo; set => _controllerGo = value; }

    private void Start()
    {

    }

    private void Update()
    {
        if (!Enable)
        {
            return;
        }

        // An empty list rotates every frame. Otherwise every entry must hold, DOWN and UP ones
        // only in their single frame, and unknown press types are ignored.
        if (List_keyCodeDataExceptMouse.Count == 0)
        {
            RotateObject();
        }
        else
        {
            bool rotateFlag = true;
            foreach (var keycodeData in List_keyCodeDataExceptMouse)
            {
                if (keycodeData.pressType == SRKeyCodePressType.DOWN)
                {
                    rotateFlag = rotateFlag && Input.GetKeyDown(keycodeData.keyCode);
                }
                else if (keycodeData.pressType == SRKeyCodePressType.UP)
                {
                    rotateFlag = rotateFlag && Input.GetKeyUp(keycodeData.keyCode);
                }
                else if (keycodeData.pressType == SRKeyCodePressType.NORMAL)
                {
                    rotateFlag = rotateFlag && Input.GetKey(keycodeData.keyCode);
                }
            }
            if (rotateFlag)
            {
                RotateObject();
            }
        }
    }
    /// <summary>
    /// 设置只有鼠标控制旋转
    /// true表示清空其余键位，仅由鼠标控制旋转（List_keyCodeDataExceptMouse.Clear());
    /// </summary>
    /// <param name="flag"></param>
    public void OnlyLeftMouseCtrl(bool flag)
    {
        // Passing false leaves the list unchanged.
        if (flag == true)
        {
            List_keyCodeDataExceptMouse.Clear();
        }

    }
    /// <summary>
    /// 设置控制物体旋转的键位
    /// </summary>
    /// <param name="keycodeDatas"></param>
    public void SetKeyCodesToCtrlRotate(params SRKeyCodeDataGroup[] keycodeDatas)
    {
        foreach (var keycodedata in keycodeDatas)
        {
            // Entries are appended, so duplicates are kept until Reset or OnlyLeftMouseCtrl(true).
            List_keyCodeDataExceptMouse.Add(keycodedata);
        }
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        if (List_keyCodeDataExceptMouse.Count > 0)
        {
            List_keyCodeDataExceptMouse.Clear();
        }

    }
    /// <summary>
    /// 旋转物体
    /// </summary>
    private void RotateObject()
    {
        // Both mouse deltas are read before the controller falls back to this object.
        float rotate_horizontal = Input.GetAxis("Mouse X");
        float rotate_vertical = Input.GetAxis("Mouse Y");
        if (_controllerGo == null)
        {
            _controllerGo = this.gameObject;
        }
        // transform.right and transform.up are the object's local axes expressed in world space,
        // and the angle is RotateSpeed times the mouse delta in degrees: speed 2 with Mouse Y 3
        // gives 6 degrees. A RotateType that matches no case does nothing.
        switch (RotateType)
        {
            case SRRotateType.X:
                // Using the object's own position as the pivot means RotateAround changes only
                // orientation, not position.
                if (AxisXRoateDirectType == SRAxisXRotateDirectType.THESAMEDIRECTION)
                {
                    _controllerGo.transform.RotateAround(_controllerGo.transform.position, _controllerGo.transform.right, RotateSpeed * rotate_vertical);
                }
                else
                {
                    // Negating the axis reverses the pitch direction for the same mouse movement.
                    _controllerGo.transform.RotateAround(_controllerGo.transform.position, -_controllerGo.transform.right, RotateSpeed * rotate_vertical);
                }

                break;
            case SRRotateType.Y:
                // Horizontal mouse movement yaws the object around its up axis.
                _controllerGo.transform.RotateAround(_controllerGo.transform.position, _controllerGo.transform.up, RotateSpeed * rotate_horizontal);
                break;
            case SRRotateType.XY:
                // Pitch is applied first, so the yaw that follows uses the up axis after that
                // pitch.
                if (AxisXRoateDirectType == SRAxisXRotateDirectType.THESAMEDIRECTION)
                {
                    _controllerGo.transform.RotateAround(_controllerGo.transform.position, _controllerGo.transform.right, RotateSpeed * rotate_vertical);
                }
                else
                {
                    _controllerGo.transform.RotateAround(_controllerGo.transform.position, -_controllerGo.transform.right, RotateSpeed * rotate_vertical);
                }
                _controllerGo.transform.RotateAround(_controllerGo.transform.position, _controllerGo.transform.up, RotateSpeed * rotate_horizontal);
                break;
        }
    }
}

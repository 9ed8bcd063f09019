/*
 * Turns the object it controls about its own axes from mouse motion while Enable is set, gated
 * like the move components by a list of key conditions that must all hold. In X and XY modes pitch
 * is kept near ±45 degrees. ConvertToNewXRotateValue maps Unity's 0–360 Euler x to a signed angle
 * so it can be compared against the limit, and RotateObject either applies the mouse pitch or sets
 * the angle back to the limit. SRPCVRDevice turns this component on for the camera root and the
 * camera in camera mode and off in the hand modes.
 */
using System.Collections.Generic;
using UnityEngine;
using SRInputDeviceLib;

/// <summary>
/// 控制物体绕自身坐标轴的旋转
/// </summary>
public class SRPCVRRotateByAxis : MonoBehaviour
{
    /// <summary>
    /// 是否启动物体旋转
    /// </summary>
    public bool Enable;
    /// <summary>
    /// 物体x轴旋转角度偏移类型
    /// </summary>
    public SRRotateType RotateType = SRRotateType.XY;
    /// <summary>
    /// 物体x轴旋转正方向类型
    /// </summary>
    public SRAxisXRotateDirectType AxisYRoateDirectType = SRAxisXRotateDirectType.THESAMEDIRECTION;
    /// <summary>
    /// 除鼠标控制该模块外，其余要控制该模块的键位集合
    /// </summary>
    public List<SRKeyCodeDataGroup> List_keyCodeDataExceptMouse { get; private set; } = new List<SRKeyCodeDataGroup>();
    /// <summary>
    /// 旋转速率
    /// </summary>
    public float RotateSpeed = 1f;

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
        // Passing false leaves the list unchanged; it does not bring back earlier entries.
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
        // Rotate uses local axes and takes the mouse delta directly as degrees, so RotateSpeed 2
        // with Mouse Y 3 pitches 6 degrees. A RotateType value that matches no case does nothing.
        switch (RotateType)
        {
            case SRRotateType.X:
                {
                    // Pitch is applied only while the signed angle is within ±45; outside that
                    // range the frame just sets x to the nearest limit. One step can overshoot: x
                    // 44 plus a 3-degree step gives 47, and the next frame converts 47, finds it
                    // above 45 and sets it to 45.
                    float convertXRotateValue = ConvertToNewXRotateValue(_controllerGo.transform.eulerAngles.x);
                    if (Mathf.Abs(convertXRotateValue) <= 45f)
                    {
                        // Vector3.left instead of right reverses the pitch direction for the same
                        // mouse movement.
                        if (AxisYRoateDirectType == SRAxisXRotateDirectType.THESAMEDIRECTION)
                        {
                            _controllerGo.transform.Rotate(Vector3.right * rotate_vertical * RotateSpeed);
                        }
                        else
                        {
                            _controllerGo.transform.Rotate(Vector3.left * rotate_vertical * RotateSpeed);
                        }
                    }
                    else if (convertXRotateValue < -45f)
                    {
                        // Setting eulerAngles rebuilds the rotation from the three angles, keeping
                        // the current y and z.
                        _controllerGo.transform.eulerAngles = new Vector3(-45f, _controllerGo.transform.eulerAngles.y, _controllerGo.transform.eulerAngles.z);

                    }
                    else if (convertXRotateValue > 45f)
                    {
                        _controllerGo.transform.eulerAngles = new Vector3(45f, _controllerGo.transform.eulerAngles.y, _controllerGo.transform.eulerAngles.z);
                    }
                }
                break;
            case SRRotateType.Y:
                _controllerGo.transform.Rotate(Vector3.up * rotate_horizontal * RotateSpeed);
                break;
            case SRRotateType.XY:
                // Yaw around local up comes first, and the pitch angle is read after it.
                _controllerGo.transform.Rotate(Vector3.up * rotate_horizontal * RotateSpeed);
                float newXRotateValue = ConvertToNewXRotateValue(_controllerGo.transform.eulerAngles.x);
                // Same ±45 rule as X mode, with a 1e-06 tolerance, but out of range the signed
                // angle is clamped: x 310 converts to -50 and becomes -45.
                if (Mathf.Abs(newXRotateValue) - 45f <= 1e-06f)
                {
                    if (AxisYRoateDirectType == SRAxisXRotateDirectType.THESAMEDIRECTION)
                    {
                        _controllerGo.transform.Rotate(Vector3.right * rotate_vertical * RotateSpeed);
                    }
                    else
                    {
                        _controllerGo.transform.Rotate(Vector3.left * rotate_vertical * RotateSpeed);
                    }
                }
                else
                {
                    _controllerGo.transform.eulerAngles = new Vector3(Mathf.Clamp(newXRotateValue, -45f, 45f), _controllerGo.transform.eulerAngles.y, _controllerGo.transform.eulerAngles.z);
                }
                break;
        }
    }
    private float ConvertToNewXRotateValue(float xRotateValue)
    {
        // C# % keeps the dividend's sign, so the result lies in (-360, 360), and the branches fold
        // it into [-180, 180). Examples: 350 gives -10, 30 stays 30, and -190 gives 170. A NaN or
        // infinite input falls through to 0.
        float newXRotateValue = xRotateValue % 360;
        if (newXRotateValue >= 180 && newXRotateValue < 360)
        {
            return newXRotateValue - 360;
        }
        else if (newXRotateValue >= 0 && newXRotateValue < 180)
        {
            return newXRotateValue;
        }
        else if (newXRotateValue < 0 && newXRotateValue >= -180)
        {
            return newXRotateValue;
        }
        else if (newXRotateValue < -180 && newXRotateValue > -360)
        {
            return newXRotateValue + 360;
        }

        return 0f;
    }
}

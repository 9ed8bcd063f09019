using UnityEngine;
using SRInputDeviceLib;

namespace SRInputDeviceLib;

/// <summary>
/// 鼠标移动方式：水平或垂直方向
/// </summary>
public enum SRMoveByMouseType
{
    /// <summary>
    /// Values 0 and 1 are shared in the same order with SRMoveByKeyType.
    /// </summary>
    HORIZONTAL = 0,                  //设备水平方向
    VERTICAL = 1,                       //设备垂直方向
}

/// <summary>
/// 事件类型：正常 常量使用  按键类型：DOWN
/// </summary>
public enum SRKeyCodePressType
{
    /// <summary>
    /// NORMAL means no press edge; DOWN and UP mark the press and release.
    /// </summary>
    NORMAL = 0,          //正常 常量使用
    DOWN = 1,
    UP = 2,
}

/// <summary>
/// 上下移动方式：X 轴或 Y 轴
/// </summary>
public enum SRMoveByKeyType
{
    HORIZONTAL = 0,                  //水平方向 X 轴
    VERTICAL = 1,                    //垂直方向 Y 轴
}

/// <summary>
/// 旋转方式：X 轴、Y 轴或 XY 轴同时旋转
/// </summary>
public enum SRRotateType
{
    X = 0,               //设备水平方向上下俯仰
    Y = 1,               //设备垂直方向左右旋转
    /// <summary>
    /// XY applies the X pitch and the Y turn together.
    /// </summary>
    XY = 2,              //XY轴同时旋转
}

/// <summary>
/// X轴旋转方向：相同方向或相反方向
/// </summary>
public enum SRAxisXRotateDirectType
{
    OPPOSITEDIRECTION = 0,       //相反方向
    THESAMEDIRECTION = 1,       //相同方向
}

/// <summary>
/// 旋转方向：逆时针或顺时针
/// </summary>
public enum SRPointRotateDirectType
{
    OPPOSITEDIRECTION = 0,       //逆时针方向
    /// <summary>
    /// Counterpart of SRAxisXRotateDirectType for point rotation, with the same numeric values.
    /// </summary>
    THESAMEDIRECTION = 1,       //顺时针方向1
}

public enum SRPCVRCtrlType
{
    /// <summary>
    /// 1 and 2 match the controller IDs used for the left and right hands.
    /// </summary>
    CAMER = 0,
    LEFTHAND = 1,
    RIGHTHAND = 2,
}

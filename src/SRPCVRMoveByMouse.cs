/*
 * Moves the object it controls by mouse motion each frame while Enable is set, gated like
 * SRPCVRMoveByKey by a list of key conditions that must all hold. SRPCVRDevice reads one of these
 * from each hand, switches MoveType with left Ctrl and toggles Enable to pause a hand.
 */
using System.Collections.Generic;
using UnityEngine;
using SRInputDeviceLib;

public class SRPCVRMoveByMouse : MonoBehaviour
{
    /// <summary>
    /// 是否启动物体运动
    /// </summary>
    public bool Enable;

    /// <summary>
    /// 除了左(右)Ctrl、L(R)Shift键和Alt键控制该模块外，其余要控制该模块的键位集合
    /// </summary>
    public List<SRKeyCodeDataGroup> List_keyCodeDataExceptRegularkey { get; private set; } = new List<SRKeyCodeDataGroup>();
    /// <summary>
    /// 移动速率
    /// </summary>
    public float MoveSpeed = 1f;
    /// <summary>
    /// 平移物体Y轴方向运动类别
    /// </summary>
    public SRMoveByKeyType MoveType;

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

        // An empty list moves the object every frame. Otherwise all entries must hold, DOWN and UP
        // entries only in their single frame, and other types are ignored. SRPCVRDevice adds a
        // held-Ctrl entry here so the hand moves only while Ctrl is down.
        if (List_keyCodeDataExceptRegularkey.Count == 0)
        {
            MoveObject();
        }
        else
        {
            bool moveFlag = true;
            foreach (var keycodeData in List_keyCodeDataExceptRegularkey)
            {
                if (keycodeData.pressType == SRKeyCodePressType.DOWN)
                {
                    moveFlag = moveFlag && Input.GetKeyDown(keycodeData.keyCode);
                }
                else if (keycodeData.pressType == SRKeyCodePressType.UP)
                {
                    moveFlag = moveFlag && Input.GetKeyUp(keycodeData.keyCode);
                }
                else if (keycodeData.pressType == SRKeyCodePressType.NORMAL)
                {
                    moveFlag = moveFlag && Input.GetKey(keycodeData.keyCode);
                }
            }
            if (moveFlag)
            {
                MoveObject();
            }
        }
    }

    /// <summary>
    /// 设置控制物体运动的键位
    /// </summary>
    /// <param name="keycodeDatas"></param>
    public void SetKeyCodesToCtrlMove(params SRKeyCodeDataGroup[] keycodeDatas)
    {
        // Entries are appended without removing duplicates; SRPCVRDevice pairs each call with
        // Reset when the key is released.
        foreach (var keycodedata in keycodeDatas)
        {
            List_keyCodeDataExceptRegularkey.Add(keycodedata);
        }
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        if (List_keyCodeDataExceptRegularkey.Count > 0)
        {
            List_keyCodeDataExceptRegularkey.Clear();
        }

    }
    /// <summary>
    /// 移动物体
    /// </summary>
    private void MoveObject()
    {
        // With no controller set, the component moves its own object.
        if (_controllerGo == null)
        {
            _controllerGo = this.gameObject;
        }
        // Mouse X moves along local right in both modes; Mouse Y moves along local forward in
        // VERTICAL mode and along local up otherwise. The mouse axes are per-frame deltas and are
        // scaled again by unscaled delta time, so Mouse X 5 at speed 1 and 0.02 s moves 0.1 units.
        if (MoveType == SRMoveByKeyType.VERTICAL)
        {
            ControllerGo.transform.Translate(Vector3.right * Input.GetAxis("Mouse X") * MoveSpeed * Time.unscaledDeltaTime);
            ControllerGo.transform.Translate(Vector3.forward * Input.GetAxis("Mouse Y") * MoveSpeed * Time.unscaledDeltaTime);
        }
        else
        {
            ControllerGo.transform.Translate(Vector3.right * Input.GetAxis("Mouse X") * MoveSpeed * Time.unscaledDeltaTime);
            ControllerGo.transform.Translate(Vector3.up * Input.GetAxis("Mouse Y") * MoveSpeed * Time.unscaledDeltaTime);
        }
    }
}

/*
 * Moves the object it controls using the keyboard axes each frame while Enable is set, optionally
 * only while a set of extra key conditions all hold. SetKeyCodesToCtrlMove fills the gate list and
 * Reset empties it; an empty list means there is no gate. SRPCVRDevice changes MoveSpeed on the
 * instance found on the camera root.
 */
using System.Collections.Generic;
using UnityEngine;
using SRInputDeviceLib;

public class SRPCVRMoveByKey : MonoBehaviour
{
    /// <summary>
    /// 是否启动物体运动
    /// </summary>
    public bool Enable;


    /// <summary>
    /// 除了左（右）Ctrl、L（R）Shift键和Alt键控制该模块外，其余要控制该模块的键位集合
    /// </summary>
    public List<SRKeyCodeDataGroup> List_keyCodeDataExceptRegularkey { get; private set; } = new List<SRKeyCodeDataGroup>();
    /// <summary>
    /// 移动速率
    /// </summary>
    public float MoveSpeed = 1f;
    /// <summary>
    /// 平移物体运动类别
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

    /// <summary>
    /// Every listed entry must hold in this frame. DOWN and UP entries hold only in the single
    /// frame of the press or release, so they allow one frame of movement. Entries with any other
    /// press type are skipped and do not change the result.
    /// </summary>
    private void Update()
    {
        if (!Enable)
        {
            return;
        }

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
        // Entries are appended, so duplicates are kept and earlier entries stay until Reset.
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
        // Translate uses the object's local axes. VERTICAL maps the Vertical axis to forward, and
        // the other mode maps it to up; Horizontal always maps to right. Unscaled delta time keeps
        // the speed independent of Time.timeScale: speed 10, axis 1 and 0.02 s give 0.2 units.
        if (MoveType == SRMoveByKeyType.VERTICAL)
        {
            _controllerGo.transform.Translate(Vector3.forward * Input.GetAxis("Vertical") * MoveSpeed * Time.unscaledDeltaTime);
            _controllerGo.transform.Translate(Vector3.right * Input.GetAxis("Horizontal") * MoveSpeed * Time.unscaledDeltaTime);
        }
        else
        {
            _controllerGo.transform.Translate(Vector3.up * Input.GetAxis("Vertical") * MoveSpeed * Time.unscaledDeltaTime);
            _controllerGo.transform.Translate(Vector3.right * Input.GetAxis("Horizontal") * MoveSpeed * Time.unscaledDeltaTime);
        }
    }
}

/*
 * Wraps Unity's Input so the keys the PC simulator uses for its own controls never reach
 * application code. The static constructor fills the ignore list once, and every key query here
 * checks that list first. The remaining properties pass straight through to Input, while the
 * mouse-button queries report button 0 as never pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SRInputDeviceLib;

static class SRPCVRInput
{
    /// <summary>
    /// Assigned only by the static constructor, so every lookup is a linear scan of the same twelve
    /// keys.
    /// </summary>
    static List<KeyCode> ignoreKeycodeLists;


    static SRPCVRInput()
    {
        List<KeyCode> ignoreList = new List<KeyCode>();
        ignoreList.Add(KeyCode.LeftShift);
        ignoreList.Add(KeyCode.LeftControl);
        ignoreList.Add(KeyCode.LeftAlt);
        ignoreList.Add(KeyCode.Tab);
        ignoreList.Add(KeyCode.W);
        ignoreList.Add(KeyCode.S);
        ignoreList.Add(KeyCode.A);
        ignoreList.Add(KeyCode.D);
        ignoreList.Add(KeyCode.UpArrow);
        ignoreList.Add(KeyCode.DownArrow);
        ignoreList.Add(KeyCode.LeftArrow);
        ignoreList.Add(KeyCode.RightArrow);

        ignoreKeycodeLists = ignoreList;
    }
    /// <summary>
    /// 
    /// 忽略默认快捷键操作
    /// 1）shift
    /// 2）control
    /// 3）alt
    /// 4）W,S,A,D,tab
    /// 5）上下左右键
    /// 
    /// </summary>
    public static bool anyKey
    {
        get
        {
            // Scans every numeric value from 0 through KeyCode.Mouse6, keyboard keys and mouse
            // buttons alike. Holding only W gives false, while W plus Space gives true, because a
            // held ignored key is skipped and the scan goes on.
            for (int i = 0; i <= (int)KeyCode.Mouse6; i++)
            {
                KeyCode ekey = (KeyCode)i;
                if (Input.GetKey(ekey))
                {
                    if (ignoreKeycodeLists.Contains(ekey))
                    {
                        continue;
                    }

                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// 
    /// 忽略默认快捷键操作
    /// 1）shift
    /// 2）control
    /// 3）alt
    /// 4）W,S,A,D,tab
    /// 5）上下左右键
    /// 
    /// </summary>
    public static bool anyKeyDown
    {
        get
        {
            // Same scan as anyKey, but for keys that went down this frame.
            for (int i = 0; i <= (int)KeyCode.Mouse6; i++)
            {
                KeyCode ekey = (KeyCode)i;
                if (Input.GetKeyDown(ekey))
                {

                    if (ignoreKeycodeLists.Contains(ekey))
                    {
                        continue;
                    }

                    return true;
                }
            }
            return false;
        }
    }

    public static Vector2 compositionCursorPos
    {
        get { return Input.compositionCursorPos; }
        set { Input.compositionCursorPos = value; }
    }


    public static Vector3 mousePosition
    {
        get
        {
            return Input.mousePosition;
        }
    }
    public static string compositionString
    {
        get
        {
            return Input.compositionString;
        }
    }
    public static Gyroscope gyro
    {
        get
        {
            return Input.gyro;
        }
    }
    public static bool mousePresent
    {
        get
        {
            return Input.mousePresent;
        }
    }

    public static bool GetKey(KeyCode key)
    {
        // Ignored keys read as not held even while pressed. Keys outside the list, such as Mouse0,
        // pass through to Input.
        if (ignoreKeycodeLists.Contains(key))
        {
            return false;
        }
        return Input.GetKey(key);
    }
    public static bool GetKeyDown(KeyCode key)
    {
        if (ignoreKeycodeLists.Contains(key))
        {
            return false;
        }
        return Input.GetKeyDown(key);
    }
    public static bool GetKeyUp(KeyCode key)
    {
        if (ignoreKeycodeLists.Contains(key))
        {
            return false;
        }
        return Input.GetKeyUp(key);
    }



    public static bool GetMouseButton(int button)
    {
        // Button 0 always reads false here, whereas GetKey(KeyCode.Mouse0) is not filtered,
        // because Mouse0 is not in the ignore list.
        if (button == 0)
        {
            return false;
        }
        return Input.GetMouseButton(button);
    }
    public static bool GetMouseButtonDown(int button)
    {
        if (button == 0)
        {
            return false;
        }
        return Input.GetMouseButtonDown(button);
    }
    public static bool GetMouseButtonUp(int button)
    {
        if (button == 0)
        {
            return false;
        }
        return Input.GetMouseButtonUp(button);
    }





}

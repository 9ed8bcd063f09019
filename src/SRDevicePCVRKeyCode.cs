/*
 * Maps VL key codes onto Unity key codes and string key names, and answers key queries by looking
 * up that table and passing the Unity code to SRPCVRInput, which filters out the simulator's
 * movement keys. The constructor runs Init, which fills keyCodes with the enum values in 0..329
 * and builds one PCVRKeyCodeInfo per value. The three GetKeyCodeInfo overloads then search that
 * list by whichever form of key the caller holds. A key query that finds no entry returns false
 * instead of throwing.
 */
using Autofac;

using SRInputDeviceLib;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Bundles the three forms of one key; two infos are equal only when all three forms match.
/// </summary>
public class PCVRKeyCodeInfo
{
    public VLKeyCode vkeycode;
    public string skeycode;
    public KeyCode keycode;

    public PCVRKeyCodeInfo(VLKeyCode vkeycode, string skeycode, KeyCode keycode)
    {
        this.vkeycode = vkeycode;
        this.skeycode = skeycode;
        this.keycode = keycode;
    }

    public override bool Equals(object p)
    {
        PCVRKeyCodeInfo info = p as PCVRKeyCodeInfo;

        if (info == null)
        {
            return false;
        }
        else
        {
            return info.skeycode == this.skeycode && info.vkeycode == this.vkeycode && info.keycode == this.keycode;
        }
    }

    /// <summary>
    /// Hashes only skeycode. Since Equals also requires an equal skeycode, equal objects still get
    /// equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return skeycode.GetHashCode();
    }
}

static class SRPCVRHelper
{
    /// <summary>
    /// Converts by enum name, not by number: VLKeyCode.Space parses to KeyCode.Space. Enum.Parse
    /// throws ArgumentException when the target enum has no member of that name.
    /// </summary>
    public static KeyCode ToKeyCode(this VLKeyCode vlKeycode)
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), vlKeycode.ToString());
    }

    public static VLKeyCode ToVLKeyCode(this KeyCode keycode)
    {
        return (VLKeyCode)System.Enum.Parse(typeof(VLKeyCode), keycode.ToString());
    }

    /// <summary>
    /// Removes every occurrence of the lower-cased prefix, so "pcvr_Space" becomes "Space". The
    /// match is case-sensitive, so "PCVR_Space" comes back unchanged.
    /// </summary>
    public static string ToKeyName(this string vlKeyname, string prefix = "pcvr_")
    {
        return vlKeyname.Replace(prefix.ToLower(), null);
    }


    /// <summary>
    /// Inverse of ToKeyName: KeyCode.Space gives "pcvr_Space".
    /// </summary>
    public static string ToVLKeyName(this KeyCode keyname, string prefix = "pcvr_")
    {
        return prefix.ToLower() + keyname;
    }

}

[Register(typeof(ISRDeviceKeyCode), "SRDevicePCVRInput")]
public class SRDevicePCVRKeyCode : ISRDeviceKeyCode
{

    List<PCVRKeyCodeInfo> keyCodeInfos = new List<PCVRKeyCodeInfo>();
    public List<VLKeyCode> keyCodes { get; } = new List<VLKeyCode>();

    /// <summary>
    /// The container argument is not used; construction only builds the key tables.
    /// </summary>
    public SRDevicePCVRKeyCode(IContainer container)
    {
        Init();
    }

    public void Init()
    {
        keyCodes.Clear();

        //取key-value中的value 区间为 0~329（VL所有键码）
        foreach (VLKeyCode value in System.Enum.GetValues(typeof(VLKeyCode)))
        {
            // Enum members outside this range get no table entry, so lookups for them find
            // nothing.
            if ((int)value <= 329 && (int)value >= 0)
            {
                keyCodes.Add(value);
            }
        }


        int len = keyCodes.Count;
        for (int i = 0; i < len; i++)
        {
            // Pairs by position: the i-th collected VL code takes the i-th name in
            // SRVLKeyName.pcKeyName, so that array must have at least as many entries, in the same
            // order. The Unity code comes from a numeric cast, unlike ToKeyCode, which matches
            // names.
            var keycodeInfo = new PCVRKeyCodeInfo(keyCodes[i], SRVLKeyName.pcKeyName[i], (KeyCode)keyCodes[i]);
            // keyCodeInfos is not cleared by Init, so a second Init call relies on this Equals
            // check to avoid adding duplicates.
            if (!keyCodeInfos.Contains(keycodeInfo))
            {
                keyCodeInfos.Add(keycodeInfo);
            }
        }
    }

    public PCVRKeyCodeInfo GetKeyCodeInfo(KeyCode keycode)
    {
        return keyCodeInfos.Find(v => v.keycode == keycode);
    }

    public PCVRKeyCodeInfo GetKeyCodeInfo(VLKeyCode vlkeycode)
    {
        return keyCodeInfos.Find(v => v.vkeycode == vlkeycode);
    }

    public PCVRKeyCodeInfo GetKeyCodeInfo(string skeycode)
    {
        return keyCodeInfos.Find(v => v.skeycode == skeycode);
    }


    public virtual bool anyKey { get { return SRPCVRInput.anyKey; } }
    public virtual bool anyKeyDown { get { return SRPCVRInput.anyKeyDown; } }
    public virtual string compositionString { get { return SRPCVRInput.compositionString; } }
    public virtual Gyroscope gyro { get { return SRPCVRInput.gyro; } }
    public virtual bool mousePresent { get { return SRPCVRInput.mousePresent; } }

    public Vector2 mouseScrollDelta
    {
        get
        {
            // Always the zero vector; scroll input is not read.
            return new Vector2();
        }
    }

    public bool GetKey(string keyName)
    {

        PCVRKeyCodeInfo info = GetKeyCodeInfo(keyName);
        try
        {
            // An unknown name gives a null info and therefore false.
            if (info != null)
                return SRPCVRInput.GetKey(info.keycode);
        }
        catch { }

        return false;
    }

    public bool GetKey(VLKeyCode key)
    {
        // When no entry matches, info is null, the dereference throws, and the catch turns that
        // into false. The string and VL overloads below behave the same way.
        PCVRKeyCodeInfo info = GetKeyCodeInfo(key);
        try
        {
            return SRPCVRInput.GetKey(info.keycode);
        }
        catch { }
        return false;
    }

    public bool GetKeyDown(string keyName)
    {
        PCVRKeyCodeInfo info = GetKeyCodeInfo(keyName);
        try
        {
            return SRPCVRInput.GetKeyDown(info.keycode);
        }
        catch { }

        return false;
    }
    public bool GetKeyDown(VLKeyCode key)
    {
        PCVRKeyCodeInfo info = GetKeyCodeInfo(key);
        try
        {
            return SRPCVRInput.GetKeyDown(info.keycode);
        }
        catch { }
        return false;
    }

    public bool GetKeyUp(string keyName)
    {
        PCVRKeyCodeInfo info = GetKeyCodeInfo(keyName);
        try
        {
            return SRPCVRInput.GetKeyUp(info.keycode);
        }
        catch { }

        return false;
    }
    public bool GetKeyUp(VLKeyCode key)
    {
        PCVRKeyCodeInfo info = GetKeyCodeInfo(key);
        try
        {
            return SRPCVRInput.GetKeyUp(info.keycode);
        }
        catch { }

        return false;
    }


    public VLKeyCode[] GetVLKeyCode()
    {
        return keyCodes.ToArray();
    }
}

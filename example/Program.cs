// The host: a console program that does what Unity and the application do around the plug-in. It
// puts a blank placeholder rig into the scene, starts the device, and runs one frame a line typed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SRInputDeviceLib;
using UnityEngine;

/// <summary>
/// The host's asset loader. The camera bundle is a blank placeholder file shipped beside the
/// example; the cursor is a new object.
/// </summary>
[Register(typeof(ISRInputAssetLoader), ExampleAssetLoader.Key)]
public class ExampleAssetLoader : ISRInputAssetLoader
{
    public const string Key = "ExampleAssetLoader";

    public string CameraAssetPath
    {
        get { return Path.Combine(AppContext.BaseDirectory, "AssetBundles"); }
    }

    public string CameraAssetName
    {
        get { return "pcvrcamera"; }
    }

    public void LoadCursorResource(Action<GameObject> callback)
    {
        callback(new GameObject("Cursor"));
    }
}

public static class Host
{
    /// <summary>
    /// Seconds that each typed frame lasts.
    /// </summary>
    public const float FrameTime = 0.1f;

    /// <summary>
    /// Instantiates a blank placeholder rig into the scene, just the objects SRPCVRDevice finds:
    /// the head raised, the hands in front to the left and right.
    /// </summary>
    public static GameObject PlaceRig()
    {
        GameObject prefab = new GameObject("PCVRCamera");
        Transform rotater = AddChild(prefab.transform, "Rotater", Vector3.zero);
        Transform slider = AddChild(rotater, "Slider", new Vector3(0f, 1.7f, 0f));
        AddChild(slider, "Camera", Vector3.zero).gameObject.AddComponent<Camera>();
        AddChild(AddChild(AddChild(rotater, "LeftHand", new Vector3(-0.3f, 1.2f, 0.4f)), "Wand", Vector3.zero), "WandModel", Vector3.zero);
        AddChild(AddChild(AddChild(rotater, "RightHand", new Vector3(0.3f, 1.2f, 0.4f)), "Wand", Vector3.zero), "WandModel", Vector3.zero);
        GameObject rig = GameObject.Instantiate(prefab);
        GameObject.DestroyImmediate(prefab);
        return rig;
    }

    private static Transform AddChild(Transform parent, string name, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        child.localPosition = localPosition;
        return child;
    }

    public static SRDevicePCVRInput Activate()
    {
        return (SRDevicePCVRInput)SRVLInputManager.ActivateDevice("SRDevicePCVRInput", ExampleAssetLoader.Key);
    }

    /// <summary>
    /// Places the rig and activates the device; once the camera rig is loaded, starts the SDK, and
    /// then creates the gamepads.
    /// </summary>
    public static SRDevicePCVRInput Start()
    {
        PlaceRig();
        SRDevicePCVRInput device = Activate();
        device.deviceMainInput.Init(created => created.InitSDK(ready => device.CreateGamePad()));
        return device;
    }

    /// <summary>
    /// Runs one frame from a typed line: the key names held (KeyCode names) and mouse=X,Y. An
    /// unknown word is said and skipped. Gives the line that the frame prints.
    /// </summary>
    public static string Step(SRDevicePCVRInput device, string line)
    {
        List<KeyCode> held = new List<KeyCode>();
        Vector2 mouse = new Vector2();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] xy = word.StartsWith("mouse=") ? word.Substring(6).Split(',') : new string[0];
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                mouse = new Vector2(x, y);
            }
            else if (Enum.TryParse(word, true, out KeyCode key) && Enum.IsDefined(key) && !char.IsDigit(word[0]))
            {
                held.Add(key);
            }
            else
            {
                Console.WriteLine("unknown: " + word);
            }
        }
        PlayerLoop.Frame(held, mouse, FrameTime);
        SRVLInputManager.Update();
        return Report(device);
    }

    private static string Report(SRDevicePCVRInput device)
    {
        ISRDeviceMainInput camera = device.deviceMainInput;
        ISRDeviceKeyCode keys = SRVLInputManager.GetActiveDevicePartManager().GetDevicePartByType<ISRDeviceKeyCode>();
        device.GetGamePadPosition(1, out Vector3 left);
        device.GetGamePadPosition(2, out Vector3 right);
        return string.Format("pad {0} head {1} turn {2} look {3} left {4} right {5} cursor {6} {7} keys [{8}]",
            device.GetGamePad(1).GetControlIndex(null), camera.GetSlider(), camera.GetVector3Rotator(),
            camera.GetForwardDir(), left, right, Cursor.lockState, Cursor.visible ? "shown" : "hidden",
            string.Join(" ", keys.GetVLKeyCode().Where(key => keys.GetKeyDown(key))));
    }

    public static void Main()
    {
        SRDevicePCVRInput device = Start();
        Console.WriteLine("One line a frame of " + FrameTime + " s: the keys held (KeyCode names) and mouse=X,Y.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Step(device, line));
        }
    }
}

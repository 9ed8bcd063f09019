using System;
using Autofac;
using SRInputDeviceLib;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests that build the example's world: at the end it removes the device, the rig
/// and the root, and lets go of every key, so that the next test starts afresh.
/// </summary>
public abstract class World : IDisposable
{
    public void Dispose()
    {
        SRVLInputManager.RemoveDevice("SRDevicePCVRInput");
        foreach (string name in new[] { "[SRCameraRoot]", "PCVRCamera(Clone)", "pcvrcamera" })
        {
            while (GameObject.Find(name) is GameObject go)
            {
                GameObject.DestroyImmediate(go);
            }
        }
        PlayerLoop.Frame(new KeyCode[0], new Vector2(), Host.FrameTime);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    protected static ISRDeviceMainInput NewCamera()
    {
        return DependencyInjection.Container.ResolveKeyed<ISRDeviceMainInput>("SRDevicePCVRInput");
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Math.Abs(expected.x - actual.x) < 1e-3 && Math.Abs(expected.y - actual.y) < 1e-3
            && Math.Abs(expected.z - actual.z) < 1e-3, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// Euler angles compared on the circle, so that 359.9999 is near 0.
    /// </summary>
    protected static void Angles(Vector3 expected, Vector3 actual)
    {
        Func<float, float, float> turn = (a, b) => ((a - b) % 360f + 540f) % 360f - 180f;
        Near(new Vector3(), new Vector3(turn(expected.x, actual.x), turn(expected.y, actual.y), turn(expected.z, actual.z)));
    }
}

/*
 * Plays four frames of keys through PlayerLoop and reads them back through the key interface that
 * the Autofac container resolves under the device's key. The frames check, in order, the press,
 * hold and release of Space.
 */
using Autofac;
using SRInputDeviceLib;
using UnityEngine;
using Xunit;

// The engine, the framework and the device are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class KeyCodeTests
{
    /// <summary>
    /// The key input the application sees, resolved as the framework resolves it.
    /// </summary>
    [Fact]
    public void KeysSeenByTheApplicationHideTheSimulatorKeys()
    {
        ISRDeviceKeyCode keys = DependencyInjection.Container.ResolveKeyed<ISRDeviceKeyCode>("SRDevicePCVRInput");

        // W, LeftShift and Tab are all held here, yet none of them shows, and anyKey stays false.
        PlayerLoop.Frame(new[] { KeyCode.W, KeyCode.LeftShift, KeyCode.Tab }, new Vector2(), 0.1f);
        Assert.False(keys.GetKey(VLKeyCode.W));
        Assert.False(keys.GetKeyDown("pcvr_leftshift"));
        Assert.False(keys.anyKey);

        PlayerLoop.Frame(new[] { KeyCode.W, KeyCode.Space }, new Vector2(), 0.1f);
        Assert.True(keys.GetKey("pcvr_space"));
        Assert.True(keys.GetKey(VLKeyCode.Space));
        Assert.True(keys.GetKeyDown(VLKeyCode.Space));
        Assert.True(keys.anyKey);
        // An unknown key name reads as not held.
        Assert.False(keys.GetKey("pcvr_nosuchkey"));

        PlayerLoop.Frame(new[] { KeyCode.Space }, new Vector2(), 0.1f);
        Assert.True(keys.GetKey("pcvr_space"));
        // On the second frame Space is held but no longer counts as newly pressed.
        Assert.False(keys.GetKeyDown("pcvr_space"));
        Assert.False(keys.GetKeyUp("pcvr_space"));

        PlayerLoop.Frame(new KeyCode[0], new Vector2(), 0.1f);
        // The empty frame releases Space.
        Assert.True(keys.GetKeyUp("pcvr_space"));
        Assert.True(keys.GetKeyUp(VLKeyCode.Space));
        Assert.False(keys.GetKey(VLKeyCode.Space));
        Assert.False(keys.anyKey);
    }
}

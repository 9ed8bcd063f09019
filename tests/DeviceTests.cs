/*
 * Drives the device's life cycle through the stub scene. Activating it registers its parts, and
 * Init loads the asset bundle and sets up the rig. InitSDK, called from Init's callback, places
 * the rig under the root and adds raycasters, and Destroy removes it all. The tests keep the order
 * this needs: the rig is placed before Activate, and Init answers before InitSDK. Two tests change
 * process-wide state, the error stream and the bundle file, and restore it in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using SRInputDeviceLib;
using UnityEngine;
using Xunit;

public class DeviceTests : World
{
    /// <summary>
    /// Activating the device fills its part manager.
    /// </summary>
    [Fact]
    public void ActivatingRegistersTheCameraTheKeysAndTwoPads()
    {
        SRDevicePCVRInput device = Host.Activate();
        SRDevicePartManager parts = SRVLInputManager.GetActiveDevicePartManager();

        Assert.IsType<SRDevicePCVRCamera>(parts.GetDevicePartByType<ISRDeviceMainInput>());
        Assert.Same(parts.GetDevicePartByType<ISRDeviceMainInput>(), device.deviceMainInput);
        Assert.IsType<SRDevicePCVRKeyCode>(parts.GetDevicePartByType<ISRDeviceKeyCode>());
        // The pads come back with IDs 1 and 2, in that order.
        Assert.Equal(new[] { 1, 2 }, parts.GetDevicePartsByType<ISRDeviceGamePad>().Select(pad => pad.ID));
        Assert.Equal("PCVR", device.VRSdkName);
    }

    /// <summary>
    /// Init loads the bundle, names the root and starts the device on the rig.
    /// </summary>
    [Fact]
    public void InitLoadsTheBundleAndStartsTheDevice()
    {
        // The rig must be in the scene before Init, and the no-rig case is the error path tested
        // below.
        GameObject rig = Host.PlaceRig();
        ISRDeviceMainInput camera = Host.Activate().deviceMainInput;
        ISRDeviceMainInput created = null;

        // The callback has already run when Init returns, so created can be checked straight
        // after.
        Assert.True(camera.Init(done => created = done));

        Assert.Same(camera, created);
        Assert.True(camera.GetName(out string name));
        Assert.Equal("[SRCameraRoot]", name);
        Assert.NotNull(rig.GetComponent<SRPCVRSetup>());
        // After Init the key moves and the axis turns are on, while the hands' move and turn are
        // off.
        Assert.True(rig.GetComponent<SRPCVRMoveByKey>().Enable);
        Assert.True(rig.GetComponent<SRPCVRRotateByAxis>().Enable);
        Assert.True(rig.transform.Find("Rotater/Slider/Camera").gameObject.GetComponent<SRPCVRRotateByAxis>().Enable);
        foreach (string hand in new[] { "LeftHand", "RightHand" })
        {
            Transform handTransform = rig.transform.Find("Rotater/" + hand);
            Assert.False(handTransform.gameObject.GetComponent<SRPCVRMoveByMouse>().Enable);
            Assert.False(handTransform.gameObject.GetComponent<SRPCVRRotateByPoint>().Enable);
            // For LeftHand the name becomes Leftwand and then leftwand, so the path is
            // HandRoot[ForPosReset]/leftwand.
            Transform anchor = rig.transform.Find("HandRoot[ForPosReset]/" + hand.Replace("Hand", "wand").ToLower());
            Near(handTransform.position, anchor.position);
        }
    }

    /// <summary>
    /// Init's error paths: with no rig in the scene the device logs and adds nothing; with no bundle
    /// file there is no root and no callback.
    /// </summary>
    [Fact]
    public void InitWithoutRigOrBundleStartsNothing()
    {
        // Console.Error is swapped for a StringWriter to catch the log, and it is put back in
        // finally even if Init throws, so later output still reaches the real stream.
        TextWriter console = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        bool called = false;
        try
        {
            Host.Activate().deviceMainInput.Init(done => called = true);
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.StartsWith("Error: ", log.ToString());
        // Without a rig the callback is still called, although nothing is built.
        Assert.True(called);
        Assert.Null(GameObject.Find("HandRoot[ForPosReset]"));

        Host.PlaceRig();
        // The bundle under AppContext.BaseDirectory is moved aside to make it missing, and moved
        // back in finally so other tests still find it.
        string bundle = Path.Combine(AppContext.BaseDirectory, "AssetBundles", "pcvrcamera");
        File.Move(bundle, bundle + ".away");
        try
        {
            ISRDeviceMainInput camera = Host.Activate().deviceMainInput;
            called = false;
            camera.Init(done => called = true);
            // With no bundle, Init neither calls back nor creates a root, so GetName fails.
            Assert.False(called);
            Assert.False(camera.GetName(out _));
            Assert.Null(GameObject.Find("HandRoot[ForPosReset]"));
        }
        finally
        {
            File.Move(bundle + ".away", bundle);
        }
    }

    /// <summary>
    /// InitSDK puts the rig under the root and builds the camera's raycasters.
    /// </summary>
    [Fact]
    public void InitSdkPutsTheRigUnderTheRootWithItsRaycasters()
    {
        GameObject rig = Host.PlaceRig();
        ISRDeviceMainInput camera = Host.Activate().deviceMainInput;
        ISRDeviceMainInput ready = null;

        // InitSDK is called from inside Init's callback, after the root exists.
        camera.Init(created => created.InitSDK(done => ready = done));

        Assert.Same(camera, ready);
        Assert.True(rig.transform.parent == camera.Root.transform);
        // Rotator and Scaler are both the rig itself, and only the slider is a child.
        Assert.Same(rig, camera.Rotator);
        Assert.Same(rig, camera.Scaler);
        Assert.Same(rig.transform.Find("Rotater/Slider").gameObject, camera.Slider);
        GameObject eye = rig.transform.Find("Rotater/Slider/Camera").gameObject;
        Assert.Same(eye, camera.CameraGameObject);
        ISRRaycaster point = camera.Raycaster(SRRaycastMode.POINT);
        ISRRaycaster cone = camera.Raycaster(SRRaycastMode.CONE);
        // The point raycaster holds ray and then sphere, in that order, and the cone raycaster
        // holds only cone.
        Assert.Equal(new[] { SRRaycastMethodMode.RAY, SRRaycastMethodMode.SPHERE }, point.raycastMethodContainer);
        Assert.Equal(new[] { SRRaycastMethodMode.CONE }, cone.raycastMethodContainer);
        Assert.True(point.enabled && cone.enabled);
        // The cast to Component reaches gameObject, showing that both raycasters sit on the camera
        // object.
        Assert.Same(eye, ((Component)point).gameObject);
        Assert.Same(eye, ((Component)cone).gameObject);
    }

    /// <summary>
    /// Destroy, deferred to the frame's end or immediate, removes the device and the root.
    /// </summary>
    [Fact]
    public void DestroyRemovesTheDeviceAndTheRoot()
    {
        ISRDeviceMainInput camera = Host.Start().deviceMainInput;
        GameObject root = camera.Root;

        // Destroy with no argument clears the part manager at once but defers the root to the
        // frame's end.
        Assert.True(camera.Destroy());
        Assert.Null(SRVLInputManager.GetActiveDevicePartManager());
        // The engine's == counts a destroyed object as null, and before the frame the root is
        // still alive.
        Assert.False(root == null);
        // One frame with no keys and no mouse movement runs the deferred destroys.
        PlayerLoop.Frame(new KeyCode[0], new Vector2(), Host.FrameTime);
        Assert.True(root == null);
        // The cloned rig lay under the root, so it went with it.
        Assert.Null(GameObject.Find("PCVRCamera(Clone)"));
        Assert.False(camera.GetName(out _));
        // With the root gone, the getters fall back to zero.
        Near(new Vector3(), camera.GetSlider());
        Near(new Vector3(), camera.GetForwardDir());

        camera = Host.Start().deviceMainInput;
        root = camera.Root;
        // Destroy(true) removes the root at once, with no frame needed.
        Assert.True(camera.Destroy(true));
        Assert.True(root == null);
        Assert.Null(SRVLInputManager.GetActiveDevicePartManager());
        // A second Destroy answers false, since nothing is left to remove.
        Assert.False(camera.Destroy(true));
    }
}

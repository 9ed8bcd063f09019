using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The simulator's controls, frame by frame as typed into the example.
/// </summary>
public class ControlTests : World
{
    private readonly SRDevicePCVRInput device = Host.Start();
    private readonly Transform rig = GameObject.Find("PCVRCamera(Clone)").transform;

    private string Step(string line)
    {
        return Host.Step(device, line);
    }

    /// <summary>
    /// Which behaviours are enabled: rig turn, camera pitch, then each hand's turn and move.
    /// </summary>
    private string Enabled()
    {
        return string.Concat(new[] { rig.gameObject.GetComponent<SRPCVRRotateByAxis>().Enable,
            rig.Find("Rotater/Slider/Camera").gameObject.GetComponent<SRPCVRRotateByAxis>().Enable,
            rig.Find("Rotater/LeftHand").gameObject.GetComponent<SRPCVRRotateByPoint>().Enable,
            rig.Find("Rotater/LeftHand").gameObject.GetComponent<SRPCVRMoveByMouse>().Enable,
            rig.Find("Rotater/RightHand").gameObject.GetComponent<SRPCVRRotateByPoint>().Enable,
            rig.Find("Rotater/RightHand").gameObject.GetComponent<SRPCVRMoveByMouse>().Enable }
            .Select(on => on ? "1" : "0"));
    }

    /// <summary>
    /// Alt goes camera, right hand, camera, resetting the hands; Tab flips hands outside camera
    /// mode; a left click locks and hides the cursor.
    /// </summary>
    [Fact]
    public void AltAndTabSwitchTheControlledPart()
    {
        Transform left = rig.Find("Rotater/LeftHand");
        Assert.StartsWith("pad -1 ", Step(""));
        Assert.Equal("110000", Enabled());
        left.position = new Vector3(5f, 5f, 5f);
        rig.Find("Rotater/RightHand/Wand").localEulerAngles = new Vector3(0f, 0f, 30f);

        Assert.StartsWith("pad 2 ", Step("LeftAlt"));
        Assert.Equal("000011", Enabled());
        Near(new Vector3(-0.3f, 1.2f, 0.4f), left.position);
        Angles(new Vector3(), rig.Find("Rotater/RightHand/Wand").localEulerAngles);
        Step("");
        Assert.StartsWith("pad 1 ", Step("Tab"));
        Assert.Equal("001100", Enabled());
        Step("");
        Assert.StartsWith("pad 2 ", Step("Tab"));
        Step("");
        Assert.StartsWith("pad -1 ", Step("LeftAlt"));
        Assert.Equal("110000", Enabled());
        Step("");
        Assert.StartsWith("pad -1 ", Step("Tab"));

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Assert.Contains("cursor Locked hidden", Step("Mouse0"));
    }

    /// <summary>
    /// The keys move the rig up/down and sideways, 5 units a second, 10 while Shift is held.
    /// </summary>
    [Fact]
    public void KeysMoveTheRig()
    {
        Step("W");
        Near(new Vector3(0f, 2.2f, 0f), device.deviceMainInput.GetSlider());
        Step("D UpArrow");
        Near(new Vector3(0.5f, 2.7f, 0f), device.deviceMainInput.GetSlider());
        Step("S LeftArrow");
        Near(new Vector3(0f, 2.2f, 0f), device.deviceMainInput.GetSlider());
        Step("LeftShift");
        Step("LeftShift DownArrow");
        Near(new Vector3(0f, 1.2f, 0f), device.deviceMainInput.GetSlider());
        Step("");
        Step("A");
        Near(new Vector3(-0.5f, 1.2f, 0f), device.deviceMainInput.GetSlider());
    }

    /// <summary>
    /// Mouse X turns the rig; mouse up looks up; the pitch is held within 45 degrees.
    /// </summary>
    [Fact]
    public void MouseTurnsTheRigAndPitchesTheCamera()
    {
        Step("mouse=30,0");
        Angles(new Vector3(0f, 30f, 0f), device.deviceMainInput.GetVector3Rotator());
        Step("mouse=0,20");
        Assert.Equal(0.342f, device.deviceMainInput.GetForwardDir().y, 3);
        Step("mouse=0,40");
        Step("");
        Assert.Equal(0.7071f, device.deviceMainInput.GetForwardDir().y, 3);
        Step("mouse=0,-100");
        Step("");
        Assert.Equal(-0.7071f, device.deviceMainInput.GetForwardDir().y, 3);
        Angles(new Vector3(0f, 30f, 0f), device.deviceMainInput.GetVector3Rotator());
    }

    /// <summary>
    /// The mouse moves the active hand, along forward/right while Ctrl is held; Shift freezes
    /// the left hand, Shift with the left button the right hand.
    /// </summary>
    [Fact]
    public void MouseMovesTheActiveHand()
    {
        Transform right = rig.Find("Rotater/RightHand");
        Transform left = rig.Find("Rotater/LeftHand");
        Step("LeftAlt");
        Step("mouse=1,2");
        Near(new Vector3(0.8f, 2.2f, 0.4f), right.position);
        Step("LeftControl");
        Step("LeftControl mouse=0,2");
        Near(new Vector3(0.8f, 2.2f, 1.4f), right.position);
        Step("");
        Step("mouse=0,2");
        Near(new Vector3(0.8f, 3.2f, 1.4f), right.position);
        Step("LeftShift");
        Step("LeftShift Mouse0 mouse=1,0");
        Near(new Vector3(0.8f, 3.2f, 1.4f), right.position);
        Step("mouse=1,0");
        Near(new Vector3(1.3f, 3.2f, 1.4f), right.position);

        Step("Tab");
        Step("LeftShift mouse=1,0");
        Near(new Vector3(-0.3f, 1.2f, 0.4f), left.position);
        Step("mouse=1,0");
        Near(new Vector3(0.2f, 1.2f, 0.4f), left.position);
        Near(new Vector3(1.3f, 3.2f, 1.4f), right.position);
    }

    /// <summary>
    /// With Shift and the left button held, the mouse turns the active hand's model: up and
    /// down pitch it, left and right yaw it about its own up axis (XY and Y modes).
    /// </summary>
    [Fact]
    public void ShiftAndLeftButtonTurnTheHandModel()
    {
        Transform model = rig.Find("Rotater/RightHand/Wand");
        Step("LeftAlt");
        Step("LeftShift Mouse0 mouse=0,1");
        Angles(new Vector3(10f, 0f, 0f), model.localEulerAngles);
        Vector3 up = model.up;
        Step("LeftShift Mouse0 mouse=1,0");
        Near(up, model.up);
        Near(new Vector3(0.1736f, -0.1710f, 0.9698f), model.forward);
        Vector3 turned = model.localEulerAngles;
        Step("mouse=1,1");
        Angles(turned, model.localEulerAngles);

        rig.Find("Rotater/RightHand").gameObject.GetComponent<SRPCVRRotateByPoint>().RotateType = SRInputDeviceLib.SRRotateType.Y;
        Step("LeftShift Mouse0 mouse=1,0");
        Near(up, model.up);
    }
}

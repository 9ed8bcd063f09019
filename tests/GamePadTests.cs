/*
 * Checks, in one scenario, that the device started by Host creates two gamepads bound to the left
 * and right Wand objects under the rig, and that the pads' model, cursor, position and ray calls
 * act on those objects. All steps share the left wand and its WandModel, so their order matters:
 * the model is scaled, turned and moved, then replaced, then hidden and shown again, and only then
 * are positions and rays read. World's Dispose removes the device and rig afterwards.
 */
using System.Collections.Generic;
using SRInputDeviceLib;
using UnityEngine;
using Xunit;

public class GamePadTests : World
{
    /// <summary>
    /// The gamepads are bound to the wands, find their models, and give positions, rays and
    /// controller indexes.
    /// </summary>
    [Fact]
    public void GamePadsDriveTheWands()
    {
        SRDevicePCVRInput device = Host.Start();
        List<int> before = new List<int>();
        List<int> after = new List<int>();
        // Both callbacks record the pad indexes in creation order, so each list must come out as 1
        // then 2.
        device.CreateGamePad(before.Add, after.Add);
        ISRDeviceGamePad left = device.GetGamePad(1);
        ISRDeviceGamePad right = device.GetGamePad(2);
        Transform rig = GameObject.Find("PCVRCamera(Clone)").transform;
        GameObject leftWand = rig.Find("Rotater/LeftHand/Wand").gameObject;
        GameObject rightWand = rig.Find("Rotater/RightHand/Wand").gameObject;
        GameObject model = leftWand.transform.Find("WandModel").gameObject;

        Assert.Equal(new[] { 1, 2 }, before);
        Assert.Equal(new[] { 1, 2 }, after);
        Assert.Same(leftWand, left.gameobject);
        Assert.Same(rightWand, right.gameobject);
        foreach (ISRDeviceGamePad pad in new[] { left, right })
        {
            Assert.NotNull(pad.Raycaster());
            Assert.Equal(new[] { SRRaycastMethodMode.Keyboard }, pad.Raycaster(SRRaycastMode.NearCurve).raycastMethodContainer);
        }

        left.SetModelLocalScate(new Vector3(2f, 2f, 2f));
        // The scale set before SRVLInputManager.Update has not reached the model yet, so it is
        // still 1.
        Near(new Vector3(1f, 1f, 1f), model.transform.localScale);
        SRVLInputManager.Update();
        left.SetModelLocalScate(new Vector3(2f, 2f, 2f));
        left.SetModelLocalRotation(new Vector3(0f, 90f, 0f));
        left.SetModelLocalPositon(new Vector3(0f, 0f, 1f));
        Near(new Vector3(2f, 2f, 2f), model.transform.localScale);
        Angles(new Vector3(0f, 90f, 0f), model.transform.localEulerAngles);
        Near(new Vector3(0f, 0f, 1f), model.transform.localPosition);

        GameObject cursor = null;
        left.GetCursor(loaded => cursor = loaded);
        Assert.Equal("Cursor", cursor.name);
        Assert.True(cursor.transform.parent == leftWand.transform);

        GameObject newModel = new GameObject("NewModel");
        GameObject handedBack = null;
        // Swapping in a new model passes the old WandModel to the callback and deactivates it.
        left.ChangePadModel(newModel, old => handedBack = old);
        Assert.Same(model, handedBack);
        Assert.False(model.activeSelf);
        Assert.True(newModel.transform.parent == leftWand.transform);
        handedBack = null;
        // Swapping in the model that is already in place passes nothing back.
        left.ChangePadModel(newModel, old => handedBack = old);
        Assert.Null(handedBack);
        Assert.Same(newModel, left.GetGameObject("NewModel"));
        left.SetModelShow(false);
        // Hiding the model deactivates the whole wand, so it is shown again before the wand's
        // position is read.
        Assert.False(leftWand.activeSelf);
        left.SetModelShow(true);

        Near(leftWand.transform.position, left.GetGamePadPosition().Value);
        Near(leftWand.transform.position, left.GetGamePadRay().Value.origin);
        Near(new Vector3(0f, 0f, 1f), left.GetGamePadRay().Value.direction);
        Assert.True(device.GetGamePadPosition(2, out Vector3 position));
        Near(rightWand.transform.position, position);
        // Index 3 has no pad, so both lookups return false.
        Assert.False(device.GetGamePadPosition(3, out _));
        Assert.True(device.GetGamePadRay(1, out Ray ray));
        // The device-level ray for pad 1 is expected to point along +y, while the pad's own ray
        // above points along +z.
        Near(new Vector3(0f, 1f, 0f), ray.direction);
        Assert.False(device.GetGamePadRay(3, out _));
        Assert.Equal(1, device.GetControllerIndex(leftWand.transform));
        Assert.Equal(2, device.GetControllerIndex(rightWand.transform));
        // The rig itself is not a controller and maps to -1.
        Assert.Equal(-1, device.GetControllerIndex(rig));
    }
}

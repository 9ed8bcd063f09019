/*
 * Exercises the device's camera interface in the stub scene in two setups. In one, the rig is
 * started by Host.Start and each setter's effect is read back through the matching getter. In the
 * other, NewCamera gives a camera with no rig, so setters answer false and getters zero. Within a
 * test the steps depend on each other, since each assert reads the state left by the calls before
 * it.
 */
using System;
using System.Collections.Generic;
using SRInputDeviceLib;
using UnityEngine;
using Xunit;

public class CameraTests : World
{
    /// <summary>
    /// The camera API moves, turns and scales the root, the head and the rig.
    /// </summary>
    [Fact]
    public void CameraApiSetsAndReadsTheRig()
    {
        ISRDeviceMainInput camera = Host.Start().deviceMainInput;

        Assert.True(camera.SetRootPosition(new Vector3(1f, 2f, 3f)));
        Assert.True(camera.TranslateRoot(new Vector3(1f, 0f, 0f)));
        Assert.True(camera.SetRootEulerAngles(new Vector3(0f, 90f, 0f)));
        // The true flag turns the offset by the root's 90-degree yaw: (0,0,1) becomes (1,0,0), so
        // the root goes from (2,2,3) after the first translate to (3,2,3).
        Assert.True(camera.TranslateRoot(new Vector3(0f, 0f, 1f), true));
        Near(new Vector3(3f, 2f, 3f), camera.GetRootPosition());
        Angles(new Vector3(0f, 90f, 0f), camera.GetRootEulerAngles());
        // A 90-degree turn about y is the quaternion (0, sin 45°, 0, cos 45°), so y is about
        // 0.7071.
        Assert.Equal(0.7071f, camera.GetRootRotation().y, 3);
        Assert.True(camera.SetRootRotation(Quaternion.identity));
        Angles(new Vector3(), camera.GetRootEulerAngles(true));
        Assert.True(camera.SetRootScale(new Vector3(2f, 2f, 2f)));
        Near(new Vector3(2f, 2f, 2f), camera.GetRootScale());
        // Scale goes back to 1 so the slider positions checked next are not doubled.
        Assert.True(camera.SetRootScale(new Vector3(1f, 1f, 1f)));

        // The slider sits 1.7 above the root at (3,2,3), giving 3.7 in y.
        Near(new Vector3(3f, 3.7f, 3f), camera.GetSlider());
        Assert.True(camera.SetSlider(new Vector3(0f, 1f, 0f), true));
        // Setting with true and reading with true work on the same offset, so the 1 that was set
        // plus the 0.5 step reads back as 1.5.
        Assert.True(camera.TranslateSlider(new Vector3(0f, 0.5f, 0f)));
        Near(new Vector3(0f, 1.5f, 0f), camera.GetSlider(true));

        Assert.True(camera.SetRotator(new Vector3(0f, 30f, 0f)));
        Angles(new Vector3(0f, 30f, 0f), camera.GetVector3Rotator());
        // This quaternion is a 90-degree yaw, and the direction checks below follow from it.
        Assert.True(camera.SetRotator(new Quaternion(0f, 0.7071068f, 0f, 0.7071068f), true));
        Assert.Equal(0.7071f, camera.GetQuaternionRotator(true).w, 3);
        // With that yaw, forward (0,0,1) turns to (1,0,0) and right (1,0,0) turns to (0,0,-1),
        // while up stays (0,1,0).
        Near(new Vector3(1f, 0f, 0f), camera.GetForwardDir());
        Near(new Vector3(0f, 0f, -1f), camera.GetRightDir());
        Near(new Vector3(0f, 1f, 0f), camera.GetUpDir());

        // Seen from x 3, z 3, the target lies 10 along x and 10 along z, which is 45 degrees of
        // yaw.
        Assert.True(camera.LookAt(new Vector3(13f, 2f, 13f)));
        Angles(new Vector3(0f, 45f, 0f), camera.GetVector3Rotator());
        GameObject target = new GameObject("Target");
        // (3,2,-7) lies 10 toward -z from the rig at x 3, z 3, a yaw of 180.
        target.transform.position = new Vector3(3f, 2f, -7f);
        Assert.True(camera.LookAt(target));
        Angles(new Vector3(0f, 180f, 0f), camera.GetVector3Rotator());

        Assert.True(camera.SetScaler(new Vector3(2f, 2f, 2f)));
        Near(new Vector3(2f, 2f, 2f), camera.GetScaler());
        // The scaler doubles the slider's 1.5 offset above the root's y of 2: 2 + 1.5 × 2 = 5.
        Near(new Vector3(3f, 5f, 3f), camera.GetSlider());
        Assert.True(camera.GetName(out string name));
        Assert.Equal("[SRCameraRoot]", name);
        // DestroyImmediate takes the target out of the static scene list now, not at a frame's
        // end.
        GameObject.DestroyImmediate(target);
    }

    /// <summary>
    /// The camera API before the rig exists: each setter gives false and each getter zero.
    /// </summary>
    [Fact]
    public void CameraApiWithoutRigGivesFalseAndZero()
    {
        ISRDeviceMainInput camera = NewCamera();
        Vector3 one = new Vector3(1f, 1f, 1f);

        // Because || stops at the first true, a failure here shows only that some call succeeded,
        // not which one.
        Assert.False(camera.SetRootPosition(one) || camera.TranslateRoot(one) || camera.SetRootEulerAngles(one)
            || camera.SetRootRotation(Quaternion.identity) || camera.SetRootScale(one) || camera.SetSlider(one)
            || camera.TranslateSlider(one) || camera.SetRotator(one) || camera.SetRotator(Quaternion.identity)
            || camera.SetScaler(one) || camera.LookAt(one) || camera.LookAt(new GameObject("Target"))
            || camera.GetName(out _) || camera.Show() || camera.Hide());
        foreach (Vector3 zero in new[] { camera.GetRootPosition(), camera.GetRootEulerAngles(), camera.GetRootScale(),
            camera.GetSlider(), camera.GetVector3Rotator(), camera.GetScaler(), camera.GetForwardDir(),
            camera.GetUpDir(), camera.GetRightDir() })
        {
            Near(new Vector3(), zero);
        }
        // The no-rig rotation getters are compared with the default new Quaternion(), not with
        // Quaternion.identity.
        Assert.Equal(new Quaternion(), camera.GetRootRotation());
        Assert.Equal(new Quaternion(), camera.GetQuaternionRotator());
    }

    /// <summary>
    /// SetCamera takes an object whose Camera is on it or on a child; Show and Hide toggle the
    /// camera object; the raycasters move to a newly set camera.
    /// </summary>
    [Fact]
    public void SetCameraTakesAnObjectWithACamera()
    {
        ISRDeviceMainInput camera = NewCamera();
        // Each SetCamera call that has a callback appends its answer, so the list holds the three
        // outcomes in order.
        List<bool> answers = new List<bool>();
        GameObject holder = new GameObject("Holder");
        GameObject eye = new GameObject("Eye");
        eye.transform.SetParent(holder.transform);

        // Null is refused, and so is an object with no Camera on it or below it.
        Assert.False(camera.SetCamera(null, answers.Add));
        Assert.False(camera.SetCamera(holder, answers.Add));
        eye.AddComponent<Camera>();
        // The Camera is found on the child, so the holder becomes the root and the child becomes
        // the camera object.
        Assert.True(camera.SetCamera(holder, answers.Add));

        Assert.Equal(new[] { false, false, true }, answers);
        Assert.Same(holder, camera.Root);
        Assert.Same(eye, camera.CameraGameObject);
        // Hide and Show toggle the camera object, the child, and leave the holder as it is.
        Assert.True(camera.Hide());
        Assert.False(eye.activeSelf);
        Assert.True(camera.Show());
        Assert.True(eye.activeSelf);
        Assert.True(camera.SetCamera(eye));
        Assert.Same(eye, camera.Root);

        GameObject other = new GameObject("Other");
        other.AddComponent<Camera>();
        // Setting another camera moves both raycasters onto it and leaves none on the old camera
        // object.
        Assert.True(camera.SetCamera(other));
        Assert.Same(other, ((Component)camera.Raycaster(SRRaycastMode.POINT)).gameObject);
        Assert.Same(other, ((Component)camera.Raycaster(SRRaycastMode.CONE)).gameObject);
        Assert.Null(eye.GetComponent<SRRaycaster>());
        // Destroying the holder also takes its child eye, because destroying an object destroys
        // its children first.
        GameObject.DestroyImmediate(holder);
        GameObject.DestroyImmediate(other);
    }

    /// <summary>
    /// The stereo settings go to the camera and read back; with no camera, the defaults.
    /// </summary>
    [Fact]
    public void StereoSettingsReadBackThroughTheCamera()
    {
        // With no camera, the convergence that is set is not kept: it still reads 0.
        ISRDeviceMainInput bare = NewCamera();
        bare.SetStereoConvergence(5f);
        Assert.Equal(0f, bare.GetStereoConvergence());
        Assert.Equal(0f, bare.GetStereoSeparation());
        Assert.Equal(StereoTargetEyeMask.None, bare.GetStereoTargetEye());
        Assert.False(bare.StereoEnabled);
        Assert.Equal(Camera.MonoOrStereoscopicEye.Mono, bare.stereoActiveEye);

        // A started device reads its camera's settings, which are convergence 10 and both eyes
        // before any change.
        ISRDeviceMainInput camera = Host.Start().deviceMainInput;
        Assert.Equal(10f, camera.GetStereoConvergence());
        Assert.Equal(StereoTargetEyeMask.Both, camera.GetStereoTargetEye());
        camera.SetStereoConvergence(5f);
        camera.SetStereoSeparation(0.06f);
        camera.SetStereoTargetEye(StereoTargetEyeMask.Left);
        Assert.Equal(5f, camera.GetStereoConvergence());
        Assert.Equal(0.06f, camera.GetStereoSeparation());
        Assert.Equal(StereoTargetEyeMask.Left, camera.GetStereoTargetEye());
        // The value is written through to the Camera component itself.
        Assert.Equal(5f, camera.CameraGameObject.GetComponent<Camera>().stereoConvergence);
    }
}

// Stand-in for the Unity engine's Camera. No headset is here, so stereo rendering is off; the stereo
// settings are stored as the camera is told them.
namespace UnityEngine
{
    public enum StereoTargetEyeMask
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3,
    }

    public class Camera : Component
    {
        public enum MonoOrStereoscopicEye
        {
            Left = 0,
            Right = 1,
            Mono = 2,
        }

        public bool stereoEnabled
        {
            get { return false; }
        }

        public MonoOrStereoscopicEye stereoActiveEye
        {
            get { return MonoOrStereoscopicEye.Mono; }
        }

        public float stereoConvergence { get; set; } = 10f;

        public float stereoSeparation { get; set; } = 0.022f;

        public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
    }
}

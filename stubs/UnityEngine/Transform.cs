// Stand-in for the Unity engine's Transform: position, rotation and scale of an object, relative to
// its parent, with the world values worked out through the parents.
using System.Collections.Generic;
using Matrix4x4 = System.Numerics.Matrix4x4;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    /// <summary>
    /// The place of an object. Children follow their parent's position, rotation and scale.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        private Transform m_parent;

        internal Transform(GameObject owner)
        {
            gameObject = owner;
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>
        /// Read back in 0..360, so it can differ from the angles that were set.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>
        /// Scale, rotation and position of this object and its parents, in the engine's order.
        /// </summary>
        internal Matrix4x4 localToWorld
        {
            get
            {
                Matrix4x4 local = Matrix4x4.CreateScale(localScale.ToNumerics())
                    * Matrix4x4.CreateFromQuaternion(localRotation.ToNumerics())
                    * Matrix4x4.CreateTranslation(localPosition.ToNumerics());
                return m_parent == null ? local : local * m_parent.localToWorld;
            }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = m_parent == null ? new Vector3(1f, 1f, 1f) : m_parent.lossyScale;
                return new Vector3(parentScale.x * localScale.x, parentScale.y * localScale.y, parentScale.z * localScale.z);
            }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return Vector3.FromNumerics(System.Numerics.Vector3.Transform(point.ToNumerics(), localToWorld));
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Matrix4x4.Invert(localToWorld, out Matrix4x4 worldToLocal);
            return Vector3.FromNumerics(System.Numerics.Vector3.Transform(point.ToNumerics(), worldToLocal));
        }

        /// <summary>
        /// With worldPositionStays the object keeps its place in the world; otherwise its local
        /// values now count from the new parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            Vector3 oldScale = lossyScale;
            m_parent?.children.Remove(this);
            m_parent = parent;
            m_parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
                Vector3 parentScale = m_parent == null ? new Vector3(1f, 1f, 1f) : m_parent.lossyScale;
                localScale = new Vector3(oldScale.x / parentScale.x, oldScale.y / parentScale.y, oldScale.z / parentScale.z);
            }
        }

        /// <summary>
        /// Finds a child by name or by a path of names, inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string childName in path.Split('/'))
            {
                current = current.children.Find(child => child.gameObject.name == childName);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        /// <summary>
        /// In Self space the translation follows the object's own axes, unscaled.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position = position + (relativeTo == Space.Self ? rotation * translation : translation);
        }

        /// <summary>
        /// Turns the object by Euler angles about its own axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        /// <summary>
        /// Turns the object about a world axis through a point, moving it around that point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        /// <summary>
        /// Points the forward axis at a world position, keeping the up axis towards world up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
    }
}

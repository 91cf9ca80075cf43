// Stand-in for the Unity engine: the transform tree, written for this project so its scripts
// build and run without Unity. World position, rotation and scale compose through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        internal Transform Root => parentValue == null ? this : parentValue.Root;

        internal Vector3 LossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.LossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 local) => position + rotation * Vector3.Scale(LossyScale, local);

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set
            {
                if (parentValue == null) { localPositionValue = value; return; }
                Vector3 s = parentValue.LossyScale;
                Vector3 p = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
                localPositionValue = new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = LossyScale;
                if (parentValue != null) parentValue.children.Remove(this);
                parentValue = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                if (value != null)
                {
                    Vector3 ps = value.LossyScale;
                    localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                }
                else localScale = s;
            }
        }

        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling()
        {
            // A root transform keeps its place here, whereas in Unity a root also moves last among
            // the scene's root objects.
            if (parentValue == null) return;
            parentValue.children.Remove(this);
            parentValue.children.Add(this);
        }

        /// <summary>Moves in the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotationValue = localRotationValue * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        /// <summary>
        /// The enumerator walks a copy of the children, so reparenting inside a foreach skips
        /// nothing here, unlike Unity's enumerator, which reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }
}

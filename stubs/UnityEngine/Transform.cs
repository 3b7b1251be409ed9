// Stand-in for Unity's Transform and RectTransform: a 2D tree (position, z rotation, scale) composed through parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        float localAngle;
        Vector3 scale = new Vector3(1, 1, 1);

        public Transform parent => parentT;
        public int childCount => children.Count;

        // Keeps the local position, rotation and scale (relative to the new parent).
        public void SetParent(Transform p)
        {
            // Unity's SetParent(parent) keeps the world position by default and changes the local
            // values to match. Here the local values are left as they are.
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public int GetChildCount() => children.Count;
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);

        // Live, index-based: children added during the loop are reached.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Quaternion localRotation { get => Quaternion.Euler(0, 0, localAngle); set => localAngle = value.Z; }

        float WorldAngle => localAngle + (parentT == null ? 0 : parentT.WorldAngle);

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, WorldAngle);
            set => localAngle = value.Z - (parentT == null ? 0 : parentT.WorldAngle);
        }

        /// <summary>
        /// This value is read-only here. Unity's eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(0, 0, Quaternion.Angle360(WorldAngle));

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        internal Vector3 LossyScale
        {
            get
            {
                Vector3 p = parentT == null ? new Vector3(1, 1, 1) : parentT.LossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        // Local point to world: scale, rotate about z, move; then the same for each parent. z is additive.
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector2 v = Rotate(new Vector2(p.x * scale.x, p.y * scale.y), localAngle);
            var local = new Vector3(localPos.x + v.x, localPos.y + v.y, localPos.z + p.z);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null)
            {
                p = parentT.InverseTransformPoint(p);
            }
            Vector2 v = Rotate(new Vector2(p.x - localPos.x, p.y - localPos.y), -localAngle);
            return new Vector3(scale.x == 0 ? 0 : v.x / scale.x, scale.y == 0 ? 0 : v.y / scale.y, p.z - localPos.z);
        }

        // Moves along the object's own (rotated) axes.
        public void Translate(Vector3 translation)
        {
            Vector2 v = Rotate(translation, WorldAngle);
            position = position + new Vector3(v.x, v.y, translation.z);
        }

        static Vector2 Rotate(Vector2 v, float degrees)
        {
            double a = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }
    }

    // Every GameObject's transform is one of these.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}

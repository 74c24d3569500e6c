// Stand-in for Unity's Transform, RectTransform and RectTransformUtility (UI positions are screen pixels).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Vector3 lp;
        [NonSerialized] internal Quaternion lr = Quaternion.identity;
        [NonSerialized] internal Vector3 ls = Vector3.one;
        [NonSerialized] internal Transform p;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        /// <summary>Bumped on every change of any transform; colliders cache their world shape against it.</summary>
        internal static int version;

        internal static Transform Replace(Transform old, Transform t)
        {
            t.go = old.go; t.lp = old.lp; t.lr = old.lr; t.ls = old.ls; t.p = old.p;
            t.children.AddRange(old.children);
            foreach (Transform c in t.children) c.p = t;
            if (old.p != null) old.p.children[old.p.children.IndexOf(old)] = t;
            old.go.comps[old.go.comps.IndexOf(old)] = t;
            old.destroyed = true;
            return t;
        }

        public Vector3 localPosition { get => lp; set { lp = value; version++; } }
        public Quaternion localRotation { get => lr; set { lr = value; version++; } }
        public Vector3 localScale { get => ls; set { ls = value; version++; } }
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
                return p == null ? m : p.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
        public Vector3 position
        {
            get => p == null ? lp : p.localToWorldMatrix.MultiplyPoint3x4(lp);
            set => localPosition = p == null ? value : p.worldToLocalMatrix.MultiplyPoint3x4(value);
        }
        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        /// <summary>
        /// Read-only in this stub; Unity's Transform.eulerAngles also has a setter.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;
        /// <summary>
        /// Private in this stub, where it serves SetParent and itself; in Unity lossyScale is a
        /// public read-only property.
        /// </summary>
        Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        /// <summary>From the rotation only, so a mirroring scale does not turn it, as in Unity.</summary>
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => p; set => SetParent(value, true); }
        public Transform root => p == null ? this : p.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name, or a descendant by an "a/b" path.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == p) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Scene.ChangeTree(go, () =>
            {
                p?.children.Remove(this);
                p = parent;
                p?.children.Add(this);
                if (worldPositionStays)
                {
                    position = pos;
                    rotation = rot;
                    Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                    localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                }
                version++;
            });
        }

        public Vector3 InverseTransformPoint(Vector3 v) => worldToLocalMatrix.MultiplyPoint3x4(v);
    }

    /// <summary>A UI rectangle; its world units are screen pixels.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Built only from sizeDelta and pivot, with anchors ignored. In Unity the rect's size
        /// equals sizeDelta only when the anchors coincide. For the default 100 x 100 size and
        /// centred pivot, this gives (-50, -50, 100, 100).
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>The camera is not used: UI positions are screen pixels.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
    }
}

// Part of the plain stand-in of the Unity engine: Transform (parent/child hierarchy, local and world
// position, rotation and scale) and RectTransform (UI layout values, no layout pass).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionField = Vector3.zero;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;

        protected internal Transform() { }

        internal virtual void CopyFrom(Transform other) => (localPositionField, localRotationField, localScaleField) = (other.localPositionField, other.localRotationField, other.localScaleField);

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }

        public Vector3 position
        {
            get => (object)parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = (object)parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => (object)parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = (object)parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>Exact without rotation under non-uniform scale; an approximation otherwise (as Unity's).</summary>
        public Vector3 lossyScale => (object)parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point)
        {
            var v = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
            return (object)parentField == null ? v : parentField.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var v = (object)parentField == null ? point : parentField.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotationField) * (v - localPositionField), localScaleField);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        internal static Vector3 Divide(Vector3 v, Vector3 by) =>
            new Vector3(by.x == 0f ? 0f : v.x / by.x, by.y == 0f ? 0f : v.y / by.y, by.z == 0f ? 0f : v.z / by.z);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        /// <summary>
        /// Setting parent on a RectTransform gives no warning here, unlike Unity, which warns and
        /// suggests SetParent with worldPositionStays set to false.
        /// </summary>
        public Transform parent { get => parentField; set => SetParent(value); }

        public Transform root => (object)parentField == null ? this : parentField.root;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentField)) return;
            for (var a = p; (object)a != null; a = a.parentField)
                if (ReferenceEquals(a, this)) { Debug.LogError("SetParent: a transform cannot become a child of itself or of its own children."); return; }
            Vector3 wp = position, ws = lossyScale;
            var wr = rotation;
            var rootScene = root.go?.sceneData;
            Attach(p);
            if ((object)p == null && (object)go != null) go.sceneData = rootScene;
            if (worldPositionStays) (position, rotation, localScaleField) = (wp, wr, (object)p == null ? ws : Divide(ws, p.lossyScale));
            if ((object)go != null && !go.destroyed) Lifecycle.RefreshTree(this);
        }

        /// <summary>Moves this transform under p (or to the root) without touching its values or sending messages.</summary>
        internal void Attach(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        /// <summary>A child by name; a name with '/' is a path below this transform.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var child in t.children)
                    if (child.go.objectName == part) { next = child; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        private Vector2 anchorMinField = new Vector2(0.5f, 0.5f), anchorMaxField = new Vector2(0.5f, 0.5f);
        private Vector2 sizeDelta = new Vector2(100f, 100f), pivotValue = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) (anchorMinField, anchorMaxField, sizeDelta, pivotValue) = (r.anchorMinField, r.anchorMaxField, r.sizeDelta, r.pivotValue);
        }

        public Vector2 anchorMin { get => anchorMinField; set => anchorMinField = value; }
        public Vector2 anchorMax { get => anchorMaxField; set => anchorMaxField = value; }

        /// <summary>The local x/y position (the anchors' reference point is taken as the parent's pivot).</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>sizeDelta plus the anchors' share of the parent's rect; placed around the pivot.</summary>
        public Rect rect
        {
            get
            {
                float w = sizeDelta.x, h = sizeDelta.y;
                if (parentField is RectTransform p)
                {
                    var pr = p.rect;
                    w += pr.width * (anchorMaxField.x - anchorMinField.x);
                    h += pr.height * (anchorMaxField.y - anchorMinField.y);
                }
                return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
            }
        }
    }
}

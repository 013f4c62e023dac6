// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): a plain hierarchy with
// positions that add up along the parents (no parent rotation or scale). Not Unity; see README.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _local;

        internal virtual void CopyValues(Transform old)
        {
            _local = old._local;
            rotation = old.rotation;
            localScale = old.localScale;
        }

        internal void TakePlaceOf(Transform old)
        {
            CopyValues(old);
            _parent = old._parent;
            children.AddRange(old.children);
            foreach (Transform c in children) c._parent = this;
            if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
        }

        internal void SetParentRaw(Transform newParent)
        {
            Detach();
            _parent = newParent;
            if (_parent != null) _parent.children.Add(this); else Engine.roots.Add(gameObject);
        }

        public Vector3 localPosition { get { return _local; } set { _local = value; } }
        public Vector3 position
        {
            get { return _parent == null ? _local : _parent.position + _local; }
            set { _local = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            Vector3 world = position;
            Engine.ChangeHierarchy(gameObject, () => SetParentRaw(newParent));
            if (worldPositionStays) position = world;
        }

        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
        }

        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle / Mathf.Deg2Rad, axis) * rotation; } // angle in radians, as Unity's
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f), sizeDelta, anchoredPosition;

        internal override void CopyValues(Transform old)
        {
            base.CopyValues(old);
            if (old is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; anchoredPosition = r.anchoredPosition; }
        }

        /// <summary>
        /// The size comes from sizeDelta alone, and the anchors and the parent's size are ignored.
        /// In Unity, sizeDelta equals the rect's size only when the anchors meet at one point.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}

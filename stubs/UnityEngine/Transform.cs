/*
 * Stand-in for Unity's Transform and RectTransform: a hierarchy with local position, rotation and
 * scale, and world values worked out through the parents.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void TakePlaceOf(Transform old)
        {
            _parent = old._parent;
            children = old.children;
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            if (_parent != null)
            {
                _parent.children[_parent.children.IndexOf(old)] = this;
            }
            foreach (Transform child in children)
            {
                child._parent = this;
            }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.children.RemoveAll(c => ReferenceEquals(c, this));
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            // Only position and rotation are kept; localScale is left as it was, while Unity also
            // keeps the world scale.
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                if (wasActive)
                {
                    Engine.Deactivate(gameObject);
                }
                else
                {
                    Engine.Activate(gameObject);
                }
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = _parent == null ? point : _parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields, not tied to localPosition, so setting anchoredPosition does not
        /// move the transform as it does in Unity.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}

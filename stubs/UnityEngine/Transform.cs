// Stands in for UnityEngine.Transform: the hierarchy (parent, ordered children, Find by path) and position, rotation, scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized]
        internal readonly List<Transform> ChildList = new List<Transform>();
        [NonSerialized]
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public bool hasChanged { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                var current = this;
                while (current.parentTransform != null)
                {
                    current = current.parentTransform;
                }
                return current;
            }
        }

        public int childCount
        {
            get { return ChildList.Count; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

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

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
            {
                return;
            }
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            DetachFromParent();
            // No check that newParent is this transform or one of its descendants, a parenting
            // Unity refuses.
            if (newParent != null)
            {
                parentTransform = newParent;
                newParent.ChildList.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (gameObject != null)
            {
                gameObject.RefreshHierarchy();
            }
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? value : value / by;
        }

        internal void SetParentQuietly(Transform newParent)
        {
            DetachFromParent();
            parentTransform = newParent;
            newParent.ChildList.Add(this);
        }

        internal void DetachFromParent()
        {
            if (parentTransform != null)
            {
                parentTransform.ChildList.Remove(this);
                parentTransform = null;
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= ChildList.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return ChildList[index];
        }

        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (var child in current.ChildList)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public int GetSiblingIndex()
        {
            // A root always reports 0 here and SetSiblingIndex leaves it where it is; Unity orders
            // roots among the scene's root objects.
            return parentTransform == null ? 0 : parentTransform.ChildList.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                return;
            }
            var siblings = parentTransform.ChildList;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public bool IsChildOf(Transform other)
        {
            for (var current = this; current != null; current = current.parentTransform)
            {
                if (current == other)
                {
                    return true;
                }
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (var child in ChildList.ToArray())
            {
                child.SetParent(null);
            }
        }

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void Translate(Vector3 translation)
        {
            // Adds straight to localPosition along the parent's axes; Unity's default moves along
            // this transform's own rotated axes.
            localPosition += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// An empty body: the rotation stays as it is, where Unity turns the transform to face the
        /// target.
        /// </summary>
        public void LookAt(Transform target)
        {
        }

        public IEnumerator GetEnumerator()
        {
            return ChildList.ToArray().GetEnumerator();
        }
    }

    public partial class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

// Stand-in for Unity's Transform: local position, rotation and scale under a parent, the world values
// derived from them, the children and the usual conversions. RectTransform is extended by the UI stand-in.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// hasChanged is only a stored flag in this stub, so changing position, rotation or scale
        /// leaves it untouched, whereas Unity sets it to true whenever the transform changes.
        /// </summary>
        public bool hasChanged { get; set; }

        internal void CopyLocal(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasLive = gameObject.Live;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            if (wasLive && !gameObject.Live) Engine.Deactivate(gameObject);
            else if (!wasLive && gameObject.Live) Engine.Activate(gameObject);
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform Find(string n)
        {
            string[] path = n.Split(new[] { '/' }, 2);
            foreach (Transform child in children)
                if (child.name == path[0]) return path.Length == 1 ? child : child.Find(path[1]);
            return null;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == p) return true;
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform child in new List<Transform>(children)) child.SetParent(null, true);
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

        /// <summary>
        /// Here this is the plain per-axis product of the ancestors' local scales, with rotation
        /// ignored. Unity derives lossyScale from the world matrix, so under a rotated parent with
        /// unequal axis scales the two can differ.
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * v;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }
    }

    public partial class RectTransform : Transform { }
}

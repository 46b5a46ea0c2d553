// Stand-in for the engine's Transform: local pose, parent chain and the world pose derived from it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Vector3 pos;
        Quaternion rot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();

        internal IEnumerable<Transform> Children() => children.Where(c => !c.gameObject.destroyed).ToList();
        public IEnumerator GetEnumerator() => Children().GetEnumerator();
        public int childCount => Children().Count();
        public Transform root => parentT == null ? this : parentT.root;

        public Vector3 localPosition { get => pos; set => pos = value; }
        public Quaternion localRotation { get => rot; set => rot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? pos : parentT.TransformPoint(pos);
            set => pos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? rot : parentT.rotation * rot;
            set => rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => parentT;
            set
            {
                var p = position; var r = rotation; var s = lossyScale;
                SetParent(value);
                position = p; rotation = r;
                var ps = parentT == null ? Vector3.one : parentT.lossyScale;
                scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        void SetParent(Transform value)
        {
            parentT?.children.Remove(this);
            parentT = value;
            value?.children.Add(this);
            if (value != null && value.gameObject.asset && !gameObject.asset)
            {
                gameObject.asset = true;
                Engine.Scene.Remove(gameObject);
            }
        }
        internal void AttachLocal(Transform p) => SetParent(p);
        internal void DetachFromParent() { parentT?.children.Remove(this); parentT = null; }
        internal void CopyPose(Transform t) { pos = t.pos; rot = t.rot; scale = t.scale; }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) rot = rot * q; else rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.Children().FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}

// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine): a parent, children and
// positions; rotation and scale are kept but move nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent) {
            var world = position;
            parent?.children.Remove(this);
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent) {
            parent = newParent;
            newParent?.children.Add(this);
        }

        // A path of child names joined by '/'.
        public Transform Find(string path) {
            var t = this;
            foreach (var n in path.Split('/')) {
                t = t?.children.Find(c => c.name == n);
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal override void Copied() {
            children = new List<Transform>();
            parent = null;
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 pivot;
    }
}

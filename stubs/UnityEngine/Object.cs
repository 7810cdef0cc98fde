// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components, messages,
// coroutines and the frame loop that a host drives. Nothing is rendered, simulated or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        // Copies the GameObject with its children and components; a copied field that pointed inside
        // the original points at the copy.
        public static T Instantiate<T>(T original) where T : Object {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            copy.activeSelf = false;
            foreach (var c in map.Values.OfType<Component>()) {
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType) {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    }
                }
            }
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map) {
            // The copy keeps the original's name; Unity appends "(Clone)" to the name of the root
            // copy.
            var n = new GameObject(g.name);
            n.components.Clear();
            n.activeSelf = g.activeSelf;
            map[g] = n;
            foreach (var c in g.components) {
                // Every field is copied here, private ones included, and reference fields such as
                // lists still point at the original's objects; Unity copies only serialized
                // fields.
                var k = (Component)c.MemberwiseClone();
                k.Copied();
                n.components.Add(k);
                map[c] = k;
                if (k is Transform t) n.transform = t;
            }
            foreach (Transform child in g.transform) Copy(child.gameObject, map).transform.Attach(n.transform);
            return n;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
            return GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components) {
            this.name = name;
            all.Add(this);
            foreach (var t in components.Prepend(typeof(Transform))) AddComponent(t);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t) {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour b) b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(value);
        }

        // Awake once and OnEnable on activation, OnDisable on deactivation, for this object and the
        // children that follow it; coroutines stop with their object.
        void Propagate(bool active) {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
                if (active) {
                    b.Wake();
                } else {
                    b.routines.Clear();
                    b.Send("OnDisable");
                }
            }
            foreach (Transform child in transform) {
                if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual void Copied() { }
    }

    public class MonoBehaviour : Component {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { routine = routine };
            if (c.Step()) routines.Add(c);
            return c;
        }

        internal void RunCoroutines() {
            foreach (var c in routines.ToList()) {
                if (routines.Contains(c) && Time.frameCount >= c.frame && Time.time >= c.time && !c.Step()) routines.Remove(c);
            }
        }

        internal void Wake() {
            if (!awoken) {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        // Messages are found by name, public or private, as the engine does; an exception is
        // printed and the frame goes on.
        internal void Send(string message, params object[] args) {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var m)) {
                messages[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try {
                m?.Invoke(this, args);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }

        internal override void Copied() {
            awoken = started = false;
            routines = new List<Coroutine>();
        }
    }

    public sealed class Coroutine {
        internal IEnumerator routine;
        internal int frame;
        internal float time;

        internal bool Step() {
            if (!routine.MoveNext()) return false;
            frame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds waits just one frame here; Unity makes a
            // yielded Coroutine wait until that coroutine finishes.
            time = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    // The host has no time scale, so real time and game time are the same.
    public class WaitForSecondsRealtime : WaitForSeconds {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    // The host's side: it runs frames, sends the application messages and reads quitRequested.
    public static class Application {
        public static bool quitRequested { get; private set; }

        public static void Quit() => quitRequested = true;

        public static void RunFrame(float deltaTime) {
            Time.Advance(deltaTime);
            Each(b => {
                if (!b.started) {
                    b.started = true;
                    b.Send("Start");
                }
            });
            Each(b => { if (b.started) b.Send("Update"); });
            Each(b => b.RunCoroutines());
            Each(b => { if (b.started) b.Send("LateUpdate"); });
            Input.down.Clear();
        }

        public static void Broadcast(string message, params object[] args) => Each(b => b.Send(message, args));

        static void Each(Action<MonoBehaviour> action) {
            foreach (var g in GameObject.all.ToList()) {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) {
                    if (b.awoken && g.activeInHierarchy) action(b);
                }
            }
        }
    }
}

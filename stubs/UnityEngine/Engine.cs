// Stand-in for the Unity engine's services (UnityEngine): time, log, keys, saved preferences, and the
// components and attributes the scripts name. Sound and vibration are printed, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// smoothDeltaTime is the raw deltaTime here; Unity gives a smoothed value over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float delta) {
            deltaTime = delta;
            time += delta;
            frameCount++;
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public enum KeyCode { Escape }

    // The host presses a key for the next frame.
    public static class Input {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    // key=value lines in the file that PLAYERPREFS_FILE names, loaded at first use.
    public static class PlayerPrefs {
        static Dictionary<string, string> values;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Remove(l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => HasKey(key) ? Values[key] : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        /// <summary>
        /// Only Save writes the file here; Unity also writes preferences by itself when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute {
        /// <summary>
        /// The type is ignored here; Unity adds the named component when a script carrying this
        /// attribute is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public enum FontStyle { Normal, Bold }

    public class Canvas : Component {
        public int sortingOrder;
    }

    public class MeshRenderer : Component {
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound " + clip.name);
    }

    public static class Handheld {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    // Emit makes particles at the system's position that live for its lifetime; isPlaying holds while
    // a Play runs its duration or particles live.
    public class ParticleSystem : MonoBehaviour {
        public struct Particle {
            public Vector3 position;
            internal float life;
        }

        [SerializeField]
        private float duration = 1f;
        [SerializeField]
        private float lifetime = 1f;
        private List<Particle> live = new List<Particle>();
        private float playingUntil = -1;

        public bool isPlaying => Time.time < playingUntil || live.Count > 0;

        /// <summary>
        /// Play emits no particles here and only marks the system as playing for its duration;
        /// Unity's Play starts the emission module.
        /// </summary>
        public void Play() => playingUntil = Time.time + duration;
        public void Stop() => playingUntil = -1;

        public void Emit(int count) {
            for (int i = 0; i < count; i++) live.Add(new Particle { position = transform.position, life = lifetime });
        }

        public int GetParticles(Particle[] particles) {
            int count = Math.Min(particles.Length, live.Count);
            live.CopyTo(0, particles, 0, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size) => live = particles.Take(size).ToList();

        void Update() {
            live = live.Select(p => { p.life -= Time.deltaTime; return p; }).Where(p => p.life > 0).ToList();
        }

        internal override void Copied() {
            base.Copied();
            live = new List<Particle>();
        }
    }
}

namespace UnityEngine.Rendering {
    public enum ShadowCastingMode { Off, On }
}

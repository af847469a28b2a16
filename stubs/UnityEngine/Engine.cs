// Stand-in for the game engine's core (UnityEngine): objects, components, messages, the frame loop,
// input, time, logging and saved preferences. Plain and small, no rendering; written from the
// scripts in src/ and the console host. Engine is this stand-in's own entry point for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            // Takes effect at once here; the engine delays destruction until after the current
            // Update loop.
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                GameObject.all.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // The scripts read the labels of buttons while they are hidden, so hidden children count too.
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? all.Where(g => g.transform.parent == transform)
                .Select(g => g.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// The position is its own field here and does not follow the parent; in the engine a
        /// child's world position moves with its parent.
        /// </summary>
        public Vector3 position;
        public Transform parent;
        internal float angle; // the z angle in degrees

        /// <summary>
        /// Only the z part is applied here; the engine turns about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, steps = routine };
            Engine.routines.Add(r);
            Engine.Advance(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Runs the scenes the host registers, one frame at a time.</summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float resumeAt; }
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static Action[] scenes;

        /// <summary>Forgets every object and global state, registers the scenes and loads scene 0.</summary>
        public static void Start(params Action[] sceneBuilders)
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            routines.Clear();
            Physics2D.contacts.Clear();
            Time.timeScale = 1;
            Advertisement.Reset();
            scenes = sceneBuilders;
            Load(0);
        }

        internal static void Load(int buildIndex)
        {
            GameObject.all.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            SceneManager.activeIndex = buildIndex;
            scenes[buildIndex]();
        }

        public static void Frame(float dt)
        {
            if (SceneManager.requested >= 0)
            {
                Load(SceneManager.requested);
                SceneManager.requested = -1;
            }
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            // Awake and Start both wait for the next Frame here, so an object made or loaded
            // mid-frame gets both then; the engine sends Awake as soon as the object is loaded or
            // added.
            foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Physics2D.Step(Time.deltaTime);
            foreach (var b in behaviours) Send(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.resumeAt) Advance(r);
            }
            Input.keyDown = KeyCode.None;
            Input.tapped = false;
        }

        internal static void Advance(Routine r)
        {
            if (!r.steps.MoveNext()) routines.Remove(r);
            else r.resumeAt = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // Messages are found by their exact name, private ones too, and reach only live, active objects.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (b == null || !b.gameObject.activeInHierarchy) return;
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { None, Space }
    public enum TouchPhase { Began }
    public struct Touch { public TouchPhase phase; }

    /// <summary>The host sets a key or a tap for the next frame.</summary>
    public static class Input
    {
        public static KeyCode keyDown;
        public static bool tapped;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        public static int touchCount => tapped ? 1 : 0;
        /// <summary>
        /// Any index gives a Began touch here; the engine throws for an index that is not below
        /// touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        /// <summary>
        /// Lies in [0, 1) here; the engine's Random.value can also return 1.
        /// </summary>
        public static float value => (float)source.NextDouble();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Integers kept in a small key=value file at path.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out var v) ? int.Parse(v) : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value.ToString();
            // Every SetInt writes the file at once; the engine keeps preferences in memory until
            // Save or quit.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AudioClip : Object { }

    /// <summary>No sound device: the state is kept and a one-shot prints a line naming its clip.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound: " + clip.name);
    }
}

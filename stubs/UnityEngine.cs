// Stand-in for the Unity engine (UnityEngine): the objects, components, settings and services that
// the game's scripts call, with no renderer, physics or audio device behind them. Host.cs runs
// their lifecycle and scenes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        public override string ToString() => name;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
        public override string ToString() => $"({x}, {y}, {z}, {w})";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            Host.Changed(this, was);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only an exact name matches here, while Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public override string ToString() => GetType().Name;
    }

    /// <summary>Positions add up along the parents; rotations are kept as set.</summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                Host.Changed(gameObject, was);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public override string ToString() => $"pos={position}";
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public override string ToString() => on ? base.ToString() : base.ToString() + " (disabled)";
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
        public void StartCoroutine(string methodName) => Host.StartCoroutine(this, methodName);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The Camera component's enabled flag is not checked here, unlike Unity, which returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Collider : Component { }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public override string ToString() => "MeshRenderer " + (enabled ? "on" : "off");
    }

    public class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake;
        public float volume = 1;
        bool playing;

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            System.Console.WriteLine("sound: " + clip);
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (enabled && gameObject.activeInHierarchy) System.Console.WriteLine("sound: " + shot);
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => playing = false;

        public override string ToString() => $"AudioSource clip={clip}{(playing && enabled ? " playing" : "")}{(loop ? " loop" : "")} volume={volume}{(mute ? " muted" : "")}{(enabled ? "" : " (disabled)")}";
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are held, and only in memory for this run, while Unity also stores floats and
        /// strings and writes them to storage that outlives the process.
        /// </summary>
        static readonly Dictionary<string, int> saved = new Dictionary<string, int>();
        public static IReadOnlyDictionary<string, int> All => saved;
        public static int GetInt(string key) => saved.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Application
    {
        public static int loadedLevel => Host.SceneIndex;
        public static void LoadLevel(string name) => Host.pending = name;
        /// <summary>
        /// An index outside the registered scenes leaves pending null, so nothing loads and nothing
        /// is printed, where Unity logs an error.
        /// </summary>
        public static void LoadLevel(int index) => Host.pending = Host.SceneName(index);
        public static void LoadLevelAsync(string name) => Host.pending = name;
        public static void OpenURL(string url) => System.Console.WriteLine("open: " + url);
        public static void Quit()
        {
            System.Console.WriteLine("quit");
            Host.quit = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)System.Math.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine("log: " + message);
    }

    public static class Input
    {
        /// <summary>
        /// This is a plain writable field that the shell's tilt command sets, while Unity's is
        /// read-only and comes from the device sensor.
        /// </summary>
        public static Vector3 acceleration;
    }
}

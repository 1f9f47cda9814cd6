// Stand-in for the part of Unity's UnityEngine API that the TruckMania scripts call; Unity itself is not rebuilt.
// The console host (host/) does the engine's part: it builds the scenes, sends the messages and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public static List<GameObject> Live = new List<GameObject>();
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Live.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity's SetActive also sends OnEnable or OnDisable, which this stub
        /// never does.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Checks activeSelf only, so a child of an inactive parent is still found; Unity's Find
        /// returns only objects active in the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Live.Find(o => o.name == name && o.activeSelf);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
            {
                component.Call(methodName, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class MonoBehaviour : Component
    {
        public static List<(float At, MonoBehaviour By, string Method)> Invoked = new List<(float, MonoBehaviour, string)>();

        public void Invoke(string methodName, float time) => Invoked.Add((Time.time + time, this, methodName));

        public static void RunDue()
        {
            foreach (var due in Invoked.FindAll(i => i.At <= Time.time))
            {
                Invoked.Remove(due);
                due.By.Call(due.Method, null);
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field that parenting never moves, unlike Unity, where a child's world position
        /// follows its parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public bool enabled = true;
    }

    public class Sprite
    {
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// volumeScale is ignored; the clip is only logged, and not while the listener is paused.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!AudioListener.pause)
            {
                Application.Log.Add("clip " + clip.name);
            }
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Nothing here reads timeScale, unlike Unity, where it scales Time.time.
        /// </summary>
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static HashSet<KeyCode> Down = new HashSet<KeyCode>();
        public static HashSet<KeyCode> Up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
    }

    public static class Application
    {
        // What the game has done outward: clips played, ads asked for, addresses opened, scenes asked for, quit.
        public static List<string> Log = new List<string>();

        public static void OpenURL(string url) => Log.Add("url " + url);
        /// <summary>
        /// Only logs; in Unity, Quit ends a built player.
        /// </summary>
        public static void Quit() => Log.Add("quit");
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene asked for, which the host loads at the end of the frame; 0 for none.
        public static int Loading;

        public static void LoadScene(int sceneBuildIndex)
        {
            Loading = sceneBuildIndex;
            Application.Log.Add("scene " + sceneBuildIndex + " asked for");
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        /// <summary>
        /// Defaults to false here, unlike Unity's Button, which starts interactable.
        /// </summary>
        public bool interactable;
    }
}

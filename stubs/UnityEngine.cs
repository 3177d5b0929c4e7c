// Stand-in for the Unity engine (UnityEngine): only the members that src/ and player/ call. Unity is not
// rebuilt; Engine below plays its frame loop, and player/ builds the scenes and sends the mouse messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A copy of the object and of each of its components, field values included, in the scene.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = original.transform.position;
            foreach (Component c in original.components)
            {
                copy.Attach(c.Copy());
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                obj.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly bool inScene;
        public Transform transform = new Transform();

        /// <summary>A prefab is made with inScene false: it gets no Start or Update and Find does not see it.</summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inScene)
            {
                Engine.live.Add(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => !o.destroyed && o.name == name);
        }

        /// <summary>Calls the method by name on each component that has it, public or not, as the engine does.</summary>
        public void SendMessage(string methodName)
        {
            if (!destroyed)
            {
                components.ForEach(c => Engine.Call(c, methodName));
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component { }

    /// <summary>The engine's loop: the scene's objects, and its live components in the order they were created.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();

        public static IEnumerable<GameObject> Objects => objects.FindAll(o => !o.destroyed);

        /// <summary>One frame: Start to each component not yet started, those created meanwhile too, then Update to each started one.</summary>
        public static void Frame()
        {
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].started && !live[i].gameObject.destroyed)
                {
                    live[i].started = true;
                    Call(live[i], "Start");
                }
            }
            foreach (Component c in live.ToArray())
            {
                if (c.started && !c.gameObject.destroyed)
                {
                    Call(c, "Update");
                }
            }
            live.RemoveAll(c => c.gameObject.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>Ends every object of the scene, as a scene change does.</summary>
        public static void Clear()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            live.Clear();
        }

        internal static void Call(Component c, string methodName)
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and goes on with the frame.
                Debug.Log(e.InnerException);
            }
        }
    }

    public class Transform
    {
        public Vector3 position;

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public enum KeyCode { A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        /// <summary>The keys held down; player/ sets them.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Time
    {
        /// <summary>A fixed frame time of 50 frames a second.</summary>
        public static float deltaTime => 0.02f;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static string GetString(string key) => strings.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => strings[key] = value;
    }

    public static class Debug
    {
        /// <summary>One line on standard error, so the screen on standard output stays readable.</summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }
}

namespace UnityEngine.UI
{
    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes by name, each a builder of its objects; player/ registers them.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string ActiveScene { get; private set; }

        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            ActiveScene = sceneName;
            scenes[sceneName]();
        }
    }
}

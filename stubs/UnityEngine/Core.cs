// Stand-in for the part of the Unity engine's API that the game's scripts call: objects and
// components, a plain player loop and physics step, input, time and the console. Not an engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public override string ToString() => name;

        /// <summary>
        /// Unlike Unity, which destroys at the end of the frame, this stub marks the object
        /// destroyed at once and drops a GameObject from the lookup list, so Find fails straight
        /// after the call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).scene = "DontDestroyOnLoad";
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                copy.Add((Component)c.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal string scene = SceneManager.GetActiveScene().name;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// Finds inactive objects too, unlike Unity's GameObject.Find, which returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name);
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches this object only; Unity also searches its children.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponent<T>();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                b.started = false;
                Engine.Send(b, "Awake");
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
        public override string ToString() => gameObject.name;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;
        public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Color color;

        public override string ToString() => color.ToString();
    }

    public class Texture : Object
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isEmitting { get; internal set; } = true;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get => system.isEmitting;
                set => system.isEmitting = value;
            }
        }
    }

    public class AsyncOperation
    {
    }

    public enum KeyCode
    {
        C,
        Escape,
        Space,
        Joystick1Button1,
        Joystick1Button2
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Same as GetKey here. RunFrame clears the keys each frame, so a pressed key reads as held
        /// for one frame only, whereas Unity's GetKey stays true while the key is down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Stand-in only: what the host's player does with the stick and keys.
        public static void HoldAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => keys.Add(key);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed and writable in this stub; Unity's deltaTime is read-only and changes from frame
        /// to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; Unity's Quit also ends the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // Stand-in only: the player loop, messages and the physics step, run by the host. There is no
    // collision detection: the host says what the player touches.
    public static class Engine
    {
        static List<GameObject> contacts = new List<GameObject>();
        static HashSet<GameObject> begun = new HashSet<GameObject>();
        static List<GameObject> ended = new List<GameObject>();
        static List<GameObject> triggers = new List<GameObject>();

        public static void Touch(GameObject other) => contacts.Add(other);
        public static void Enter(GameObject other) => triggers.Add(other);

        public static void Leave(GameObject other)
        {
            contacts.Remove(other);
            if (begun.Remove(other))
            {
                ended.Add(other);
            }
        }

        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Runs once per frame here; Unity may run FixedUpdate zero or more times in a frame.
            Call(behaviours, "FixedUpdate");
            Step();
            Call(behaviours, "Update");
            Call(behaviours, "LateUpdate");
            Input.keys.Clear();
        }

        static void Call(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
            {
                Send(b, message);
            }
        }

        /// <summary>
        /// No gravity, drag, mass or constraints: velocity changes only by the forces added since
        /// the last step, unlike Unity, whose physics pulls down bodies with useGravity set.
        /// </summary>
        static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.velocity += rb.force * Time.deltaTime;
                rb.force = new Vector3(0, 0, 0);
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            ended.ForEach(o => SendAll(o, "OnCollisionExit", new Collision()));
            ended.Clear();
            triggers.ForEach(o => SendAll(o, "OnTriggerEnter", null));
            triggers.Clear();
            contacts.RemoveAll(o => !o);
            foreach (GameObject o in contacts.ToArray())
            {
                if (begun.Add(o))
                {
                    SendAll(o, "OnCollisionEnter", new Collision());
                }
                SendAll(o, "OnCollisionStay", new Collision());
            }
        }

        static void SendAll(GameObject o, string message, object arg)
        {
            foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
            {
                Send(b, message, arg);
            }
        }

        static bool Live(Behaviour b) => b && b.enabled && b.gameObject.activeSelf;

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && Live(b))
            {
                Invoke(b, m, args);
            }
        }

        // Calls the method as the engine does a message or a click: an exception is printed as the
        // console would, and the caller goes on.
        public static void Invoke(object target, MethodInfo method, params object[] args)
        {
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}

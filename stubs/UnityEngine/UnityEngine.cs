// A plain stand-in for the Unity engine, not the engine itself: only the members that the game's
// scripts and the example call. The host builds the scene in code and steps the frames with
// Engine.Step; there is no physics, rendering, animation controller or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T FindObjectOfType<T>()
        {
            return GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even on an inactive object, unlike Unity, which delays Awake until
            // the object first becomes active.
            component.Send("Awake");
            if (activeSelf)
            {
                component.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                // Only this object's own components get OnEnable or OnDisable, unlike Unity, which
                // also notifies children that are active.
                SendMessage(value ? "OnEnable" : "OnDisable", null);
            }
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                component.Send(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Messages reach private methods by name, with the value or with no argument.
        internal object Send(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Send(methodName));
    }

    /// <summary>The frame loop that the host steps, and the world it clears.</summary>
    public static class Engine
    {
        static List<(IEnumerator routine, float wake)> waiting = new List<(IEnumerator, float)>();

        public static void Reset()
        {
            GameObject.all.Clear();
            waiting.Clear();
            Time.time = 0f;
        }

        // Calls Start before a behaviour's first frame, then resumes the coroutines that are due.
        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.started).ToArray())
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var entry in waiting.ToArray())
            {
                if (entry.wake <= Time.time)
                {
                    waiting.Remove(entry);
                    Resume(entry.routine);
                }
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // Adds parent positions only, unlike Unity, which also applies the parents' rotation
            // and scale.
            set => localPosition = parent == null ? value : value - parent.position;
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color Lerp(Color a, Color b, float t) => new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t));
    }

    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Collider : Component
    {
    }

    /// <summary>Keeps what it is given so that it can be read back; it plays nothing.</summary>
    public class Animator : Component
    {
        public float speed = 1f;
        public string lastTrigger;
        public string lastState;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void Play(string stateName) => lastState = stateName;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

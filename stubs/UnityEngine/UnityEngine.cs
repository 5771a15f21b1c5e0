// Stand-in for the Unity engine's core types, with only what the game's scripts, the start
// program and the tests use. Engine does the engine's part: it calls the scripts' Awake, Start,
// FixedUpdate, Update and OnMouseDown by name, as Unity does. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                Engine.Send(behaviour, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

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
    }

    public class MonoBehaviour : Component
    {
    }

    public class Sprite
    {
        public string name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class AudioSource : Component
    {
        public int timesPlayed { get; private set; }
        public void Play() => timesPlayed++;
    }

    public record struct Color(float r, float g, float b, float a);

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>
    /// The engine's loop: frames, clicks and scene loads, for the start program and the tests.
    /// </summary>
    public static class Engine
    {
        public const float fixedDeltaTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static double fixedTime;

        /// <summary>
        /// Drops every object and reads PlayerPrefs back from their file, as a new run of the game.
        /// </summary>
        public static void NewScene()
        {
            objects.Clear();
            behaviours.Clear();
            started.Clear();
            // As in Unity, a fixed step is due at time 0, so the first frame runs FixedUpdate.
            fixedTime = fixedDeltaTime;
            PlayerPrefs.Load();
        }

        /// <summary>
        /// One frame of deltaTime seconds: Start for behaviours not yet started, FixedUpdate once per
        /// fixed step that the frame completes, then Update.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy && started.Add(behaviour))
                {
                    Send(behaviour, "Start");
                }
            }
            for (fixedTime += deltaTime; fixedTime >= fixedDeltaTime; fixedTime -= fixedDeltaTime)
            {
                Time.deltaTime = fixedDeltaTime;
                SendToActive("FixedUpdate");
            }
            Time.deltaTime = deltaTime;
            SendToActive("Update");
        }

        /// <summary>
        /// A tap on an active object sends OnMouseDown to its behaviours.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (target.activeInHierarchy)
            {
                target.GetComponents<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnMouseDown"));
            }
        }

        private static void SendToActive(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (started.Contains(behaviour) && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}

// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour) and its player loop, which the host drives through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Removes only a GameObject, and at once; Unity also destroys a component passed here and
        /// delays destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }

        /// <summary>
        /// Accepts only a GameObject and copies none of its children, unlike Unity, which also
        /// takes components and clones the whole hierarchy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even on an inactive object, whereas Unity holds Awake back until the
            // object becomes active.
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)") { active = active };
            foreach (Component component in components.Skip(1))
            {
                // A shallow copy: references between components still point at the original's,
                // whereas Unity remaps them to the copy.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                Engine.Added(clone);
            }
            return copy;
        }

        internal void Remove()
        {
            // Only the GameObject is flagged, so its components still test true afterwards, unlike
            // Unity, where they compare equal to null too.
            destroyed = true;
            Engine.scene.Remove(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        // Like Unity's, it finds a direct child by name, active or not.
        public Transform Find(string childName)
        {
            return children.FirstOrDefault(c => c.name == childName);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine);
            return new Coroutine();
        }
    }

    /// <summary>
    /// The player loop: Awake on AddComponent, Start before the next frame, coroutines stepped
    /// once a frame. `yield return null` and a sent web request wait one frame, WaitForSeconds
    /// waits on the frame clock.
    /// </summary>
    public static class Engine
    {
        public const int FramesPerSecond = 30;
        public static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<IEnumerator, int>> routines = new List<KeyValuePair<IEnumerator, int>>();
        private static int frame;

        public static void NewScene()
        {
            scene.Clear();
            starting.Clear();
            routines.Clear();
            Resources.assets.Clear();
            frame = 0;
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Call(behaviour, "Awake");
                starting.Add(behaviour);
            }
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                int wait = routine.Current is WaitForSeconds w ? (int)Math.Ceiling(w.seconds * FramesPerSecond) : 1;
                routines.Add(new KeyValuePair<IEnumerator, int>(routine, frame + Math.Max(wait, 1)));
            }
        }

        /// <summary>Runs one frame; true while a Start or a coroutine is still waiting.</summary>
        public static bool Frame()
        {
            frame++;
            foreach (MonoBehaviour behaviour in starting.ToArray())
            {
                starting.Remove(behaviour);
                if (behaviour.gameObject && scene.Contains(behaviour.gameObject) && behaviour.enabled)
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (KeyValuePair<IEnumerator, int> routine in routines.Where(r => r.Value <= frame).ToArray())
            {
                routines.Remove(routine);
                Run(routine.Key);
            }
            return starting.Count > 0 || routines.Count > 0;
        }

        public static void RunUntilIdle()
        {
            for (int i = 0; i < 100000 && Frame(); i++)
            {
            }
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

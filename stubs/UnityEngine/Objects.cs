// A stand-in for the Unity engine: game objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in GameObject.live)
            {
                T found = gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Takes a game object out of the scene; its coroutines stop.</summary>
        public static void Destroy(Object target)
        {
            // Here a game object leaves the scene at once and a component passed in is ignored,
            // whereas Unity destroys either one after the current Update loop.
            GameObject.live.Remove(target as GameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Object
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the named method, private ones too, on each component that has it.</summary>
        public void SendMessage(string methodName)
        {
            // A component without the method is skipped silently here, whereas Unity's SendMessage
            // by default logs an error when no component receives the message.
            foreach (Component component in components.ToList())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                method?.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Object
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
                forward = (worldPosition - position).normalized;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
        }

        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Runs the named method's enumerator up to its first yield; the host resumes it.</summary>
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Routine routine = new Routine { owner = this, steps = (IEnumerator)method.Invoke(this, new[] { value }) };
            if (advance(routine))
                routines.Add(routine);
        }

        /// <summary>Host only: resumes, once a frame, each coroutine whose wait is over.</summary>
        public static void stepCoroutines()
        {
            routines.RemoveAll(r => !GameObject.live.Contains(r.owner.gameObject));
            foreach (Routine routine in routines.ToList())
            {
                if (Time.time >= routine.resumeAt && !advance(routine))
                    routines.Remove(routine);
            }
        }

        static bool advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
                return false;
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

// Stands in for the Unity engine: random numbers, the log, time, input and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>An int from min up to max, max left out; min where max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly bool[] down = new bool[3];
        internal static readonly bool[] held = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }
    }

    /// <summary>The host's side of the engine: the scene, the player's mouse and the frames.</summary>
    public static class Engine
    {
        static GameObject mUnderMouse;

        /// <summary>Empties the scene and the input.</summary>
        public static void Clear()
        {
            GameObject.roots.Clear();
            mUnderMouse = null;
            Array.Clear(Input.down);
            Array.Clear(Input.held);
            Input.mousePosition = Vector3.zero;
        }

        /// <summary>Every object, active or not, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            return GameObject.roots.ToList().SelectMany(Below);
        }

        internal static IEnumerable<GameObject> Below(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Below(child.gameObject)));
        }

        public static void MoveMouse(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void PressMouse(int button)
        {
            Input.down[button] = true;
            Input.held[button] = true;
        }

        public static void ReleaseMouse(int button)
        {
            Input.held[button] = false;
        }

        /// <summary>One frame: mouse messages, then Start, then Update, in hierarchy order.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;

            GameObject under = UnderMouse(Camera.main).FirstOrDefault();
            if (under != mUnderMouse)
            {
                if (mUnderMouse != null) SendMessage(mUnderMouse, "OnMouseExit");
                if (under != null) SendMessage(under, "OnMouseEnter");
                mUnderMouse = under;
            }
            if (under != null) SendMessage(under, "OnMouseOver");

            foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.gameObject.activeInHierarchy))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                if (script.gameObject.activeInHierarchy) Call(script, "Update");
            }

            Array.Clear(Input.down);
        }

        /// <summary>The objects whose colliders the camera sees under the mouse, nearest first.</summary>
        internal static IEnumerable<GameObject> UnderMouse(Camera camera)
        {
            if (camera == null)
                return Enumerable.Empty<GameObject>();
            return Physics2D.GetRayIntersectionAll(camera.ScreenPointToRay(Input.mousePosition), Mathf.Infinity)
                .Select(hit => hit.collider.gameObject);
        }

        static List<MonoBehaviour> Scripts()
        {
            return Hierarchy().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static void SendMessage(GameObject go, string message)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList()) Call(script, message);
        }

        /// <summary>Calls a script's message by name, whatever its access; an exception is printed.</summary>
        static void Call(MonoBehaviour script, string message)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}

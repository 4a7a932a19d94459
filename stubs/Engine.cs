// Stand-in for the Unity engine: the frame loop (the host's part) and the engine's static services: time,
// input, screen, random numbers and the immediate GUI, whose calls are recorded instead of drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's frame loop. Step runs one frame: Awake, Start, Update, triggers, OnGUI, then destroys.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static readonly List<Object> doomed = new List<Object>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Empties the scene; time back to 0, input released, screen 1920x1080, random numbers reseeded.</summary>
        public static void Reset()
        {
            scene.Clear();
            ignored.Clear();
            doomed.Clear();
            touching.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            GUI.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Random.Seed();
        }

        public static void Step(float deltaTime)
        {
            Input.NextFrame();
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake waits for the next Step here, while Unity calls it as soon as the component is
            // added to an active object.
            foreach (Behaviour b in Behaviours())
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            foreach (Behaviour b in Behaviours())
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            Each("Update");
            // Trigger messages follow Update once a frame here, while Unity sends them from the
            // physics step, which runs before Update.
            Triggers();
            GUI.drawn.Clear();
            Each("OnGUI");
            foreach (Object o in doomed.ToArray()) Remove(o);
            doomed.Clear();
        }

        static IEnumerable<Behaviour> Behaviours() => scene.ToArray().SelectMany(go => go.components.OfType<Behaviour>().ToArray());

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && Running(b)) Call(b, message, null);
        }

        internal static Collider[] Colliders() =>
            scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToArray();

        /// <summary>Enter on the first overlapping frame of a pair with a trigger, Stay after, Exit when it ends.</summary>
        static void Triggers()
        {
            Collider[] colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Neither collider needs a Rigidbody here, while Unity sends trigger messages
                    // only when one of the pair has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !ignored.Contains((a, b)) && !ignored.Contains((b, a)) && Overlap(a.bounds, b.bounds))
                        now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now) Touch(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b))) Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int axis = 0; axis < 3; axis++)
                if (a.max[axis] <= b.min[axis] || b.max[axis] <= a.min[axis]) return false;
            return true;
        }

        static void Touch(Collider a, Collider b, string message)
        {
            if (!a.gameObject.destroyed) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (!b.gameObject.destroyed) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Calls the method of that name on every component of the object; false when none has one.</summary>
        internal static bool Send(GameObject go, string methodName, object value)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed) found |= Call(c, methodName, value);
            return found;
        }

        /// <summary>Calls the component's method of that name (any visibility) that takes nothing or the value.</summary>
        internal static bool Call(Component c, string methodName, object value)
        {
            for (Type type = c.GetType(); type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != methodName || parameters.Length > 1) continue;
                    if (parameters.Length == 1 && !parameters[0].ParameterType.IsInstanceOfType(value)) continue;
                    method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new[] { value }, null);
                    return true;
                }
            return false;
        }

        /// <summary>Runs the change, then sends OnDisable to the enabled behaviours it took out of the active hierarchy.</summary>
        internal static void ChangeActive(GameObject go, System.Action change)
        {
            Behaviour[] live = Subtree(go).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled && b.gameObject.activeInHierarchy).ToArray();
            change();
            foreach (Behaviour b in live)
                if (!b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
        }

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(child => Subtree(child.gameObject)));

        internal static void Destroy(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (obj is Component component)
            {
                Quit(component);
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject go && !go.destroyed)
            {
                foreach (Transform child in go.transform) Remove(child.gameObject);
                foreach (Component c in go.components.ToArray()) Quit(c);
                go.transform.parent = null;
                go.destroyed = true;
                scene.Remove(go);
            }
        }

        static void Quit(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
            Call(c, "OnDestroy", null);
            c.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that only Reset and the caller change, while Unity reports the
        /// real window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    /// <summary>Keys and mouse buttons are pressed and released with Press and Release; each shows as Down or Up in
    /// the next frame only.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        /// <summary>
        /// This is a plain field the caller sets, while Unity's mousePosition is read-only and
        /// follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition;

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) released.Add(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0;

        internal static void NextFrame()
        {
            Carry(pressed, down);
            Carry(released, up);
        }

        static void Carry(HashSet<KeyCode> from, HashSet<KeyCode> to)
        {
            to.Clear();
            to.UnionWith(from);
            from.Clear();
        }

        internal static void Reset()
        {
            foreach (var keys in new[] { held, pressed, released, down, up }) keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed makes every run repeat the same numbers, while Unity seeds randomly when
        /// the app starts.
        /// </summary>
        static System.Random numbers = new System.Random(1);

        internal static void Seed() => numbers = new System.Random(1);

        /// <summary>
        /// NextDouble never gives 1, so this lies in [0, 1), while Unity's value can also be 1.
        /// </summary>
        public static float value => (float)numbers.NextDouble();
        public static float Range(float min, float max) => min + value * (max - min);
        public static int Range(int min, int max) => max > min ? numbers.Next(min, max) : min;

        /// <summary>A uniformly random rotation.</summary>
        public static Quaternion rotation
        {
            get
            {
                float u = value, a = value * 2 * MathF.PI, b = value * 2 * MathF.PI;
                return new Quaternion(MathF.Sqrt(1 - u) * MathF.Sin(a), MathF.Sqrt(1 - u) * MathF.Cos(a), MathF.Sqrt(u) * MathF.Sin(b), MathF.Sqrt(u) * MathF.Cos(b));
            }
        }
    }

    /// <summary>Keeps what the last frame's OnGUI calls drew in drawn, for the example and tests to read.</summary>
    public static class GUI
    {
        public static readonly List<(Rect rect, string text, Texture image)> drawn = new List<(Rect, string, Texture)>();
        public static GUISkin skin;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static bool enabled = true;

        public static void Label(Rect position, string text) => drawn.Add((position, text, null));
        public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, null, image));

        internal static void Reset()
        {
            drawn.Clear();
            skin = null;
            matrix = Matrix4x4.identity;
            enabled = true;
        }
    }

    /// <summary>Editor drawing: nothing to do here.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Both draw nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}

// Stand-in for the Unity engine: objects of the scene, their components, messages by name and the
// transform hierarchy. It runs the scripts here; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>The object goes at the end of the frame, after OnDisable and OnDestroy.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag is set that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;

        public void SetActive(bool value) => Engine.ChangeActive(this, () => activeSelf = value);

        public void SetActiveRecursively(bool state) => Engine.ChangeActive(this, () => SetAll(this, state));

        static void SetAll(GameObject go, bool state)
        {
            go.activeSelf = state;
            foreach (Transform child in go.transform) SetAll(child.gameObject, state);
        }

        /// <summary>Fills the new component's fields as the engine's serializer does for a script placed in a scene.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Fill(component);
            components.Add(component);
            return component;
        }

        static void Fill(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null) continue;
                if (type == typeof(string)) field.SetValue(target, "");
                else if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type))
                {
                    object value = Activator.CreateInstance(type);
                    Fill(value);
                    field.SetValue(target, value);
                }
            }
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.Find(c => !c.destroyed && c.GetType().Name == type);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Report(activeInHierarchy && Engine.Send(this, methodName, value), methodName, options);

        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) =>
            Report(Broadcast(methodName, value), methodName, options);

        bool Broadcast(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool found = Engine.Send(this, methodName, value);
            foreach (Transform child in transform) found |= child.gameObject.Broadcast(methodName, value);
            return found;
        }

        void Report(bool found, string methodName, SendMessageOptions options)
        {
            // A missing receiver is written with Debug.Log and an "Error: " prefix; Unity reports
            // it through its error log instead.
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.Log("Error: " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                // Only the change from enabled to disabled sends a message. Turning a behaviour
                // back on never calls OnEnable here, whereas Unity calls it when the object is
                // active in the hierarchy.
                bool leaving = isEnabled && !value && gameObject.activeInHierarchy;
                isEnabled = value;
                if (leaving) Engine.Call(this, "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Local pose under a parent; position and rotation are world values. No scale.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion local = Quaternion.identity;
        public Vector3 localPosition;

        public Quaternion localRotation { get => local; set => local = value.normalized; }

        /// <summary>Keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? local : parent.rotation * local;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        public void LookAt(Transform target) => LookAt(target.position);

        /// <summary>Forward toward the point, world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}

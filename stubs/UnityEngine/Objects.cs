// A plain stand-in for the game engine, not the engine: game objects, components and the
// transform hierarchy that src/ uses, with only the members it calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


namespace UnityEngine
{
    public enum HideFlags
    {
        None,
        HideInInspector
    }

    public class Object
    {
        public HideFlags hideFlags { get; set; }

        // Lets `!obj` and `if (obj)` test for a missing object.
        public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        readonly List<Component> m_components = new List<Component>();

        public string name;
        public Transform transform { get; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
        }

        // The engine's part: the new component gets Awake and then OnEnable, as in the engine.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_components.Add(component);
            // Both calls happen for every added component whatever the game object's state; Unity
            // calls Awake only while the game object is active, and OnEnable only when the
            // component is enabled too.
            Call(component, "Awake");
            Call(component, "OnEnable");
            return component;
        }

        // The engine's part: calls the named method on each component that has it.
        public void SendMessage(string methodName)
        {
            foreach (Component component in m_components.ToArray())
            {
                // A component lacking the method is skipped silently here; Unity's SendMessage,
                // with its default options, logs an error when no component receives the message.
                Call(component, methodName);
            }
        }

        static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        public bool hasChanged { get; set; } = true;

        internal Transform()
        {
        }

        // The stand-in keeps the local values; the world-keeping form is not stood in.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (worldPositionStays)
            {
                throw new System.NotSupportedException("SetParent(parent, true)");
            }
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            hasChanged = true;
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public IEnumerator GetEnumerator() { return m_children.GetEnumerator(); }

        public Transform Find(string name)
        {
            // Matches a direct child's name only; Unity's Find also takes a slash-separated path
            // to a deeper child.
            return m_children.Find(child => child.gameObject.name == name);
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; hasChanged = true; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set
            {
                m_localRotation = m_parent == null ? value : m_parent.rotation.inverse * value;
                hasChanged = true;
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        // A point given in this transform's local space, in world space.
        Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * m_localScale.x, point.y * m_localScale.y, point.z * m_localScale.z);
            Vector3 inParent = m_localPosition + m_localRotation * scaled;
            return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
        }
    }
}

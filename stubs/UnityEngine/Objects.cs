// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Objects removed by a level load compare equal to null, as in Unity;
// Instantiate copies a hierarchy with its serialized fields, pointing references inside the copied
// hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks an engine field that Instantiate copies although it is not public.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class SerializeField : Attribute { }

    public class Object
    {
        [SerializeField] string m_name = string.Empty;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool alive { get { return true; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.alive; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || !a.alive, bNull = ReferenceEquals(b, null) || !b.alive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !alive; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied: passing a component throws InvalidCastException
            // here, whereas Unity's Instantiate also accepts a component, clones its whole object
            // and returns the copied component.
            GameObject copy = Cloner.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Wake(copy);
            return copy;
        }

        /// <summary>Keeps the object's whole hierarchy across level loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        [SerializeField] internal bool activeSelf = true;
        internal bool keep;
        internal bool destroyed;
        /// <summary>False for a prefab: it is only copied, never woken or run.</summary>
        internal bool inScene;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            inScene = true;
            Host.objects.Add(this);
        }

        internal override bool alive { get { return !destroyed; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Wake(this);
        }

        public void SetActiveRecursively(bool value)
        {
            foreach (GameObject go in transform.Hierarchy()) go.activeSelf = value;
            Host.Wake(this);
        }

        /// <summary>Host side: adds a component; it wakes at once unless a scene is being laid out.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type) return c;
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, Host.NoArgument); }

        /// <summary>Calls the method on every behaviour of this object that has it; an inactive
        /// object gets no message.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            // A message that no behaviour has is dropped without a word, whereas Unity's
            // SendMessage, with its default RequireReceiver option, logs an error when nothing
            // receives it.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) Host.Call(b, methodName, value == Host.NoArgument ? null : new[] { value }, true);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } internal set { gameObject_ = value; } }

        public Transform transform { get { return gameObject_.transform; } }

        public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }

        internal override bool alive { get { return gameObject_ != null && !gameObject_.destroyed; } }

        public T GetComponent<T>() where T : Component { return gameObject_.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject_.GetComponent(type); }
        public void SendMessage(string methodName) { gameObject_.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject_.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;
        internal bool awoken, isOn, started;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; if (gameObject != null) Host.Wake(gameObject); }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The routine starts even when the object is inactive, whereas Unity refuses to start a
        /// coroutine on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_localPosition;
        [SerializeField] Quaternion m_localRotation = Quaternion.identity;
        [SerializeField] Vector3 m_localScale = Vector3.one;

        /// <summary>Host side: setting the parent keeps the local position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parent_; }
            // Unity's parent setter keeps the world position, rotation and scale and recomputes
            // the local values; here the local values stay, so the world pose moves with the new
            // parent.
            set
            {
                if (parent_ != null) parent_.children.Remove(this);
                parent_ = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform root { get { return parent_ == null ? this : parent_.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>This object and all its descendants, parents first.</summary>
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list);
            return list;
        }

        void Collect(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform child in children.ToArray()) child.Collect(list);
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 position
        {
            get { return parent_ == null ? m_localPosition : parent_.TransformPoint(m_localPosition); }
            set { m_localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? m_localRotation : parent_.rotation * m_localRotation; }
            set { m_localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>The product of the scales up the hierarchy (rotation left aside).</summary>
        public Vector3 lossyScale
        {
            get { return parent_ == null ? m_localScale : Vector3.Scale(parent_.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
            return parent_ == null ? p : parent_.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parent_ == null ? point : parent_.InverseTransformPoint(point);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(p.x / m_localScale.x, p.y / m_localScale.y, p.z / m_localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        /// <summary>Rotates by Euler angles in local space.</summary>
        public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
    }

    /// <summary>Instantiate's copy of a hierarchy.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> originals = original.transform.Hierarchy();
            bool laying = Host.laying;
            Host.laying = true;
            foreach (GameObject o in originals)
            {
                GameObject c = new GameObject(o == original ? o.name + "(Clone)" : o.name);
                c.activeSelf = o.activeSelf;
                map[o] = c;
                map[o.transform] = c.transform;
                if (o != original) c.transform.parent = (Transform)map[o.transform.parent];
                for (int i = 1; i < o.components.Count; i++)
                {
                    Component copy = (Component)Activator.CreateInstance(o.components[i].GetType(), true);
                    copy.gameObject = c;
                    c.components.Add(copy);
                    map[o.components[i]] = copy;
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                for (Type t = pair.Key.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField)))
                            if (!(pair.Key is GameObject) || f.Name != "m_name")
                                f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            Host.laying = laying;
            return (GameObject)map[original];
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Material m) return m.Copy();
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is Object[] array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Map(array[i], map), i);
                return result;
            }
            // Values that are not engine objects, such as lists, arrays of other element types and
            // plain class instances, come back as the same reference, so the original and the copy
            // share them, whereas Unity's Instantiate does not share such serialized values
            // between the original and its clone.
            return value;
        }
    }
}

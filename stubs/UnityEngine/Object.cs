// Stand-in for the Unity engine: Object with Unity's null rule, GameObject, Component, Behaviour,
// MonoBehaviour and the Transform hierarchy. The lifecycle itself runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal bool m_destroyQueued;
        private string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives the short type name, as in "Cube (GameObject)", where Unity prints the
        /// namespace-qualified name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_destroyQueued = false;
            return copy;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }

        public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindObjectOfType(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        /// <summary>A prefab or bundle asset: it and its children never go live.</summary>
        internal bool m_asset;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, typeof(Transform)) { }

        internal GameObject(string name, bool asset, Type transformType)
        {
            this.name = name;
            m_asset = asset;
            m_transform = (Transform)Activator.CreateInstance(transformType, true);
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset)
            {
                Engine.s_roots.Add(this);
            }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_transform.m_parent;
                return m_activeSelf && !m_destroyed && (p != null ? p.gameObject.activeInHierarchy : !m_asset);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// This is internal, so only stub code can call it, whereas Unity's
        /// GameObject.GetComponents&lt;T&gt; is public.
        /// </summary>
        internal T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>Finds an active object by name, or by a path from a root object.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                GameObject found = Engine.FindActive(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_enabledCalled;
        [NonSerialized] internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }
        public override string name { get { return m_gameObject == null ? null : m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    Engine.SetEnabled(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.s_invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public void CancelInvoke() { Engine.s_invokes.RemoveAll(i => i.owner == this); }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent))
            {
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Engine.s_roots.Remove(gameObject);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else if (!gameObject.m_asset)
            {
                Engine.s_roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            Engine.Refresh(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                t = t.m_children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? q : m_parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(m_localRotation) * (q - m_localPosition);
            return new Vector3(r.x / m_localScale.x, r.y / m_localScale.y, r.z / m_localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                m_localRotation = m_localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }
    }

    /// <summary>A UI transform. Its anchored position is the local x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// These are plain fields, kept apart from anchoredPosition and sizeDelta; in Unity,
        /// offsetMin and offsetMax are derived from those together with the anchors and pivot, and
        /// setting one changes the others.
        /// </summary>
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }

        /// <summary>
        /// The rect is always centred on the pivot with sizeDelta as its size; in Unity that holds
        /// only when the anchors meet at one point and the pivot is (0.5, 0.5), since otherwise the
        /// parent's size and the pivot change the rect's size and place.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

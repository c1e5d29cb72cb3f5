// Stand-in for the Unity player loop: the lifecycle in Unity's order, coroutines, invokes,
// deferred Destroy, Instantiate's deep copy, and simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool endOfFrame;
        internal int frame;
        internal float resumeAt;
        internal Coroutine child;
        internal Coroutine parent;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    internal static class Engine
    {
        /// <summary>
        /// Every frame is exactly this long and runs FixedUpdate once. Unity's deltaTime varies,
        /// and it runs FixedUpdate zero or more times per frame. So here Time.time is frameCount
        /// times 0.02, which is 1.0 at frame 50.
        /// </summary>
        internal const float Step = 0.02f;
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static bool s_endPhase;
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float next;
            internal float rate;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == 0)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[(type, name)] = found;
            return found;
        }

        /// <summary>Runs a callback by name. An exception is logged and the frame goes on.</summary>
        internal static void Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(c, null);
                // Any callback that returns an IEnumerator runs as a coroutine here, so an
                // IEnumerator Awake or Update is driven too. Unity does this for Start but not for
                // Awake or Update.
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Brings each component of go and its children in line with activeInHierarchy.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                bool live = go.activeInHierarchy;
                if (c.m_destroyed)
                {
                    continue;
                }
                if (live && !c.m_awoken)
                {
                    c.m_awoken = true;
                    Call(c, "Awake");
                }
                SetEnabled(c);
                if (!go.activeInHierarchy && c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void SetEnabled(Component c)
        {
            bool on = c is Behaviour b && b.enabled && c.m_awoken && !c.m_destroyQueued && c.gameObject.activeInHierarchy;
            if (on && !c.m_enabledCalled)
            {
                c.m_enabledCalled = true;
                Call(c, "OnEnable");
            }
            else if (!on && c.m_enabledCalled)
            {
                c.m_enabledCalled = false;
                Call(c, "OnDisable");
            }
        }

        private static void CollectLive(GameObject go, List<Behaviour> list)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is Behaviour mb && mb.m_enabledCalled)
                {
                    list.Add(mb);
                }
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                CollectLive(child.gameObject, list);
            }
        }

        private static List<Behaviour> Live()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject root in s_roots.ToArray())
            {
                CollectLive(root, list);
            }
            return list;
        }

        private static void Phase(string name)
        {
            foreach (Behaviour mb in Live())
            {
                if (mb.m_started && mb.m_enabledCalled)
                {
                    Call(mb, name);
                }
            }
        }

        /// <summary>One frame: Start, FixedUpdate, Update, invokes and coroutines, LateUpdate,
        /// OnGUI, end-of-frame coroutines, then the Destroy calls of the frame.</summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step;
            Time.time = Time.frameCount * Step;
            StartAll();
            Phase("FixedUpdate");
            Phase("Update");
            RunInvokes();
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.done && !c.endOfFrame && c.child == null && c.frame < Time.frameCount && Time.time >= c.resumeAt - 0.0001f)
                {
                    Resume(c);
                }
            }
            Phase("LateUpdate");
            GUILayout.BeginFrame();
            Phase("OnGUI");
            GUILayout.EndFrame();
            s_endPhase = true;
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.done && c.endOfFrame && c.child == null && c.frame <= Time.frameCount)
                {
                    Resume(c);
                }
            }
            s_endPhase = false;
            DestroyQueued();
        }

        /// <summary>Starts the new behaviours, and those that their Start calls made.</summary>
        internal static void StartAll()
        {
            List<Behaviour> fresh;
            while ((fresh = Live().FindAll(b => !b.m_started)).Count > 0)
            {
                foreach (Behaviour mb in fresh)
                {
                    if (!mb.m_started && mb.m_enabledCalled)
                    {
                        mb.m_started = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in s_invokes.ToArray())
            {
                while (s_invokes.Contains(i) && Time.time >= i.next - 0.0001f && i.owner.isActiveAndEnabled)
                {
                    i.next += i.rate;
                    Call(i.owner, i.method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            s_coroutines.Add(c);
            Resume(c);
            return c;
        }

        /// <summary>Runs a coroutine up to its next yield and files it by what it waits for.</summary>
        private static void Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done)
            {
                return;
            }
            if (!more)
            {
                c.done = true;
                s_coroutines.Remove(c);
                if (c.parent != null && !c.parent.done)
                {
                    c.parent.child = null;
                    Resume(c.parent);
                }
                return;
            }
            object y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.frame = Time.frameCount + (s_endPhase && c.endOfFrame ? 1 : 0);
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.m_seconds : 0f;
            Coroutine child = y as Coroutine;
            if (y is IEnumerator nested)
            {
                child = StartCoroutine(c.owner, nested);
            }
            if (child != null && !child.done)
            {
                c.child = child;
                child.parent = c;
            }
            else if (child != null)
            {
                Resume(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.owner == (object)owner)
                {
                    c.done = true;
                    s_coroutines.Remove(c);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null && !obj.m_destroyQueued)
            {
                obj.m_destroyQueued = true;
                s_destroyQueue.Add(obj);
            }
        }

        private static void DestroyQueued()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object obj = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                if (obj is GameObject go)
                {
                    if (go.m_transform.m_parent != null)
                    {
                        go.m_transform.m_parent.m_children.Remove(go.m_transform);
                    }
                    s_roots.Remove(go);
                    DestroyTree(go);
                }
                else if (obj is Component c && !(obj is Transform))
                {
                    DestroyComponent(c);
                    c.gameObject.m_components.Remove(c);
                }
                else
                {
                    obj.m_destroyed = true;
                }
            }
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.m_destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            c.m_destroyQueued = true;
            SetEnabled(c);
            if (c.m_awoken)
            {
                Call(c, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                mb.CancelInvoke();
            }
            c.m_destroyed = true;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                foreach (Component c in root.GetComponentsInChildren<Component>())
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        internal static GameObject FindActive(GameObject root, string name)
        {
            if (!root.activeInHierarchy)
            {
                return null;
            }
            // A path must start with the root's name here. A leading slash, which Unity accepts
            // for a path from a root, gives null.
            if (name.Contains("/"))
            {
                int slash = name.IndexOf('/');
                Transform t = root.name == name.Substring(0, slash) ? root.transform.Find(name.Substring(slash + 1)) : null;
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            if (root.name == name)
            {
                return root;
            }
            foreach (Transform child in root.transform.m_children.ToArray())
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

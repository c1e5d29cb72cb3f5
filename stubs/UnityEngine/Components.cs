// Stand-in for Unity's built-in components and device state: the camera with real perspective
// math, renderers, box colliders and raycasts, the Animator with named states, AudioSource,
// touches, the screen and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public bool orthographic;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public RenderTexture targetTexture;
        [NonSerialized] private Matrix4x4? m_projection;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.s_roots.ToArray())
                {
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                    {
                        if (c.enabled && c.gameObject.tag == "MainCamera")
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        private static float Aspect { get { return (float)Screen.width / Screen.height; } }
        private float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Matrix4x4 projectionMatrix
        {
            get { return m_projection ?? Matrix4x4.Perspective(fieldOfView, Aspect, nearClipPlane, farClipPlane); }
            set { m_projection = value; }
        }

        /// <summary>Screen pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Always perspective and sized by Screen here, so an orthographic camera, a set
            // projectionMatrix and a targetTexture are ignored. Unity's camera uses all three.
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = p.x / (p.z * HalfHeight * Aspect);
            float y = p.y / (p.z * HalfHeight);
            return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, p.z);
        }

        /// <summary>
        /// Likewise always a perspective ray from the camera's position. Unity gives an
        /// orthographic camera parallel rays.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = new Vector3((position.x / Screen.width * 2 - 1) * HalfHeight * Aspect, (position.y / Screen.height * 2 - 1) * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] private Material m_instance;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
                    sharedMaterial = m_instance;
                }
                return m_instance;
            }
            set { sharedMaterial = m_instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>Tests the ray against the box of each enabled collider and keeps the nearest.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                // Only BoxColliders are tested here, with no layer mask or trigger handling,
                // unlike Unity's Physics.Raycast.
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    float d;
                    if (box.enabled && Hit(box, ray, out d) && d <= best)
                    {
                        best = d;
                        hitInfo = new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d) };
                    }
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Hit(BoxCollider box, Ray ray, out float distance)
        {
            Vector3 o = box.transform.InverseTransformPoint(ray.origin);
            Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float[] origin = { o.x, o.y, o.z };
            float[] dir = { d.x, d.y, d.z };
            float[] min = { box.center.x - box.size.x / 2, box.center.y - box.size.y / 2, box.center.z - box.size.z / 2 };
            float[] max = { box.center.x + box.size.x / 2, box.center.y + box.size.y / 2, box.center.z + box.size.z / 2 };
            // A ray that starts inside the box hits it at distance 0 here. Unity's Raycast does
            // not report a collider that contains the ray's origin.
            float near = 0;
            float far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i];
                float t2 = (max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime;

        /// <summary>
        /// Only the bare state name matches here. Unity's IsName also accepts the layer-qualified
        /// name.
        /// </summary>
        public bool IsName(string name) { return name == m_name; }
    }

    /// <summary>Named states whose normalized time runs with time. The prefab writes the states
    /// as name:seconds, the first being the default, and the transitions as from>to:conditions,
    /// where a condition is a bool name, !name, or name=int, joined by &amp;.</summary>
    public class Animator : Behaviour
    {
        public string _states = string.Empty;
        public string _transitions = string.Empty;
        [NonSerialized] private readonly Dictionary<string, int> m_params = new Dictionary<string, int>();
        [NonSerialized] private string m_state;
        [NonSerialized] private float m_time;

        public void SetBool(string name, bool value) { m_params[name] = value ? 1 : 0; }
        public void SetInteger(string name, int value) { m_params[name] = value; }

        private int Param(string name)
        {
            int v;
            return m_params.TryGetValue(name, out v) ? v : 0;
        }

        private float Length(string state)
        {
            foreach (string s in _states.Split(','))
            {
                string[] p = s.Split(':');
                if (p[0] == state)
                {
                    return float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return 1;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_name = m_state, normalizedTime = m_time / Length(m_state) };
        }

        private void OnEnable()
        {
            m_params.Clear();
            m_state = _states.Split(',')[0].Split(':')[0];
            m_time = 0;
        }

        private void Update()
        {
            m_time += Time.deltaTime;
            foreach (string t in _transitions.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = t.Split(':');
                string[] ends = p[0].Split('>');
                // A transition switches the whole state at once, with no blend duration as Unity's
                // transitions have, and at most one fires per frame. For example, with
                // _transitions "Idle>Run:moving", SetBool("moving", true) makes the next Update
                // switch from Idle to Run with its time reset to 0.
                if (ends[0] == m_state && Holds(p[1]))
                {
                    m_state = ends[1];
                    m_time = 0;
                    return;
                }
            }
        }

        private bool Holds(string conditions)
        {
            foreach (string c in conditions.Split('&'))
            {
                string[] eq = c.Split('=');
                bool holds = eq.Length == 2 ? Param(eq[0]) == int.Parse(eq[1]) : c.StartsWith("!") ? Param(c.Substring(1)) == 0 : Param(c) != 0;
                if (!holds)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] private bool m_playing;

        public bool isPlaying { get { return m_playing; } }

        /// <summary>
        /// isPlaying stays true until Stop or OnDisable, since no clip is played out here. In Unity
        /// it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { m_playing = isActiveAndEnabled; }
        public void Stop() { m_playing = false; }
        private void OnDisable() { m_playing = false; }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    [Serializable]
    public class AnimationCurve { }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The host sets the touches of each frame.</summary>
    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Logged exactly like Log, with no error level, unlike Unity.
        /// </summary>
        public static void LogError(object message) { Log(message); }

        public static void LogException(Exception e)
        {
            // Only the first two lines of the exception's text are logged here, where Unity logs
            // the whole trace.
            string[] lines = e.ToString().Split('\n');
            Host.Log(lines[0].TrimEnd() + (lines.Length > 1 ? " " + lines[1].Trim() : string.Empty));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}

// The host's side of the engine stand-in: what the Unity player and the device would set and do.
// The player (stubs/Player) and nothing in src/ calls it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static string ResourcesPath;
        public static Action<string> Log = Console.WriteLine;

        /// <summary>The picture that the device camera shows.</summary>
        public static Texture2D CameraPicture;

        public static void Init(string resourcesPath, string dataDir, string deviceId)
        {
            ResourcesPath = resourcesPath;
            Application.persistentDataPath = dataDir;
            Application.dataPath = Path.Combine(dataDir, "Data");
            Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
            Directory.CreateDirectory(Application.streamingAssetsPath);
            SystemInfo.deviceUniqueIdentifier = deviceId;
            PlayerPrefs.Load();
        }

        public static NetworkReachability Net { set { Application.internetReachability = value; } }

        /// <summary>Builds a scene from the text form and wakes its objects.</summary>
        public static void LoadScene(string text)
        {
            GameObject holder = PrefabText.Parse(text, "scene", true);
            foreach (Transform t in holder.transform.m_children.ToArray())
            {
                foreach (Transform child in t.GetComponentsInChildren<Transform>(true))
                {
                    child.gameObject.m_asset = false;
                }
                t.m_parent = null;
                Engine.s_roots.Add(t.gameObject);
            }
            foreach (Transform t in holder.transform.m_children.ToArray())
            {
                Engine.Refresh(t.gameObject);
            }
        }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Engine.Step); i++)
            {
                Engine.Frame();
            }
        }

        public static IList<GameObject> Roots { get { return Engine.s_roots.ToArray(); } }

        /// <summary>An object by its path from the scene root, active or not.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = Engine.s_roots.Find(g => g.name == parts[0]);
            Transform t = root == null || parts.Length == 1 ? root?.transform : root.transform.Find(parts[1]);
            return t?.gameObject;
        }

        public static Type FindType(string name) { return PrefabText.FindType(name); }

        /// <summary>The object at the path, made with any missing parents. Under a UI object,
        /// it is a UI object too.</summary>
        public static GameObject Create(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                int slash = path.LastIndexOf('/');
                Transform parent = slash > 0 ? Create(path.Substring(0, slash)).transform : null;
                go = new GameObject(path.Substring(slash + 1), false, parent is RectTransform ? typeof(RectTransform) : typeof(Transform));
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>Adds a component to the object at the path, with Inspector settings in the
        /// prefab text form, as the editor does. It wakes once its settings are made.</summary>
        public static Component Add(string path, string type, params string[] settings)
        {
            GameObject go = Create(path);
            Component c = (Component)Activator.CreateInstance(FindType(type), true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            foreach (string s in settings)
            {
                int eq = s.IndexOf('=');
                PrefabText.Set(Find, go, type + "." + s.Substring(0, eq), s.Substring(eq + 1));
            }
            Engine.Refresh(go);
            return c;
        }

        /// <summary>A value in the prefab text form, as the given type.</summary>
        public static object Convert(string value, Type type) { return PrefabText.Convert(Find, null, value, type); }

        public static void SetTouches(params Touch[] touches)
        {
            Input.s_touches = touches;
            if (touches.Length > 0)
            {
                Input.mousePosition = touches[0].position;
            }
        }

        /// <summary>Sends a click to each pointer-click handler on the object, as the event
        /// system does in a frame, after the new behaviours have started.</summary>
        public static void Click(GameObject go)
        {
            Engine.StartAll();
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
            {
                Catch(() => h.OnPointerClick(new PointerEventData()));
            }
        }

        public static void Drag(GameObject go, float x)
        {
            Engine.StartAll();
            foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>())
            {
                Catch(() => h.OnBeginDrag(new PointerEventData()));
            }
            go.GetComponent<UI.ScrollRect>().horizontalNormalizedPosition = x;
            foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>())
            {
                Catch(() => h.OnEndDrag(new PointerEventData()));
            }
        }

        public static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Presses the OnGUI button with that label in the next frame.</summary>
        public static bool PressGui(string label)
        {
            GUILayout.s_press = label;
            Engine.Frame();
            bool pressed = GUILayout.s_press == null;
            GUILayout.s_press = null;
            return pressed;
        }

        public static IList<string> GuiShown { get { return GUILayout.s_shown; } }
    }
}

// The host stand-in and the program's start: it plays the Unity player's part on this machine.
// It starts the content server stand-in on a free loopback port, builds the main scene from
// Main.scene, points GetDataInfo's addresses at the server, and runs the frames that the typed
// commands ask for (see README). Each Debug.Log line is printed as it comes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Program
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static int Main(string[] args)
    {
        string data = Path.Combine(Path.GetTempPath(), "undersea-player");
        string net = "wifi";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                data = Path.GetFullPath(args[i + 1]);
            }
            else if (args[i] == "--net")
            {
                net = args[i + 1];
            }
        }
        Directory.CreateDirectory(data);
        string idFile = Path.Combine(data, "device-id");
        if (!File.Exists(idFile))
        {
            File.WriteAllText(idFile, Guid.NewGuid().ToString("N"));
        }
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        Host.Init(resources, data, File.ReadAllText(idFile));
        Host.Net = Reachability(net);
        ContentServer.Server server = new ContentServer.Server(resources, Path.Combine(data, "server"));
        string url = server.Start();
        Console.WriteLine("content server at " + url + ", data in " + data);
        Host.LoadScene(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Main.scene")));
        GetDataInfo info = Host.Find("GetDataInfo").GetComponent<GetDataInfo>();
        info.m_requestResourceInfoUrl = url + "Api/Source/getSources";
        info.m_requestDownLoadFileUrl = url + "Api/Source/downloadSource";
        info.m_requestDownLoadCallback = url + "Api/Source/installOK";
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0 && !line.StartsWith("#"))
            {
                Console.WriteLine("> " + line.Trim());
                Host.Catch(() => Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)));
            }
        }
        server.Stop();
        return 0;
    }

    private static NetworkReachability Reachability(string net)
    {
        return net == "none" ? NetworkReachability.NotReachable : net == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    private static float F(string s) { return float.Parse(s, Inv); }

    private static GameObject Object(string path)
    {
        GameObject go = Host.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return go;
    }

    private static void Run(string[] c)
    {
        string rest = string.Join(" ", c.Skip(1));
        switch (c[0])
        {
            case "wait":
                Host.Run(F(c[1]));
                return;
            case "click":
                Host.Click(Object(rest));
                break;
            case "drag":
                Host.Drag(Object(c[1]), F(c[2]));
                break;
            case "touch":
                Touch(new Vector2(F(c[1]), F(c[2])), c.Length > 4 ? new Vector2(F(c[3]), F(c[4])) : Vector2.zero);
                return;
            case "pinch":
                Pinch(F(c[1]));
                return;
            case "track":
                Report(TrackableBehaviour.Track(c[1], c.Length > 2 ? F(c[2]) : 400));
                break;
            case "lose":
                Report(TrackableBehaviour.Lose(c[1]));
                break;
            case "camera":
                Texture2D picture = new Texture2D(2, 2);
                Report(picture.LoadImage(File.ReadAllBytes(rest)) ? null : "not a picture: " + rest);
                Host.CameraPicture = picture;
                break;
            case "net":
                Host.Net = Reachability(c[1]);
                break;
            case "prefs":
                PlayerPrefs.SetString(c[1], string.Join(" ", c.Skip(2)));
                break;
            case "gui":
                if (rest.Length == 0)
                {
                    Host.Frame();
                }
                Report(rest.Length == 0 || Host.PressGui(rest) ? null : "no button " + rest);
                Console.WriteLine("gui: " + string.Join(" | ", Host.GuiShown));
                return;
            case "add":
                Host.Add(c[1], c[2], c.Skip(3).ToArray());
                break;
            case "call":
                Call(c[1], c[2], c.Skip(3).ToArray());
                break;
            case "tree":
                foreach (GameObject go in c.Length > 1 ? new[] { Object(rest) } : Host.Roots)
                {
                    Tree(go.transform, string.Empty);
                }
                return;
            default:
                Report("unknown command " + c[0]);
                return;
        }
        Host.Frame();
    }

    private static void Report(string problem)
    {
        if (problem != null)
        {
            Console.WriteLine("! " + problem);
        }
    }

    /// <summary>One finger: down, moved by delta over ten frames when there is one, then up.</summary>
    private static void Touch(Vector2 at, Vector2 delta)
    {
        Step(new UnityEngine.Touch { position = at, phase = TouchPhase.Began });
        for (int i = 0; i < 10 && delta.magnitude > 0; i++)
        {
            at += delta / 10;
            Step(new UnityEngine.Touch { position = at, deltaPosition = delta / 10, phase = TouchPhase.Moved });
        }
        Step(new UnityEngine.Touch { position = at, phase = TouchPhase.Ended });
        Host.SetTouches();
    }

    /// <summary>Two fingers 200 pixels apart at the centre, spread apart by d over ten frames.</summary>
    private static void Pinch(float d)
    {
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        Vector2 half = new Vector2(100, 0);
        Vector2 step = new Vector2(d / 20, 0);
        Step(Finger(0, centre - half, Vector2.zero, TouchPhase.Began), Finger(1, centre + half, Vector2.zero, TouchPhase.Began));
        for (int i = 1; i <= 10; i++)
        {
            Step(Finger(0, centre - half - step * i, step * -1, TouchPhase.Moved), Finger(1, centre + half + step * i, step, TouchPhase.Moved));
        }
        Step(Finger(0, centre - half - step * 10, Vector2.zero, TouchPhase.Ended), Finger(1, centre + half + step * 10, Vector2.zero, TouchPhase.Ended));
        Host.SetTouches();
    }

    private static UnityEngine.Touch Finger(int id, Vector2 at, Vector2 delta, TouchPhase phase)
    {
        return new UnityEngine.Touch { fingerId = id, position = at, deltaPosition = delta, phase = phase };
    }

    private static void Step(params UnityEngine.Touch[] touches)
    {
        Host.SetTouches(touches);
        Host.Frame();
    }

    /// <summary>Invokes a public method of the object's component, of a singleton's Instance
    /// (path "-"), or a static one, as the editor's buttons would. An IEnumerator result runs as
    /// a coroutine. A field or property is read.</summary>
    private static void Call(string path, string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        Type type = Host.FindType(target.Substring(0, dot));
        MemberInfo field = type.GetMember(target.Substring(dot + 1)).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
        if (field != null)
        {
            object owner = field is FieldInfo f && f.IsStatic || field is PropertyInfo p && p.GetMethod.IsStatic ? null : Object(path).GetComponent(type);
            Console.WriteLine("= " + Show(field is FieldInfo fi ? fi.GetValue(owner) : ((PropertyInfo)field).GetValue(owner)));
            return;
        }
        MethodInfo method = type.GetMethods().First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        object self = method.IsStatic ? null : path == "-" ? type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null)
            : type == typeof(GameObject) ? Object(path) : Object(path).GetComponent(type);
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Host.Convert(args[i], ps[i].ParameterType);
        }
        object result = method.Invoke(self, values);
        if (result is IEnumerator routine)
        {
            ((MonoBehaviour)self).StartCoroutine(routine);
        }
        else if (method.ReturnType != typeof(void))
        {
            Console.WriteLine("= " + Show(result));
        }
    }

    private static string Show(object value)
    {
        return value == null || value is UnityEngine.Object o && o == null ? "null" : value.ToString();
    }

    private static void Tree(Transform t, string indent)
    {
        List<string> parts = new List<string> { indent + t.name, t.gameObject.activeSelf ? "+" : "-" };
        foreach (Component c in t.GetComponentsInChildren<Component>(true).Where(x => x.transform == t))
        {
            parts.Add(Describe(c));
        }
        Console.WriteLine(string.Join(" ", parts.Where(p => p.Length > 0)));
        foreach (Transform child in t)
        {
            Tree(child, indent + "  ");
        }
    }

    private static string Name(UnityEngine.Object o)
    {
        return o == null ? "none" : o.name != null ? o.name : o is Texture t ? t.width + "x" + t.height : "unnamed";
    }

    /// <summary>A component's name and its visible state.</summary>
    private static string Describe(Component c)
    {
        string name = c.GetType().Name;
        string off = c is Behaviour b && !b.enabled ? " off" : string.Empty;
        switch (c)
        {
            case Transform t:
                bool moved = t.localPosition != Vector3.zero || t.localScale != Vector3.one || t.localRotation.eulerAngles != Vector3.zero;
                return moved ? "pos=" + t.localPosition + " rot=" + t.localEulerAngles + " scale=" + t.localScale : string.Empty;
            case RawImage raw:
                return name + "(" + Name(raw.texture) + off + ")";
            case Image image:
                return name + "(fill=" + image.fillAmount.ToString("0.00", Inv) + off + ")";
            case ScrollRect scroll:
                return name + "(x=" + scroll.horizontalNormalizedPosition.ToString("0.00", Inv) + ")";
            case Toggle toggle:
                return name + "(" + (toggle.isOn ? "on" : "off") + off + ")";
            case AudioSource audio:
                return name + "(" + Name(audio.clip) + (audio.isPlaying ? " playing" : string.Empty) + off + ")";
            case Renderer r:
                return name + "(" + (r.enabled ? "on" : "off") + " tex=" + Name(r.sharedMaterial == null ? null : r.sharedMaterial.mainTexture)
                    + " shader=" + Name(r.sharedMaterial == null ? null : r.sharedMaterial.shader) + ")";
            case Collider col:
                return name + "(" + (col.enabled ? "on" : "off") + ")";
            case Animator animator:
                AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
                return name + "(" + animator._states.Split(',').Select(s => s.Split(':')[0]).FirstOrDefault(state.IsName) + " " + state.normalizedTime.ToString("0.00", Inv) + ")";
            case TrackableBehaviour target:
                return name + "(" + target.TrackableName + " " + target.CurrentStatus + ")";
            case TwoKindsOfState two:
                return name + "(" + two._State + ")";
            case PhotosAndVideo pv:
                return name + "(" + pv._State + ")";
            case CameraMode _:
                return name + "(" + CameraDevice.Instance.GetCameraDirection() + ")";
            case Squence squence:
                return name + "(frame " + squence.m_current + off + ")";
            case AudioController _:
                return name + "(playing=" + string.Join(",", AudioController.Playing) + " last=" + AudioController.LastPlayed + ")";
            default:
                return name + off;
        }
    }
}

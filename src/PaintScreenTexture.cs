/*
 * Captures the tracked image target as a flat picture for AR coloring. A second camera renders
 * only the layer-9 background plane into a screen-sized render texture. A grid mesh in front of an
 * orthographic camera samples that texture at the screen positions of the target's grid vertices,
 * so its output render texture holds the target region stretched to full frame. While tracking,
 * LateUpdate checks that every target vertex lies in an inset screen rectangle, broadcasts
 * messages and swaps the overlay texture. Once the target is inside, GetScreenTexture waits, reads
 * the output and hands it to Viwe.ARCoatingTuliey with the tracked name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using XHFrameWork;

public class PaintScreenTexture : MonoBehaviour
{
    public Viwe _viwe;
    public Texture2D FindTexture2D;
    public Texture2D UnFindTexture2D;
    private float screenWidth;
    private float screenHigth;
    private Camera _mainCamera;
    private Camera _screenCamera;
    private Camera _textureCamera;
    private GameObject _textureObj;
    private Mesh _textureMesh;
    private GameObject _targetObj;
    private Mesh _targetMesh;
    private Vector3[] _textureVer, _targetVer, _normals;
    private Vector2[] _uv;
    private int[] _triangles;
    /// <summary>
    /// Size of the target grid in world units on the X and Z axes; the grid is centred on the
    /// origin, so 320 puts the corners at plus or minus 160.
    /// </summary>
    public Vector2 imageTargetSize = new Vector2(320, 320);
    /// <summary>
    /// Cells per side of the grid; 4 gives 5x5 = 25 vertices and 16 cells of two triangles each.
    /// </summary>
    private int titleSize = 4;
    public Material _inMaterial;
    /// <summary>
    /// Screen-sized output of the screen camera; it holds only the background plane and is what
    /// _inMaterial shows on the texture plane.
    /// </summary>
    private RenderTexture _inTexture;
    public Material _targetMaterial;
    private Color _findColor = new Color(1.0f, 1.0f, 0.0f, 0.5f);
    private Color _unfindeColor = new Color(1.0f, 0.0f, 0.0f, 0.5f);
    /// <summary>
    /// Screen-sized output of the texture camera; GetTexture copies it into a new Texture2D.
    /// </summary>
    private RenderTexture _outTexture;
    private Message message;
    private Vector3[] _verticesOnScreen;
    private Vector2[] _screenTextureUV;
    /// <summary>
    /// CheckInsideScreen compares its width and height fields as upper x and y bounds, not as
    /// sizes.
    /// </summary>
    public Rect matchRect;
    string _ModelName;
    public Texture2D _Img;
    /// <summary>
    /// Set by OnTrackingFound, cleared by OnTrackingLost or as soon as a capture starts, so each
    /// found event leads to at most one capture.
    /// </summary>
    public bool isTrackingFound = false;
    /// <summary>
    /// Stays false until InitScreenTexture has built the cameras, meshes and arrays that LateUpdate
    /// uses.
    /// </summary>
    private bool isProjection = false;
    void Start()
    {
        _viwe = MonoSingleton<Viwe>.instance;
        InitScreenTexture();
    }
    void LateUpdate()
    {
        if (isProjection)
        {
            // Keeps the screen camera's projection equal to the main camera's, so screen positions
            // from Camera.main line up with what lands in _inTexture.
            if (_screenCamera.projectionMatrix != _mainCamera.projectionMatrix)
            {
                _screenCamera.projectionMatrix = _mainCamera.projectionMatrix;
            }

            if (isTrackingFound)
            {
                if (CheckInsideScreen())
                {
                    // GetScreenTexture clears isTrackingFound before its first yield, so this call
                    // does not repeat on the following frames.
                    StartCoroutine(GetScreenTexture());
                }
                else
                {
                    // Cancels every running coroutine of this component, such as a pending
                    // CloseUI, while the target sits outside the rectangle.
                    StopAllCoroutines();
                }
            }
        }

    }
    /// <summary>
    /// 检测是否在屏幕范围内
    /// </summary>
    private bool CheckInsideScreen()
    {
        // Projects all 25 grid vertices with the main camera; the normalized UVs are only applied
        // to the mesh by GetScreenTexture and GetTexture.
        for (int i = 0; i < _targetVer.Length; i++)
        {
            _verticesOnScreen[i] = Camera.main.WorldToScreenPoint(_targetVer[i]);
            _screenTextureUV[i] = new Vector2(_verticesOnScreen[i].x / screenWidth, _verticesOnScreen[i].y / screenHigth);
        }
        Debug.Log(matchRect);
        for (int k = 0; k < _verticesOnScreen.Length; k++)
        {
            Vector3 value = _verticesOnScreen[k];
            // Any vertex outside matchRect fails the check; e.g. on 1920x1080, x must stay within
            // 192..1728 and y within 108..972. Depth is not tested.
            if (value.x > matchRect.width || value.x < matchRect.x || value.y > matchRect.height || value.y < matchRect.y)
            {
                message = new Message(MessageType.Net_MessageIdentifyWin, this);
                message["FocusFrame"] = false;
                message["IsPaint"] = true;
                message["IsCheck"] = false;
                MessageCenter.Instance.SendMessage(message);

                Server.s_IntroObj.SetActive(false);

                _targetMaterial.mainTexture = UnFindTexture2D;
                return false;
            }

        }

        // All vertices are inside: report IsCheck true, show the found texture on the overlay, and
        // send the cleared flags half a second later through CloseUI.
        message = new Message(MessageType.Net_MessageIdentifyWin, this);
        message["FocusFrame"] = false;
        message["IsPaint"] = false;
        message["IsCheck"] = true;
        MessageCenter.Instance.SendMessage(message);

        Server.s_IntroObj.SetActive(false);
        _targetMaterial.mainTexture = FindTexture2D;

        StartCoroutine(CloseUI());

        return true;
    }
    /// <summary>
    /// Sends the all-false message 0.5 s after a successful check, unless StopAllCoroutines cancels
    /// it first.
    /// </summary>
    IEnumerator CloseUI()
    {
        yield return new WaitForSeconds(0.5f);
        message = new Message(MessageType.Net_MessageIdentifyWin, this);
        message["FocusFrame"] = false;
        message["IsPaint"] = false;
        message["IsCheck"] = false;
        MessageCenter.Instance.SendMessage(message);
    }

    /// <summary>
    /// identifyEcent
    /// </summary>
    /// <param name="Name"> 捕捉到的图片名称 </param>
    public void OnTrackingFound(string Name)
    {
        Debug.Log("识别到了哦");
        isTrackingFound = true;
        _ModelName = Name;

        // Shows the world-space overlay mesh; it stays on the default layer, so neither capture
        // camera renders it into the picture.
        _targetObj.SetActive(true);
    }
    public void OnTrackingLost(string Name)
    {
        Debug.Log("没有识别到哦");
        isTrackingFound = false;
        _ModelName = Name;
        _targetObj.SetActive(false);
    }
    IEnumerator GetScreenTexture()
    {
        // Cleared before the first yield so that LateUpdate stops starting captures.
        isTrackingFound = false;
        // Asks for continuous autofocus and falls back to trigger autofocus when the device
        // refuses it.
        if (!CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }
        // The delay and the end-of-frame waits let focus settle and let the cameras render frames
        // with the UVs assigned below before any pixels are read.
        yield return new WaitForSeconds(1f);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < _targetVer.Length; i++)
        {
            _verticesOnScreen[i] = Camera.main.WorldToScreenPoint(_targetVer[i]);
            _screenTextureUV[i] = new Vector2(_verticesOnScreen[i].x / screenWidth, _verticesOnScreen[i].y / screenHigth);
        }
        yield return new WaitForEndOfFrame();
        // The texture camera renders with these UVs on later frames, and that render is what
        // GetTexture copies.
        _textureMesh.uv = _screenTextureUV;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // GetTexture runs twice, so Viwe and _Img each receive their own Texture2D read from the
        // same output.
        StartCoroutine(MonoSingleton<Viwe>.instance.ARCoatingTuliey(GetTexture(), _ModelName));
        _Img = GetTexture();

        // Hides the overlay after capture; OnTrackingFound shows it again.
        _targetObj.SetActive(false);

        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
    }
   
    /// <summary>
    /// 获取图像
    /// </summary>
    /// <returns></returns>
    public Texture2D GetTexture()
    {
        // Returns null before InitScreenTexture has created the output texture.
        if (_outTexture == null) { return null; }

        for (int i = 0; i < _targetVer.Length; i++)
        {
            _verticesOnScreen[i] = Camera.main.WorldToScreenPoint(_targetVer[i]);
            _screenTextureUV[i] = new Vector2(_verticesOnScreen[i].x / screenWidth, _verticesOnScreen[i].y / screenHigth);
        }

        // These UVs only affect later renders; ReadPixels below copies what the texture camera has
        // already rendered.
        _textureMesh.uv = _screenTextureUV;

        int width = _outTexture.width;
        int height = _outTexture.height;
        // RGB24 without mipmaps, so alpha is dropped; each call allocates a new texture that the
        // caller owns.
        Texture2D outTexture = new Texture2D(_outTexture.width, _outTexture.height, TextureFormat.RGB24, false);
        // ReadPixels reads from the active render texture, which is left pointing at _outTexture
        // afterwards.
        RenderTexture.active = _outTexture; 

        outTexture.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0, false);
        outTexture.filterMode = FilterMode.Bilinear;
        outTexture.Apply();
        return outTexture;
    }

    /// <summary>
    /// 设置开启区域
    /// </summary>
    private void SetMacthRect()
    {
        // Caches the screen size, which is also used to normalize screen positions into UVs.
        screenWidth = Screen.width;
        screenHigth = Screen.height;
        float value = screenHigth / screenWidth;
        if (value >= 0.6f)
        {
            int width = (int)(screenWidth * 0.8f);
            int hight = (int)(screenHigth * 0.8f);

            // Insets 10% on each side and stores the right and top edges in width and height; e.g.
            // 1920x1080 gives x 192, y 108, width 1536+192=1728, height 864+108=972.
            matchRect = new Rect(screenWidth * 0.1f, screenHigth * 0.1f, width + screenWidth * 0.1f, hight + screenHigth * 0.1f);
        }
        else
        {
            int width = (int)(screenWidth * 0.8f);
            int hight = (int)(screenHigth * 0.8f);

            matchRect = new Rect(screenWidth * 0.1f, screenHigth * 0.1f, width + screenWidth * 0.1f, hight + screenHigth * 0.1f);
        }
    }

    /// <summary>
    /// 初始化屏幕截图
    /// </summary>
    private void InitScreenTexture()
    {
        SetMacthRect();

        //初始化相机
        _mainCamera = Camera.main;
        GameObject obj = new GameObject("ScreenCamera");
        // Sits beside the main camera with zero offset and copied settings, so it sees the same
        // view.
        obj.transform.parent = _mainCamera.transform.parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        _screenCamera = obj.AddComponent<Camera>();
        _screenCamera.clearFlags = _mainCamera.clearFlags;
        _screenCamera.backgroundColor = _mainCamera.backgroundColor;
        _screenCamera.farClipPlane = _mainCamera.farClipPlane;
        _screenCamera.nearClipPlane = _mainCamera.nearClipPlane;
        _screenCamera.fieldOfView = _mainCamera.fieldOfView;
        _screenCamera.projectionMatrix = _mainCamera.projectionMatrix;
        // Layer 9 holds only the BackgroundPlane moved there on the next line, so _inTexture
        // receives the background alone, without scene objects.
        _screenCamera.cullingMask = 1 << 9;
        _mainCamera.transform.Find("BackgroundPlane").gameObject.layer = 9;

        _inTexture = new RenderTexture(Screen.width, Screen.height, 24);
        _targetMaterial.color = _unfindeColor;
        _screenCamera.targetTexture = _inTexture;
        _inMaterial.mainTexture = _inTexture;

        GameObject obj1 = new GameObject("TextureCamera");
        _textureCamera = obj1.AddComponent<Camera>();
        // Layer 8 is given only to the texture plane below, so this camera renders that plane
        // alone.
        _textureCamera.cullingMask = 1 << 8;
        _textureCamera.orthographic = true;
        _textureCamera.orthographicSize = -1;
        // Placed far from the world origin, where the target overlay mesh sits.
        _textureCamera.transform.position = new Vector3(2000, 0, 0);

        //初始化Mesh
        int count = (titleSize + 1) * (titleSize + 1);
        _textureVer = new Vector3[count];
        _targetVer = new Vector3[count];
        _normals = new Vector3[count];
        _uv = new Vector2[count];
        _verticesOnScreen = new Vector3[count];
        _screenTextureUV = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            // Column and row of vertex i; e.g. i = 7 gives column 2 and row 1, texture position
            // (0, -0.5), target position (0, 0, -80) for size 320, and UV (0.5, 0.25).
            int currentLength = i % (titleSize + 1);
            int currentWidth = (i - i % (titleSize + 1)) / (titleSize + 1);

            float textureLength = (float)currentLength / (float)titleSize * 2 - 1;
            float textureWidth = (float)currentWidth / (float)titleSize * 2 - 1;

            float targetLength = (float)currentLength / (float)titleSize * imageTargetSize.x - imageTargetSize.x * 0.5f;
            float targetWidth = (float)currentWidth / (float)titleSize * imageTargetSize.y - imageTargetSize.y * 0.5f;

            _normals[i] = new Vector3(0, 0, 1);
            _textureVer[i] = new Vector3(textureLength, textureWidth, 0);
            _targetVer[i] = new Vector3(targetLength, 0, targetWidth);

            float u = currentLength * (1.0f / titleSize);
            float v = currentWidth * (1.0f / titleSize);
            _uv[i] = new Vector2(u, v);
        }

        int topCount = titleSize * titleSize;
        _triangles = new int[topCount * 6];
        for (int i = 0; i < topCount; i++)
        {
            // i*6 - i*5 equals i, and adding the row skips the last vertex of each row, so cell i
            // starts at vertex i + row; e.g. cell 5 (row 1) yields 6, 11, 12 and 12, 7, 6.
            int multiple = (i - i % titleSize) / titleSize;
            _triangles[i * 6 + 0] = i * 6 - i * 5 + multiple;
            _triangles[i * 6 + 1] = i * 6 - i * 5 + multiple + 1 + titleSize;
            _triangles[i * 6 + 2] = i * 6 - i * 5 + multiple + 2 + titleSize;
            _triangles[i * 6 + 3] = i * 6 - i * 5 + multiple + 2 + titleSize;
            _triangles[i * 6 + 4] = i * 6 - i * 5 + multiple + 1;
            _triangles[i * 6 + 5] = i * 6 - i * 5 + multiple;
        }

        // Both meshes share the triangles, normals and base UVs; only the texture mesh's UVs are
        // later replaced with screen positions.
        _textureMesh = new Mesh();
        _textureMesh.name = "ScreenTextureMesh";
        _textureMesh.vertices = _textureVer;
        _textureMesh.normals = _normals;
        _textureMesh.uv = _uv;
        _textureMesh.triangles = _triangles;
        _targetMesh = new Mesh();
        _targetMesh.name = "ImageTargetMesh";
        _targetMesh.vertices = _targetVer;
        _targetMesh.normals = _normals;
        _targetMesh.uv = _uv;
        _targetMesh.triangles = _triangles;

        _textureObj = new GameObject("ScreenTexturePlane");
        _targetObj = new GameObject("ImageTexturePlane");
        _textureObj.AddComponent<MeshFilter>();
        _textureObj.AddComponent<MeshRenderer>();
        _targetObj.AddComponent<MeshFilter>();
        _targetObj.AddComponent<MeshRenderer>();
        _textureObj.GetComponent<MeshFilter>().mesh = _textureMesh;
        _textureObj.GetComponent<Renderer>().material = _inMaterial;
        _targetObj.GetComponent<MeshFilter>().mesh = _targetMesh;
        _targetObj.GetComponent<Renderer>().material = _targetMaterial;

        _textureObj.layer = 8;
        _textureObj.transform.parent = _textureCamera.transform;
        _textureObj.transform.localPosition = new Vector3(0, 0, 1);
        _textureObj.transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
        // Stretched by width/height, e.g. 1.78 for 1920x1080, so the 2-unit-tall grid matches the
        // screen's aspect ratio.
        _textureObj.transform.localScale = new Vector3((float)Screen.width / (float)Screen.height, 1, 1);
        _outTexture = new RenderTexture(Screen.width, Screen.height, 24);
        _textureCamera.targetTexture = _outTexture;

        // The overlay stays hidden until OnTrackingFound, and setting isProjection last lets
        // LateUpdate run only once everything above exists.
        _targetObj.SetActive(false);
        isProjection = true;
    }
}

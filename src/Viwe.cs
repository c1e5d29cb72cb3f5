/*
 * Drives the AR scene. When a card is tracked, it checks activation and download state, then acts
 * on the row's Classification: 1 loads a model with intro texture and audio, 2 hands off to
 * painting, and 3 opens a large-image window. Losing tracking either resets the camera or closes
 * the model. Loaded models live under m_ModelManager and in currentModel. After each load waits on
 * GetAbs.GetFishInfo, the code reads the "Model", "UI" and "mp3" entries of Server.ShiBieMoXing.
 * The class also takes screenshots before opening the share window, builds fish card lists and
 * writes a default share picture at start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XHFrameWork;

public class Viwe : MonoSingleton<Viwe>
{
    public PaintScreenTexture _paintScreenTexture;  //涂色人脸

    /// <summary>
    /// Assigned in Start from the Connection singleton; OnTrackingFound uses it for the activation
    /// and download checks.
    /// </summary>
    private Connection _connection; //连接数据
    public GameObject ArCamera;     //Ar根目录
    public Transform m_ModelManager;
    //对弹窗1和弹窗2截图 预览
    [HideInInspector]
    public Texture2D _phot;
    /// <summary>
    /// Set by the ScreenshotFinishedSaving handler, cleared at each photo and polled by
    /// WaitAndPrint.
    /// </summary>
    private bool saved = false;
    /// <summary>
    /// Every loader clears this before adding, so it holds at most one model. Keys are model names,
    /// except in ARCoatingTuliey, which keys by the tracked name.
    /// </summary>
    public Dictionary<string, GameObject> currentModel = new Dictionary<string, GameObject>();   //当前加载的模型

    public AudioSource _audio;

    /// <summary>
    /// Replaced with a new Message before each send, never edited after sending.
    /// </summary>
    private Message message;

    #region//分享目的
    cn.sharesdk.unity3d.ShareSDK m_sdk;
    #endregion

    void Start()
    {
        // InitShare runs first so the default share picture exists before any share call. The
        // handler added here is removed in OnDestroy.
        InitShare();
        _connection = MonoSingleton<Connection>.instance;
        ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;   //截屏保存完毕事件
        // ScreenshotManager._camera is only taken from ArCamera after this 5-second delay.
        StartCoroutine(FindCamera(5f));
    }

    public bool IsShowFrame()
    {
        // Any child under m_ModelManager counts as a shown model.
        if (m_ModelManager.childCount == 0)
        {
            return false;
        }
        return true;
    }

    public IEnumerator FindCamera(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Expects a direct child named "Camera" under ArCamera.
        ScreenshotManager._camera = ArCamera.transform.Find("Camera").GetComponent<Camera>();
    }

    public void ScreenshotSaved()
    {
        saved = true;
    }

    void OnDestroy()
    {
        ScreenshotManager.ScreenshotFinishedSaving -= ScreenshotSaved;
    }

    /// <summary>
    ///  截屏保存完  打开分享窗口
    /// </summary>
    public void PaiZhaoOnClick()
    {
        // Reset first, so a save finished for an earlier photo cannot open the share window early.
        saved = false;
        StartCoroutine(ScreenshotManager.Save("HdSJ", "HdSJ", true));
        // The share window opens after half a second, or later, once ScreenshotSaved has fired.
        StartCoroutine(WaitAndPrint(.5f));
    }

    private IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Polls once per frame. If the save event never fires, the window never opens.
        while (!saved)
        {
            yield return null;
        }
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.IdentifyWin, EnumUIType.SharePicWin);
    }


    #region//增加卡选择的方法
    
    public void SelectFish(string name)
    {
        // Resets the AR camera to its starting pose before CardModelByCard replaces the shown
        // model.
        SetCamera();
        StartCoroutine(CardModelByCard(name));
    }

    #endregion
    //Ar识别事件
    public void OnTrackingFound(string _model)
    {
        Debug.Log(_model.Trim());
        // Tracking events are dropped while s_FocusFrameObj is null.
        if (Server.s_FocusFrameObj != null)  //是否在识别界面
        {
            if (_connection.QrCode(_model))  //判断是否需要激活码
            {
                if (_connection.Download(_model))    //判断是否下载
                {
                    // Uses the same trimmed Subcontract index that Download just checked. A
                    // downloaded package flagged _isUpdate shows the update note instead of any
                    // content.
                    int index = int.Parse(Server._DictionaryIdentifyList[_model.Trim()].Subcontract.Trim());
                    if (Server.AquariumInfo[index]._isUpdate)
                    {
                        Singleton<UIManager>.Instance.OpenUI(EnumUIType.IdentifyWin, EnumUIType.NoteUpdate);
                    }
                    else
                    {
                        // Any Classification other than 1, 2 or 3 does nothing. Each branch first
                        // sends Net_MessageIdentifyWin with its flags, which ModeolMessager stores
                        // and rebroadcasts. Only mode 2 sets IsPaint to true.
                        if (Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Classification.Trim()) == 1)
                        {
                            message = new Message(MessageType.Net_MessageIdentifyWin, this);
                            message["FocusFrame"] = false;
                            message["IsPaint"] = false;
                            message["IsCheck"] = false;
                            Singleton<MessageCenter>.Instance.SendMessage(message);
                            Server.s_IntroObj.SetActive(true);

                            IdentifyEvent.instance.m_soundTextObj.gameObject.transform.parent.gameObject.SetActive(true);

                            // Shows the model through CardModel, which does nothing if this model
                            // is already loaded.
                            StartCoroutine(CardModel(_model));
                        }
                        else if (Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Classification) == 2)
                        {
                            message = new Message(MessageType.Net_MessageIdentifyWin, this);
                            message["FocusFrame"] = false;
                            message["IsPaint"] = true;
                            message["IsCheck"] = false;
                            Singleton<MessageCenter>.Instance.SendMessage(message);


                            // Painting clears the loaded model and stops its audio first, so the
                            // painted model is the only one shown.
                            currentModel.Clear(); //杀死该模型
                            _audio.Stop();
                            foreach (Transform t in m_ModelManager)
                            {
                                Destroy(t.gameObject);
                            }
                            _paintScreenTexture.OnTrackingFound(_model);//开始涂色
                        }
                        else if (Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Classification) == 3)
                        {
                            message = new Message(MessageType.Net_MessageIdentifyWin, this);
                            message["FocusFrame"] = false;
                            message["IsPaint"] = false;
                            message["IsCheck"] = false;
                            Singleton<MessageCenter>.Instance.SendMessage(message);
                            ALargerImageRecognition(_model.Trim());
                        }
                    }
                }
                else
                {
                    // Not downloaded: opens the download prompt and records the package in
                    // Server.CurrentFish.
                    DownloadWindow(_model);
                }
            }
            else
            {
                ActivedWindow();
            }

        }
    }


    //跳脱识别的方法
    public void OnTrackingLost(string _model)
    {
        if (Server.s_FocusFrameObj != null)     //释放你看到看不到的模型(卡片)
        {
            // Classification 1 only resets the camera and returns early. The model stays shown
            // after the card is lost, and no GC.Collect runs.
            if (Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Classification.Trim()) == 1)      //模型(卡片)
            {
                SetCamera();
                Debug.Log("只是卡哦");
                Resources.UnloadUnusedAssets();
                return;
            }
            else if (Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Classification) == 2)        //涂死卡
            {
                // A painting card ends painting, then OnCloseModel resets the window, the message
                // flags and the loaded model.
                _paintScreenTexture.OnTrackingLost(_model);
                OnCloseModel();

                Debug.Log("是涂色卡哦");
            }
            // Classification 3 and any other value reach only this cleanup.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        else
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            return;
        }


    }





    //计算一番，二番的大图的方法
    public void ALargerImageRecognition(string Name)
    {
        // The AR camera stays off while the large-image window is open; OpenArCamera turns it back
        // on.
        ArCamera.gameObject.SetActive(false);
        Server.CurrentPanelsFish = 1;
        // Keys are trimmed row names, so this compares the tracked name itself. For example, "02"
        // sets CurrentPanelsFish to 1, then 2, and opens WinTwo; any other name leaves 1 and opens
        // nothing.
        if (Server._DictionaryIdentifyList[Name.Trim()].Name.Trim() == "01")
        {
            Server.CurrentPanelsFish = 1;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoadingWin, EnumUIType.WinOne);
        }
        if (Server._DictionaryIdentifyList[Name.Trim()].Name.Trim() == "02")
        {
            Server.CurrentPanelsFish = 2;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoadingWin, EnumUIType.WinTwo);
        }
    }



    //手动打开摄像头
    public void OpenArCamera()
    {
        // Undoes ALargerImageRecognition: the camera comes back on and only the identify window
        // stays open.
        ArCamera.gameObject.SetActive(true);
        Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
    }






    //卡模式
    IEnumerator CardModel(string _model)
    {
        // Tracking a card whose model is already loaded does nothing, avoiding a reload.
        if (currentModel.ContainsKey(Server._DictionaryIdentifyList[_model.Trim()].ModelName.Trim()))
        {
            yield return null;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so children can be removed while
            // m_ModelManager is being enumerated. ShiBieMoXing is cleared once per child, and not
            // at all when there are none.
            foreach (Transform t in m_ModelManager)
            {
                Destroy(t.gameObject);
                Server.ShiBieMoXing.Clear();   //限制模型
                Resources.UnloadUnusedAssets();
            }

            string _ModelName = Server._DictionaryIdentifyList[_model.Trim()].ModelName.Trim();
            int _bao = Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Subcontract.Trim());
            // Waits until GetFishInfo finishes. The lookups below read its "Model", "UI" and "mp3"
            // entries.
            yield return StartCoroutine(MonoSingleton<GetAbs>.instance.GetFishInfo(_ModelName, _bao));
            GameObject fishModel = Server.ShiBieMoXing["Model"] as GameObject;
            // Only the scene copy is tracked and parented; the asset held in ShiBieMoXing stays as
            // it was.
            fishModel = Instantiate(fishModel);
            currentModel.Clear();
            currentModel.Add(_ModelName, fishModel);
            fishModel.transform.parent = m_ModelManager;//父物体
            // A world position set after parenting, so it ignores the parent's position. The scale
            // of 800 is local, relative to m_ModelManager.
            fishModel.transform.position = new Vector3(0f, 100.0f, 0f);
            fishModel.transform.localScale = new Vector3(800, 800, 800);   //改大小
            Renderer[] render = fishModel.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in render)
            {
                // Reading material gives each renderer its own instance. Unlit/Texture makes the
                // model ignore scene lighting.
                r.material.shader = Shader.Find("Unlit/Texture");
            }
            IdentifyEvent.instance.m_soundTextObj.texture = Server.ShiBieMoXing["UI"] as Texture2D;
            // Hides the focus frame once the model and its texture are in place.
            IdentifyEvent.instance.m_focusFrameObj.SetActive(false);
            
            _audio.clip = (Server.ShiBieMoXing["mp3"] as AudioClip);
            _audio.Play();
            Resources.UnloadUnusedAssets();
        }
    }



    //卡模式(模型绑定)
    public IEnumerator CardModelByCard(string Modelname)
    {

        foreach (Transform t in m_ModelManager)    //移除不要的扫描出来的fishmodel
        {
            Destroy(t.gameObject);
            Server.ShiBieMoXing.Clear();   //限制模型
            Resources.UnloadUnusedAssets();
        }

        int _bao = 0;
        // Matches model names exactly, without trimming. If no row matches, _bao stays 0 and
        // package 0 is passed to GetFishInfo.
        foreach(var M in Server._DictionaryIdentifyList.Values)   //在当前字典中搜索
        {
            if (Modelname.Equals(M.ModelName))
            {
                _bao = int.Parse(M.Subcontract);
                break;
            }
        }
        //创建fishmodel
        yield return StartCoroutine(MonoSingleton<GetAbs>.instance.GetFishInfo(Modelname, _bao));
        GameObject fishModel = Server.ShiBieMoXing["Model"] as GameObject;
        fishModel = Instantiate(fishModel);                             //实例化fishmodel
        currentModel.Clear();                                           //清空视图
        currentModel.Add(Modelname, fishModel);
        fishModel.transform.parent = m_ModelManager;                    //父物体
        fishModel.transform.position = new Vector3(0f, 100f, 0f);        //坐标
        fishModel.transform.localScale = new Vector3(800, 800, 800);    //改大小
        Renderer[] render = fishModel.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in render)
        {
            r.material.shader = Shader.Find("Unlit/Texture");
        }
        // Unlike CardModel, this shows the intro object itself and leaves the focus frame as it
        // was.
        Server.s_IntroObj.SetActive(true);

        IdentifyEvent.instance.m_soundTextObj.texture = Server.ShiBieMoXing["UI"] as Texture2D;
        _audio.clip = (Server.ShiBieMoXing["mp3"] as AudioClip);
        _audio.Play();

        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// 着色
    /// </summary>
    /// <param name="_texture"></param>
    /// <param name="_model"></param>
    /// <returns></returns>
    public IEnumerator ARCoatingTuliey(Texture2D _texture, string _model)
    {
        // The integer Range excludes its upper bound, so i is 1 to 5 and the clip is one of
        // Audio/TT_1 to Audio/TT_5.
        int i = UnityEngine.Random.Range(1, 6);
        string name = "Audio/TT_" + i;
        Debug.Log(name);
        _audio.clip = Resources.Load(name) as AudioClip;
        _audio.Play();
        // A model loaded earlier by this method is keyed by the tracked name, so a repeat call
        // only swaps the texture on all its renderers.
        if (currentModel.ContainsKey(_model))
        {
            Renderer[] render = currentModel[_model].transform.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in render)
            {
                r.material.shader = Shader.Find("Unlit/Texture");
                r.material.mainTexture = _texture;
            }
            yield return null;
        }
        else
        {
            //杀死所有
            foreach (Transform t in m_ModelManager)
            {
                Destroy(t.gameObject);
                Resources.UnloadUnusedAssets();
            }
            Debug.Log(_model);
            // Looks up the row by the trimmed tracked name; a name not in the lookup throws here.
            string _ModelName = Server._DictionaryIdentifyList[_model.Trim()].ModelName.Trim();
            int _bao = Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Subcontract.Trim());

            yield return StartCoroutine(MonoSingleton<GetAbs>.instance.GetFishInfo(_ModelName, _bao));
            GameObject fishModel = Server.ShiBieMoXing["Model"] as GameObject;
            fishModel = Instantiate(fishModel);
            currentModel.Clear();
            // Keyed by the tracked name rather than ModelName, which is what the ContainsKey check
            // above matches.
            currentModel.Add(_model, fishModel);
            fishModel.transform.parent = m_ModelManager;
            // Placed at the world origin with scale 3500, unlike the 100-unit height and 800 scale
            // used by the card loaders.
            fishModel.transform.position = new Vector3(0f, 0.0f, 0f);
            fishModel.transform.localScale = new Vector3(3500, 3500, 3500);   //改大小
            Renderer[] render = fishModel.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in render)
            {
                r.material.shader = Shader.Find("Unlit/Texture");
                r.material.mainTexture = _texture;
            }

        }
        // Runs on both paths, after the texture is applied.
        Resources.UnloadUnusedAssets();
    }

    private void DownloadWindow(string _model)
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.IdentifyWin, EnumUIType.ChenkDownloadWin);
        // Records the package for the download window as the integer Subcontract of the tracked
        // row.
        Server.CurrentFish = Convert.ToInt32(Server._DictionaryIdentifyList[_model.Trim()].Subcontract.Trim());
    }


    private void ActivedWindow()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.IdentifyWin, EnumUIType.CheckScanWin);
    }

    //外部关闭模型
    public void OnCloseModel()
    {
        // Undoes everything the loaders set up: only the identify window stays open, the focus
        // frame is shown again, the intro UI is hidden, audio is cleared, and the loaded data and
        // models are removed.
        Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);
        message = new Message(MessageType.Net_MessageIdentifyWin, this);
        message["FocusFrame"] = true;
        message["IsPaint"] = false;
        message["IsCheck"] = false;
        Singleton<MessageCenter>.Instance.SendMessage(message);
        IdentifyEvent.instance.m_soundTextObj.gameObject.transform.parent.gameObject.SetActive(false);
        _audio.clip = null;
        _audio.Stop();
        Server.ShiBieMoXing.Clear();   //限制模型
        IdentifyEvent.instance.m_soundTextObj.texture =null;
        //杀死所有
        currentModel.Clear(); //杀死该模型
        foreach (Transform t in m_ModelManager)
        {
            Destroy(t.gameObject);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


    

    /// <summary>
    /// 打开识别界面， 并关闭其他界面
    /// </summary>
    public void LoadingCompleteIdentify()
    {
        Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.IdentifyWin);

    }

    //切换摄像头
    public void ChangeCamera(bool isChangeCamera)
    {
        ArCamera.GetComponent<CameraMode>().ChangeCamera(isChangeCamera);
    }

    public void SetCamera()
    {
        // Both values are local, so the reset is relative to ArCamera's parent.
        ArCamera.transform.localPosition = Server.StartingPosition;
        ArCamera.transform.localRotation = Server.StartingRo;
        // Also runs the help handler on IdentifyEvent each time the camera is reset.
        IdentifyEvent.instance.ToDealWithhelpOnClick();
    }

    public void DownloadData(string mark)
    {
        _connection.DownloadConn(mark);
    }

    //最大程度上的静音
    public void PlayMusic(bool _isPlay)
    {
        // True deactivates the audio object, silencing it; false reactivates it and restarts the
        // current clip from the beginning.
        if (_isPlay)
        {
            _audio.gameObject.SetActive(false);
        }
        else
        {
            _audio.gameObject.SetActive(true);
            _audio.Play();
        }
    }

    public void OpenVi()
    {
    }
    public void ClocsVi()
    {
    }













    /// <summary>
    /// 鱼种卡
    /// </summary>
    public void InitFishCard(string index)
    {
        // Fills Server.FishCardInfo with consecutive keys from 0, mapped to the model names of
        // rows whose untrimmed Subcontract equals index, in dictionary order. It skips names
        // already added, "01", "02" and any name starting with "c". When a temporary activation
        // code is set, packages "2" and "3" also skip the names listed in s_fish02_shief and
        // s_fish03_shief. For example, rows A, B, A with Subcontract "2" give {0:A, 1:B}.
        Server.FishType = index;
        int j = 0;
        Server.FishCardInfo.Clear();
        foreach (var p in Server._DictionaryIdentifyList.Values)
        {
            if(p.Subcontract == index && !Server.FishCardInfo.ContainsValue(p.ModelName))
            {
                if (Server.s_tempActivecode != string.Empty)
                {
                    if (index == "2")
                    {
                        if (Server.s_fish02_shief.Contains(p.ModelName))
                        {
                            continue;
                        }
                    }
                    else if (index == "3")
                    {
                        if (Server.s_fish03_shief.Contains(p.ModelName))
                        {
                            continue;
                        }
                    }
                }
                if (!p.ModelName.Equals("01") && !p.ModelName.Equals("02") && !p.ModelName.StartsWith("c"))
                {
                    Debug.Log(p.ModelName);
                    // j only advances when a name is added, so the keys stay gap-free.
                    if (!Server.FishCardInfo.ContainsValue(p.ModelName))
                    {
                        Server.FishCardInfo.Add(j, p.ModelName);
                        j++;
                    }
                }
            }
        }
        Singleton<UIManager>.Instance.OpenUICloseOthers(EnumUIType.FishAssignWin);
    }

    /// <summary>
    /// 根据序列打开对应的激活码界面  扫描扩充鱼道类型
    /// </summary>
    /// <param name="index"></param>
    public bool IsQRCodeActive(int index)
    {
        // Only index 0 counts as active. Any other index also clears the stored activation code.
        if (index == 0)
        {
            return true;
        }
        Server.ActivationCode = string.Empty;
        return false;
    }

    #region//分享方法
    private void InitShare()
    {
        m_sdk = this.GetComponent<cn.sharesdk.unity3d.ShareSDK>();
        // Writes a texture from Resources as PNG to persistentDataPath/0.png. The share methods
        // and ConvertPicToBytes fall back to this file when given an empty path.
        string path = Application.persistentDataPath + "/" + 0 + ".png";
        Texture2D qrcodeTexture = Resources.Load("5") as Texture2D; //强转为 Texture2D 类型
        System.IO.File.WriteAllBytes(path, qrcodeTexture.EncodeToPNG());
    }

    public void SinaWeibo(string path, string picname)
    {
        bool isDefault = false;
        // An empty path falls back to the default picture written by InitShare.
        if (path.Equals(string.Empty))
        {
            path = Application.persistentDataPath + "/" + 0 + ".png";
            isDefault = true;
        }
        MonoSingleton<ShareHelper>.instance.SinaWeibo(path, picname);
    }

    public void WeChat(string path, string picname)
    {
        bool isDefault = false;
        if (path.Equals(string.Empty))
        {
            path = Application.persistentDataPath + "/" + 0 + ".png";
            isDefault = true;
        }
        MonoSingleton<ShareHelper>.instance.WeChat(path, picname);
    }

    public void WeChatMoment(string path, string picname)
    {
        bool isDefault = false;
        if (path.Equals(string.Empty))
        {
            path = Application.persistentDataPath + "/" + 0 + ".png";
            isDefault = true;
        }
        MonoSingleton<ShareHelper>.instance.WeChatMoment(path, picname);
    }

    public byte[] ConvertPicToBytes(string path)
    {
        // An empty path is the default picture, as in the share methods.
        if (path.Equals(string.Empty))
        {
            path = Application.persistentDataPath + "/" + 0 + ".png";
        }
        // Opens the file read-only; a missing file throws before anything is read.
        System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        fs.Seek(0, System.IO.SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        // The whole file is read into an array sized to its length with a single Read call.
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();
        fs.Dispose();
        fs = null;
        return bytes;
    }

    #endregion
}

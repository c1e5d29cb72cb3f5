using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using XHFrameWork;
using XHFrameWork.Homepage;
using System.IO;

using DataTable;

public class GetDataInfo : MonoSingleton<GetDataInfo>
{
    private string abName;
    public string m_requestResourceInfoUrl = "http://203.0.113.10/Api/Source/getSources";
    public string m_requestDownLoadFileUrl = "http://203.0.113.10/Api/Source/downloadSource";
    public string m_requestDownLoadCallback = "http://203.0.113.10/Api/Source/installOK";

    public string m_additiveAbPath = string.Empty;

    private string m_phoneType = "0";
    private string m_uniqueIdentity = string.Empty;
    // Use this for initialization
    void Start()
    {
        if (m_additiveAbPath == string.Empty)
        {
            //  方式1
            m_additiveAbPath = "file://" + Application.persistentDataPath + "/";
        }
    }

    public IEnumerator SetInfo()
    {
        SetUniqueIndentity();
        yield return StartCoroutine(MonoSingleton<ShiefForiOS>.instance.GetIOSScanState());

        Server.s_isActive = (Server.GetActivationCode() == string.Empty) ? false : true;

        WWWForm form = new WWWForm();
        form.AddField("device", m_uniqueIdentity);
      
        WWW www = new WWW(m_requestResourceInfoUrl,form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("RequestResourceByPost error:" + www.error);      
        }
        else
        {
            string temp = www.text.Replace(":null",":0");
            JsonData jd = JsonMapper.ToObject(temp);
           
            int code = int.Parse(jd["code"].ToString());
            Debug.Log(code);
            int count = jd["data"].Count;
            //添加激活码
            temp = jd["active_code"].ToString();
            Debug.Log(temp.Equals("0") ? "no active code" : "active code received");
            if (!Server.s_isActive)
            {
                if (!temp.Equals("0"))
                    Server.SaveActivationCode(temp);
            }
            AquariumModel am = new AquariumModel();
            am._texIndex = 1;//中国大黑 : i=1
            am._isDownLoaded = true;
            am._isUpdate = false;
            Server.AquariumInfo.Add(1,am);

            for (int i = 0; i < count; ++i)
            {
                AquariumModel temp_am = new AquariumModel();
                JsonData jd_not_null = jd["data"][i];
                string dtname = jd_not_null["name"].ToString();
                int update = int.Parse(jd_not_null["isupdate"].ToString());

                temp_am._isDownLoaded = GetFileNameEndsWithSuffix(dtname);
                temp_am._texIndex = i + 2;
                if (update == 0)
                { temp_am._isUpdate = false; }
                else
                { temp_am._isUpdate = true; }             
                Server.AquariumInfo.Add(i + 2, temp_am);
            }
        }       
    }

    public void SetInfoWithoutNet()
    {
        Server.s_isActive = (Server.GetActivationCode() == string.Empty) ? false : true;
        if (Server.s_isActive)
        {
            for (int i = 1; i < 4; i++)
            {
                AquariumModel temp_am = new AquariumModel();
                temp_am._texIndex = i;
                if (i == 1)
                {
                    temp_am._isDownLoaded = true;
                }
                else
                {
                    temp_am._isDownLoaded = Server.HasFiles(i.ToString());
                }
                temp_am._isUpdate = false;
                Server.AquariumInfo.Add(i, temp_am);
            }
        }
        else
        {
            for (int i = 1; i < 4; i++)
            {
                AquariumModel temp_am = new AquariumModel();
                temp_am._texIndex = i;
                if (i == 1)
                {
                    temp_am._isDownLoaded = true;
                }
                else
                {
                    temp_am._isDownLoaded = false;
                }
                temp_am._isUpdate = false;
                Server.AquariumInfo.Add(i, temp_am);
            }
        }
    }

    public void ResetInfo()
    {
        Server.s_isActive = (Server.GetActivationCode() == string.Empty) ? false : true;
    }

    void SetPhoneType() 
    {
        //  方式1
#if UNITY_ANDROID && !UNITY_EDITOR
        m_phoneType = @"Android";
#elif UNITY_IOS
        m_phoneType = @"Ios";
#else
		m_phoneType = @"0";
#endif
    }
    void SetUniqueIndentity()
    {
        m_uniqueIdentity = DeviceID.Get();
    }

    bool GetFileNameEndsWithSuffix(string files)
    {
        string abPath = m_additiveAbPath;
        abPath = m_additiveAbPath.Substring(7);
        Debug.Log(abPath);
        //遍历文件夹目录
        try
        {
            string[] dir = Directory.GetDirectories(abPath);
            for (int i = 0; i < dir.Length; ++i)
            {
                //  方式2:方式1中判断文件是否客户端内部读入方式不同
                if (dir[i].EndsWith(files))
                {
                    string[] temp = Directory.GetDirectories(dir[i]);
                    if (temp.Length > 0)
                    {
                        return true;
                    }
                    break;
                }
            }
        }
        catch (System.Exception)
        {
            throw;
        }
        return false;
    }

    public void DownLoadAssignAbs(string absName)
    {
        abName = absName;
        if (absName.Equals("2"))
            absName = @"AB_fish02_zmy";
        else if (absName.Equals("3"))
            absName = @"AB_fish03_zmy";

        SetUniqueIndentity();
        SetPhoneType();
        StartCoroutine(RequestDownloadFileByPost(m_requestDownLoadFileUrl, m_phoneType, m_uniqueIdentity, Server.GetActivationCode(), absName));
    }

    public IEnumerator QRcodeVerify(string keycode)
    {
        SetUniqueIndentity();
        SetPhoneType();
        WWWForm form = new WWWForm();
        form.AddField("type", m_phoneType);
        form.AddField("device", m_uniqueIdentity);
        form.AddField("activeCode", keycode);
        form.AddField("name", "AB_fish03_zmy");

        WWW www = new WWW(m_requestDownLoadFileUrl, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            if (www.text != string.Empty)
            {
                Debug.Log(www.text);
                JsonData jd = JsonMapper.ToObject(www.text);
                if (jd["code"].ToString().Equals("0"))
                {
                    Server.SaveActivationCode(keycode);
                    ResetInfo();
                    UIManager.Instance.OpenUI(EnumUIType.ActiveSucWin);
                    yield return new WaitForSeconds(0.5f);
                    UIManager.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
                }
                else
                {
                    if(jd["msg"].ToString().Equals("激活码不存在"))
                        UIManager.Instance.OpenUI(EnumUIType.ActiveErrorWin);
                    else
                        UIManager.Instance.OpenUI(EnumUIType.ActiveEndWin);
                    yield return new WaitForSeconds(0.5f);
                    Debug.Log(jd["msg"].ToString());
                    UIManager.Instance.OpenUICloseOthers(EnumUIType.ClassifyWin);
                }
            }
        }     
    }

    IEnumerator RequestDownloadFileByPost(string url, string phoneType, string identity, string keycode, string resourceName)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", phoneType);
        form.AddField("device", identity);
        form.AddField("activeCode", keycode);
        form.AddField("name", resourceName);
        form.AddField("new", 1);
        WWW www = new WWW(url, form);
        Debug.Log("type: " + phoneType + "   device: " + identity + "   name: " + resourceName);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            string downLoadUrl = string.Empty;
            if (www.text != string.Empty)
            {
                Debug.Log(www.text);
                JsonData jd = JsonMapper.ToObject(www.text);
                downLoadUrl = jd["url"].ToString();

                StartCoroutine(DownLoadFile(downLoadUrl, m_additiveAbPath + resourceName, ".zip"));
            }
        }
    }

    IEnumerator InstallCallBack(string absName)
    {
        WWWForm form = new WWWForm();

        form.AddField("device", m_uniqueIdentity);
        form.AddField("name", absName);

        WWW www = new WWW(m_requestDownLoadCallback, form);
        Debug.Log(m_uniqueIdentity + "///" + absName);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
            Debug.Log(www.text);
    }


    /// <summary>
    /// 下载文件
    /// </summary>
    IEnumerator DownLoadFile(string url, string savefile, string format)
    {
        savefile = savefile.Substring(7);
        long sPosition = 0;
        //方式1  
        System.IO.Stream stream = null;
        if (System.IO.File.Exists(savefile + format))
        {
            stream = System.IO.File.OpenWrite(savefile + format);
            sPosition = stream.Length;
            Debug.Log(sPosition);
            stream.Seek(stream.Length, System.IO.SeekOrigin.Current);
        }
        else
        {
            stream = new System.IO.FileStream(savefile + format, System.IO.FileMode.Create);
            sPosition = 0;
        }

        HttpWebRequest request = System.Net.WebRequest.Create(url) as HttpWebRequest;
        if (sPosition > 0)
            request.AddRange((int)sPosition);

        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
        System.IO.Stream responseStream = response.GetResponseStream();
        long responseFileLength = response.ContentLength;
        Debug.Log(responseFileLength + ".....................................");
        //3.0初始化缓存字节长度
        byte[] bytes = new byte[102400];
        //4.第一次读取指定字节
        int size = responseStream.Read(bytes, 0, bytes.Length);
        //5.
        while (size > 0)
        {
            //5.1写入指定字节到Stream里
            stream.Write(bytes, 0, size);
            //5.2 再次读取指定字节
            size = responseStream.Read(bytes, 0, bytes.Length);
            //5.3 已写入文件字节长度划分总文件字节长度
            Server.Progress = GetLocalFileLength(savefile + format) * 1f / (responseFileLength + sPosition);
            yield return new WaitForEndOfFrame();
        }

        if (stream != null)
            stream.Close();
        if (responseStream != null)
            responseStream.Close();
        //6. 解压缩
        UnCompressZip(savefile + format, savefile + "/", true);
    }
    /// <summary>
    /// 获取已下载文件的大小
    /// </summary>
    long GetLocalFileLength(string url)
    {
        long result = 0;
        try
        {
            FileInfo fi = new FileInfo(url);
            result = fi.Length;
        }
        catch
        {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// 解压
    /// </summary>
    public void UnCompressZip(string file, string aimUrl,bool flag)
    {
        Debug.Log(aimUrl);
        try
        {
            ZipInputStream s = new ZipInputStream(File.OpenRead(file));
            if (!Directory.Exists(aimUrl))
            {
                Directory.CreateDirectory(aimUrl);
            }
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                if (!IsInsideFolder(aimUrl, aimUrl + theEntry.Name))
                {
                    Debug.Log("skip entry: " + theEntry.Name);
                    continue;
                }
                // 获得文件的相对路径
                string fileDir = Path.GetDirectoryName(theEntry.Name);
                // 获得文件的名字
                string fileName = Path.GetFileName(theEntry.Name);
                if (fileDir.Length > 0)
                {
                    //说明相对路径有指定的文件夹产在       
                    Directory.CreateDirectory(aimUrl + "/" + fileDir + "/");
                }

                // 判断文件夹是否为空, 如果为空则说明该文件存在， 如果不为空则说明该文件不存在或者该文件是一个文件夹。  
                // 则创建文件，但是如果直接创建文件会报错， 因为该文件所在的文件夹有可能不存在。
                if (fileName != String.Empty)
                {
                    //创建一个文件。
                    FileStream streamWriter = File.Create(aimUrl + theEntry.Name);
                    int size = 2048;
                    byte[] data = new byte[size];
                    while (true)
                    {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                    streamWriter.Close();
                }
            }
            s.Close();
            if (flag)
            {
                File.Delete(file);
            }
            Server.Progress = 1;
            Server.isDownload = false;
            RefreshAquriumData();
            StartCoroutine(InstallCallBack(@"AB_fish0"+abName+"_zmy"));
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }
    private static bool IsInsideFolder(string baseDir, string path)
    {
        string baseFull = Path.GetFullPath(baseDir);
        if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseFull += Path.DirectorySeparatorChar;
        string targetFull = Path.GetFullPath(path);
        return targetFull.StartsWith(baseFull, StringComparison.Ordinal);
    }
    /// <summary>
    /// 删除文件夹中的所有内容（递归）
    /// </summary>
    /// <param name="file1"></param>
    public void DeleteAllFile(DirectoryInfo file1)
    {
        if (file1 == null)
            return;

        DirectoryInfo[] dir = file1.GetDirectories();
        if (dir != null)
        {
            for (int i = 0; i < dir.Length; ++i)
            {
                if (dir[i] != null)
                {
                    DeleteAllFile(dir[i]);
                    Debug.Log(dir[i].Name);
                }
            }
            dir = null;
        }

        FileInfo[] file = file1.GetFiles();
        if (file != null)
        {
            for (int i = 0; i < file.Length; ++i)
            {
                if (file[i] != null)
                {
                    Debug.Log("删除文件:");
                    file[i].Delete();
                    Debug.Log(file[i].Name);
                }
            }
            file = null;
        }

        file1.Delete();
    }
    void RefreshAquriumData()
    {
        int abNumInt = int.Parse(abName);
        Server.AquariumInfo[abNumInt]._isDownLoaded = true;
        Server.AquariumInfo[abNumInt]._isUpdate = false;

        Debug.Log("...............................");
    }

    public IEnumerator CheckForQRCode()
    {
        WWWForm form = new WWWForm();
        form.AddField("type", m_phoneType);
        form.AddField("device", m_uniqueIdentity);
        form.AddField("activeCode", Server.ActivationCode);
        form.AddField("name", "AB_fish01_zmy");

        WWW www = new WWW(m_requestDownLoadFileUrl, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {

            int code = int.Parse(JsonHelper.DecodeJsonByKey(www.text,"code"));
            MonoSingleton<Viwe>.instance.IsQRCodeActive(code);
        }
    }
}

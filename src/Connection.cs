/*
 * Builds a lookup from trimmed row names to data-table rows when the singleton wakes. It then
 * answers whether a tracked name's package is downloaded and whether any activation code is
 * stored, and forwards download requests. Viwe reads this lookup in every tracking callback.
 * YieldPicByWWW is a small coroutine component that loads an image from a path into its RawImage.
 */
using DataTable;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XHFrameWork;


public class YieldPicByWWW : MonoBehaviour
{
    /// <summary>
    /// Must be run with StartCoroutine on an object that has a RawImage. On a WWW error it only
    /// logs, and the existing texture stays in place.
    /// </summary>
    public  IEnumerator InitPic(string path)
    {
        Debug.Log(path);
        WWW www = new WWW(path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            GetComponent<RawImage>().texture = www.texture;
        }
    }
}

public class Connection : MonoSingleton<Connection>
{
    void Awake()
    {
        //鱼道数
        Model[] models = DataTableManager.Instance.GetAllItem();
        /*
         * 初始化_DictionaryIdentifyList
         * 鱼道数加入集合中
         */
        Server._DictionaryIdentifyList.Clear();
        // Add throws on a duplicate key, so every row's Name must be unique after trimming. The
        // Clear above lets a second Awake rebuild the lookup instead of colliding with old keys.
        for (int i = 0; i < models.Length; i++)
        {
            Server._DictionaryIdentifyList.Add(models[i].Name.Trim(), models[i]);
        }
    }

    public void SetImager(string Name)
    {
    }

    public void DownloadConn(string mark)
    {
        MonoSingleton<GetDataInfo>.instance.DownLoadAssignAbs(mark);
    }

    public bool Download(string Name)
    {
        Debug.Log(Name);
        Debug.Log(Server._DictionaryIdentifyList[Name.Trim()].Subcontract.Trim());
        // A Subcontract of " 2 " is trimmed and parsed to 2, then used as an index into
        // AquariumInfo. A name missing from the lookup throws KeyNotFoundException, and
        // non-numeric text throws FormatException.
        int index = Convert.ToInt32(Server._DictionaryIdentifyList[Name.Trim()].Subcontract.Trim());

        if (Server.AquariumInfo[index]._isDownLoaded)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 鉴权(针对激活码)
    /// </summary>
    /// <returns></returns>
    public bool QrCode(string Name)
    {
        // The result depends only on whether a code is stored; the name passed in is not read.
        if (Server.GetActivationCode() != string.Empty)//激活通道
        {
            return true;
        }

        return false;
    }
}

using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The state that the scripts share. The activation code and the delete mark are kept in
/// PlayerPrefs, so they outlive a run.
/// </summary>
public static class Server
{
    private const string ActivationKey = "ActivationCode";
    private const string DeleteKey = "DeleteMark";

    public static Dictionary<string, Model> _DictionaryIdentifyList = new Dictionary<string, Model>();
    public static Dictionary<int, AquariumModel> AquariumInfo = new Dictionary<int, AquariumModel>();
    public static Dictionary<int, string> FishCardInfo = new Dictionary<int, string>();
    public static Dictionary<string, Object> ShiBieMoXing = new Dictionary<string, Object>();
    public static List<string> s_fish02_shief = new List<string>();
    public static List<string> s_fish03_shief = new List<string>();

    public static string CurrentUIPanels = string.Empty;
    public static string FishType = string.Empty;
    public static string s_tempActivecode = string.Empty;
    public static int CurrentFish;
    public static int CurrentPanelsFish;
    public static int s_netStatue;
    public static float Progress;
    public static bool isDownload;
    public static bool isPlayMusic = true;
    public static bool s_isActive;
    public static bool s_isBack;
    public static bool s_modeMode;
    public static GameObject s_FocusFrameObj;
    public static GameObject s_IntroObj;
    public static Vector3 StartingPosition;
    public static Quaternion StartingRo = Quaternion.identity;

    public static string ActivationCode
    {
        get { return GetActivationCode(); }
        set { SaveActivationCode(value); }
    }

    public static string GetActivationCode()
    {
        return PlayerPrefs.GetString(ActivationKey, string.Empty);
    }

    public static void SaveActivationCode(string code)
    {
        PlayerPrefs.SetString(ActivationKey, code);
    }

    /// <summary>
    /// The pack whose deletion is under way, or 0.
    /// </summary>
    public static int GetDeleteMark()
    {
        return PlayerPrefs.GetInt(DeleteKey, 0);
    }

    /// <summary>
    /// Whether pack n's folder holds subfolders.
    /// </summary>
    public static bool HasFiles(string n)
    {
        string folder = PackFolder(n);
        return Directory.Exists(folder) && Directory.GetDirectories(folder).Length > 0;
    }

    /// <summary>
    /// Deletes pack n under a delete mark, so that a deletion cut short is finished at the next start.
    /// </summary>
    public static void DeleteAndUpdate(int n)
    {
        PlayerPrefs.SetInt(DeleteKey, n);
        DeletePack(n);
    }

    public static void GetDeleteOrNot()
    {
        if (GetDeleteMark() != 0)
        {
            DeletePack(GetDeleteMark());
        }
    }

    /// <summary>
    /// The debug panel's reset: forgets the activation code and the delete mark.
    /// </summary>
    public static void aaaa()
    {
        PlayerPrefs.DeleteKey(ActivationKey);
        PlayerPrefs.DeleteKey(DeleteKey);
    }

    private static void DeletePack(int n)
    {
        DirectoryInfo folder = new DirectoryInfo(PackFolder(n.ToString()));
        if (folder.Exists)
        {
            MonoSingleton<GetDataInfo>.instance.DeleteAllFile(folder);
        }
        if (AquariumInfo.ContainsKey(n))
        {
            AquariumInfo[n]._isDownLoaded = false;
        }
        PlayerPrefs.DeleteKey(DeleteKey);
    }

    private static string PackFolder(string n)
    {
        return Application.persistentDataPath + "/AB_fish0" + n + "_zmy";
    }
}

/*
 * Parses JSON text and returns the value under one key as a string.
 */
using UnityEngine;
using LitJson;

public class JsonHelper : MonoBehaviour {

    public static string DecodeJsonByKey(string jsoninfo , string code)
    {
        string tempkey = string.Empty;
        JsonData jd = JsonMapper.ToObject(jsoninfo);

        tempkey = jd[code].ToString();

        return tempkey;
    }

}

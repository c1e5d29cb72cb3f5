// Stand-in for the device and the network: Application's paths and reachability, PlayerPrefs in
// a file, WWW and WWWForm over real HTTP and file://, and the device camera fed with a picture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath { get; internal set; }
        public static string dataPath { get; internal set; }
        public static NetworkReachability internetReachability { get; internal set; }

        /// <summary>
        /// Only logs the URL here; Unity's OpenURL opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; internal set; }
    }

    /// <summary>Kept in a file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_values = new Dictionary<string, string>();

        private static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            s_values = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
        }

        private static void Save() { File.WriteAllText(File_, JsonSerializer.Serialize(s_values)); }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return s_values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // A value stored with SetString that parses as an int is returned here. Unity keeps
            // strings and ints apart and gives the default.
            int v;
            return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void DeleteKey(string key)
        {
            s_values.Remove(key);
            Save();
        }
    }

    public class WWWForm
    {
        internal readonly MultipartFormDataContent m_multipart = new MultipartFormDataContent();
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        internal bool m_binary;

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
            m_multipart.Add(new StringContent(value ?? string.Empty), fieldName);
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = "file.dat", string mimeType = "application/octet-stream")
        {
            m_binary = true;
            m_multipart.Add(new ByteArrayContent(contents), fieldName, fileName);
        }
    }

    /// <summary>The request is made when the WWW is created, so no run depends on timing.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(20) };
        private AssetBundle m_bundle;

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                string path = url.StartsWith("file://") ? url.Substring(7) : null;
                if (path == null)
                {
                    error = "Malformed URL: " + url;
                }
                else if (File.Exists(path))
                {
                    bytes = File.ReadAllBytes(path);
                }
                else
                {
                    error = "Couldn't open file " + path;
                }
                return;
            }
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = form.m_binary ? form.m_multipart : new FormUrlEncodedContent(form.m_fields);
                }
                HttpResponseMessage response = s_client.Send(request);
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                // A failed or non-image download gives null here, where Unity returns a small
                // question-mark texture.
                return bytes != null && t.LoadImage(bytes) ? t : null;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle == null && bytes != null)
                {
                    m_bundle = AssetBundle.FromBytes(bytes);
                }
                return m_bundle;
            }
        }

        public void Dispose() { }
    }

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    /// <summary>Its frames are the picture that the host gives, in place of the device camera.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            // Always the same two devices here, whatever the machine has, unlike Unity.
            get { return new[] { new WebCamDevice { name = "Back Camera" }, new WebCamDevice { name = "Front Camera", isFrontFacing = true } }; }
        }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// The requested size and frame rate are ignored. Width and height come from the host's
        /// picture, or are 16 when none is shown.
        /// </summary>
        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) { }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        private Texture2D Frame { get { return isPlaying && Host.CameraPicture != null ? Host.CameraPicture : new Texture2D(16, 16); } }
        public override int width { get { return Frame.width; } }
        public override int height { get { return Frame.height; } }

        public Color32[] GetPixels32() { return Frame.GetPixels32(); }
    }
}

// Stand-in for the ShareSDK social sharing plugin (cn.sharesdk.unity3d). In place of the social
// network, each share is written out: logged, and added to shares.txt under persistentDataPath.
using System.IO;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { SinaWeibo = 1, WeChat = 22, WeChatMoments = 23 }

    public class ShareContent
    {
        internal string m_text = string.Empty;
        internal string m_imagePath = string.Empty;

        public void SetText(string text) { m_text = text; }
        public void SetImagePath(string path) { m_imagePath = path; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public void ShareContent(PlatformType platform, ShareContent content)
        {
            string line = platform + "\t" + content.m_text + "\t" + content.m_imagePath;
            Debug.Log("ShareSDK share " + line);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "shares.txt"), line + "\n");
        }
    }
}

/*
 * The three public methods differ only in the platform they pass to Share. Share builds one
 * ShareContent with picname as its text and path as its image.
 */
using cn.sharesdk.unity3d;

/// <summary>
/// Shares a picture through the ShareSDK component on the same object.
/// </summary>
public class ShareHelper : MonoSingleton<ShareHelper>
{
    public void SinaWeibo(string path, string picname)
    {
        Share(PlatformType.SinaWeibo, path, picname);
    }

    public void WeChat(string path, string picname)
    {
        Share(PlatformType.WeChat, path, picname);
    }

    public void WeChatMoment(string path, string picname)
    {
        Share(PlatformType.WeChatMoments, path, picname);
    }

    private void Share(PlatformType platform, string path, string picname)
    {
        ShareContent content = new ShareContent();
        // The picture name is the post's text, so the caption is the file name without its .png
        // extension.
        content.SetText(picname);
        content.SetImagePath(path);
        GetComponent<ShareSDK>().ShareContent(platform, content);
    }
}

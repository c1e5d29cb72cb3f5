// Stand-in for the ScreenshotManager asset. Save takes the camera's picture at the end of the
// frame, writes it as a PNG under persistentDataPath (in place of the phone's album), names it by
// picname, and raises ScreenshotFinishedSaving. The renderer is not rebuilt, so the picture is the
// screen's size and blank.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static event Action ScreenshotFinishedSaving;
    public static Camera _camera;
    public static string picname = string.Empty;

    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        yield return new WaitForEndOfFrame();
        if (_camera == null)
        {
            Debug.Log("ScreenshotManager: no camera to take the picture");
            yield break;
        }
        picname = fileName + Time.frameCount;
        Texture2D picture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        picture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        string path = Path.Combine(Application.persistentDataPath, picname + ".png");
        File.WriteAllBytes(path, picture.EncodeToPNG());
        Debug.Log("ScreenshotManager saved " + path + " to album " + albumName);
        if (ScreenshotFinishedSaving != null)
        {
            ScreenshotFinishedSaving();
        }
    }
}

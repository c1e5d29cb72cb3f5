/*
 * Wraps the ShareREC recorder: Start sizes an on-screen layout and installs logging handlers for
 * recording events, and StartREC and Stop begin and end recording. Stopping opens the share screen
 * with text and custom attributes. Each handler is a single assigned delegate, so StartREC and
 * Stop replace the logging handlers for the started and stopped events.
 */
using UnityEngine;
using cn.sharerec;
public class RECClassic : MonoSingleton<RECClassic>{
    bool started;

    private int fontSize;

    private Rect panel;

    private Rect btnStart;
    private Rect btnStop;
    private Rect btnProfile;

    void Start () {
        float maxS = Screen.width > Screen.height ? Screen.width : Screen.height;
        float realUIWidth = 1920;
        // Scale is the longer screen side over 1920; e.g. 1280x720 gives 0.667, a font size of 26
        // and a panel at (20, 20) sized 206.7x240.
        float scale = maxS / realUIWidth;

        fontSize = (int)(40 * scale);

    
        //以下三种button可以自己随意排版
        panel = new Rect(30 * scale, 30 * scale, 310 * scale, 360 * scale);

        btnStart = new Rect(60 * scale, 120 * scale, 250 * scale, 60 * scale);
        btnStop = new Rect(60 * scale, 210 * scale, 250 * scale, 60 * scale);
        btnProfile = new Rect(60 * scale, 300 * scale, 250 * scale, 60 * scale);
        // 开始录制前事件
        ShareREC.OnRecorderStartingHandler = MyOnRecorderStartingHandle;
        // 录制开始事件
        ShareREC.OnRecorderStartedHandler = MyOnRecorderStartedHandle;
        // 开始停止录制前事件
        ShareREC.OnRecorderStoppingHandler = MyOnRecorderStopingHandle;
        // 录制停止事件
        ShareREC.OnRecorderStoppedHandler = MyOnRecorderStopedHandle;
    }
    public bool isShareRECN()
    {
        return ShareREC.IsAvailable();
    }
    /// <summary>
    /// Replaces the started handler set in Start, so the started event now sets started instead of
    /// logging.
    /// </summary>
    public void StartREC()
    {
        // 1. 开始录制时需要得到回调，可以设置此回调接口
        ShareREC.OnRecorderStartedHandler = onStarted;

        // 2. 开始录制
        ShareREC.StartRecorder();
    }
    /// <summary>
    /// Replaces the stopped handler set in Start with onStopped, which leads to the share screen.
    /// </summary>
    public void Stop()
    {
        // 3.2 设置结束录制时回调，可以设置此回调接口
        ShareREC.OnRecorderStoppedHandler = onStopped;
        // 3.3 结束录制
        ShareREC.StopRecorder();       //结果显示调用 ShowShare               
    }

    public void Profile()
    {
        ShareREC.OnReturnFromProfileHandler = OnReturned;
        ShareREC.ShowProfile();
    }

    private void onStarted()
    {
        started = true;
    }

    /// <summary>
    /// Clears started, sets the share text and custom attributes, then opens the share screen,
    /// which calls OnReturned on return.
    /// </summary>
    private void onStopped()
    {
        started = false;

        // 4.2 视频及统计数据分享
        ShareREC.SetText("3D 奇幻海底世界");

        // 以下为一些自定义数据
        ShareREC.AddCustomAttr("score", "5000");
        ShareREC.AddCustomAttr("name", "jallavex.3D 奇幻海底世界");
        ShareREC.AddCustomAttr("brand", "3D 奇幻海底世界 带你亲近认识海底生物~");
        ShareREC.AddCustomAttr("level", "10");

        ShareREC.OnReturnFromShareHandler = OnReturned;
        ShareREC.ShowShare();
    }

    private void OnReturned()
    {
        UnityEngine.Debug.Log("============== I am BACK!!!!");
    }
    private void MyOnRecorderStartingHandle()
    {
        Debug.Log("MyOnRecorderStartingHandle");
    }
    private void MyOnRecorderStartedHandle()
    {
        Debug.Log("MyOnRecorderStartedHandle");
    }
    private void MyOnRecorderStopingHandle()
    {
        Debug.Log("MyOnRecorderStopingHandle");
    }
    private void MyOnRecorderStopedHandle()
    {
        Debug.Log("MyOnRecorderStopedHandle");
    }
}

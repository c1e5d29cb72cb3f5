/*
 * Module that stores the three flags of each identify-window message as read-only state and
 * rebroadcasts them under "AutoUpdateGold". The listener is added in OnLoad and removed in
 * OnRelease, so the flags only update while the module is loaded.
 */
using UnityEngine;
using XHFrameWork;

public class ModeolMessager : BaseModule
{
    public ModeolMessager()
    {
        AutoRegister = true;
    }
    /// <summary>
    /// 用来判断是模型还是聚焦框
    /// </summary>
    public bool CardModelByCard { get; private set; }
    /// <summary>
    /// 打开弹窗1
    /// </summary>
    public bool IsPaint { get; private set; }
    /// <summary>
    /// 是否打开扫描和分享界面
    /// </summary>
    public bool IsCheck { get; private set; }

    protected override void OnLoad()
    {
        Singleton<MessageCenter>.Instance.AddListener(MessageType.Net_MessageIdentifyWin, UpdateFocusFrame);//扫描弹窗1消息
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        Singleton<MessageCenter>.Instance.RemoveListener(MessageType.Net_MessageIdentifyWin, UpdateFocusFrame);
        base.OnRelease();
    }

    void UpdateFocusFrame(Message message)
    {
        // A value that is not a boxed bool makes its cast throw before any property is assigned,
        // so the state never ends up half-updated.
        bool focusFrame = (bool)message["FocusFrame"];
        bool isPaint = (bool)message["IsPaint"];
        bool isCheck = (bool)message["IsCheck"];
        CardModelByCard = focusFrame;
        IsPaint = isPaint;
        IsCheck = isCheck;

        // This module is the sender, and the same three flag values are forwarded unchanged.
        Message m = new Message("AutoUpdateGold", this);
        m["FocusFrame"] = focusFrame;
        m["IsPaint"] = isPaint;
        m["IsCheck"] = isCheck;
        m.Send();
    }
}

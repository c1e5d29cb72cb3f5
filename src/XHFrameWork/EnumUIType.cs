/*
 * UIManager uses the member names as text, both for the prefab path and for the window object's
 * name, so renaming a member means renaming its prefab too.
 */
namespace XHFrameWork
{
    /// <summary>
    /// The windows. Each one's prefab is Resources/UIPrefab/&lt;name&gt;.
    /// </summary>
    public enum EnumUIType
    {
        TestOne,
        HomepageAnimationWin,
        MainWin,
        LoadingWin,
        IdentifyWin,
        HelpWin,
        HelpOnceWin,
        ClassifyWin,
        FishAssignWin,
        ChenkDownloadWin,
        DownloadWin,
        WifiWin,
        NetWin,
        RenewWin,
        NoteUpdate,
        CheckScanWin,
        ActiveSucWin,
        ActiveErrorWin,
        ActiveEndWin,
        SharePicWin,
        WinOne,
        WinTwo
    }
}

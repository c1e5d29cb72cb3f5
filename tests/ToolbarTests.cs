/*
 * Drives IdentifyWin through its toolbar, photo and video menu and sharing, using the same
 * scripted runs and per-command output reads as the start tests. Each test builds a script from
 * Play.Licensed and Play.Begin plus its own clicks, then checks trees, server fields, printed
 * lines and files written to the data folder. Shares are checked through the shares.txt file, one
 * tab-separated line per share target.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ToolbarTests
    {
        /// <summary>
        /// Prefix for toolbar clicks; a button name and a newline complete each command.
        /// </summary>
        private const string Bar = "click UI/IdentifyWin/LeftPanel/bar/";

        [Fact]
        public void HomeGoesBackByTheFlowAndClosesTheModel()
        {
            // The first btn_home after a lost track only hides soundText and empties ModelManager;
            // a second one leaves IdentifyWin.
            string output = Play.Run(Play.Licensed + Play.Begin + "track shark\nlose shark\n" + Bar + "btn_home\ntree UI/IdentifyWin/LeftPanel/soundText\ntree ModelManager\n"
                + Bar + "btn_home\ntree UI\ntree AudioController\nclick UI/MainWin/Panel/SortPanel/Aquarium_But\nclick UI/ClassifyWin/Panel/ScrollRect/Content/1\n"
                + "click UI/FishAssignWin/Panel/ScrollRect/Content/turtle\n" + Bar + "btn_home\ntree UI");

            Assert.StartsWith("soundText -", Play.Outputs(output, "tree UI/IdentifyWin/LeftPanel/soundText")[0]);
            Assert.Equal("ModelManager +\n", Play.Outputs(output, "tree ModelManager")[0]);
            string[] windows = Play.Outputs(output, "tree UI");
            // From Begin the way back is MainWin with background music again, but from a
            // FishAssignWin card it is FishAssignWin.
            Assert.StartsWith("UI +\n  MainWin", windows[0]);
            Assert.Contains("(playing=background last=background)", Play.Outputs(output, "tree AudioController")[0]);
            Assert.StartsWith("UI +\n  FishAssignWin", windows[1]);
        }

        [Fact]
        public void ToolbarButtonsSwitchBothWays()
        {
            // Builds click, check, click, check so each button is read in both states.
            string twice(string button, string check) => Bar + button + "\n" + check + "\n" + Bar + button + "\n" + check + "\n";
            string output = Play.Run(Play.Licensed + Play.Begin + "track shark\n" + twice("btn_soundon", "tree Viwe/Audio") + twice("btn_camswitch", "call - Server.s_isBack\ntree ARCamera")
                + twice("btn_move", "call - Server.s_modeMode") + "click UI/IdentifyWin/LeftPanel/soundText/btn_up\nwait 0.1\ntree UI/IdentifyWin/LeftPanel/soundText\n"
                + "click UI/IdentifyWin/LeftPanel/soundText/btn_up\nwait 0.1\ntree UI/IdentifyWin/LeftPanel/soundText\n" + Bar + "btn_help\ntree UI\ntree ModelManager");

            string[] audio = Play.Outputs(output, "tree Viwe/Audio");
            // The first btn_soundon click leaves the shark source stopped and the second plays it.
            Assert.Equal("Audio - AudioSource(shark)\n", audio[0]);
            Assert.Equal("Audio + AudioSource(shark playing)\n", audio[1]);
            string[] back = Play.Outputs(output, "call - Server.s_isBack");
            string[] camera = Play.Outputs(output, "tree ARCamera");
            // btn_camswitch pairs s_isBack True with CAMERA_FRONT first, then False with
            // CAMERA_BACK.
            Assert.Equal("= True\n", back[0]);
            Assert.Contains("CameraMode(CAMERA_FRONT)", camera[0]);
            Assert.Equal("= False\n", back[1]);
            Assert.Contains("CameraMode(CAMERA_BACK)", camera[1]);
            string[] mode = Play.Outputs(output, "call - Server.s_modeMode");
            Assert.Equal(new[] { "= True\n", "= False\n" }, mode);
            string[] intro = Play.Outputs(output, "tree UI/IdentifyWin/LeftPanel/soundText");
            // Two btn_up clicks, each after 0.1 s, move the soundText animator to Up and then to
            // Down.
            Assert.StartsWith("soundText + Animator(Up", intro[0]);
            Assert.StartsWith("soundText + Animator(Down", intro[1]);
            // btn_help opens HelpOnceWin over IdentifyWin and leaves ModelManager with no
            // children.
            Assert.Contains("\n  HelpOnceWin", Play.Outputs(output, "tree UI")[0]);
            Assert.StartsWith("UI +\n  IdentifyWin", Play.Outputs(output, "tree UI")[0]);
            Assert.Equal("ModelManager +\n", Play.Outputs(output, "tree ModelManager")[0]);
        }

        [Fact]
        public void PhotoAndVideoMenuSlidesAndShowsOneButton()
        {
            // Each pass reads the menu 0.1 s after the click, then 0.2 s later, then the photo
            // panel.
            string menu = "click UI/IdentifyWin/RightPanel/PhotoAndVideo\nwait 0.1\ntree UI/IdentifyWin/RightPanel/PhotoAndVideo\nwait 0.2\ntree UI/IdentifyWin/RightPanel/PhotoAndVideo\ntree UI/IdentifyWin/PhotoPanel\n";
            string output = Play.Run(Play.Licensed + Play.Begin + menu + menu);

            string[] slide = Play.Outputs(output, "tree UI/IdentifyWin/RightPanel/PhotoAndVideo");
            string[] buttons = Play.Outputs(output, "tree UI/IdentifyWin/PhotoPanel");
            // The 35,14 position is absent at 0.1 s and present at 0.3 s, so the slide takes
            // longer than 0.1 s.
            Assert.DoesNotContain("pos=(35.0, 14.0, 0.0)", slide[0]);
            Assert.Contains("_Image + pos=(35.0, 14.0, 0.0)", slide[1]);
            // The first open shows Video and hides btn_photo; the second slides to -35 and shows
            // only btn_photo.
            Assert.StartsWith("btn_photo -", Play.Line(buttons[0], "btn_photo"));
            Assert.StartsWith("Video +", Play.Line(buttons[0], "Video"));
            Assert.Contains("_Image + pos=(-35.0, 14.0, 0.0)", slide[3]);
            Assert.StartsWith("btn_photo +", Play.Line(buttons[1], "btn_photo"));
            Assert.StartsWith("Video -", Play.Line(buttons[1], "Video"));
        }

        [Fact]
        public void APhotoIsSavedShownAndShared()
        {
            string data = Play.NewData();
            string photo = "click UI/IdentifyWin/RightPanel/PhotoAndVideo\nclick UI/IdentifyWin/RightPanel/PhotoAndVideo\nclick UI/IdentifyWin/PhotoPanel/btn_photo\nwait 0.6\n";
            // Two photo attempts are made 2.5 s apart with network "wifi"; the share panel is read
            // after the second.
            string output = Play.Run(Play.Licensed + Play.Begin + photo + "wait 2.5\n" + photo + "tree UI/SharePicWin/Panel/Photo\n"
                + "click UI/SharePicWin/Panel/btn_WeiBo\nclick UI/SharePicWin/Panel/btn_Wechat\nclick UI/SharePicWin/Panel/btn_WechatMoment\nclick UI/SharePicWin/Panel/btn_close\ntree UI", "wifi", data);

            Assert.Contains("ScreenshotManager: no camera to take the picture", output);
            // The saved path is the first space-delimited token after "ScreenshotManager saved ".
            string picname = output.Split("ScreenshotManager saved ")[1].Split(' ')[0];
            Assert.Equal("Photo + RawImage(1920x1080) YieldPicByWWW\n", Play.Outputs(output, "tree UI/SharePicWin/Panel/Photo")[0]);
            // Each share line holds the target, the picture's file name without extension, and the
            // full path.
            Assert.Equal("SinaWeibo\tHdSJ{0}\t{1}\nWeChat\tHdSJ{0}\t{1}\nWeChatMoments\tHdSJ{0}\t{1}\n".Replace("HdSJ{0}", Path.GetFileNameWithoutExtension(picname)).Replace("{1}", picname),
                File.ReadAllText(Path.Combine(data, "shares.txt")));
            // The picture is saved directly in the data folder.
            Assert.Equal(Path.Combine(data, Path.GetFileName(picname)), picname);
            Assert.StartsWith("UI +\n  IdentifyWin", Play.Outputs(output, "tree UI")[0]);
            Assert.DoesNotContain("SharePicWin", Play.Outputs(output, "tree UI")[0]);
        }

        [Fact]
        public void VideoRecordsWithTheHandlersInOrderAndShares()
        {
            // Video is clicked to start, then again after 1 s to stop; both panels are read while
            // recording and after it.
            string output = Play.Run(Play.Licensed + Play.Begin + "click UI/IdentifyWin/RightPanel/PhotoAndVideo\nclick UI/IdentifyWin/PhotoPanel/Video\ntree UI/IdentifyWin\n"
                + "wait 1\nclick UI/IdentifyWin/PhotoPanel/Video\ntree UI/IdentifyWin\nclick UI/IdentifyWin/RightPanel/VideoManagerOnClick");

            // The starting handler prints before recording begins, and the stopping handler prints
            // before the recorded length, the share and the return line.
            Assert.Equal("MyOnRecorderStartingHandle\nShareREC recording\n", Play.Outputs(output, "click UI/IdentifyWin/PhotoPanel/Video")[0]);
            Assert.Equal("MyOnRecorderStopingHandle\nShareREC recorded 1.02 s\nShareREC share 3D 奇幻海底世界 [score=5000, name=jallavex.3D 奇幻海底世界, "
                + "brand=3D 奇幻海底世界 带你亲近认识海底生物~, level=10]\n============== I am BACK!!!!\n", Play.Outputs(output, "click UI/IdentifyWin/PhotoPanel/Video")[1]);
            string[] panels = Play.Outputs(output, "tree UI/IdentifyWin");
            // Both IdentifyWin panels are hidden while recording and shown again after it stops.
            Assert.StartsWith("LeftPanel -", Play.Line(panels[0], "LeftPanel"));
            Assert.StartsWith("RightPanel -", Play.Line(panels[0], "RightPanel"));
            Assert.StartsWith("LeftPanel +", Play.Line(panels[1], "LeftPanel"));
            Assert.StartsWith("RightPanel +", Play.Line(panels[1], "RightPanel"));
            Assert.Equal("ShareREC profile\n============== I am BACK!!!!\n", Play.Outputs(output, "click UI/IdentifyWin/RightPanel/VideoManagerOnClick")[0]);
        }

        [Fact]
        public void HelpSharesTheDefaultPictureAfterTryingTheUpload()
        {
            string data = Play.NewData();
            // With no network, each help share button is clicked with a 0.1 s wait so its output
            // settles before the next click.
            string output = Play.Run("wait 1.2\nclick UI/MainWin/Panel/SortPanel/Operation_But\nclick UI/HelpWin/Panel/shareApp/btn_WeiBo\nwait 0.1\n"
                + "click UI/HelpWin/Panel/shareApp/btn_Wechat\nwait 0.1\nclick UI/HelpWin/Panel/shareApp/btn_WechatMoment\nwait 0.1", "none", data);

            string picture = Path.Combine(data, "0.png");
            // Help shares use a fixed text and the 0.png written at startup, for all three
            // targets.
            Assert.Equal("SinaWeibo\tgalvirenHDSJ\t{0}\nWeChat\tgalvirenHDSJ\t{0}\nWeChatMoments\tgalvirenHDSJ\t{0}\n".Replace("{0}", picture),
                File.ReadAllText(Path.Combine(data, "shares.txt")));
            // The first click prints the share line and then a second line, which must be present
            // and hold no exception.
            string[] upload = Play.Outputs(output, "click UI/HelpWin/Panel/shareApp/btn_WeiBo")[0].Split('\n');
            Assert.StartsWith("ShareSDK share SinaWeibo", upload[0]);
            Assert.NotEqual(string.Empty, upload[1]);
            Assert.DoesNotContain("Exception", upload[1]);
        }
    }
}

/*
 * Runs scripted sessions of the app against a data folder and checks the text it prints and the
 * files it leaves. Each script is a newline-separated list of commands (wait, click, tree, call,
 * track, lose, drag, prefs) passed to Play.Run with a network setting and an optional data folder.
 * Play.Outputs splits the result by command, and the asserts index one entry per occurrence of
 * that command in script order. The tests cover startup, prefs that outlive a run, the main menu,
 * loading and routing, help pages, window rules and focus-frame messages.
 */
using System.IO;
using Xunit;
using XHFrameWork;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void OfflineStartFinishesADeletionAndListsThePacksFromTheirFolders()
        {
            string data = Play.NewData();
            // The fish02 pack is given a Pic subfolder and the fish03 pack a fish subfolder, so
            // both exist before the run.
            Directory.CreateDirectory(Path.Combine(data, "AB_fish02_zmy", "Pic"));
            Directory.CreateDirectory(Path.Combine(data, "AB_fish03_zmy", "fish"));
            // A DeleteMark of 3 is expected to remove the AB_fish03_zmy folder during startup and
            // then drop the key from the prefs file.
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"ActivationCode\":\"T\",\"DeleteMark\":\"3\"}");

            // With network "none", PaintScreenTexture is checked before any wait and again after
            // 1.1 s, so the first tree shows the starting state.
            string output = Play.Run("tree PaintScreenTexture\nwait 1.1\ntree\nclick UI/MainWin/Panel/SortPanel/Aquarium_But\ntree UI/ClassifyWin/Panel/ScrollRect/Content/2\ntree UI/ClassifyWin/Panel/ScrollRect/Content/3", "none", data);

            // The asserts treat + and - after a name as the two states of that object, here "-"
            // before the wait and "+" after it.
            Assert.StartsWith("PaintScreenTexture -", Play.Outputs(output, "tree PaintScreenTexture")[0]);
            string started = Play.Outputs(output, "tree")[0];
            Assert.StartsWith("ARCamera +", Play.Line(started, "ARCamera"));
            Assert.StartsWith("ImageTargets +", Play.Line(started, "ImageTargets"));
            Assert.StartsWith("PaintScreenTexture +", Play.Line(started, "PaintScreenTexture"));
            Assert.Contains("MainWin + MainEvent", started);
            // Startup in this offline run writes 0.png into the data folder, which the help share
            // test also uses as its picture.
            Assert.True(File.Exists(Path.Combine(data, "0.png")));
            Assert.False(Directory.Exists(Path.Combine(data, "AB_fish03_zmy")));
            Assert.DoesNotContain("DeleteMark", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
            // Entry 2 keeps its folder and shows download "-", while entry 3, whose folder the
            // mark removed, shows download "+".
            Assert.Contains("download -", Play.Outputs(output, "tree UI/ClassifyWin/Panel/ScrollRect/Content/2")[0]);
            Assert.Contains("download +", Play.Outputs(output, "tree UI/ClassifyWin/Panel/ScrollRect/Content/3")[0]);
        }

        [Fact]
        public void MainMenuButtons()
        {
            // Sound_But is clicked twice so the first click turns music off and the second turns
            // it back on; each click is followed by a read of the audio tree and of isPlayMusic.
            string output = Play.Run("wait 1.2\nclick UI/MainWin/Panel/Panel/Sound_But\ntree AudioController\ncall - Server.isPlayMusic\n"
                + "click UI/MainWin/Panel/Panel/Sound_But\ntree AudioController\ncall - Server.isPlayMusic\n"
                + "click UI/MainWin/Panel/Panel/FocusOn_But\nclick UI/MainWin/Panel/SortPanel/Operation_But\ntree UI\n"
                + "click UI/HelpWin/Panel/bar/btn_home\nclick UI/MainWin/Panel/SortPanel/Aquarium_But\ntree AudioController\ntree UI\n"
                + "click UI/ClassifyWin/Panel/btn_home\nclick UI/MainWin/Panel/SortPanel/Begin_But\ncall - Server.CurrentUIPanels\ntree AudioController\ntree UI", "none");

            string[] music = Play.Outputs(output, "tree AudioController");
            string[] flag = Play.Outputs(output, "call - Server.isPlayMusic");
            // After the first click nothing is playing and the last sound is the button's; the
            // second click restores background music and sets the flag True.
            Assert.Contains("(playing= last=But)", music[0]);
            Assert.Equal("= False\n", flag[0]);
            Assert.Contains("(playing=background last=background)", music[1]);
            Assert.Equal("= True\n", flag[1]);
            // FocusOn_But is expected to print an OpenURL line rather than open a window.
            Assert.Contains("OpenURL http://app.example/ar/hdsjsbt/", output);
            string[] windows = Play.Outputs(output, "tree UI");
            Assert.StartsWith("UI +\n  HelpWin + HelpEvent", windows[0]);
            Assert.Contains("(playing= last=But)", music[2]);
            Assert.StartsWith("UI +\n  ClassifyWin + ClassifyEvent", windows[1]);
            // Begin_But sets CurrentUIPanels to kaishi, the same tag HelpOnceWin later reports
            // when it was opened from IdentifyWin.
            Assert.Equal("= kaishi\n", Play.Outputs(output, "call - Server.CurrentUIPanels")[0]);
            Assert.Contains("(playing= last=But)", music[3]);
            Assert.StartsWith("UI +\n  LoadingWin", windows[2]);
        }

        [Fact]
        public void LoadingWaitsForFrame13AndRoutesByThePanelFish()
        {
            // The 1.2 s wait after Begin_But leaves LoadingWin on frame 12, and the 0.2 s after
            // that lets it reach IdentifyWin.
            string output = Play.Run(Play.Licensed + "wait 1.2\nclick UI/MainWin/Panel/SortPanel/Begin_But\nwait 1.2\ntree UI\nwait 0.2\ntree UI\n"
                + "track 01\nwait 1.4\ntree UI\nclick UI/WinOne/Panel/btn_back\ntrack 02\nwait 1.4\ntree UI\ncall - Server.CurrentPanelsFish");

            string[] windows = Play.Outputs(output, "tree UI");
            // Tracking 01 opens WinOne and, after its back button, tracking 02 opens WinTwo;
            // CurrentPanelsFish reads 0 at the end.
            Assert.StartsWith("UI +\n  LoadingWin + RawImage(none) Squence(frame 12)", windows[0]);
            Assert.StartsWith("UI +\n  IdentifyWin", windows[1]);
            Assert.StartsWith("UI +\n  WinOne", windows[2]);
            Assert.StartsWith("UI +\n  WinTwo", windows[3]);
            Assert.Equal("= 0\n", Play.Outputs(output, "call - Server.CurrentPanelsFish")[0]);
        }

        [Fact]
        public void HelpTabsArrowsAndDrag()
        {
            string page = "\ntree UI/HelpWin/Panel/Tab_ScrollRect\n";
            // tog_caozuoshouming is clicked twice in a row; the second tree expects it still on,
            // so a repeated click leaves it selected.
            string output = Play.Run("wait 1.2\nclick UI/MainWin/Panel/SortPanel/Operation_But\nclick UI/HelpWin/Panel/Panel/tog_appjieshao\ntree UI/HelpWin/Panel\n"
                + "click UI/HelpWin/Panel/Panel/tog_caozuoshouming\nclick UI/HelpWin/Panel/Panel/tog_caozuoshouming\ntree UI/HelpWin/Panel\n"
                + "click UI/HelpWin/Panel/Tab_ScrollRect/btn_left\nwait 1" + page
                + "click UI/HelpWin/Panel/Tab_ScrollRect/btn_right\nclick UI/HelpWin/Panel/Tab_ScrollRect/btn_right\nclick UI/HelpWin/Panel/Tab_ScrollRect/btn_right\nwait 2" + page
                + "drag UI/HelpWin/Panel/Tab_ScrollRect/ScrollRect 0.4\nwait 2" + page + "click UI/HelpWin/Panel/bar/btn_home\ntree UI");

            string[] tabs = Play.Outputs(output, "tree UI/HelpWin/Panel");
            Assert.StartsWith("Tab_ScrollRect -", Play.Line(tabs[0], "Tab_ScrollRect"));
            Assert.StartsWith("tab_appjieshao +", Play.Line(tabs[0], "tab_appjieshao"));
            Assert.StartsWith("Tab_ScrollRect +", Play.Line(tabs[1], "Tab_ScrollRect"));
            Assert.StartsWith("tab_appjieshao -", Play.Line(tabs[1], "tab_appjieshao"));
            Assert.Contains("tog_caozuoshouming + Toggle(on)", tabs[1]);
            string[] pages = Play.Outputs(output, "tree UI/HelpWin/Panel/Tab_ScrollRect");
            // Pages and toggles pair up at 0.5 steps: btn_left on the first page stays at x=0.00
            // with toggle0, three btn_right clicks stop at x=1.00 with toggle2, and a 0.4 drag
            // settles at x=0.50 with toggle1.
            string[] expected = { "(x=0.00)", "(x=1.00)", "(x=0.50)" };
            string[] toggles = { "toggle0 + Toggle(on)", "toggle2 + Toggle(on)", "toggle1 + Toggle(on)" };
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains(expected[i], Play.Line(pages[i], "ScrollRect"));
                Assert.Contains(toggles[i], pages[i]);
            }
            Assert.StartsWith("UI +\n  MainWin + MainEvent", Play.Outputs(output, "tree UI")[0]);
        }

        [Fact]
        public void HelpOnceClosesBackByThePanelTag()
        {
            // The same help script runs four times: one btn_right, a read of the toggles,
            // CloseHelp, then a tree of UI.
            string help = "click UI/HelpOnceWin/Panel/Tab_ScrollRect/btn_right\nwait 1\ntree UI/HelpOnceWin/Panel/Tab_ScrollRect/Toggles\nclick UI/HelpOnceWin/Panel/CloseHelp\ntree UI\n";
            // HelpOnceWin is opened from IdentifyWin, ClassifyWin, IdentifyWin reached through a
            // FishAssignWin card, and finally by a direct OpenUI call while MainWin is shown.
            string output = Play.Run(Play.Licensed + Play.Begin + "click UI/IdentifyWin/LeftPanel/bar/btn_help\n" + help
                + "click UI/IdentifyWin/LeftPanel/bar/btn_home\nclick UI/MainWin/Panel/SortPanel/Aquarium_But\nclick UI/ClassifyWin/Panel/btn_help\n" + help
                + "click UI/ClassifyWin/Panel/ScrollRect/Content/1\nclick UI/FishAssignWin/Panel/ScrollRect/Content/shark\nclick UI/IdentifyWin/LeftPanel/bar/btn_help\n" + help
                + "click UI/IdentifyWin/LeftPanel/bar/btn_home\nclick UI/FishAssignWin/Panel/btn_back\nclick UI/ClassifyWin/Panel/btn_home\ncall - XHFrameWork.UIManager.OpenUI HelpOnceWin\n" + help);

            Assert.Contains("toggle1 + Toggle(on)", Play.Outputs(output, "tree UI/HelpOnceWin/Panel/Tab_ScrollRect/Toggles")[0]);
            string[] tags = Play.Outputs(output, "click UI/HelpOnceWin/Panel/CloseHelp");
            string[] windows = Play.Outputs(output, "tree UI");
            // CloseHelp prints a tag first, and the window that comes back follows it: kaishi to
            // IdentifyWin, haiyangguan to ClassifyWin, kapian to FishAssignWin, shouye to MainWin.
            string[] expected = { "kaishi", "haiyangguan", "kapian", "shouye" };
            string[] back = { "IdentifyWin", "ClassifyWin", "FishAssignWin", "MainWin" };
            for (int i = 0; i < 4; i++)
            {
                Assert.StartsWith(expected[i] + "\n", tags[i]);
                Assert.StartsWith("UI +\n  " + back[i], windows[i]);
            }
            // After the fourth close the tree is still expected to list HelpOnceWin below MainWin.
            Assert.Contains("  HelpOnceWin", windows[3]);
        }

        [Fact]
        public void WindowsOpenOnceCloseOthersAndWakeAnew()
        {
            // HelpWin is opened twice, once with NetWin, to check that a second OpenUI does not
            // add a copy.
            string output = Play.Run(Play.Licensed + "wait 1.2\ncall - XHFrameWork.UIManager.OpenUI HelpWin,NetWin\ncall - XHFrameWork.UIManager.OpenUI HelpWin\ntree UI\n"
                + "call - XHFrameWork.UIManager.OpenUICloseOthers MainWin\ntree UI\n" + Play.Begin
                + "click UI/IdentifyWin/LeftPanel/bar/btn_move\ncall - Server.s_modeMode\nclick UI/IdentifyWin/LeftPanel/bar/btn_home\n"
                + "click UI/MainWin/Panel/SortPanel/Begin_But\nwait 1.4\ncall - Server.s_modeMode\ntree UI/IdentifyWin/LeftPanel/bar/btn_move");

            string[] windows = Play.Outputs(output, "tree UI");
            // Splitting on the HelpWin line yields 2 parts only when that line appears exactly
            // once.
            Assert.Equal(2, windows[0].Split("\n  HelpWin +").Length);
            Assert.Contains("\n  NetWin +", windows[0]);
            Assert.DoesNotContain("HelpWin", windows[1]);
            Assert.DoesNotContain("NetWin", windows[1]);
            string[] mode = Play.Outputs(output, "call - Server.s_modeMode");
            // Pressing btn_move sets s_modeMode True; after going home and opening IdentifyWin
            // again it reads False while the button shows TwoKindsOfState(Press).
            Assert.Equal("= True\n", mode[0]);
            Assert.Equal("= False\n", mode[1]);
            Assert.StartsWith("btn_move + Button TwoKindsOfState(Press)", Play.Outputs(output, "tree UI/IdentifyWin/LeftPanel/bar/btn_move")[0]);
        }

        [Fact]
        public void ActivationCodeAndDeleteMarkOutliveARun()
        {
            string data = Play.NewData();
            // The first run saves an activation code and sets DeleteMark to 2 in the prefs of this
            // data folder; the pack folder is made after that run so only the second run can
            // remove it.
            Play.Run("call - Server.SaveActivationCode KEPT-CODE\nprefs DeleteMark 2", "none", data);
            Directory.CreateDirectory(Path.Combine(data, "AB_fish02_zmy", "fish"));

            string output = Play.Run("call - Server.GetActivationCode\ncall - Server.GetDeleteMark\ncall - Server.aaaa\ncall - Server.ActivationCode", "none", data);

            Assert.StartsWith("= KEPT-CODE\n", Play.Outputs(output, "call - Server.GetActivationCode")[0]);
            // In the second run a mark of 2 removes AB_fish02_zmy and the mark reads back as 0.
            Assert.Equal("= 0\n", Play.Outputs(output, "call - Server.GetDeleteMark")[0]);
            Assert.False(Directory.Exists(Path.Combine(data, "AB_fish02_zmy")));
            // The saved code comes back through GetActivationCode, while the ActivationCode member
            // read directly prints nothing after "=".
            Assert.Equal("= \n", Play.Outputs(output, "call - Server.ActivationCode")[0]);
        }

        [Fact]
        public void FocusFrameMessagesReachTheWindowAndTheModule()
        {
            // Modules are registered twice, and the count of 1 below shows that one sent message
            // still reaches the listener only once.
            ModuleManager.Instance.RegisterAllModules();
            ModuleManager.Instance.RegisterAllModules();
            int count = 0;
            Message forwarded = null;
            MessageCenter.Instance.AddListener("AutoUpdateGold", m => { forwarded = m; count++; });
            // A Net_MessageIdentifyWin message with three flags is forwarded as AutoUpdateGold,
            // with the same values, by a ModeolMessager that keeps FocusFrame as CardModelByCard.
            Message message = new Message(MessageType.Net_MessageIdentifyWin, this);
            message["FocusFrame"] = true;
            message["IsPaint"] = false;
            message["IsCheck"] = true;
            message.Send();

            Assert.Equal(1, count);
            Assert.Equal(new object[] { true, false, true }, new[] { forwarded["FocusFrame"], forwarded["IsPaint"], forwarded["IsCheck"] });
            ModeolMessager module = (ModeolMessager)forwarded.Sender;
            Assert.True(module.CardModelByCard && !module.IsPaint && module.IsCheck);

            // Tracking tuse01 swaps FocusFrame "-" for FocusFramePaint "+", and losing it swaps
            // them back.
            string output = Play.Run(Play.Licensed + Play.Begin + "track tuse01 200\ntree UI/IdentifyWin/LeftPanel\nlose tuse01\ntree UI/IdentifyWin/LeftPanel");
            string[] frames = Play.Outputs(output, "tree UI/IdentifyWin/LeftPanel");
            Assert.StartsWith("FocusFrame -", Play.Line(frames[0], "FocusFrame"));
            Assert.StartsWith("FocusFramePaint +", Play.Line(frames[0], "FocusFramePaint"));
            Assert.StartsWith("FocusFrame +", Play.Line(frames[1], "FocusFrame"));
            Assert.StartsWith("FocusFramePaint -", Play.Line(frames[1], "FocusFramePaint"));
        }
    }
}

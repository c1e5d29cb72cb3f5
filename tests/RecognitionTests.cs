/*
 * Covers what tracked cards do in recognition mode. Fish cards spawn a model, play its sound and
 * show its picture, and status changes switch renderers. Activation and update gates run in a
 * fixed order, colouring pages are captured onto a fish, posters open their page, and the fish
 * list opens a chosen model. Each test runs its commands, then reads the tree or call output per
 * command through Play.Outputs.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class RecognitionTests
    {
        [Fact]
        public void ACardShowsItsFishAndKeepsItWhenLost()
        {
            // Reads the shark target before and after tracking, along with the model, the left
            // panel and the Viwe sound. It then loses and re-tracks after 0.6 s and tracks another
            // shark card. Last it tracks a stray target with no fish assigned.
            string output = Play.Run(Play.Licensed + Play.Begin + "tree ImageTargets/shark\ntrack shark\ntree ImageTargets/shark\ntree ModelManager\ntree UI/IdentifyWin/LeftPanel\ntree Viwe\n"
                + "wait 0.6\nlose shark\ntree ImageTargets/shark\ntree ARCamera\ntrack shark\ntree ModelManager\nlose shark\ntrack shark2\ntree ModelManager\nadd ImageTargets/stray Vuforia.ImageTargetBehaviour\n"
                + "add ImageTargets/stray Vuforia.DefaultTrackableEventHandler\ntrack stray\nwait 0.1\ntree ModelManager");

            string[] target = Play.Outputs(output, "tree ImageTargets/shark");
            // The card's own mesh stays hidden until tracked; tracking turns its renderer and
            // collider on.
            Assert.Contains("MeshRenderer(off", target[0]);
            Assert.Contains("MeshRenderer(on", target[1]);
            Assert.Contains("BoxCollider(on)", target[1]);
            string[] models = Play.Outputs(output, "tree ModelManager");
            // Spawn pose is (0,100,0) at scale 800, with an Unlit/Texture shader.
            Assert.StartsWith("ModelManager +\n  shark(Clone) + pos=(0.0, 100.0, 0.0) rot=(0.0, 0.0, 0.0) scale=(800.0, 800.0, 800.0)", models[0]);
            Assert.Contains("shader=Unlit/Texture", models[0]);
            string frames = Play.Outputs(output, "tree UI/IdentifyWin/LeftPanel")[0];
            Assert.StartsWith("FocusFrame -", Play.Line(frames, "FocusFrame"));
            Assert.StartsWith("soundText +", Play.Line(frames, "soundText"));
            Assert.Contains("RawImage + RawImage(shark)", frames);
            Assert.Contains("AudioSource(shark playing)", Play.Outputs(output, "tree Viwe")[0]);
            Assert.Contains("MeshRenderer(off", target[2]);
            // With the card lost, ARCamera sits at (0,500,0).
            Assert.StartsWith("ARCamera + pos=(0.0, 500.0, 0.0)", Play.Outputs(output, "tree ARCamera")[0]);
            Assert.Equal(4, models[1].Split("\n").Length);
            // Re-tracking shark and then tracking shark2 keep the animator at Appear 0.6.
            Assert.Contains("Animator(Appear 0.6", models[1]);
            Assert.Contains("Animator(Appear 0.6", models[2]);
            // The stray target has no entry in the model lookup and raises KeyNotFoundException.
            // The shark model keeps animating, at Appear 0.8 in the last sample.
            Assert.Contains("KeyNotFoundException: The given key 'stray'", output);
            Assert.Contains("Animator(Appear 0.8", models[3]);
        }

        [Fact]
        public void TheGatesRunInOrder()
        {
            // One data folder is shared by three runs, so state written by earlier runs carries
            // over.
            string data = Play.NewData();
            // Without activation a fish card stops at the scan window.
            string output = Play.Run(Play.Begin + "track octopus\ntree UI\nclick UI/CheckScanWin/Panel/btn_closeWinScan\n", "wifi", data);
            Assert.Contains("\n  CheckScanWin", Play.Outputs(output, "tree UI")[0]);

            // With activation, a card from pack 02, not yet installed, stops at the download
            // prompt and sets CurrentFish to 2.
            output = Play.Run(Play.Licensed + Play.Begin + "track octopus\ntree UI\ncall - Server.CurrentFish", "wifi", data);
            Assert.Contains("\n  ChenkDownloadWin", Play.Outputs(output, "tree UI")[0]);
            Assert.Equal("= 2\n", Play.Outputs(output, "call - Server.CurrentFish")[0]);

            // Marks pack 02 installed at version 1 against an offer of 2, using the device-id the
            // player wrote in an earlier run.
            Directory.CreateDirectory(Path.Combine(data, "AB_fish02_zmy", "fish"));
            File.WriteAllText(Path.Combine(data, "server", "versions.txt"), "AB_fish02_zmy 2\nAB_fish03_zmy 1\n");
            File.WriteAllText(Path.Combine(data, "server", "installed.txt"), File.ReadAllText(Path.Combine(data, "device-id")) + " AB_fish02_zmy 1\n");
            // This run omits Licensed and still gets past the activation gate, so the code from
            // the second run persists. The update note shows, and OK returns to IdentifyWin with
            // no model spawned.
            output = Play.Run(Play.Begin + "track octopus\ntree UI\nclick UI/NoteUpdate/Panel/Image/btn_OK\ntree UI\ntree ModelManager", "wifi", data);
            Assert.Contains("\n  NoteUpdate", Play.Outputs(output, "tree UI")[0]);
            Assert.Equal("UI +\n  IdentifyWin + IdentifyEvent", Play.Outputs(output, "tree UI")[1].Split("\n    ")[0]);
            Assert.Equal("ModelManager +\n", Play.Outputs(output, "tree ModelManager")[0]);
        }

        [Fact]
        public void TrackingStatusesCountAsFoundOrLost()
        {
            // Calls the handler directly with NOT_FOUND as the previous status and the new status
            // appended.
            string call = "call ImageTargets/dolphin Vuforia.DefaultTrackableEventHandler.OnTrackableStateChanged NOT_FOUND ";
            string output = Play.Run(Play.Licensed + Play.Begin + call + "DETECTED\ntree ImageTargets/dolphin\n" + call + "UNKNOWN\ntree ImageTargets/dolphin\n"
                + call + "EXTENDED_TRACKED\ntree ImageTargets/dolphin\n" + call + "NOT_FOUND\ntree ImageTargets/dolphin\n" + call + "TRACKED\ntree ImageTargets/dolphin");

            string[] seen = Play.Outputs(output, "tree ImageTargets/dolphin");
            // DETECTED, EXTENDED_TRACKED and TRACKED count as found; UNKNOWN and NOT_FOUND count
            // as lost.
            string[] expected = { "on", "off", "on", "off", "on" };
            for (int i = 0; i < 5; i++)
            {
                Assert.Contains("MeshRenderer(" + expected[i], seen[i]);
                Assert.Contains("BoxCollider(" + expected[i], seen[i]);
            }
            Assert.Contains("Trackable dolphin found", Play.Outputs(output, call + "DETECTED")[0]);
            Assert.Contains("Trackable dolphin lost", Play.Outputs(output, call + "UNKNOWN")[0]);
        }

        [Fact]
        public void AColouringPageInsideTheRectIsCapturedOntoItsFish()
        {
            // Tracks shark, then the colouring page tuse01, and waits 1.2 s for the capture. It
            // then loses the page and tracks it again with the extra 200 argument.
            string output = Play.Run(Play.Licensed + Play.Begin + "track shark\ntrack tuse01\ntree UI/IdentifyWin/LeftPanel\ntree ModelManager\ntree Viwe\n"
                + "wait 1.2\ntree ModelManager\ntree Viwe\nlose tuse01\ntree ModelManager\ntree UI/IdentifyWin/LeftPanel\n"
                + "track tuse01 200\nwait 2\ntree ModelManager\ntree UI/IdentifyWin/LeftPanel");

            string[] frames = Play.Outputs(output, "tree UI/IdentifyWin/LeftPanel");
            string[] models = Play.Outputs(output, "tree ModelManager");
            string[] audio = Play.Outputs(output, "tree Viwe");
            Assert.StartsWith("FocusFrameCheck +", Play.Line(frames[0], "FocusFrameCheck"));
            // Before capture the check frame shows, there is no sound, and ModelManager is empty,
            // so the shark model is gone.
            Assert.Equal("ModelManager +\n", models[0]);
            Assert.DoesNotContain("playing", audio[0]);
            // After 1.2 s the page spawns cclownfish at the origin with scale 3500. It is textured
            // with a 1920x1080 capture and plays one of five TT_ clips.
            Assert.StartsWith("ModelManager +\n  cclownfish(Clone) + pos=(0.0, 0.0, 0.0) rot=(0.0, 0.0, 0.0) scale=(3500.0, 3500.0, 3500.0)", models[1]);
            Assert.Contains("MeshRenderer(on tex=1920x1080 shader=Unlit/Texture)", models[1]);
            Assert.Matches("AudioSource\\(TT_[1-5] playing\\)", audio[1]);
            // Losing the page removes the model and brings back FocusFrame.
            Assert.Equal("ModelManager +\n", models[2]);
            Assert.StartsWith("FocusFrame +", Play.Line(frames[1], "FocusFrame"));
            // With the 200 argument no model appears even after 2 s, and the panel shows
            // FocusFramePaint instead of FocusFrameCheck.
            Assert.Equal("ModelManager +\n", models[3]);
            Assert.StartsWith("FocusFramePaint +", Play.Line(frames[2], "FocusFramePaint"));
            Assert.StartsWith("FocusFrameCheck -", Play.Line(frames[2], "FocusFrameCheck"));
        }

        [Fact]
        public void APosterOpensItsPageAndBackTurnsTheCameraOn()
        {
            // Tracks poster 01 and reads the loading state, then waits 1.4 s for its page. It
            // clicks Play twice and presses back.
            string output = Play.Run(Play.Licensed + Play.Begin + "track 01\ntree ARCamera\ntree UI\nwait 1.4\ntree UI\n"
                + "click UI/WinOne/Panel/Play\nwait 0.5\ntree UI/WinOne/Panel/Fish\nclick UI/WinOne/Panel/Play\nwait 0.5\ntree UI/WinOne/Panel/Fish\n"
                + "click UI/WinOne/Panel/btn_back\ntree ARCamera\ntree UI");

            string[] camera = Play.Outputs(output, "tree ARCamera");
            string[] windows = Play.Outputs(output, "tree UI");
            Assert.StartsWith("ARCamera -", camera[0]);
            Assert.Contains("\n  LoadingWin", windows[0]);
            Assert.StartsWith("UI +\n  WinOne + PosterEvent", windows[1]);
            Assert.DoesNotContain("LoadingWin", windows[1]);
            string[] fish = Play.Outputs(output, "tree UI/WinOne/Panel/Fish");
            // The first Play click leaves the sequence at frame 5; the second turns it off at that
            // same frame.
            Assert.Contains("Squence(frame 5)", fish[0]);
            Assert.Contains("Squence(frame 5 off)", fish[1]);
            Assert.StartsWith("ARCamera +", camera[1]);
            Assert.StartsWith("UI +\n  IdentifyWin", windows[2]);
        }

        [Fact]
        public void FishCardsListEachModelOnceAndShowTheChosenFish()
        {
            // Opens tank 1's fish list and picks dolphin, then goes home and back.
            string output = Play.Run(Play.Gallery + "click UI/ClassifyWin/Panel/ScrollRect/Content/1\ntree UI/FishAssignWin/Panel/ScrollRect/Content\n"
                + "click UI/FishAssignWin/Panel/ScrollRect/Content/dolphin\nwait 0.1\ntree UI\ntree ModelManager\ntree Viwe\n"
                + "click UI/IdentifyWin/LeftPanel/bar/btn_home\ntree UI\nclick UI/FishAssignWin/Panel/btn_back\ntree UI");

            string cards = Play.Outputs(output, "tree UI/FishAssignWin/Panel/ScrollRect/Content")[0];
            // Exact text: each model of tank 1 gets one card, in this order.
            Assert.Equal("Content + GridLayoutGroup\n  shark + FishCard Button RawImage(shark)\n  dolphin + FishCard Button RawImage(dolphin)\n"
                + "  turtle + FishCard Button RawImage(turtle)\n", cards);
            string[] windows = Play.Outputs(output, "tree UI");
            Assert.StartsWith("UI +\n  IdentifyWin", windows[0]);
            Assert.Contains("RawImage + RawImage(dolphin)", windows[0]);
            Assert.Contains("dolphin(Clone) + pos=(0.0, 100.0, 0.0)", Play.Outputs(output, "tree ModelManager")[0]);
            Assert.Contains("AudioSource(dolphin playing)", Play.Outputs(output, "tree Viwe")[0]);
            // Home from recognition returns to the fish list, and back from there goes to the
            // gallery.
            Assert.StartsWith("UI +\n  FishAssignWin", windows[1]);
            Assert.StartsWith("UI +\n  ClassifyWin", windows[2]);
        }
    }
}

/*
 * Drives the player process through scripted commands to check single components on their own:
 * model gestures, the fish animator, small tweens and UI parts, object pools, helper calls, debug
 * GUI buttons and the eyewear singleton. Each test builds one command script, runs it once through
 * Play.Run, then slices the captured console text per command with Play.Outputs and asserts on the
 * tree or call lines. Assertions index those slices by position, so the order of each tree or call
 * command in the script decides which element a check reads. Inserting another command with the
 * same text shifts every later index.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ComponentTests
    {
        /// <summary>
        /// Tree command for the shark clone. Its output line shows the active flag, pos, rot, scale
        /// and components. It is spliced in after each gesture so the pose can be read at that
        /// point.
        /// </summary>
        private const string Fish = "tree ModelManager/shark(Clone)\n";
        /// <summary>
        /// Activates, enters recognition mode, then tracks and loses the shark card, so a shark
        /// clone sits under ModelManager before the gestures start.
        /// </summary>
        private const string Shown = Play.Licensed + Play.Begin + "track shark\nlose shark\n";

        /// <summary>
        /// Joins times copies of the command text; zero times gives an empty string and adds no
        /// command.
        /// </summary>
        private static string Repeat(string command, int times)
        {
            return string.Concat(System.Linq.Enumerable.Repeat(command, times));
        }

        [Fact]
        public void ModelControlMovesRotatesAndScalesTheFish()
        {
            // Each gesture is followed by a Fish tree, giving ten samples in order. btn_move is
            // clicked twice: the first drag moves and the later vertical drag rotates.
            // btn_camswitch changes which angle a horizontal drag turns. The 14 large and 20
            // negative pinches push scale past its upper and lower bounds.
            string output = Play.Run(Shown + "click UI/IdentifyWin/LeftPanel/bar/btn_move\ntouch 960 540 100 0\n" + Fish + "click UI/IdentifyWin/LeftPanel/bar/btn_move\n"
                + "touch 960 540 0 100\n" + Fish + "click UI/IdentifyWin/LeftPanel/bar/btn_camswitch\ntouch 960 540 50 0\n" + Fish
                + "pinch 200\n" + Fish + "pinch -100\n" + Fish + "pinch 2\n" + Fish + "pinch 2\n" + Fish + Repeat("pinch 2000\n", 14) + Fish + Repeat("pinch -150\n", 20) + Fish
                + "call ModelManager/shark(Clone) UnityEngine.GameObject.SetActive false\n" + Fish);

            // Ten samples, one per Fish command, in script order.
            string[] pose = Play.Outputs(output, "tree ModelManager/shark(Clone)");
            // From the spawn pose (0,100,0) at scale 800: a 100 px horizontal drag gives x -10,
            // and the vertical drag gives rot x 40. pinch 200 gives 880 (800 × 1.1) and pinch -100
            // returns to 800. Two pinches of 2 leave 800, and the repeated pinches stop at 1608
            // and 392. The last sample shows the clone inactive ('-') but still holding its
            // Animator.
            string[] expected =
            {
                "pos=(-10.0, 100.0, 0.0) rot=(0.0, 0.0, 0.0) scale=(800.0",
                "pos=(-10.0, 100.0, 0.0) rot=(40.0, 0.0, 0.0) scale=(800.0",
                "pos=(-10.0, 100.0, 0.0) rot=(40.0, 260.0, 0.0) scale=(800.0",
                "scale=(880.0",
                "scale=(800.0",
                "scale=(800.0",
                "scale=(800.0",
                "scale=(1608.0",
                "scale=(392.0",
                "shark(Clone) - Animator"
            };
            for (int i = 0; i < expected.Length; i++)
            {
                // Contains rather than Equal, so each sample checks only its prefix and ignores
                // animator time and later fields.
                Assert.Contains(expected[i], pose[i]);
            }
        }

        [Fact]
        public void FishAnimatorActsOnADoubleTapInLoopOnly()
        {
            // Two taps during the appear animation, then taps 0.4 s apart after one second, a
            // third tap straight after, a 1.6 s wait, and two taps at (100,100) instead of the
            // centre 960,540.
            string output = Play.Run(Shown + "touch 960 540\ntouch 960 540\n" + Fish + "wait 1\ntouch 960 540\nwait 0.4\ntouch 960 540\n" + Fish
                + "touch 960 540\n" + Fish + "wait 1.6\n" + Fish + "touch 100 100\ntouch 100 100\n" + Fish);

            // Five samples: during Appear, after the spaced taps, after the quick second tap,
            // after the wait, and after the off-centre taps.
            string[] state = Play.Outputs(output, "tree ModelManager/shark(Clone)");
            Assert.Contains("Animator(Appear", state[0]);
            Assert.Contains("Animator(Loop", state[1]);
            // Either action clip may be picked, so the pattern accepts Act1 or Act2 at time 0.00,
            // read in the same step the double tap lands.
            Assert.Matches("Animator\\(Act[12] 0.00\\)", state[2]);
            Assert.Contains("Animator(Loop", state[3]);
            Assert.Contains("Animator(Loop", state[4]);
        }

        [Fact]
        public void SmallPartsFlipRiseOpenAndTween()
        {
            // Eight tween specs with {0} as the target box path; index i also names Box i and
            // Tweens i. AlphaTo uses {0} twice, so its path fills two argument slots.
            string[] tweens = { "MoveTo {0} 100,50,0 1 false false", "MoveFrom {0} 100,50,0 1 false false", "RotaTo {0} 0,0,90 1 Fast false", "RotaFrom {0} 0,0,90 1 Fast false",
                "ScaleTo {0} 2,2,2 1 Linear false", "ScaleFrom {0} 2,2,2 1 Linear false", "AlphaTo {0} 2,2,2 1 {0} 0.5 Linear false", "AlphaFrom {0} 2,2,2 1 0,0,0,0.5 Linear false" };
            // First all eight boxes get a RawImage and a CanvasGroup, each with its own
            // TweenerManager object. Then each manager gets one call whose method name is
            // MDOLoacal joined to the spec's first word.
            string boxes = string.Concat(tweens.Select((t, i) => "add UI/Boxes/Box" + i + " RawImage\nadd UI/Boxes/Box" + i + " CanvasGroup\nadd UI/Tweens" + i + " TweenerManager\n"))
                + string.Concat(tweens.Select((t, i) => "call UI/Tweens" + i + " TweenerManager.MDOLoacal" + string.Format(t, "UI/Boxes/Box" + i) + "\n"));
            // Reads the two fade tweens: Box6 through its CanvasGroup alpha, and Box7 through its
            // RawImage colour.
            string fade = "call UI/Boxes/Box6 UnityEngine.CanvasGroup.alpha\ncall UI/Boxes/Box7 UnityEngine.UI.RawImage.color\n";
            // Net mode 'none' runs with no network. The logo is read at 0.02 s and 0.52 s, and the
            // bubble at 1.22 s, 4.72 s and 26.22 s. The Hidden reads fall at 2.9 s and 3.0 s after
            // an ImageTargetManager is added with _parent=Hidden. Tweens are sampled 0.2 s and
            // about 1.2 s after their calls. The tab buttons are destroyed twice, 0.4 s apart.
            string output = Play.Run("wait 0.02\ntree UI/HomepageAnimationWin/Logo\nwait 0.5\ntree UI/HomepageAnimationWin/Logo\nwait 0.7\ntree UI/MainWin/Bubble\nwait 3.5\ntree UI/MainWin/Bubble\n"
                + "wait 21.5\ntree UI/MainWin/Bubble\nadd UI/Flip TwoAquariumState\ncall UI/Flip TwoAquariumState.OnClick\ncall UI/Flip TwoAquariumState._State\n"
                + "call UI/Flip TwoAquariumState.OnClick\ncall UI/Flip TwoAquariumState._State\nadd Hidden/x RawImage\ncall Hidden UnityEngine.GameObject.SetActive false\n"
                + "add Later ImageTargetManager _parent=Hidden\nwait 2.9\ntree Hidden\nwait 0.1\ntree Hidden\n" + boxes + "wait 0.2\ntree UI/Boxes\n" + fade + "wait 1\ntree UI/Boxes\n" + fade
                + "add UI/Tabs/a EasyTween rectTransform=UI/Tabs/a\nadd UI/Tabs/b EasyTween rectTransform=UI/Tabs/b\nadd UI/Tabs Tab Created=UI/Tabs/a,UI/Tabs/b\n"
                + "call UI/Tabs Tab.DestroyButtons\nwait 0.4\ncall UI/Tabs Tab.DestroyButtons\nwait 0.4\ntree UI/Tabs", "none");

            string[] logo = Play.Outputs(output, "tree UI/HomepageAnimationWin/Logo");
            Assert.Contains("scale=(0.0, 0.0, 0.0)", logo[0]);
            Assert.DoesNotContain("scale=", logo[1]);
            string[] bubble = Play.Outputs(output, "tree UI/MainWin/Bubble");
            // Parses the second ', '-separated field of a bubble line, which is the y of pos=(x,
            // y, z). Invariant culture keeps '.' as the decimal point.
            float y(int i) => float.Parse(bubble[i].Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(20, y(0));
            Assert.True(y(1) > 20);
            Assert.Equal(20, y(2));
            // The text before the first comma holds the x part, so the bubble's x must differ
            // between the first and third samples.
            Assert.NotEqual(bubble[0].Split(',')[0], bubble[2].Split(',')[0]);
            // Each OnClick flips the state: Popup after the first click, Press after the second.
            Assert.Equal(new[] { "= Popup\n", "= Press\n" }, Play.Outputs(output, "call UI/Flip TwoAquariumState._State"));
            string[] parent = Play.Outputs(output, "tree Hidden");
            // '-' marks an inactive object: Hidden is still off at 2.9 s and on by 3.0 s.
            Assert.StartsWith("Hidden -", parent[0]);
            Assert.StartsWith("Hidden +", parent[1]);
            // Each tween runs with its own ease: InOutCubic for move and rotate, the given Linear for scale and fade.
            string[] box = Play.Outputs(output, "tree UI/Boxes");
            // Mid-way values for the six transform tweens are checked against box[0]. Alpha boxes
            // 6 and 7 are covered by the fade reads instead.
            string[] mid = { "pos=(18.7, 9.3, 0.0)", "pos=(15.7, 7.9, 0.0)", "rot=(0.0, 0.0, 11.8)", "rot=(0.0, 0.0, 9.7)", "scale=(1.3, 1.3, 1.3)", "scale=(1.3, 1.3, 1.3)" };
            string[] end = { "pos=(100.0, 50.0, 0.0)", "pos=(100.0, 50.0, 0.0)", "rot=(0.0, 0.0, 90.0)", "rot=(0.0, 0.0, 90.0)", "scale=(2.0, 2.0, 2.0)", "scale=(2.0, 2.0, 2.0)" };
            for (int i = 0; i < mid.Length; i++)
            {
                Assert.Contains(mid[i], Play.Line(box[0], "Box" + i));
                Assert.Contains(end[i], Play.Line(box[1], "Box" + i));
            }
            // After its fade, Box6's line lists no pos, rot or scale fields.
            Assert.Equal("Box6 + RawImage(none) CanvasGroup", Play.Line(box[1], "Box6"));
            // Both fades read 0.88 at the first sample and settle at the 0.5 target a second
            // later.
            Assert.Equal(new[] { "= 0.88\n", "= 0.5\n" }, Play.Outputs(output, "call UI/Boxes/Box6 UnityEngine.CanvasGroup.alpha"));
            Assert.Equal(new[] { "= RGBA(1.000, 1.000, 1.000, 0.880)\n", "= RGBA(1.000, 1.000, 1.000, 0.500)\n" }, Play.Outputs(output, "call UI/Boxes/Box7 UnityEngine.UI.RawImage.color"));
            string tabs = Play.Outputs(output, "tree UI/Tabs")[0];
            // Both tab children and their EasyTween components remain after DestroyButtons has
            // been called twice.
            Assert.Equal("Tabs + Tab\n  a + EasyTween\n  b + EasyTween\n", tabs);
        }

        [Fact]
        public void PoolsHandOutInstancesWithinTheirLimits()
        {
            // A turtle pool with limit 2 gets three requests, then one clone is destroyed and two
            // more requests follow. Then GetModelPool receives dolphin and turtle twice each, next
            // to a SpawnPool object named Model.
            string output = Play.Run("add Pool Pool\ncall Pool Pool.CreatePool @AB_fish01_zmy/fish/turtle 2\ncall Pool Pool.GetObject\ncall Pool Pool.GetObject\n"
                + "call Pool Pool.GetObject\ncall - UnityEngine.Object.Destroy turtle(Clone)\ncall Pool Pool.GetObject\ncall Pool Pool.GetObject\n"
                + "add Model PathologicalGames.SpawnPool\nadd Keeper GetModelPool\ncall Keeper GetModelPool.AddModel @AB_fish01_zmy/fish/dolphin\n"
                + "call Keeper GetModelPool.AddModel @AB_fish01_zmy/fish/dolphin\ncall Keeper GetModelPool.AddModel @AB_fish01_zmy/fish/turtle\n"
                + "call Keeper GetModelPool.AddModel @AB_fish01_zmy/fish/turtle\ntree Keeper", "none");

            string[] handed = Play.Outputs(output, "call Pool Pool.GetObject");
            // A request past the limit returns null, and a destroyed clone frees its slot: the
            // third request is null, the fourth a clone, the fifth null again.
            Assert.Equal(new[] { "= turtle(Clone) (GameObject)\n", "= turtle(Clone) (GameObject)\n", "= null\n", "= turtle(Clone) (GameObject)\n", "= null\n" }, handed);
            // Only the text up to '(Appear' is compared, skipping animator time. The first model
            // is dolphin001, inactive, at scale 3000.
            Assert.Equal("Keeper + GetModelPool\n  dolphin001 - pos=(0.0, 0.0, 0.0) rot=(0.0, 0.0, 0.0) scale=(3000.0, 3000.0, 3000.0) Animator",
                Play.Outputs(output, "tree Keeper")[0].Split("(Appear")[0]);
            Assert.Contains("\n  turtle001 -", Play.Outputs(output, "tree Keeper")[0]);
            // Adding the same model twice keeps one instance, so no second turtle is numbered.
            Assert.DoesNotContain("turtle002", output);
        }

        [Fact]
        public void HelpersLoadPicturesReadJsonAndPublishTheComm()
        {
            string data = Play.NewData();
            string output = Play.Run("add UI/Pic RawImage\nadd UI/Pic YieldPicByWWW\ncall UI/Pic YieldPicByWWW.InitPic file://" + Path.Combine(data, "0.png")
                + "\nwait 0.1\ntree UI/Pic\ncall UI/Pic YieldPicByWWW.InitPic file://" + Path.Combine(data, "none.png") + "\nwait 0.1\n"
                + "call - JsonHelper.DecodeJsonByKey {\"code\":\"7\",\"msg\":\"x\"} code\nadd Comm PublicComm\ncall - PublicComm.Instance", "none", data);

            Assert.Equal("Pic + RawImage(4x4) YieldPicByWWW\n", Play.Outputs(output, "tree UI/Pic")[0]);
            // The failed load shows up as a message in the output, and the script keeps running.
            Assert.Contains("Couldn't open file " + Path.Combine(data, "none.png"), output);
            // The string value of 'code' prints as 7, without its quotes.
            Assert.Equal("= 7\n", Play.Outputs(output, "call - JsonHelper.DecodeJsonByKey {\"code\":\"7\",\"msg\":\"x\"} code")[0]);
            Assert.Equal("= Comm (PublicComm)\n", Play.Outputs(output, "call - PublicComm.Instance")[0]);
        }

        [Fact]
        public void DebugPartsLoadABundleShowTheTagAndReset()
        {
            string data = Play.NewData();
            Directory.CreateDirectory(Path.Combine(data, "Data", "StreamingAssets"));
            // Builds the bundle as a zip under Data/StreamingAssets in the data folder. It holds
            // one prefab entry whose text lists an object and its child, each with a RawImage.
            using (ZipArchive bundle = ZipFile.Open(Path.Combine(data, "Data", "StreamingAssets", "HongMoGui.assetbundle"), ZipArchiveMode.Create))
            using (StreamWriter prefab = new StreamWriter(bundle.CreateEntry("HongMoGui.prefab").Open()))
            {
                prefab.Write("HongMoGui: RawImage\nTitle: RawImage\n");
            }
            // Adds three debug components to one object and then presses gui buttons: Assetbundle
            // twice with a destroy in between, then 00000, jihuo, s, a bare gui listing and an
            // unknown name.
            string output = Play.Run(Play.Licensed + "wait 1.2\nadd Debug Download\nadd Debug debgInfo\nadd Debug ssssss\ngui Main Assetbundle\nwait 0.1\ntree HongMoGui(Clone)\n"
                + "gui Main Assetbundle\nwait 0.1\ncall - UnityEngine.Object.Destroy HongMoGui(Clone)\nwait 0.1\ntree HongMoGui(Clone)\n"
                + "gui 00000\ngui jihuo\nwait 0.1\ngui s\ngui\ngui missing", "wifi", data);

            string[] loaded = Play.Outputs(output, "tree HongMoGui(Clone)");
            Assert.Equal("HongMoGui(Clone) + RawImage(none)\n  Title + RawImage(none)\n", loaded[0]);
            // Loading again after the destroy gives the same tree.
            Assert.Equal(loaded[0], loaded[1]);
            Assert.StartsWith("shouye00000000000000000\n", Play.Outputs(output, "gui 00000")[0]);
            // Index 3 is the wait that follows jihuo; it holds the server's error JSON.
            Assert.Contains("{\"code\":1,\"msg\":\"激活码不存在\"}", Play.Outputs(output, "wait 0.1")[3]);
            // Outputs matches '> gui\n' exactly, so only the bare command's button listing is
            // read, not the gui lines with arguments.
            Assert.Equal("gui: [Main Assetbundle] | [00000] | 0 |  | [s] | [jihuo]\n", Play.Outputs(output, "gui")[0]);
            Assert.StartsWith("! no button missing\n", Play.Outputs(output, "gui missing")[0]);
        }

        [Fact]
        public void DigitalEyewearFindsAnewOnceDestroyed()
        {
            string instance = "call - Vuforia.DigitalEyewearBehaviour.Instance\n";
            // Starts once ARCamera is up, adds a second DigitalEyewearBehaviour, then destroys the
            // first holder and then the second, reading Instance after each step.
            string output = Play.Run("wait 1.1\n" + instance + "add Second Vuforia.DigitalEyewearBehaviour\ncall - UnityEngine.Object.Destroy ARCamera\n" + instance
                + "call - UnityEngine.Object.Destroy Second\n" + instance, "none");

            // Instance moves to the remaining object and ends as null. Trim drops the newline
            // because Outputs adds its own '\n' after the command.
            Assert.Equal(new[] { "= ARCamera (DigitalEyewearBehaviour)\n", "= Second (DigitalEyewearBehaviour)\n", "= null\n" },
                Play.Outputs(output, instance.Trim()));
        }
    }
}

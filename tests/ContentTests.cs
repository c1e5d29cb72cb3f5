/*
 * Runs the content packs end to end: gallery flags, activation gates, network checks, download,
 * update, resumed transfer, unzip and the QR activation scan. Tests set up state by writing files
 * into the data folder before a run. These are device-id, PlayerPrefs.json, server/versions.txt
 * with the offered version per pack, server/installed.txt with the device's installed versions,
 * and pack folders. After the run they read tree and call output through Play.Outputs and check
 * the files the player left behind.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using Xunit;

namespace Tests
{
    public class ContentTests
    {
        /// <summary>
        /// Prefixes for a gallery tile path; the tile number is appended.
        /// </summary>
        private const string Tile = "tree UI/ClassifyWin/Panel/ScrollRect/Content/";
        private const string Click = "click UI/ClassifyWin/Panel/ScrollRect/Content/";

        /// <summary>A data folder of an activated device that installed pack 2 at version 1,
        /// while the server offers version 2.</summary>
        private static string Installed()
        {
            string data = Play.NewData();
            File.WriteAllText(Path.Combine(data, "device-id"), "test-device");
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"ActivationCode\":\"T\"}");
            Directory.CreateDirectory(Path.Combine(data, "server"));
            // Pack 02 is offered at 2 against an installed 1, so an update is due. Pack 03 is
            // offered but has no installed line.
            File.WriteAllText(Path.Combine(data, "server", "versions.txt"), "AB_fish02_zmy 2\nAB_fish03_zmy 1\n");
            File.WriteAllText(Path.Combine(data, "server", "installed.txt"), "test-device AB_fish02_zmy 1\n");
            // Pack 02's folder exists but holds no files.
            Directory.CreateDirectory(Path.Combine(data, "AB_fish02_zmy", "fish"));
            return data;
        }

        [Fact]
        public void OnlineStartFlagsPacksFromTheServerAndHandsOutNoCode()
        {
            // Reads tiles 1 to 3 online against the installed data.
            string output = Play.Run(Play.Gallery + Tile + "1\n" + Tile + "2\n" + Tile + "3", "wifi", Installed());

            // On this start the player prints 'no active code'.
            Assert.Contains("\nno active code\n", output);
            // Tile 1 needs no download or update. Tile 2 is installed but older than the offer, so
            // upload is on. Tile 3 has no install, so download is on.
            Assert.Contains("download -", Play.Outputs(output, Tile + "1")[0]);
            Assert.Contains("upload -", Play.Outputs(output, Tile + "1")[0]);
            Assert.Contains("download -", Play.Outputs(output, Tile + "2")[0]);
            Assert.Contains("upload +", Play.Outputs(output, Tile + "2")[0]);
            Assert.Contains("download +", Play.Outputs(output, Tile + "3")[0]);
            // A separate run on fresh data, where GetActivationCode returns the empty string.
            Assert.Equal("= \n", Play.Outputs(Play.Run("wait 1.2\ncall - Server.GetActivationCode"), "call - Server.GetActivationCode")[0]);
        }

        [Fact]
        public void GalleryWithoutActivationUnlocksOnlyTankOne()
        {
            // Fresh data with no activation: tile 1 opens its fish list and back returns to the
            // gallery, then locked tile 3 is clicked.
            string output = Play.Run(Play.Gallery + Tile + "1\n" + Tile + "2\n" + Click + "1\ntree UI\nclick UI/FishAssignWin/Panel/btn_back\n" + Click + "3\ntree UI");

            // Tile 1 is unlocked and tile 2 locked; the locked tile shows no download flag.
            Assert.StartsWith("1 + Aquarium Button RawImage(1)", Play.Outputs(output, Tile + "1")[0]);
            Assert.Contains("lock -", Play.Outputs(output, Tile + "1")[0]);
            Assert.Contains("lock +", Play.Outputs(output, Tile + "2")[0]);
            Assert.Contains("download -", Play.Outputs(output, Tile + "2")[0]);
            string[] windows = Play.Outputs(output, "tree UI");
            Assert.StartsWith("UI +\n  FishAssignWin", windows[0]);
            // A locked tank opens the scan window instead of its fish list.
            Assert.Contains("\n  CheckScanWin + ScanEvent", windows[1]);
        }

        [Fact]
        public void GalleryWhenActivatedOpensByTheTankFlags()
        {
            string data = Installed();
            // Pack 02 is now offered at its installed version 1, so no update is due; pack 03 is
            // still not installed.
            File.WriteAllText(Path.Combine(data, "server", "versions.txt"), "AB_fish02_zmy 1\nAB_fish03_zmy 1\n");
            // Copies the test picture as each fish's picture in pack 02, so the cards have a
            // texture to load.
            foreach (string fish in new[] { "octopus", "jellyfish" })
            {
                Directory.CreateDirectory(Path.Combine(data, "AB_fish02_zmy", "Pic"));
                File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "5.png"), Path.Combine(data, "AB_fish02_zmy", "Pic", fish + ".png"));
            }
            // Tile 3 opens the download prompt and sets CurrentFish to 3. After closing it, tile 2
            // opens the fish list built from pack 02's pictures.
            string output = Play.Run(Play.Gallery + Click + "3\ntree UI\ncall - Server.CurrentFish\nclick UI/ChenkDownloadWin/Panel/Image/btn_Close\n"
                + Click + "2\ntree UI/FishAssignWin/Panel/ScrollRect/Content", "wifi", data);

            Assert.Contains("\n  ChenkDownloadWin", Play.Outputs(output, "tree UI")[0]);
            Assert.Equal("= 3\n", Play.Outputs(output, "call - Server.CurrentFish")[0]);
            string cards = Play.Outputs(output, "tree UI/FishAssignWin/Panel/ScrollRect/Content")[0];
            Assert.Contains("octopus + FishCard Button RawImage(4x4)", cards);
            Assert.Contains("jellyfish + FishCard Button RawImage(4x4)", cards);

            // Fresh installed data offers version 2 again, so tile 2 opens the renew prompt
            // instead of the list.
            output = Play.Run(Play.Gallery + Click + "2\ntree UI", "wifi", Installed());
            Assert.Contains("\n  RenewWin + RenewEvent", Play.Outputs(output, "tree UI")[0]);
        }

        [Fact]
        public void DownloadChecksTheNetworkFirst()
        {
            // Clicks tile 2, then the download prompt's Button, then reads the UI; the same steps
            // are reused for each network mode.
            string check = Click + "2\nclick UI/ChenkDownloadWin/Panel/Image/Button\ntree UI\n";
            // Seven UI reads: after closing the prompt, under 'none' before and after OK, under
            // 'carrier' before and after closing, and again before and after OK.
            string output = Play.Run(Play.Licensed + Play.Gallery + Click + "2\nclick UI/ChenkDownloadWin/Panel/Image/btn_Close\ntree UI\n"
                + "net none\n" + check + "click UI/NetWin/Panel/Image/btn_OK\ntree UI\n"
                + "net carrier\n" + check + "click UI/WifiWin/Panel/Image/btn_Close\ntree UI\n" + check + "click UI/WifiWin/Panel/Image/btn_OK\ntree UI");

            string[] windows = Play.Outputs(output, "tree UI");
            // The first child window after closing the prompt is ClassifyWin.
            Assert.Equal("ClassifyWin", windows[0].Split("\n  ")[1].Split(' ')[0]);
            Assert.Contains("\n  NetWin", windows[1]);
            Assert.DoesNotContain("NetWin", windows[2]);
            Assert.Contains("\n  WifiWin", windows[3]);
            Assert.DoesNotContain("WifiWin", windows[4]);
            // On carrier the Wi-Fi warning appears every time. Its OK opens DownloadWin and closes
            // the warning.
            Assert.Contains("\n  WifiWin", windows[5]);
            Assert.Contains("\n  DownloadWin + DownloadEvent", windows[6]);
            Assert.DoesNotContain("WifiWin", windows[6]);
        }

        [Fact]
        public void DownloadFromARecognisedCardShowsOnTheTileAndUnpacksThePack()
        {
            string data = Play.NewData();
            // Tracks the octopus card with activation and accepts the download, then goes home and
            // reads tile 2 mid-transfer. It clicks tile 3, waits, then opens pack 02 and picks
            // octopus.
            string output = Play.Run(Play.Licensed + Play.Begin + "track octopus\nclick UI/ChenkDownloadWin/Panel/Image/Button\n"
                + "click UI/IdentifyWin/LeftPanel/bar/btn_home\nclick UI/MainWin/Panel/SortPanel/Aquarium_But\n" + Tile + "2\n" + Click + "3\ntree UI\nwait 0.5\n"
                + Tile + "2\n" + Click + "2\n" + "click UI/FishAssignWin/Panel/ScrollRect/Content/octopus\nwait 0.1\ntree ModelManager", "wifi", data);

            string running = Play.Outputs(output, Tile + "2")[0];
            Assert.StartsWith("progress +", Play.Line(running, "progress"));
            // Takes the number after 'fill=' in the slider line and drops the closing parenthesis.
            float fill = float.Parse(Play.Line(running, "slider").Split("fill=")[1].TrimEnd(')'), System.Globalization.CultureInfo.InvariantCulture);
            // The fill lies strictly between empty and full, so the read happened mid-transfer.
            Assert.InRange(fill, 0.01f, 0.99f);
            Assert.Contains("\n  DownloadWin + DownloadEvent", Play.Outputs(output, "tree UI")[0]);
            Assert.StartsWith("progress -", Play.Line(Play.Outputs(output, Tile + "2")[1], "progress"));
            Assert.Contains("download -", Play.Outputs(output, Tile + "2")[1]);
            // On completion the zip is unpacked into the pack folder and deleted, and version 1 is
            // recorded in the server's installed list.
            Assert.True(File.Exists(Path.Combine(data, "AB_fish02_zmy", "fish", "jellyfish.assetbundle")));
            Assert.False(File.Exists(Path.Combine(data, "AB_fish02_zmy.zip")));
            Assert.Contains("AB_fish02_zmy 1", File.ReadAllText(Path.Combine(data, "server", "installed.txt")));
            Assert.Contains("octopus(Clone) + pos=(0.0, 100.0, 0.0)", Play.Outputs(output, "tree ModelManager")[0]);
        }

        [Fact]
        public void UpdateDeletesThePackAndFetchesItAgain()
        {
            string data = Installed();
            File.WriteAllText(Path.Combine(data, "AB_fish02_zmy", "fish", "old.assetbundle"), "old");
            // Downloads pack 03 first and waits a second, then accepts the pack 02 update from the
            // renew prompt.
            string output = Play.Run(Play.Gallery + Click + "3\nclick UI/ChenkDownloadWin/Panel/Image/Button\nclick UI/ClassifyWin/Panel/btn_home\nwait 1\n"
                + "click UI/MainWin/Panel/SortPanel/Aquarium_But\n" + Click + "2\nclick UI/RenewWin/Panel/Image/btn_OK\nwait 0.5\n" + Tile + "2", "wifi", data);

            // The pack 03 download has finished. Pack 02's old file is gone and the new bundle is
            // in place, and installed.txt lists version 2 for this device.
            Assert.True(File.Exists(Path.Combine(data, "AB_fish03_zmy", "fish", "whale.assetbundle")));
            Assert.Contains("upload -", Play.Outputs(output, Tile + "2")[0]);
            Assert.False(File.Exists(Path.Combine(data, "AB_fish02_zmy", "fish", "old.assetbundle")));
            Assert.True(File.Exists(Path.Combine(data, "AB_fish02_zmy", "fish", "octopus.assetbundle")));
            Assert.Contains("test-device AB_fish02_zmy 2", File.ReadAllText(Path.Combine(data, "server", "installed.txt")));
        }

        [Fact]
        public void QrScanIsRefusedAndStoresNothing()
        {
            string data = Play.NewData();
            string qr = Path.Combine(data, "qr.png");
            // Renders a 240×240 QR code of the text and saves it as an RGBA PNG, to be fed in as a
            // camera frame.
            ZXing.Rendering.PixelData pixels = new ZXing.BarcodeWriterPixelData
            {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = new ZXing.Common.EncodingOptions { Width = 240, Height = 240 }
            }.Write("SCANNED-CODE-7");
            using (FileStream file = File.Create(qr))
            {
                new StbImageWriteSharp.ImageWriter().WritePng(pixels.Pixels, 240, 240, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
            }
            // Opens locked tile 2 and feeds a plain picture, then the QR. Later it enters
            // recognition, tracks whale and closes the scan window. Finally it stores a code in
            // prefs and calls CheckForQRCode directly.
            string output = Play.Run(Play.Gallery + Click + "2\ntree ARCamera\ntree ScanCamera\ncamera " + Path.Combine(AppContext.BaseDirectory, "Resources", "5.png")
                + "\nwait 1.5\ncamera " + qr + "\nwait 0.2\ntree UI\ntree ARCamera\ntree ScanCamera\nwait 0.5\ntree UI\ncall - Server.GetActivationCode\n"
                + "click UI/ClassifyWin/Panel/btn_home\nclick UI/MainWin/Panel/SortPanel/Begin_But\nwait 1.4\ntrack whale\nclick UI/CheckScanWin/Panel/btn_closeWinScan\ntree UI\ntree ARCamera\ntree ScanCamera\nwait 1.5\n"
                + "prefs ActivationCode STORED\ncall GetDataInfo GetDataInfo.CheckForQRCode\nwait 0.1\ncall - Server.GetActivationCode", "wifi", data);

            // Scanning turns ARCamera off and ScanCamera on.
            Assert.StartsWith("ARCamera -", Play.Outputs(output, "tree ARCamera")[0]);
            Assert.StartsWith("ScanCamera +", Play.Outputs(output, "tree ScanCamera")[0]);
            // The plain picture decodes nothing within 1.5 s.
            Assert.DoesNotContain("SCANNED", Play.Outputs(output, "wait 1.5")[0]);
            // The decoded text is printed with the server's error reply after it. The error window
            // then opens and the cameras switch back.
            Assert.Contains("SCANNED-CODE-7\n{\"code\":1,\"msg\":\"激活码不存在\"}", output);
            Assert.Contains("\n  ActiveErrorWin", Play.Outputs(output, "tree UI")[0]);
            Assert.StartsWith("ARCamera +", Play.Outputs(output, "tree ARCamera")[1]);
            Assert.StartsWith("ScanCamera -", Play.Outputs(output, "tree ScanCamera")[1]);
            Assert.StartsWith("激活码不存在\n", Play.Outputs(output, "wait 0.5")[0]);
            Assert.StartsWith("UI +\n  ClassifyWin", Play.Outputs(output, "tree UI")[1]);
            // The refused code is not stored.
            Assert.Equal("= \n", Play.Outputs(output, "call - Server.GetActivationCode")[0]);
            Assert.StartsWith("UI +\n  IdentifyWin", Play.Outputs(output, "tree UI")[2]);
            Assert.StartsWith("ARCamera +", Play.Outputs(output, "tree ARCamera")[2]);
            Assert.StartsWith("ScanCamera -", Play.Outputs(output, "tree ScanCamera")[2]);
            // Two pieces means the code text appears once, so closing the scan window later and
            // calling CheckForQRCode decode nothing more.
            Assert.Equal(2, output.Split("SCANNED-CODE-7").Length);
            // Even with STORED in prefs, GetActivationCode returns empty after CheckForQRCode.
            Assert.Equal("= \n", Play.Outputs(output, "call - Server.GetActivationCode")[1]);
        }

        [Fact]
        public void UnzipSkipsAnEntryThatClimbsOutOfItsFolder()
        {
            string data = Play.NewData();
            string zip = Path.Combine(data, "evil.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // One entry's path leaves the target folder and the other is an ordinary nested
                // entry; each file holds its own name.
                foreach (string name in new[] { "../escaped.txt", "Pic/kept.txt" })
                {
                    using (StreamWriter w = new StreamWriter(archive.CreateEntry(name).Open()))
                    {
                        w.Write(name);
                    }
                }
            }
            // The target folder ends with a slash, and the last argument is false.
            string output = Play.Run("call GetDataInfo GetDataInfo.UnCompressZip " + zip + " " + Path.Combine(data, "out") + "/ false", "none", data);

            Assert.Contains("skip entry: ../escaped.txt", output);
            // The escaping entry would land directly in data, so no file must exist there.
            Assert.False(File.Exists(Path.Combine(data, "escaped.txt")));
            Assert.Equal("Pic/kept.txt", File.ReadAllText(Path.Combine(data, "out", "Pic", "kept.txt")));
        }

        [Fact]
        public void DownloadResumesFromAPartialFile()
        {
            string data = Play.NewData();
            // Fetches the full pack from a local ContentServer serving the test resources, then
            // stops it.
            ContentServer.Server server = new ContentServer.Server(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine(data, "server"));
            byte[] zip = new HttpClient().GetByteArrayAsync(server.Start() + "packs/AB_fish03_zmy.zip").Result;
            server.Stop();
            // Keeps the first 150000 bytes as a partial download, which needs a pack longer than
            // that.
            File.WriteAllBytes(Path.Combine(data, "AB_fish03_zmy.zip"), zip[..150000]);

            string output = Play.Run(Play.Licensed + Play.Gallery + Click + "3\nclick UI/ChenkDownloadWin/Panel/Image/Button\nwait 0.5", "wifi", data);

            // The player prints the existing size and then the remaining byte count, so only the
            // rest is fetched; a 400000-byte pack would print 150000 then 250000.
            Assert.Contains("\n150000\n" + (zip.Length - 150000) + ".....", output);
            // The resumed file unpacks completely.
            Assert.True(File.Exists(Path.Combine(data, "AB_fish03_zmy", "fish", "whale.assetbundle")));
            Assert.True(File.Exists(Path.Combine(data, "AB_fish03_zmy", "Pic", "seahorse.png")));
        }
    }
}

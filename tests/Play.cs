using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>Runs the player, as a user would, on a data folder with typed commands.</summary>
    public static class Play
    {
        public const string Licensed = "prefs ActivationCode TRY-CODE\n";
        public const string Begin = "wait 1.2\nclick UI/MainWin/Panel/SortPanel/Begin_But\nwait 1.4\n";
        public const string Gallery = "wait 1.2\nclick UI/MainWin/Panel/SortPanel/Aquarium_But\n";

        public static string NewData()
        {
            return Directory.CreateTempSubdirectory("undersea-test").FullName;
        }

        public static string Run(string commands, string net = "wifi", string data = null)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", data ?? NewData(), "--net", net })
            {
                start.ArgumentList.Add(arg);
            }
            using (Process player = Process.Start(start))
            {
                player.StandardInput.Write(commands + "\nquit\n");
                player.StandardInput.Close();
                string output = player.StandardOutput.ReadToEnd();
                player.WaitForExit();
                return output;
            }
        }

        /// <summary>What each run of the command printed, up to the next command.</summary>
        public static string[] Outputs(string output, string command)
        {
            return output.Split("> " + command + "\n").Skip(1).Select(s => s.Split("> ")[0]).ToArray();
        }

        /// <summary>The tree line of the object, by its name at the start of the line.</summary>
        public static string Line(string output, string name)
        {
            return output.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " ")) ?? string.Empty;
        }
    }
}

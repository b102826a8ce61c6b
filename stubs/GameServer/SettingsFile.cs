// Stands in for the servers' configuration files: the "key = value" settings file and the command
// line read the same way by the game server stand-in and the portal stand-in (Portal.csproj
// compiles this file too).
using System;
using System.IO;

namespace StandIns
{
    internal static class SettingsFile
    {
        /// <summary>
        /// Reads the settings file (--settings FILE, else defaultFile beside the program when
        /// present), then --ip and --port, handing each key and value to set.
        /// </summary>
        public static void FromArgs(string[] args, string defaultFile, Action<string, string> set)
        {
            string file = Path.Combine(AppContext.BaseDirectory, defaultFile);
            int index = Array.IndexOf(args, "--settings");
            if (index >= 0)
            {
                file = args[index + 1];
            }
            if (File.Exists(file))
            {
                Load(file, set);
            }
            index = Array.IndexOf(args, "--ip");
            if (index >= 0)
            {
                set("ip", args[index + 1]);
            }
            index = Array.IndexOf(args, "--port");
            if (index >= 0)
            {
                set("port", args[index + 1]);
            }
        }

        /// <summary>
        /// Hands each "key = value" line of the file to set; blank lines and # comments are skipped.
        /// </summary>
        public static void Load(string file, Action<string, string> set)
        {
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("#") || eq < 0)
                {
                    continue;
                }
                set(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        }
    }
}

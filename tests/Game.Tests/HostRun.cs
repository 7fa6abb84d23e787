using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Game.Tests
{
    /// <summary>Starts the game the README's way (the host program), feeds it typed lines and returns what it printed.</summary>
    public sealed class HostRun : IDisposable
    {
        /// <summary>A new player from the start to the map; a second start; the map's gem and gold labels.</summary>
        public const string NewPlayer = "wait 2;click ButtonTouch;wait 1;click dlgChoose/panel/jinniu;click dlgChoose/panel/ButtonRandom;click dlgChoose/panel/ButtonOK;wait 12;";
        public const string Again = "wait 2;click ButtonTouch;wait 12;";
        public const string Gems = "Top/Baoshi/ButtonBaoshi/Label (0, 0): ";

        public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
        public string Log { get; private set; }

        public string Run(string script)
        {
            var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            psi.Environment["GAME_PREFS_DIR"] = Prefs;
            psi.Environment["GAME_SERVER_PORT"] = "1";
            foreach (var kv in Env) psi.Environment[kv.Key] = kv.Value;
            using (Process p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(script.Replace(";", "\n") + "\nquit\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(output); }
                Log = err.Result;
                return output;
            }
        }

        /// <summary>The lines that the last `screen` in the output printed.</summary>
        public static string LastScreen(string output)
        {
            int i = output.LastIndexOf("> screen\n", StringComparison.Ordinal);
            string rest = output.Substring(i + 9);
            int j = rest.IndexOf("> ", StringComparison.Ordinal);
            return j < 0 ? rest : rest.Substring(0, j);
        }

        /// <summary>What each `screen` in the output printed, in order.</summary>
        public static string[] Screens(string output)
        {
            return output.Split("> screen\n").Skip(1).Select(p => p.IndexOf("\n> ", StringComparison.Ordinal) is int end && end >= 0 ? p.Substring(0, end + 1) : p).ToArray();
        }

        /// <summary>The text or sprite that the screen shows on the object whose path ends with <paramref name="path"/>.</summary>
        public static string Shown(string screen, string path)
        {
            Match m = Regex.Match(screen, "(^|/)" + Regex.Escape(path) + @" \([^)]*\): (.*)$", RegexOptions.Multiline);
            return m.Success ? m.Groups[2].Value : null;
        }

        /// <summary>A copy of the shipped Resources in the player's folder, which the host reads from then on.</summary>
        public string OwnResources()
        {
            string res = Path.Combine(Prefs, "Resources"), from = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(res, Path.GetRelativePath(from, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            Env["GAME_RESOURCES"] = res;
            return res;
        }

        /// <summary>The player's saved PlayerPrefs.</summary>
        public JsonObject Saved()
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(Prefs, "PlayerPrefs.json"))).AsObject();
        }

        public void Dispose() { if (Directory.Exists(Prefs)) Directory.Delete(Prefs, true); }
    }
}

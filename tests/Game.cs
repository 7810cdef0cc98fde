/*
 * Each Game is one complete run: the constructor blocks until the example process exits, then
 * reads the saved prefs file back as key=value lines and deletes it. LANG and LC_ALL both get the
 * same locale, so an inherited value of either cannot override it. Output holds everything the
 * example printed; Count and the tests search it line by line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Starts the built example with its own PlayerPrefs file, types the commands and keeps what it
// printed and saved.
class Game {
    public string Output;
    public Dictionary<string, string> Prefs;

    public Game(string commands, string prefs = "", string lang = "en_US.UTF-8") {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, prefs);
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        start.Environment["PLAYERPREFS_FILE"] = file;
        start.Environment["LANG"] = start.Environment["LC_ALL"] = lang;
        using var process = Process.Start(start);
        process.StandardInput.Write(commands);
        // Closing standard input ends the command stream; ReadToEnd returns only once the process
        // has closed its output.
        process.StandardInput.Close();
        Output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // Every saved line must contain '='; for a line without one, IndexOf gives -1 and Remove
        // throws.
        Prefs = File.ReadLines(file).ToDictionary(l => l.Remove(l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        File.Delete(file);
    }

    /// <summary>
    /// Builds a prefs line putting the last daily activity the given number of minutes before now,
    /// in round-trip "o" format; for example, Ago(200) gives a time 200 minutes back.
    /// </summary>
    public static string Ago(int minutes) => "LastDailyActivity=" + DateTime.Now.AddMinutes(-minutes).ToString("o") + "\n";

    /// <summary>
    /// Counts lines, not occurrences: two matches on one line count once.
    /// </summary>
    public int Count(string text) => Output.Split('\n').Count(l => l.Contains(text));
}

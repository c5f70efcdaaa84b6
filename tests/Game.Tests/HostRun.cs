using System;
using System.Diagnostics;
using System.IO;

/// <summary>Starts the game through the host, as a user does, with a fresh save folder, and returns what it printed.</summary>
public static class HostRun
{
    /// <summary>Jumps until the run ends: the chaser wakes at height 20 and catches an idle player.</summary>
    public static readonly string JumpUntilOver = string.Concat(System.Linq.Enumerable.Repeat("press; frames 3; release; frames 40; ", 60)) + "seconds 60; ";
    /// <summary>From the title into a run, until it ends.</summary>
    public static readonly string PlayUntilOver = "seconds 6; click TitlePanel PlayButton_OnClick; seconds 2; " + JumpUntilOver;

    /// <summary>Runs the commands; a seed replays the game's chance ($GAME_RANDOM_SEED).</summary>
    public static string Run(string commands, string saveDir = null, int? seed = null)
    {
        saveDir = saveDir ?? NewSaveDir();
        string script = Path.Combine(saveDir, "commands.txt");
        File.WriteAllText(script, commands.Replace("; ", "\n"));
        var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" \"" + script + "\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["GAME_SAVE_DIR"] = saveDir;
        if (seed != null) info.Environment["GAME_RANDOM_SEED"] = seed.ToString();
        using (Process p = Process.Start(info))
        {
            var error = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + error.Result;
        }
    }

    public static string NewSaveDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A save folder holding save data in the game's own format (persistent/SaveData.json, as SavableSingleton writes it),
    /// saved by this version (1.0.3), so that the update migration leaves it as it is.</summary>
    public static string SaveWith(string json)
    {
        string dir = NewSaveDir();
        Directory.CreateDirectory(Path.Combine(dir, "persistent"));
        File.WriteAllText(Path.Combine(dir, "persistent", "SaveData.json"), "{\"AppVersion\":10003," + json.Substring(1));
        return dir;
    }

    /// <summary>The text of the last `show` in the output.</summary>
    public static string LastShow(string output)
    {
        int i = output.LastIndexOf("> show", StringComparison.Ordinal);
        return i < 0 ? "" : output.Substring(i);
    }
}

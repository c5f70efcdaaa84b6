using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>What one start saves, the next start of the same device sees.</summary>
public class SaveTests
{
    [Fact]
    public void TheHeightRecordOfARunIsShownAgainOnTheNextStart()
    {
        string save = HostRun.NewSaveDir();
        // The record is kept in memory at game over and written when the app goes away (StatusManager.OnApplicationQuit).
        string first = HostRun.Run(HostRun.PlayUntilOver + "show; quit", save);
        string firstShow = HostRun.LastShow(first);
        Assert.Contains("Status: GameOver", firstShow);
        Match record = Regex.Match(firstShow, @"height record (\d+)");
        Assert.True(record.Success && int.Parse(record.Groups[1].Value) > 0, firstShow);

        string second = HostRun.Run("seconds 6; show", save);
        string secondShow = HostRun.LastShow(second);
        Assert.Contains("Status: Title", secondShow);
        Assert.Contains("height record " + record.Groups[1].Value + "\n", secondShow.Replace("\r", ""));
        Assert.True(!first.Contains("Exception") && !second.Contains("Exception"), first + second);
    }

    [Fact]
    public void TheUpdateMigrationRunsOnTheFirstStartOnly()
    {
        string save = HostRun.NewSaveDir();
        string first = HostRun.Run("seconds 6", save);
        string second = HostRun.Run("seconds 6", save);

        Assert.Contains("UpdateVersion103", first);
        Assert.DoesNotContain("Not Update!!", first);
        Assert.Contains("Not Update!!", second);
        Assert.DoesNotContain("UpdateVersion103", second);
    }

    /// <summary>Save data past the tutorial with the point where the last run stopped (a continue left unfinished).</summary>
    static string SavedPoint(string more = "")
    {
        return HostRun.SaveWith("{\"PlayMode\":8,\"PlayCounter\":5,\"IsShowContinue\":true,\"GameOverPosX\":5.5,\"GameOverPosY\":40,\"GameOverPosZ\":0" + more + "}");
    }

    /// <summary>Left idle, the resumed run ends below the saved record of 500: its result climbs to the height without "new record".</summary>
    [Fact]
    public void YesToContinuingTheLastRunResumesItAtItsHeightAndItsResultBelowTheRecordShowsNoNewRecord()
    {
        string output = HostRun.Run("seconds 6; dialog yes; seconds 2; show; seconds 5; " + string.Concat(Enumerable.Repeat("seconds 0.5; show; ", 16)),
            SavedPoint(",\"HeightScore\":500"));

        Assert.Contains("[Android stand-in] dialog: You can continue your last run. Continue? [Ok/No]", output);
        string resumed = output.Substring(output.IndexOf("> show"), output.IndexOf("> seconds 5") - output.IndexOf("> show"));
        Assert.Contains("Status: Game  height 40 ", resumed);
        Assert.Contains("[GamePanel]", resumed);
        string result = output.Substring(output.IndexOf("> seconds 5")).Replace("\r", "");
        Assert.Matches(@"\[GameOverPanel\]\n  HighScoreLabel: \n  Score: ([1-9]|[1-3]\d)\n", result);
        string last = HostRun.LastShow(result);
        Assert.Contains("Status: GameOver  height 40 ", last);
        Assert.Contains("[GameOverPanel]\n  HighScoreLabel: \n  Score: 40\n  HighScore: 500\n", last);
        Assert.DoesNotContain("[ResultObject]", result);
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void NoToContinuingTheLastRunLeavesTheTitleAndClearsItsPoint()
    {
        string save = SavedPoint();
        string output = HostRun.Run("seconds 6; dialog no; frames 5; show", save);

        Assert.Contains("Continue? [Ok/No]", output);
        Assert.Contains("Status: Title", HostRun.LastShow(output));
        Assert.Contains("\"GameOverPosY\":0,", File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json")));
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void WhenTheCompetitionServerRefusesTheTitleDropsTheStoredScoreWithoutOfferingIt()
    {
        // A score kept for the competition by the last start; the server stand-in answers every call as unreachable.
        string save = HostRun.SaveWith("{\"PlayMode\":8,\"PlayCounter\":5,\"IsShowContinue\":true,\"Round1SendScore\":321}");
        string output = HostRun.Run("seconds 6; show", save);

        string title = HostRun.LastShow(output);
        Assert.Contains("Status: Title", title);
        Assert.DoesNotContain("[DialogPanel]", title);
        // In the failed state the title doesn't ask the server about the score.
        Assert.DoesNotContain("rmc_app_check", output);
        Assert.Contains("\"Round1SendScore\":0,", File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json")));
        Assert.True(!output.Contains("Exception"), output);
    }
}

using System.IO;
using System.Linq;
using Xunit;

/// <summary>What one start saves, the next start of the same device sees.</summary>
public class SaveTests
{
    /// <summary>An install of 1.0.1 kept its coins and record in PlayerPrefs only; the update carries them into the save data once.</summary>
    [Fact]
    public void TheUpdateMigrationCarriesTheOldInstallsCoinsAndRecordOnTheFirstStartOnly()
    {
        string save = HostRun.NewSaveDir();
        File.WriteAllText(Path.Combine(save, "playerprefs.txt"), "appVersion\ti10001\nheightRecord\tf250\ngoldCoinsCount\ti7\n");
        string first = HostRun.Run("seconds 6; show", save);
        string second = HostRun.Run("seconds 6; show", save);

        Assert.Contains("Coins held: gold 7 silver 0 copper 0  height record 250", HostRun.LastShow(first));
        Assert.Contains("UpdateVersion103", first);
        Assert.Contains("Not Update!!", second);
        Assert.DoesNotContain("UpdateVersion103", second);
        Assert.Contains("Coins held: gold 7 silver 0 copper 0  height record 250", HostRun.LastShow(second));
        Assert.True(!(first + second).Contains("Exception"), first + second);
    }

    /// <summary>Save data past the tutorial with the point where the last run stopped (a continue left unfinished).</summary>
    static string SavedPoint(string more = "")
    {
        return HostRun.SaveWith("{\"PlayMode\":8,\"PlayCounter\":5,\"IsShowContinue\":true,\"GameOverPosX\":5.5,\"GameOverPosY\":40,\"GameOverPosZ\":0" + more + "}");
    }

    /// <summary>Left idle, the resumed run ends below the saved record of 500: its result climbs to the height without "new record"
    /// (the climb takes about a quarter of a second, so it is looked at every 5 frames).</summary>
    [Fact]
    public void YesToContinuingTheLastRunResumesItAtItsHeightAndItsResultBelowTheRecordShowsNoNewRecord()
    {
        string output = HostRun.Run("seconds 6; dialog yes; seconds 2; show; seconds 5; " + string.Concat(Enumerable.Repeat("frames 5; show; ", 96)),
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

    /// <summary>In Japanese the result of a new record shows the score competition's button again; its click opens the competition's panel,
    /// which, the server being unreachable, shows the not-registered view with the run's height.</summary>
    [Fact]
    public void InJapaneseTheNewRecordsCompetitionButtonOpensTheNotRegisteredViewWithTheRunsHeight()
    {
        string save = HostRun.SaveWith("{\"PlayMode\":8,\"PlayCounter\":5,\"IsShowContinue\":true}");
        File.WriteAllText(Path.Combine(save, "playerprefs.txt"), "language\ti22\n");
        string output = HostRun.Run(HostRun.PlayUntilOver + "show; click Round1Panel OnClickRound1Button m_Round1Button; seconds 1; show", save);

        System.Text.RegularExpressions.Match height = System.Text.RegularExpressions.Regex.Match(output, @"Status: Continue  height (\d+)");
        Assert.True(height.Success, output);
        Assert.Contains("height record " + height.Groups[1].Value + "\n", output.Replace("\r", ""));
        Assert.DoesNotContain("The button can't be touched now", output);
        string panel = HostRun.LastShow(output);
        Assert.Contains("[Round1Panel]", panel);
        Assert.Contains("NotUserNumberLabel: " + height.Groups[1].Value, panel);
        Assert.True(!output.Contains("Exception"), output);
    }
}

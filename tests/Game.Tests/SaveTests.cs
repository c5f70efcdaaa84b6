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
}

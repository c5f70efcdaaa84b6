using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RunTests
{
    const string Start = "seconds 6; show; click TitlePanel PlayButton_OnClick; seconds 2; ";
    /// <summary>A fresh save's first run (the first tutorial's set): short jumps up to the pit at step 16, then long jumps only.</summary>
    static readonly string Tutorial = Start + string.Concat(Enumerable.Repeat("press; frames 3; release; frames 40; ", 13));
    const string LongJump = "press; frames 30; release; frames 30; ";

    [Fact]
    public void TitleStartsARunThePlayerJumpsAndTheRunEndsInTheResultScreen()
    {
        string output = HostRun.Run(Start + "press; frames 3; release; frames 40; show; " + HostRun.JumpUntilOver + "show");

        Assert.Contains("[TitlePanel]", output);
        string afterFirstJump = output.Substring(output.IndexOf("> show", output.IndexOf("PlayButton_OnClick")));
        Assert.Matches(new Regex(@"Status: Game  height [1-9]"), afterFirstJump);
        string last = HostRun.LastShow(output);
        Assert.Contains("Status: GameOver", last);
        Assert.Contains("[GameOverPanel]", last);
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void CoinsJumpedIntoAreCountedInTheRun()
    {
        string last = HostRun.LastShow(HostRun.Run(Tutorial + LongJump + "show"));

        Assert.Matches(new Regex(@"Status: Game  height \d+  run coins gold 0 silver [1-9]\d* copper 0"), last);
    }

    [Fact]
    public void TheTutorialsSpearKillsThePlayerWhoWalksIntoIt()
    {
        string save = HostRun.NewSaveDir();
        string last = HostRun.LastShow(HostRun.Run(Tutorial + LongJump + LongJump + LongJump + LongJump + "seconds 3; show", save));

        Assert.Matches(new Regex(@"Status: GameOver  height 2[0-2] "), last);
        Assert.Contains("\"GameOverCountTrap\":1,", File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json")));
    }
}

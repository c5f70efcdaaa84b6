using System.Text.RegularExpressions;
using Xunit;

public class RunTests
{
    const string Start = "seconds 6; show; click TitlePanel PlayButton_OnClick; seconds 2; ";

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
}

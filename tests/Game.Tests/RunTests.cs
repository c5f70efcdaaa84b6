using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RunTests
{
    const string Start = "seconds 6; show; click TitlePanel PlayButton_OnClick; seconds 2; show; ";
    const string ShortJump = "press; frames 3; release; frames 40; ", LongJump = "press; frames 30; release; frames 30; ";
    /// <summary>A fresh save's first run (the first tutorial's set): short jumps up to the step before the pit at step 16, at height 16.</summary>
    static readonly string Tutorial = Start + string.Concat(Enumerable.Repeat(ShortJump, 15)) + "show; ";

    /// <summary>A fresh save's first run is the first tutorial: it captions the jump, and the restart from its result unlocks the second.
    /// The title's music plays at the title and the game's in the run, with the jump's sound; the run's screens and character, and at
    /// the quit the time played, reach analytics.</summary>
    [Fact]
    public void TitleStartsARunThePlayerJumpsAndTheRunEndsInTheResultScreenWhoseShareAndRestartFollow()
    {
        string save = HostRun.NewSaveDir();
        string output = HostRun.Run(Start + "press; frames 3; release; key Alpha1; frames 40; show; " + HostRun.JumpUntilOver + "show; "
            + "click GameOverContinuePanel OnClickFeed; seconds 2; click GameOverContinuePanel OnClickRestart; seconds 3; show; quit", save).Replace("\r", "");
        string next = HostRun.Run("seconds 6; show", save).Replace("\r", "");

        string title = output.Substring(output.IndexOf("> show"), output.IndexOf("> click") - output.IndexOf("> show"));
        Assert.Contains("[TitlePanel]", title);
        Assert.Contains("Playing: Title\n", title);
        string firstRun = output.Substring(output.IndexOf("> show", output.IndexOf("PlayButton_OnClick")));
        Assert.Contains("Infomation: Tap the screen / to jump!", firstRun.Substring(0, firstRun.IndexOf("> press")));
        Assert.Contains("Playing: Game\n", firstRun.Substring(0, firstRun.IndexOf("> press")));
        // The run's start reaches analytics: the screen and the character played.
        string starting = output.Substring(output.IndexOf("> click"), output.IndexOf("> show", output.IndexOf("> click")) - output.IndexOf("> click"));
        Assert.Contains("[Unity Analytics stand-in] event ActiveScene name=Game\n", starting);
        Assert.Contains("[Unity Analytics stand-in] event UseCharacter select=Gorio\n", starting);
        string afterFirstJump = firstRun.Substring(firstRun.IndexOf("> show", 1));
        Assert.Matches(new Regex(@"Status: Game  height [1-9]"), afterFirstJump);
        Assert.Matches(new Regex(@"Sounds: .*JumpSE"), afterFirstJump);
        // The debug build's key 1, which adds 100 gold coins, does nothing in the player's build.
        Assert.Matches(new Regex(@"Status: Game  height \d+  run coins gold 0 "), afterFirstJump);
        string over = output.Substring(output.IndexOf("> seconds 60"));
        Match height = Regex.Match(over, @"Status: GameOver  height (\d+)");
        Assert.True(height.Success, over);
        Assert.Contains("[GameOverPanel]", over);
        Assert.Contains("[Unity Analytics stand-in] event ActiveScene name=GameOver", output);
        // The share sheet gets the height reached, four digits wide.
        Assert.Matches(@"\[Share stand-in\] text: .* " + int.Parse(height.Groups[1].Value).ToString("0000") + "ｍ achieved!!", over);
        Assert.Contains("Status: Title", HostRun.LastShow(output));
        // Quitting ends the analytics session, which sends the time played.
        Assert.Contains("[Unity Analytics stand-in] event PlayTime", output.Substring(output.IndexOf("> quit")));
        // The run's record is kept for the next start.
        Assert.Contains("height record " + height.Groups[1].Value + "\n", HostRun.LastShow(next));
        Assert.Contains("\"PlayMode\":1,", File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json")));
        Assert.True(!(output + next).Contains("Exception"), output + next);
    }

    /// <summary>The step before the pit captions the long jump; the long jumps land on the spear, which ends the run; a fresh save's first run
    /// is a record, so its result climbs to the height and shows "new record".</summary>
    [Fact]
    public void CoinsJumpedIntoAreCountedAndTheTutorialsSpearEndsTheRunWhoseRecordResultClimbsToTheHeightWithNewRecord()
    {
        string save = HostRun.NewSaveDir();
        string output = HostRun.Run(Tutorial + LongJump + LongJump + LongJump + string.Concat(Enumerable.Repeat("seconds 0.5; show; ", 12)), save);

        string[] shows = output.Split("> show");
        Assert.Contains("Infomation: Hold the screen / for a big jump!", shows[3]);
        // The run starts on silver coins; the jumps take more.
        Match before = Regex.Match(shows[2], @"run coins gold 0 silver (\d+) "), after = Regex.Match(shows[3], @"Status: Game  height \d+  run coins gold 0 silver (\d+) copper 0");
        Assert.True(after.Success && int.Parse(after.Groups[1].Value) > int.Parse(before.Groups[1].Value), shows[2] + shows[3]);
        string last = HostRun.LastShow(output).Replace("\r", "");
        Match height = Regex.Match(last, @"Status: GameOver  height (2[0-2]) ");
        Assert.True(height.Success, last);
        Assert.Contains("[GameOverPanel]\n  HighScoreLabel: \n  Score: " + height.Groups[1].Value + "\n  HighScore: " + height.Groups[1].Value + "\n", last);
        Assert.Contains(shows.Skip(4), s => s.Contains("[ResultObject]"));
        Assert.Contains("\"GameOverCountTrap\":1,", File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json")));
        Assert.True(!output.Contains("Exception"), output);
    }

    /// <summary>A long jump from the step before the spear passes it: the run goes on past it to the banana, whose caption (an image in English) shows.</summary>
    [Fact]
    public void ALongJumpOverTheTutorialsSpearGoesOnToTheBananaAndItsCaption()
    {
        string output = HostRun.Run(Tutorial + LongJump + LongJump + ShortJump + LongJump + "show; " + ShortJump + ShortJump + "show");

        string[] shows = output.Split("> show");
        Assert.Contains("Status: Game  height 23 ", shows[4]);
        Assert.Contains("[EnglishDatas0]", shows[5]);
        Assert.True(!output.Contains("Exception"), output);
    }

    /// <summary>The third tutorial's five icons bring the bonus character, which its caption (an image in English) shows; it flies down to
    /// the player who waits, its touch gives the jump shoes, whose pickup is a super jump, and its leaving plays the icons' completion.
    /// The touch and the super jump are saved. Seeded: the icons stand at chance heights, up to one that the long jump can't reach.</summary>
    [Fact]
    public void TheThirdTutorialsFiveIconsBringTheBonusCharacterWhoseTouchGivesTheSuperJump()
    {
        string save = HostRun.SaveWith("{\"PlayMode\":2,\"PlayCounter\":2}");
        string output = HostRun.Run("seconds 6; click TitlePanel PlayButton_OnClick; seconds 2; " + string.Concat(Enumerable.Repeat(ShortJump, 3))
            + string.Concat(Enumerable.Repeat(LongJump, 5)) + "show; seconds 6; show; " + LongJump + LongJump + LongJump + "show; quit", save, 4);

        string[] shows = output.Split("> show");
        Assert.Contains("[EnglishDatas2]", shows[1]);
        Assert.Matches(@"Sounds: .*Shakin", shows[1]);
        Assert.Matches(@"Sounds: .*TouchSE", shows[2]);
        foreach (string sound in new[] { "SuperJumpSE", "BatchyIconComp" }) Assert.Matches(@"Sounds: .*" + sound, shows[3]);
        string data = File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json"));
        Assert.Contains("\"SuperJumpCount\":1,", data);
        Assert.Contains("\"BatchyHitCount\":1,", data);
        Assert.True(!output.Contains("Exception"), output);
    }
}

using System.Text.RegularExpressions;
using Xunit;

/// <summary>The option and language screens, pausing a run, and leaving a run through the back key and the dialogs.</summary>
public class OptionTests
{
    const string Run = "seconds 6; click TitlePanel PlayButton_OnClick; seconds 2; ";

    /// <summary>The text of the n-th `show` (0 first) in the output.</summary>
    static string Show(string output, int n)
    {
        MatchCollection shows = Regex.Matches(output, "> show");
        Assert.True(shows.Count > n, output);
        int start = shows[n].Index, end = n + 1 < shows.Count ? shows[n + 1].Index : output.Length;
        return output.Substring(start, end - start);
    }

    [Fact]
    public void PickingJapaneseOnTheLanguageScreenRelabelsTheOptionScreenAndBackLeadsToTheTitleAndTheBackKeyThereKeepsItForTheNextStartWhereEnglishIsPickedBack()
    {
        string save = HostRun.NewSaveDir();
        // The first back key on the title closes the how-to-play info that a first start shows; the second leaves the app.
        string output = HostRun.Run("seconds 6; click TitlePanel OptionButton_OnClick; seconds 1; show; "
            + "click OptionPanel OnClickButton m_LanguageButton; seconds 1; show; "
            + "send LanguageCell OnClick; click LanguagePanel OnClickButton m_OKButton; seconds 1; show; "
            + "click OptionPanel OnClickButton m_BackButton; seconds 2; show; key Escape; key Escape", save);
        string next = HostRun.Run("seconds 6; click TitlePanel OptionButton_OnClick; seconds 1; show; click OptionPanel OnClickButton m_LanguageButton; seconds 1; "
            + "send LanguageCell:English OnClick; click LanguagePanel OnClickButton m_OKButton; seconds 1; show", save);

        string option = Show(output, 0);
        Assert.Contains("Status: Option", option);
        Assert.Contains("RemainderLabel: Reminder OFF", option);
        Assert.Contains("SoundLabel: Sound ON", option);
        string language = Show(output, 1);
        Assert.Contains("Status: Language", language);
        Assert.Contains("[LangaugePanel]", language);
        string japanese = Show(output, 2);
        Assert.Contains("Status: Option", japanese);
        Assert.Contains("RemainderLabel: リマインダー OFF", japanese);
        Assert.Contains("SoundLabel: サウンド ON", japanese);
        string title = Show(output, 3);
        Assert.Contains("Status: Title", title);
        Assert.Contains("[TitlePanel]", title);
        Assert.Contains("RemainderLabel: リマインダー OFF", Show(next, 0));
        // English, picked by its name in the list, relabels it back.
        Assert.Contains("RemainderLabel: Reminder OFF", HostRun.LastShow(next));
        Assert.DoesNotContain("Exception", output + next);
    }

    [Fact]
    public void LeavingTheAppPausesARunWhichTheResumeButtonContinuesAndThePauseMenuQuitsThroughTheNativeDialog()
    {
        string output = HostRun.Run(Run + "pause; frames 5; show; resume; frames 5; show; "
            + "click PausePanel OnClick_ReturnToGame; frames 5; show; "
            + "pause; click PausePanel OnClick_ReturnToTile; dialog no; frames 5; show; "
            + "click PausePanel OnClick_ReturnToTile; dialog yes; seconds 2; show");

        string paused = Show(output, 0);
        Assert.Contains("Status: Pause", paused);
        Assert.Contains("[PausePanel]", paused);
        // Coming back to the app leaves the run paused until the player resumes it.
        Assert.Contains("Status: Pause", Show(output, 1));
        string resumed = Show(output, 2);
        Assert.Contains("Status: Game", resumed);
        // Only the run's music plays on.
        Assert.Contains("Playing: Game\n", resumed.Replace("\r", ""));
        Assert.Contains("[GamePanel]", resumed);
        Assert.DoesNotContain("[PausePanel]", resumed);
        Assert.Contains("[Android stand-in] dialog: Quit and return to the title screen? [Ok/No]", output);
        string declined = Show(output, 3);
        Assert.Contains("Status: Pause", declined);
        Assert.Contains("[PausePanel]", declined);
        string title = Show(output, 4);
        Assert.Contains("Status: Title", title);
        Assert.Contains("[TitlePanel]", title);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheBackKeyInARunPausesItBehindTheGameDialogWhoseOkReturnsToTheTitle()
    {
        // The first back key closes the how-to-play info that a first run shows; the second asks.
        string output = HostRun.Run(Run + "key Escape; key Escape; frames 5; show; "
            + "click DialogManager OnClickButton m_NoButton; frames 5; show; key Escape; frames 5; show; "
            + "key Escape; click DialogManager OnClickButton m_OkButton; seconds 2; show");

        string asked = Show(output, 0);
        Assert.Contains("Status: Pause", asked);
        Assert.Contains("[PausePanel]", asked);
        Assert.Contains("[DialogPanel]", asked);
        Assert.Contains("MessageLabel: Return to the title screen?", asked);
        Assert.Contains("OkLabel: OK", asked);
        Assert.Contains("NoLabel: No", asked);
        // No closes the dialog and leaves the run paused; the back key then resumes it.
        string declined = Show(output, 1);
        Assert.Contains("Status: Pause", declined);
        Assert.DoesNotContain("[DialogPanel]", declined);
        Assert.Contains("Status: Game", Show(output, 2));
        string title = Show(output, 3);
        Assert.Contains("Status: Title", title);
        Assert.Contains("[TitlePanel]", title);
        Assert.DoesNotContain("[DialogPanel]", title);
        Assert.DoesNotContain("Exception", output);
    }
}

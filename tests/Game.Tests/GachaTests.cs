using Xunit;

/// <summary>
/// Gacha, gift and achievements from the title. These screens open only after the tutorial (PlayMode
/// NormalPlay), which takes several full runs, so each test starts from a save in the game's own SaveData
/// format (persistent/SaveData.json, as SavableSingleton writes it) of a player past the tutorial who holds
/// 200 silver coins and has never taken a gift.
/// </summary>
public class GachaTests
{
    const string Start = "seconds 6; ";

    static string PastTutorialSave()
    {
        return HostRun.SaveWith("{\"PlayCounter\":5,\"PlayMode\":8,\"SilverCoinCount\":200,\"IsShowContinue\":false}");
    }

    [Fact]
    public void ADrawSpendsOneHundredSilverAndShowsTheCharacterDrawn()
    {
        string output = HostRun.Run(Start + "click TitlePanel GachaButton_OnClick m_GachaButton; seconds 2; show; "
            + "click GachaEventPanel OnClickButton m_GachaButton; seconds 6; show", PastTutorialSave());

        string draw = output.Substring(output.IndexOf("> show"));
        Assert.Contains("Status: GetGacha", draw);
        Assert.Contains("[GetGachaPanel]", draw);
        string last = HostRun.LastShow(output);
        Assert.Contains("Status: GachaResult", last);
        Assert.Contains("[GatchaResultPanel]", last);
        Assert.Matches(@"NameLabel: \S", last);
        Assert.Contains("LevelLabel: Lv1", last);
        Assert.Contains("Coins held: gold 0 silver 100 copper 0", last);
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void TheFirstGiftAddsOneHundredCoinsThenItsWaitCountsDownAndBackReturnsToTheTitle()
    {
        // The debug build's keys (7 on the gift, Z on the title) give no second gift in the player's build.
        string output = HostRun.Run(Start + "click TitlePanel GiftButton_OnClick m_GiftButton; seconds 5; show; key Alpha7; seconds 5; "
            + "click GiftPanel OnClickButton m_ResultBackButton; seconds 1; key Z; frames 2; click TitlePanel GiftButton_OnClick m_GiftButton; seconds 5; show", PastTutorialSave());

        string gift = output.Substring(output.IndexOf("> show"));
        Assert.Contains("Status: GetGift", gift);
        // 100 gold or 100 silver, at random.
        Assert.Matches(@"Coins held: gold 100 silver 200 copper 0|Coins held: gold 0 silver 300 copper 0", gift);
        // The chest's opening ends and the 15 minutes to the next gift count down.
        Assert.Matches(@"MessageLabel: 14:5\d", gift);
        Assert.Contains("Status: Title", HostRun.LastShow(output));
        Assert.Contains(System.Text.RegularExpressions.Regex.Match(gift, "Coins held: .*").Value, HostRun.LastShow(output));
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void TheAchievementListShowsItsProgressAndAReachedOneClaimedStaysClaimed()
    {
        // Five plays reach the first achievement, "Play 5 times" (30 copper).
        string save = PastTutorialSave();
        const string ToList = Start + "click TitlePanel AchievementButton_OnClick m_AchievementButton; seconds 2; show; ";
        string output = HostRun.Run(ToList + "send AchievementListCell OnClick; seconds 1; show; quit", save);
        string next = HostRun.Run(ToList + "send AchievementList NextButton_Click; seconds 1; show", save);

        string list = output.Substring(output.IndexOf("> show"));
        Assert.Contains("[AchievementPanel]", list);
        Assert.Contains("TotalPage: 2", list);
        Assert.Contains("DescriptionText: Play 5 times", list);
        Assert.Contains("ReleaseCountLabel: 33%", list);
        string claimed = HostRun.LastShow(output);
        Assert.Contains("UnlockCountLabel: Achievements unlocked： 1/15", claimed);
        Assert.Contains("Coins held: gold 0 silver 200 copper 30", claimed);
        // On the next start the claimed one has left the list, which opens on the next one, also from its last page, and its coins are kept.
        Assert.Contains("DescriptionText: Raise Basic Gorio to Lv 3", next);
        Assert.Contains("ActivePage: 2", HostRun.LastShow(next));
        Assert.DoesNotContain("Play 5 times", next);
        Assert.Contains("Coins held: gold 0 silver 200 copper 30", next);
        Assert.True(!(output + next).Contains("Exception"), output + next);
    }

    /// <summary>Two costumes unlocked reach "Unlock 2 costumes", the list's second row; its reward screen shows the character given and its level.</summary>
    [Fact]
    public void TheSecondAchievementRowClaimedShowsItsCharacterRewardWithItsLevel()
    {
        string output = HostRun.Run(Start + "click TitlePanel AchievementButton_OnClick m_AchievementButton; seconds 2; show; send AchievementListCell:Row2 OnClick; seconds 1; show",
            HostRun.SaveWith("{\"PlayCounter\":5,\"PlayMode\":8,\"IsShowContinue\":false,\"HaveCharacterIDs\":\"0,2,3\"}")).Replace("\r", "");

        Assert.Matches(@"DescriptionText: Play 5 times\n(  .*\n)*  DescriptionText: Unlock 2 costumes", output.Substring(output.IndexOf("> show")));
        string reward = HostRun.LastShow(output);
        Assert.Contains("UnitText: Lv1", reward);
        Assert.Contains("[Character]\n  Character: GorioStripe\n", reward);
        Assert.True(!output.Contains("Exception"), output);
    }
}

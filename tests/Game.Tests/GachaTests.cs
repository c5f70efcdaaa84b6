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
    public void TheFirstGiftAddsOneHundredCoinsToThoseHeld()
    {
        string output = HostRun.Run(Start + "click TitlePanel GiftButton_OnClick m_GiftButton; seconds 5; show", PastTutorialSave());

        string last = HostRun.LastShow(output);
        Assert.Contains("Status: GetGift", last);
        Assert.Contains("[GiftPanel]", last);
        // 100 gold or 100 silver, at random.
        Assert.Matches(@"Coins held: gold 100 silver 200 copper 0|Coins held: gold 0 silver 300 copper 0", last);
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void TheAchievementScreenListsTheAchievements()
    {
        string output = HostRun.Run(Start + "click TitlePanel AchievementButton_OnClick m_AchievementButton; seconds 2; show", PastTutorialSave());

        string last = HostRun.LastShow(output);
        Assert.Contains("Status: Achievement", last);
        Assert.Contains("[AchievementPanel]", last);
        Assert.Matches(@"UnlockCountLabel: .*0/[1-9]", last);
        Assert.Contains("TotalPage: 2", last);
        Assert.True(!output.Contains("Exception"), output);
    }
}

using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>Rules the jobs rest on, and the store's paid answer that no start through the host can give, run in this process through the game's own code.</summary>
[Collection("engine")]
public class RuleTests
{
    [Fact]
    public void AnAchievementUnlocksAtItsGoal()
    {
        InProcessGame.Start();
        StatusManager status = InProcessGame.Managers();
        AchievementManager achievements = InProcessGame.Achievements(status);
        achievements.SortDatas();
        AchievementData climber = achievements.GetDatas(null, 1).Single(d => d.Title == "Climber");   // HighScore, Height:100

        status.HeightRecord = 99;
        achievements.UpdateAchievement();
        Assert.Equal(AchievementData.DataStatus.Lock, climber.Status);
        Assert.Equal(99, climber.Counter);
        status.HeightRecord = 100;
        achievements.UpdateAchievement();
        Assert.Equal(AchievementData.DataStatus.Unlock, climber.Status);
        Assert.Equal(1, achievements.GetUnlockDataCount());
    }

    /// <summary>The store stand-in answers paid for this test's purchase: the game unlocks the character bought (Forest, id 4) and saves it.</summary>
    [Fact]
    public void APaidStorePurchaseUnlocksTheCharacterAndSavesIt()
    {
        InProcessGame.Start();
        Scenes.Start(Application.dataRoot);
        MarketBilling.Answer = MarketAnswer.Paid;
        try
        {
            foreach (string command in ("seconds 6; click TitlePanel CharacterSelect_OnClick; seconds 2; " + string.Concat(Enumerable.Repeat("click CharacterSelectPanel OnClickNextButton; ", 4))
                + "frames 10; click CharacterSelectPanel OnClickButton m_BuyButton; seconds 3").Split("; ")) Program.Command(command.Split(' '));
        }
        finally { MarketBilling.Answer = MarketAnswer.Cancelled; }

        Assert.Contains("\"HaveCharacterIDs\":\"0,4\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveData.json")));
    }
}

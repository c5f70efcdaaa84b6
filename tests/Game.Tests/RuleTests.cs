using System.Linq;
using Xunit;

/// <summary>Rules the jobs rest on, run in this process through the game's own code.</summary>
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
}

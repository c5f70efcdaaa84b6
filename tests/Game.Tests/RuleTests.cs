using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules the jobs rest on, run in this process through the game's own code.</summary>
[Collection("engine")]
public class RuleTests
{
    [Fact]
    public void EveryEndOfARunShowsAsGameOver()
    {
        Assert.Equal("GameOver", GameManager.GetGameStatusToString(GameManager.GameStatus.Continue));
        Assert.Equal("GameOver", GameManager.GetGameStatusToString(GameManager.GameStatus.ContinueInfo));
        Assert.Equal("GameOver", GameManager.GetGameStatusToString(GameManager.GameStatus.GameOver));
        Assert.Equal("Game", GameManager.GetGameStatusToString(GameManager.GameStatus.Game));
    }

    [Fact]
    public void SaveDataIsReadBackOnTheNextStartAndResetOrAnUnreadableFileGivesTheDefaults()
    {
        string dir = InProcessGame.Start();
        GameData.SaveData data = GameData.SaveData.Instance;
        Assert.Equal(0f, data.HeightScore);
        data.HeightScore = 123.5f;
        data.PlayMode = PlayCounterManager.PlayMode.NormalPlay;
        data.LastGiftTime = new DateTime(2024, 5, 6, 7, 8, 9);
        data.RewardedAchievement = "3_7";
        GameData.SaveData.Save();

        InProcessGame.Start(dir);
        data = GameData.SaveData.Instance;
        Assert.Equal(123.5f, data.HeightScore);
        Assert.Equal(PlayCounterManager.PlayMode.NormalPlay, data.PlayMode);
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), data.LastGiftTime);
        Assert.Equal("3_7", data.RewardedAchievement);

        GameData.SaveData.Reset();
        InProcessGame.Start(dir);
        Assert.Equal(0f, GameData.SaveData.Instance.HeightScore);

        File.WriteAllText(Path.Combine(Application.persistentDataPath, "SaveData.json"), "{\"HeightScore\":");
        InProcessGame.Start(dir);
        Assert.Equal(0f, GameData.SaveData.Instance.HeightScore);
        Assert.Equal(PlayCounterManager.PlayMode.Tutorial1, GameData.SaveData.Instance.PlayMode);
    }

    [Fact]
    public void AnAchievementUnlocksAtItsGoalAndAClaimedOneStaysClaimedAfterAQuit()
    {
        string dir = InProcessGame.Start();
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

        // The reward is claimed (AchievementAlert), then the app quits.
        climber.Status = AchievementData.DataStatus.Finish;
        EngineLoop.SendToAll("OnApplicationQuit", null);

        InProcessGame.Start(dir);
        achievements = InProcessGame.Achievements(InProcessGame.Managers());
        achievements.SortDatas();
        Assert.Equal(14, achievements.GetDataNum());
        climber = achievements.GetDatas(null, 1).Concat(achievements.GetDatas(null, 2)).Single(d => d.Title == "Climber");
        Assert.Equal(AchievementData.DataStatus.Finish, climber.Status);
    }

    [Fact]
    public void TheChosenLanguageIsKeptForTheNextStart()
    {
        string dir = InProcessGame.Start();
        StatusManager status = InProcessGame.Managers();
        Application.systemLanguage = SystemLanguage.English;
        Assert.Equal(SystemLanguage.English, status.Language);
        status.SetLanguage("Japanese");
        status.SaveAllData();

        InProcessGame.Start(dir);
        Assert.Equal(SystemLanguage.Japanese, InProcessGame.Managers().Language);
    }
}

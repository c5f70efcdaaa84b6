using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using ValrevelSettingTool;
using Xunit;

/// <summary>
/// The engine stand-in is static per process, so every in-process test that touches it runs in this
/// one collection, one after another.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>A fresh start of the game in this process: an empty scene and a save folder of its own.</summary>
public static class InProcessGame
{
    /// <summary>Clears the scene and points the save data at a new empty folder; the save file is read again on the next access.</summary>
    public static void Start([CallerFilePath] string source = "")
    {
        // Built outside the checkout (--artifacts-path), the engine finds no Resources folder above its bin.
        if (!Directory.Exists(Resources.root)) Resources.root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "Resources"));
        foreach (GameObject go in EngineLoop.SceneObjects().Where(g => g.transform.parent == null)) Object.DestroyImmediate(go);
        Application.dataRoot = HostRun.NewSaveDir();
        typeof(SavableSingleton<GameData.SaveData>).GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>The managers as DataLoadScene holds them: the save data, the store and the status, whose
    /// Awake loads the characters and the game balance.</summary>
    public static StatusManager Managers()
    {
        new GameObject("PlayData").AddComponent<GameData>();
        var managers = new GameObject("Managers");
        managers.AddComponent<StoreManager>();
        return managers.AddComponent<StatusManager>();
    }

    /// <summary>The achievement manager, wired into the status manager as the scene's field does.</summary>
    public static AchievementManager Achievements(StatusManager status)
    {
        var achievements = status.gameObject.AddComponent<AchievementManager>();
        typeof(StatusManager).GetField("m_AchievementManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(status, achievements);
        return achievements;
    }
}

/// <summary>Each data file of Resources/Data read through the game's own loader.</summary>
[Collection("engine")]
public class DataTests
{
    [Fact]
    public void LocalizeTextGivesEachIdItsTextInTheChosenLanguage()
    {
        InProcessGame.Start();
        StatusManager status = InProcessGame.Managers();
        new GameObject("Localize").AddComponent<LocalizedManager>();
        LocalizedManager texts = LocalizedManager.Instance;

        status.Language = SystemLanguage.English;
        Assert.Equal("Cancel", texts.GetLocalizedValue("Text_Cancel", "?"));
        Assert.Equal("Best", texts.GetLocalizedValue("Text_HighRecord", "?"));
        status.Language = SystemLanguage.Japanese;
        Assert.Equal("キャンセル", texts.GetLocalizedValue("Text_Cancel", "?"));
        Assert.Equal("最高記録", texts.GetLocalizedValue("Text_HighRecord", "?"));
        Assert.Equal("?", texts.GetLocalizedValue("No_Such_Text", "?"));
    }

    [Fact]
    public void CharacterSelectAndGorioSettingMakeTheRosterInDisplayOrder()
    {
        InProcessGame.Start();
        StatusManager status = InProcessGame.Managers();
        GorioAsset asset = status.GorioAsset;

        Assert.Equal(new[] { 0, 1, 2, 3, 4, 37, 43, 52 }, asset.PlayerParams.Select(p => p.ID));
        PlayerParam basic = asset.PlayerParams[0];
        Assert.Equal("Gorio", basic.Name);
        Assert.Equal(0, basic.Reality);
        Assert.False(basic.IsLock);
        PlayerParam shadow = status.GetPlayerParamWithID(37);
        Assert.Equal("GorioShadow", shadow.Name);
        Assert.Equal(2, shadow.Reality);
        Assert.True(shadow.IsLock);
        Assert.Equal(2f, shadow.Price);
        Assert.Equal(10, PlayerParam.sMaxLevel);
        Assert.Equal("Gri_R:Gri_G_Grp", asset.DefaultPlayerParam.GorioModelName);
    }

    [Fact]
    public void GameBalanceAndDeathBalanceGiveTheTuningAndTheCycles()
    {
        InProcessGame.Start();
        GameBalanceManager balance = InProcessGame.Managers().BalanceManager;

        Assert.Equal(8f, balance.PlayerSpeed);
        Assert.Equal(5f, balance.RockSpeed);
        Assert.Equal(450f, balance.GetTotalCycleRange());
        Assert.Equal(25f, balance.GameCycleChangeInterval);
        Assert.Equal("Warm-up", balance.EasyUnit[0].Title);
        Assert.Equal(75, balance.EasyUnit[0].LimitHighRange);
        // 300 m is in the Aerosphere (250..450), coin layer 3.
        GameBalanceCoinUnit coins = balance.GetCoinPercentageUnit(300);
        Assert.Equal(new[] { 60, 30, 10 }, new[] { coins.BronzePercentage, coins.SilverPercentage, coins.GoldPercentage });
        Assert.Equal(new[] { "Nightfall", "Abyss", "Storm" }, balance.DeathUnits.Select(u => u.Title));
    }

    [Fact]
    public void AchievementDataGivesEachAchievementItsGenreRewardAndGoal()
    {
        InProcessGame.Start();
        AchievementManager achievements = InProcessGame.Achievements(InProcessGame.Managers());
        achievements.SortDatas();

        Assert.Equal(15, achievements.GetDataNum());
        Assert.Equal(2, achievements.GetMaxPageNum());
        AchievementData first = achievements.GetDatas(null, 1)[0];
        Assert.Equal(1, first.ID);
        Assert.Equal("PlayTime", first.Genre);
        Assert.Equal("First Steps", first.Title);
        Assert.Equal("coin0", first.RewordType);
        Assert.Equal(30, first.RewordIntValue);
        Assert.Equal(5, first.ReleaseIntValue);
        Assert.Equal("Play 5 times", first.Description);
        AchievementData collector = achievements.GetDatas(null, 1)[4];
        Assert.Equal("UnlockCharacter", collector.Genre);
        Assert.Equal("char", collector.RewordType);
        Assert.Equal("GorioStripe", collector.RewordValue);
        AchievementData last = achievements.GetDatas(null, 2).Last();
        Assert.Equal("AllCostumeLevel", last.Genre);
        Assert.Equal("Raise every costume to Lv 2", last.Description);
    }
}

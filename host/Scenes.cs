// The start's scenes: the objects of the start scene, the data scene ("Managers"), the version check scene and
// the game scene, built with the game's own components and registered with the engine stand-in by the names
// that the game loads them by; the prefabs that it loads from Resources; and the few values it can't run without.
using System;
using UnityEngine;

public static class Scenes
{
    public const string GameScene = "GameScene";
    static bool s_Registered;

    public static void Register()
    {
        if (s_Registered) return;
        s_Registered = true;
        LayerMask.names[5] = "UI";
        LayerMask.names[8] = "Stage";
        LayerMask.names[9] = "Rocks";
        LayerMask.names[10] = "CharacterSelect";

        SceneBuilder.Values["SceneLoader.m_LoadScenes"] = new[] { "DataLoadScene", GameScene };

        EngineLoop.RegisterScene("Start", () => SceneBuilder.Finish(SceneBuilder.Root("SceneLoader", typeof(SceneLoader))));
        EngineLoop.RegisterScene("DataLoadScene", () => SceneBuilder.Finish(SceneBuilder.Root("Managers",
            typeof(StatusManager), typeof(StoreManager), typeof(BpAdsenceManager), typeof(BpAnalyticsManager),
            typeof(LocalizedManager), typeof(RMCHelper), typeof(LocaleNotificationManager))));
        EngineLoop.RegisterScene("CheckVersion", () => SceneBuilder.Finish(SceneBuilder.Root("CheckVersion", typeof(CheckVersionLoader))));
        EngineLoop.RegisterScene(GameScene, () => SceneBuilder.Finish(
            SceneBuilder.Root("GameManager", typeof(GameManager), typeof(UIManager)),
            SceneBuilder.Root("DialogManager", typeof(DialogManager))));

        EngineLoop.CreatingAssets = true;
        EngineLoop.RegisterAsset("Data/PlayData", SceneBuilder.Root("PlayData", typeof(GameData)));
        EngineLoop.CreatingAssets = false;
    }

    /// <summary>Starts the game as the device does: the start scene, whose SceneLoader loads the rest.</summary>
    public static void Start(string dataFolder)
    {
        Application.dataRoot = dataFolder;
        Register();
        EngineLoop.LoadScene("Start", false);
    }
}

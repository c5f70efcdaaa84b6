// The data scene's analytics: BpAnalyticsManager and its AnalyticsManager send through Unity Analytics, the one of
// the two services that runs without an account's settings (Google Analytics needs the tracking codes that only the
// scene file holds); the Unity Analytics stand-in logs each event.
public static partial class Scenes
{
    static void SetupData()
    {
        SceneBuilder.Values["BpAnalyticsManager.m_Type"] = SceneBuilder.Values["AnalyticsManager.m_Type"] = AnalyticsManager.AnalyticsType.Unity;
    }
}

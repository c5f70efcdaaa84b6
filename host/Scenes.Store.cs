// Character select and store: the panel's scrolling list of character pages (one CharacterSelectPage per
// character of Data/CharacterSelect, under a centring, wrapping content), the page's character template, the
// selection model and the four banana gauges with their five banana icons each.
using UnityEngine;

public static partial class Scenes
{
    static void SetupStore()
    {
        Child("CharacterSelectPanel", "WrapContent", typeof(UICenterOnChild), typeof(UIWrapContent));
        for (int i = 0; i < 8; i++) Child("CharacterSelectPanel", "WrapContent/Page" + i, typeof(CharacterSelectPage));
        SceneBuilder.Extra["CharacterSelectPage.m_BaseCharacter"] = new[] { typeof(PlayerSettingOld) };
        SceneBuilder.Extra["CharacterSelecter.m_SelectCharacter"] = new[] { typeof(PlayerSetting), typeof(Animator) };
        SceneBuilder.Counts["CharacterSelectPanel.m_BananaGauges"] = 4;
        for (int i = 1; i <= 5; i++) Child("BananaGaugeManager", "Gauge" + i, typeof(BananaGaugeControl));
        SceneBuilder.Extra["CharacterSelectPanel.m_ScrollView"] = new[] { typeof(UIPanel) };
    }
}

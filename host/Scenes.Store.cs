// Character select and store: the panel's scrolling list of character pages (one CharacterSelectPage per
// character of Data/CharacterSelect, under a centring, wrapping content), the page's character template, the
// selection model, the four banana gauges, and the items' materials (a locked character's items are greyed
// through their renderer's material, which every mesh of the project has).
using System;
using UnityEngine;

public static partial class Scenes
{
    static void SetupStore()
    {
        Child("CharacterSelectPanel", "WrapContent", typeof(UICenterOnChild), typeof(UIWrapContent));
        for (int i = 0; i < 8; i++) Child("CharacterSelectPanel", "WrapContent/Page" + i, typeof(CharacterSelectPage));
        SceneBuilder.Extra["CharacterSelectPage.m_BaseCharacter"] = new[] { typeof(PlayerSettingOld) };
        SceneBuilder.Extra["CharacterSelecter.m_SelectCharacter"] = new[] { typeof(PlayerSetting) };
        SceneBuilder.Counts["CharacterSelectPanel.m_BananaGauges"] = 4;
        SceneBuilder.Extra["CharacterSelectPanel.m_ScrollView"] = new[] { typeof(UIPanel) };
        Action<Component> previous;
        SceneBuilder.Fixups.TryGetValue("CharacterSelectPanel", out previous);
        SceneBuilder.Fixups["CharacterSelectPanel"] = c =>
        {
            if (previous != null) previous(c);
            foreach (string item in "Cap Afro Cape LeafHat Backpack Scythe Topknot Shades".Split(' '))
            {
                var asset = Resources.Load("Item/" + item) as GameObject;
                Renderer renderer = asset != null ? asset.GetComponent<Renderer>() : null;
                if (renderer != null && renderer.sharedMaterial == null) renderer.sharedMaterial = new Material(Shader.Find("Standard"));
            }
        };
    }
}

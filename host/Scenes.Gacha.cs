// Gacha, gift and achievements: UIManager's draw, result, gift and achievement panels carry the game's own
// components (GachaEventPanel, GachaResultPanal, GiftPanel, AchievementPanel). GachaEventPanel finds the
// result panel by the name "GatchaResultPanel" among its own siblings, so the result panel bears that name
// and shares the draw panel's parent. The achievement list's rows are copies of its base cell, all alike; each
// takes the name of its place in the list (Row1, Row2...) when shown, so that
// `send AchievementListCell:Row2 OnClick` taps the second. The achievement's reward screen shows the item of
// the reward's type.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void SetupGacha()
    {
        SceneBuilder.Extra["UIManager.m_GetGachaPanel"] = new[] { typeof(GachaEventPanel) };
        SceneBuilder.Extra["UIManager.m_GachaResultPanel"] = new[] { typeof(GachaResultPanal) };
        SceneBuilder.Extra["UIManager.m_GiftPanel"] = new[] { typeof(GiftPanel) };
        SceneBuilder.Extra["UIManager.m_AchievementPanel"] = new[] { typeof(AchievementPanel) };
        SceneBuilder.Extra["AchievementList.m_BaseCell"] = new[] { typeof(AchievementListCell), typeof(AchievementRowName) };
        // The reward screen's items, one a reward type, found by these names; each image is drawn in its own panel.
        SceneBuilder.Counts["AchievementAlert.m_RewordItems"] = 4;
        SceneBuilder.Extra["AchievementAlert.m_RewordItems"] = new[] { typeof(UIPanel), typeof(PlayerSetting) };
        Chain("AchievementAlert", c =>
        {
            var items = (GameObject[])Field(c, "m_RewordItems");
            string[] names = { "Coin_bronze", "Coin_silver", "Coin_gold", "Character" };
            for (int i = 0; i < items.Length; i++) items[i].name = names[i];
        });
        // The gift chest's opening model: its Animator starts in "Take 001", whose GiftAnimeStatus tells the panel that the chest is open.
        SceneBuilder.Extra["GiftTreasureBehaviour.m_AnimeObject"] = new[] { typeof(Animator) };
        Chain("GiftTreasureBehaviour", c =>
        {
            var chest = ((GameObject)Field(c, "m_AnimeObject")).GetComponent<Animator>();
            chest.defaultState = "Take 001";
            chest.behaviours[chest.defaultState] = new List<StateMachineBehaviour> { new GiftAnimeStatus() };
        });
        // The three boxes that GachaBoxManager slides between, each with its coin type and Animator: silver in front
        // (the draw panel starts on silver), gold to its right, copper.
        Chain("GachaBoxManager", c =>
        {
            var boxes = (GachaBoxController[])Field(c, "m_GachaBoxes");
            var types = new[] { Coin.Type.Silver, Coin.Type.Gold, Coin.Type.Copper };
            for (int i = 0; i < boxes.Length; i++)
                if (boxes[i] == null)
                {
                    var box = new GameObject("GachaBox" + i, typeof(Animator));
                    box.transform.SetParent(c.transform, false);
                    boxes[i] = box.AddComponent<GachaBoxController>();
                    SceneBuilder.Set(boxes[i], "m_BoxType", types[i]);
                    SceneBuilder.Set(boxes[i], "m_Animator", box.GetComponent<Animator>());
                }
        });
        Chain("UIManager", c =>
        {
            Transform draw = ((Component)Field(c, "m_GetGachaPanel")).transform;
            Transform result = ((Component)Field(c, "m_GachaResultPanel")).transform;
            result.name = "GatchaResultPanel";
            if (result.parent != draw.parent) result.SetParent(draw.parent, false);
        });
    }
}

/// <summary>Names an achievement row after its place among the list's rows (under its WrapObject).</summary>
class AchievementRowName : MonoBehaviour
{
    void OnEnable()
    {
        Transform list = transform.parent;
        if (list != null && list.name == "WrapObject")
            for (int i = 0; i < list.childCount; i++) if (list.GetChild(i) == transform) name = "Row" + (i + 1);
    }
}

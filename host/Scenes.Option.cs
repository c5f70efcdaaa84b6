// Options, language and the game's own dialog. The language screen is UIManager's m_LangaugePanel (so spelt
// there) with its LanguagePanel, listing one cell a language: each cell is the button the player taps, named
// after the language (LanguagePanel matches a tapped button to its cell by name, LanguageCell parses its own name
// as a SystemLanguage), with its "Check" mark as a child; each button's onClick calls
// LanguagePanel.OnClickLanguageButton with itself, as the scene's NGUI binding does: `send LanguageCell:English
// OnClick` taps English. DialogManager's dialog is a UI panel holding the message and the buttons
// with their captions ("OK", "No", "OK" in the scene), so `show` prints an open dialog.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The languages that StatusManager.SetLanguage and LocalizedManager name, a column each in Localize.txt.</summary>
    static readonly string[] s_Languages = { "Japanese", "English", "Italian", "Swedish", "Spanish", "Danish", "Turkish", "German", "French",
        "Portuguese", "Russian", "ChineseSimplified", "ChineseTraditional", "Korean" };

    static void SetupOption()
    {
        SceneBuilder.Extra["UIManager.m_LangaugePanel"] = new[] { typeof(LanguagePanel) };
        SceneBuilder.Counts["LanguagePanel.m_Cells"] = s_Languages.Length;
        Child("LanguageCell", "Check");
        Chain("LanguagePanel", c =>
        {
            var cells = (LanguageCell[])Field(c, "m_Cells");
            for (int i = 0; i < cells.Length && i < s_Languages.Length; i++)
            {
                cells[i].gameObject.name = s_Languages[i];
                UIButton button = cells[i].GetComponent<UIButton>() ?? cells[i].gameObject.AddComponent<UIButton>();
                var binding = new EventDelegate((MonoBehaviour)c, "OnClickLanguageButton");
                binding.parameters[0].obj = button;
                button.onClick.Add(binding);
            }
        });

        SceneBuilder.Extra["DialogManager.m_DialogPanel"] = new[] { typeof(UIPanel) };
        Chain("DialogManager", c =>
        {
            Transform panel = ((GameObject)Field(c, "m_DialogPanel")).transform;
            ((Component)Field(c, "m_MessageLabel")).transform.SetParent(panel, false);
            foreach (string button in new[] { "Ok", "No", "Submit" })
            {
                Transform b = ((Component)Field(c, "m_" + button + "Button")).transform;
                b.SetParent(panel, false);
                var caption = (UILabel)Field(c, "m_" + button + "Label");
                caption.transform.SetParent(b, false);
                caption.text = button == "No" ? "No" : "OK";
            }
        });
    }

    static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    /// <summary>Adds a fixup for the type after any that another part set.</summary>
    static void Chain(string type, Action<Component> fix)
    {
        Action<Component> previous;
        SceneBuilder.Fixups.TryGetValue(type, out previous);
        SceneBuilder.Fixups[type] = c => { if (previous != null) previous(c); fix(c); };
    }
}

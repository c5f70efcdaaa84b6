// The option screen's language list: one cell a language, each the button the player taps, named after the
// language (LanguagePanel matches a tapped button to its cell by name, LanguageCell parses its own name as a
// SystemLanguage) with its "Check" mark as a child; each button's onClick calls LanguagePanel.OnClickLanguageButton
// with itself, as the scene's NGUI binding does. Japanese comes first, so `send LanguageCell OnClick` taps it.
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] s_Languages = { "Japanese", "English" };

    static void SetupOption()
    {
        SceneBuilder.Counts["LanguagePanel.m_Cells"] = s_Languages.Length;
        Child("LanguageCell", "Check");
        SceneBuilder.Fixups["LanguagePanel"] = c =>
        {
            var cells = (LanguageCell[])typeof(LanguagePanel).GetField("m_Cells", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(c);
            for (int i = 0; i < cells.Length && i < s_Languages.Length; i++)
            {
                cells[i].gameObject.name = s_Languages[i];
                UIButton button = cells[i].GetComponent<UIButton>() ?? cells[i].gameObject.AddComponent<UIButton>();
                var binding = new EventDelegate((MonoBehaviour)c, "OnClickLanguageButton");
                binding.parameters[0].obj = button;
                button.onClick.Add(binding);
            }
        };
    }
}

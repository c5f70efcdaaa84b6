/*
 * Loads default model settings from a tab-separated text resource. It then reports which objects
 * to show and which names take a colour change. InitDefalutPlayerParam must run first, because
 * DefaultShowObjectNames and MatchColorChangeKeyword read the fields it fills.
 */
using UnityEngine;

public class DefaultPlayerParam
{
    string m_GorioModelName;
    public string GorioModelName
    {
        get
        {
            return m_GorioModelName;
        }
    }
    string[] m_PartsNames;
    public string[] PartsNames
    {
        get
        {
            return m_PartsNames;
        }
    }
    string m_ColorChangeParentName;
    public string ColorChangeParentName
    {
        get
        {
            return m_ColorChangeParentName;
        }
    }
    string[] m_ColorChangeKeywords;
    public string[] ColorChangeKeywords
    {
        get
        {
            return m_ColorChangeKeywords;
        }
    }

    /// <summary>
    /// デフォルトモデルのセット
    /// </summary>
    /// <param name="fileName">CSVファイル</param>
    public void InitDefalutPlayerParam(string fileName)
    {
        TextAsset txtAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        // The resource must load as a TextAsset. Otherwise txtAsset is null here and reading text
        // fails.
        string txtSource = txtAsset.text;
        //改行文字
        txtSource = txtSource.Trim().Replace("\r", string.Empty);
        
        //判定対象を入れるための空配列
        string[] stringArray;
        
        //リソースの\nを１行ずつ分けるため配列に格納
        stringArray = txtSource.Split('\n');    //改行で一次元起動配列を作る

        for (int i = 0; i < stringArray.Length; i++)
        {
            // Each row is a key followed by tab-separated values. Rows with unknown keys are
            // skipped, and a later row with the same key overwrites an earlier one.
            string[] text = stringArray[i].Split('\t');

            // 0のみ判定
            if (null != text && 0 < text.Length)
            {
                // ゴリオモデル
                if (text[0] == "DefalutGorioModel")
                {
                    if (text.Length >= 2)
                    {
                        m_GorioModelName = text[1];
                    }
                }
                // パーツモデル
                else if (text[0] == "DefalutParts")
                {
                    if (text.Length >= 2)
                    {
                        string partsName = text[1];
                        // Example: a DefalutParts row with Hat,Belt gives two part names, Hat and
                        // Belt.
                        m_PartsNames = partsName.Split(',');
                    }
                }
                // 色変更モデル
                else if (text[0] == "ColorSet")
                {
                    // A token starting with _ names a field, and the next token is its value, so
                    // j++ skips that value. For example, ColorSet, _Parent, Body, _Parts, Arm,Leg
                    // sets parent Body and keywords Arm and Leg. A marker in the last position is
                    // ignored.
                    for (int j = 1; j < text.Length; j++)
                    {
                        if (text[j].IndexOf("_") == 0 && j + 1 < text.Length)
                        {
                            
                            if (text[j] == "_Parent")
                            {
                                m_ColorChangeParentName = text[j + 1];
                                j++;
                            }
                            else if (text[j] == "_Parts")
                            {
                                m_ColorChangeKeywords = text[j + 1].Split(',');
                                j++;
                            }
                        }
                    }
                }
            }
        }
    }

    public string[] DefaultShowObjectNames()
    {
        // The model name comes first, followed by the part names. A DefalutParts row must have
        // been loaded.
        string[] array = new string[1 + m_PartsNames.Length];
        array[0] = m_GorioModelName;
        for (int i = 0; i < m_PartsNames.Length; i++)
        {
            array[i + 1] = m_PartsNames[i];
        }
        return array;
    }

    public bool MatchColorChangeKeyword(string str)
    {
        for (int i = 0; i < m_ColorChangeKeywords.Length; i++) {
            // Substring match: returns true as soon as any keyword occurs anywhere in str.
            if (0 <= str.IndexOf(m_ColorChangeKeywords[i])) {
                return true;
            }
        }
        return false;
    }
}

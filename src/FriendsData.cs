using UnityEngine;

/// <summary>
/// ユーザー＋そのユーザーに紐づいたイメージを保持しているクラス
/// </summary>
public class FriendsData
{
    /// <summary>
    /// Plain holder with no validation; any field may stay null or zero until set.
    /// </summary>
    string m_ID;
    string m_UserName;
    int m_Score;
    /// <summary>
    /// The texture is held by reference, so whoever loads it decides when it is destroyed.
    /// </summary>
    Texture2D m_Image;

    /// <summary>
    /// FacebookのIDユーザー名
    /// </summary>
    public string ID
    {
        get { return m_ID; }
        set { m_ID = value; }
    }
    /// <summary>
    /// Facebook名
    /// </summary>
    public string UserName
    {
        get { return m_UserName; }
        set { m_UserName = value; }
    }
    /// <summary>
    /// そのユーザーのスコア
    /// </summary>
    public int Score
    {
        get { return m_Score; }
        set { m_Score = value; }
    }
    /// <summary>
    /// そのユーザーのアイコン
    /// </summary>
    public Texture2D Image
    {
        get { return m_Image; }
        set { m_Image = value; }
    }
}

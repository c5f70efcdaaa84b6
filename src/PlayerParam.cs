/*
 * Holds per-character data for the player roster, turns experience into a level and turns the
 * level into gameplay bonuses. PlayerLevelParam parses underscore-separated key/value strings into
 * five float tuning values. PlayerParam keeps three of those per character (level 1, level max and
 * a growth-curve selector) and interpolates between them. Setting Corrected runs _SetLevel, which
 * walks the static sExperiences table to find the level; when the level changes, _UpdateParamater
 * recomputes five cached values, and the lazy getters also recompute while a value is still -1.
 * The Get...Correct methods scale the static sMaxCorrected values by those cached values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Five tuning values for one point on a character's growth curve. The three incidence values are
/// stored as float but read back truncated to int.
/// </summary>
public class PlayerLevelParam{
	
    //###############################################################################
    /// <summary>
    /// int m_iSubCharIncidence
    /// 子分キャラの発生度
    /// </summary>
    private float m_iSubCharIncidence;
    /// <summary>
    /// int m_iBatchyIncidence
    /// ハジキの発生度
    /// </summary>
    private float m_iBatchyIncidence;
    /// <summary>
    /// int m_iBananaIncidence
    /// バナナ回転の発生度
    /// </summary>
    private float m_iBananaIncidence;
    /// <summary>
    /// float m_fStandbyTime
    /// ゴリラが落ちたときの待機時間
    /// </summary>
    private float m_fHangtime;
    private float m_fInvincibleTime;
    //###############################################################################


    //******************************************************
    // コンストラクタ
    //******************************************************
    /// <summary>
    /// PlayerLevelParam this instance.
    /// </summary>
    public PlayerLevelParam() {
    }
    /// <summary>
    /// Players the level parameter.
    /// </summary>
    /// <param name="data">Data.</param>
    public PlayerLevelParam(string data)
	{
        // Expects pairs such as "SubChar_30_Hangtime_2.5": the string is split on '_' and each
        // recognized key consumes the following token as its value. Null or empty input leaves all
        // five fields at 0.
        if (!string.IsNullOrEmpty(data)){
            string[] strData = data.Split("_".ToCharArray());
            if (strData != null)
            {
                for(int i=0; i<strData.Length; i++)
                {
                    // The last token is never treated as a key, because no value follows it.
                    if( (i+1) < strData.Length)
                    {
                        string str = strData[i];
                        if (str == "SubChar")
                        {
                            // Parsed with the invariant culture, so a '.' decimal point works
                            // under any device locale. If parsing fails, TryParse writes 0 into
                            // the field and the index is not advanced, so the bad value token is
                            // examined as a key on the next pass. Unknown keys are skipped one
                            // token at a time.
                            if (float.TryParse(strData[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_iSubCharIncidence))
                            {
                                i++;
                            }
                        }
                        else if (str == "Batchy")
                        {
                            if (float.TryParse(strData[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_iBatchyIncidence))
                            {
                                i++;
                            }
                        }
                        else if (str == "Banana")
                        {
                            if (float.TryParse(strData[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_iBananaIncidence))
                            {
                                i++;
                            }
                        }
                        else if (str == "Hangtime")
                        {
                            if (float.TryParse(strData[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_fHangtime))
                            {
                                i++;
                            }
                        }
                        else if (str == "InvincibleTime")
                        {
                            if (float.TryParse(strData[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_fInvincibleTime))
                            {
                                i++;
                            }
                        }
                    }
                }
            }
        }
    }

	//******************************************************
	// プロパティ
	//******************************************************
	public int SubCharIncidence {
        // Truncates toward zero, so a parsed 30.9 is read as 30.
        get{return (int)m_iSubCharIncidence;}
        set{m_iSubCharIncidence = value;}
    }
    public int BatchyIncidence{
        get { return (int)m_iBatchyIncidence; }
        set{ m_iBatchyIncidence = value; }
    }
    public int BananaIncidence {
        get { return (int)m_iBananaIncidence; }
        set { m_iBananaIncidence = value; }
    }
    public float Hangtime{
        get{ return m_fHangtime; }
        set{ m_fHangtime = value; }
    }
    public float InvincibleTime{
        get{ return m_fInvincibleTime; }
        set{ m_fInvincibleTime = value; }
    }
}

/// <summary>
/// One selectable character: display and model data, lock and purchase state, experience and level,
/// and the level-derived values cached in the fields initialized to -1.
/// </summary>
public class PlayerParam{
	//********************************************************************************
	// アニメーションの種類
	//********************************************************************************
	public enum AnimType{
		None = 0,
		Normal,		// ノーマルのタイプ
		Sumo,		// 力士
		Ninja,		// 忍者
		Kabuki,		// 歌舞伎
		Ikemen,		// イケメン
		/// <summary>
		/// Has no matching string in SetAnimationType or GetAnimationTypeToString, so it is reached
		/// only by assigning AnimationType directly.
		/// </summary>
		P5,			// P5はダメ
        Fighter,
	};


    //**********************************************************************
    // プレイヤーのパラメーター
    //**********************************************************************
    static public int sMaxLevel = 100;
    /// <summary>
    /// プレイヤーのID
    /// </summary>
    private int m_iID;
    private int m_iDisplayID;
    /// <summary>
    /// プレイヤーの名前
    /// </summary>
    private string m_Name;
    /// <summary>
    /// プレイヤーのモデル名
    /// </summary>
    private string m_ModelName;
    /// <summary>
    /// プレイヤーのモデルカラー
    /// </summary>
    private Color m_Color = Color.white;
    /// <summary>
    /// プレイヤーのアンロックフラグ
    /// </summary>
    private bool m_isLock;
    /// <summary>
    /// Player-side unlock state. Outside edit mode, when true it overrides m_isLock in IsLock,
    /// while m_isLock keeps the default lock that DefaultLock reads.
    /// </summary>
    private bool m_isUnlock;
    /// <summary>
    /// int m_iLevel = -1
    /// レベル
    /// </summary>
    private int m_iLevel = -1;
    /// <summary>
    /// int m_iCorrected = -1;
    /// 経験値
    /// </summary>
    private int m_iCorrected = -1;

    /// <summary>
    /// 表示するオブジェクトの名前
    /// </summary>
    private List<string> m_ShowObjectNames;
    /// <summary>
    /// 表示しないオブジェクトの名前
    /// </summary>
    private List<string> m_DisableObjectNames;

    /// <summary>
    /// シェーダー名
    /// </summary>
    private string m_ShaderName;

    /// <summary>
    /// プレイヤーの説明
    /// </summary>
    private string m_Description;

    /// <summary>
    /// プレイヤーの値段
    /// </summary>
    private float m_Price;

    /// <summary>
    /// マーケットの値段
    /// </summary>
    private string m_MarketPrice;

    /// <summary>
    /// 購入できるか
    /// </summary>
    private bool m_isNotParchase;

    private string m_MaterialName;

    /// <summary>
    /// Filled in parallel by SetItemName; index i of both arrays comes from the same
    /// comma-separated entry.
    /// </summary>
    private string[] m_ItemNames;
    private string[] m_ItemRootNames;

    /// <summary>
    /// When true, IsLock reports the default lock and ignores the unlock state.
    /// </summary>
    private bool m_isEditMode = false;

    //**********************************************************************
    // 子分キャラの発生度など
    //**********************************************************************
    /// <summary>
    /// int m_iSubCharIncidence =-1
    /// 子分キャラ発生度
    /// </summary>
    private int m_iSubCharIncidence =-1;
    /// <summary>
    /// int m_iBatchyIncidence = -1
    /// ハジキの発生度
    /// </summary>
    private int m_iBatchyIncidence = -1;
    /// <summary>
    /// int m_iBananaIncidence = -1
    /// バナナ回転の発生度
    /// </summary>
    private int m_iBananaIncidence = -1;
    /// <summary>
    /// int m_iHangtime = -1
    /// 落ちた時の待機時間
    /// </summary>
    private int m_iHangtime = -1;
    /// <summary>
    /// Like the four fields above, -1 means not yet computed. The getter then runs
    /// _UpdateParamater, and the value stays -1 if the level parameters are missing.
    /// </summary>
    private int m_iInvincibleTime = -1;
    /// <summary>
    /// PlayerLevelParam m_Level1Param
    /// レベル１時のパラメーター
    /// </summary>
    private PlayerLevelParam m_Level1Param;

    /// <summary>
    /// PlayerLevelParam m_LevelMaxParam
    /// レベルマック時のパラメーター
    /// </summary>
    private PlayerLevelParam m_LevelMaxParam;

    /// <summary>
    /// PlayerLevelParam m_GrawType
    /// パラメーター上昇の種類の指定(変数の数値で指定する。-1だとグラ無し)
    /// </summary>
    private PlayerLevelParam m_GrawType;

    /// <summary>
    /// パラメータ補正
    /// </summary>
    public static PlayerLevelParam sMaxCorrected;
    /// <summary>
    /// 各 IDごとの必要経験値
    /// </summary>
    static public List<int> sExperiences;
    /// <summary>
    /// 各IDごとの購入ボタンあったときのコイン交換必要経験値
    /// </summary>
    static public List<int> sCoinExperiences;
    /// <summary>
    /// PlayerParam.AnimType m_AnimType
    /// アニメーションの種類
    /// </summary>
    private PlayerParam.AnimType m_AnimType;
    /// <summary>
    /// Passed to MaterialChangerEx.ChangeItem, and used by PlayerSetting to choose between gray and
    /// black rendering for locked characters.
    /// </summary>
    private int m_iReality;


    /// <summary>
    /// キャラクターが買われたどうか
    /// </summary>
    private bool m_isBuyItem;

    /// <summary>
    /// PlayerParam this instance.
    /// </summary>
    public PlayerParam() {
        m_ShowObjectNames = new List<string>();
        m_DisableObjectNames = new List<string>();
        m_isUnlock = false;
        m_isEditMode = false;
    }
    /// <summary>
    /// PlayerParam this instance.
    /// </summary>
    public PlayerParam(bool editMode) {
        m_ShowObjectNames = new List<string>();
        m_DisableObjectNames = new List<string>();
        m_isUnlock = false;
        m_isEditMode = editMode;
    }

 	//******************************************************
	// プロパティ
	//******************************************************
	/// <summary>
    /// ID
    /// </summary>
    public int ID{
        get{ return m_iID; }
        set{m_iID = value;}
    }
    public int DisplayID {
        get { return m_iDisplayID; }
        set { m_iDisplayID = value; }
    }

    /// <summary>
    /// プレイヤーの名前
    /// </summary>
    public string Name {
        get { return m_Name; }
        set {
            if (value != null) {
                // Turns the two-character sequence backslash-n from data into a real newline. A
                // null assignment leaves the previous name.
                m_Name = value.Replace("\\n", "\n");
            }
        }
    }
    /// <summary>
    /// プレイヤーのモデル名
    /// </summary>
    public string ModelName{
        get{ return m_ModelName; }
        set{ m_ModelName = value; }
    }
    
    /// <summary>
    /// アンロックしているか
    /// </summary>
    public bool Unlock {
        // Order matters: assigning Corrected first runs _SetLevel, and the following m_iLevel
        // assignment overrides whatever level that produced. Relocking a default-locked character
        // gives experience -1 and level 0 and clears the purchase flag. A character that is not
        // locked by default is reset to experience 0 and level 1 instead. Unlocking only raises
        // experience to at least 0 and level to at least 1, so earned progress is kept.
        set {
            m_isUnlock = value;
            if (!m_isUnlock) {
                if (m_isLock) {
                    Corrected = -1;
                    m_iLevel = 0;
                    IsBuyItem    = false;
                }
                else {
                    Corrected = 0;
                    m_iLevel = 1;
                }
            } else {
                if (Corrected < 0) {
                    Corrected = 0;
                }
                if (m_iLevel < 1) {
                    m_iLevel = 1;
                }
            }
        }
    }

    public bool IsBuyItem {
        get { return m_isBuyItem; }
        set { m_isBuyItem = value; }
    }
    /// <summary>
    /// モデルが最初からアンロック状態か取得する
    /// </summary>
    public bool DefaultLock {
        get { return m_isLock; }
    }
    /// <summary>
    /// アンロックしているか
    /// </summary>
    public bool IsLock {
        // Edit mode shows the default lock. Otherwise an unlocked character always reads as not
        // locked, and only a locked default with no unlock reads true.
        get {
            if (m_isEditMode) {
                return m_isLock;
            } else if (m_isUnlock) {
                return false;
            }
            return m_isLock;
        }
        set { m_isLock = value; }
    }

    /// <summary>
    /// 表示するオブジェクトの名前
    /// </summary>
    public List<string> ShowObjectNames {
        get { return m_ShowObjectNames; }
    }
    /// <summary>
    /// 表示しないオブジェクトの名前
    /// </summary>
    public List<string> DisableObjectNames {
        get { return m_DisableObjectNames; }
    }
    /// <summary>
    /// プレイヤーモデルの色
    /// </summary>
    public Color Color {
        get { return m_Color; }
    }
    /// <summary>
    /// プレイヤーのシェーダー
    /// </summary>
    public string ShaderName {
        get { return m_ShaderName; }
        set { m_ShaderName = value; }
    }
    /// <summary>
    /// プレイヤーの説明
    /// </summary>
    public string Description {
        get { return m_Description; }
        set { m_Description = value; }
    }
    /// <summary>
    /// プレイヤーの値段
    /// </summary>
    public float Price {
        get { return m_Price; }
        set { m_Price = value; }
    }
    /// <summary>
    /// プレイヤーのマーケットの値段
    /// </summary>
    public string MarketPrice {
        get { return m_MarketPrice; }
        set { m_MarketPrice = value; }
    }

    /// <summary>
    /// プレイヤーのマテリアルの種類
    /// </summary>
    public string MaterialName {
        get { return m_MaterialName; }
        set { m_MaterialName = value; }
    }

    /// <summary>
    /// アイテムの名前
    /// </summary>
    public string[] ItemNames {
        get { return m_ItemNames; }
    }

    /// <summary>
    /// アイテムのルートの名前
    /// </summary>
    public string[] ItemRootNames {
        get { return m_ItemRootNames; }
    }

    /// <summary>
    /// レアリティ
    /// </summary>
    public int Reality {
        get { return m_iReality; }
        set { m_iReality = value; }
    }
    /// <summary>
    /// エディットモード判定
    /// </summary>
    public bool IsEditMode {
        get { return m_isEditMode; }
        set { m_isEditMode = value; }
    }

    /// <summary>
    /// プレイヤーのレベル
    /// </summary>
    public int Level{get{
		// Hides the -1 and 0 sentinels left by _SetLevel and Unlock; callers see 0 for both.
		if (m_iLevel < 0) {
			return 0;
		} else {
			return m_iLevel;
		}
	}}
    /// <summary>
    /// プレイヤーの経験値
    /// </summary>
    public int Corrected { get { return m_iCorrected; } set { 
		// Every assignment recomputes the level from sExperiences, and recomputes the cached
		// values when the level changes.
		m_iCorrected = value;
		_SetLevel();
		
	}}
    /// <summary>
    /// 子分キャラの発生度
    /// </summary>
    public int SubCharIncidence { get { 
		// Lazy fill, where -1 means never computed. A value assigned through the setter stays
		// until the next level change recomputes it.
		if (m_iSubCharIncidence == -1) {
			_UpdateParamater();
		}
		return m_iSubCharIncidence; } set { m_iSubCharIncidence = value; } }
    /// <summary>
    /// ハジキの発生度
    /// </summary>
    public int BatchyIncidence { get { 
		if (m_iBatchyIncidence == -1) {
			_UpdateParamater();
		}
		return m_iBatchyIncidence; } set { m_iBatchyIncidence = value; } }
    /// <summary>
    /// バナナ回転の発生度
    /// </summary>
    public int BananaIncidence { get { 
		if (m_iBananaIncidence == -1) {
			_UpdateParamater();
		}
		return m_iBananaIncidence; } set { m_iBananaIncidence = value; } }
    /// <summary>
    /// 落ちた時の待機時間
    /// </summary>
    public int Hangtime { get { 
		if (m_iHangtime == -1) {
			_UpdateParamater();
		}
		return m_iHangtime; } set { m_iHangtime = value; } }
    public int InvincibleTime { get { 
		if (m_iInvincibleTime == -1) {
			_UpdateParamater();
		}
		return m_iInvincibleTime; } set { m_iInvincibleTime = value; } }
    /// <summary>
    /// レベル１の時のパラメーター
    /// </summary>
    public PlayerLevelParam Level1Param{ get{ return m_Level1Param; } set{ m_Level1Param = value; } }
    /// <summary>
    /// レベルマックス時のパラメーター
    /// </summary>
    public PlayerLevelParam LevelMaxParam{ get{ return m_LevelMaxParam; } set{ m_LevelMaxParam = value; } }
    /// <summary>
    /// パラメーターの上がり方
    /// </summary>
    public PlayerLevelParam GrawType{ get{ return m_GrawType; } set{ m_GrawType = value; } }
    /// <summary>
    /// キャラクターのアニメーションの種類
    /// </summary>
    public PlayerParam.AnimType AnimationType{ get{ return m_AnimType; } set{ m_AnimType = value; } }
    /// <summary>
    /// 購入できるかどうか
    /// </summary>
    public bool NotPurchase {get { return m_isNotParchase; } set { m_isNotParchase = value; } }

    //******************************************************
    // 関数
    //******************************************************
    /// <summary>
    /// 表示するオブジェクトを追加
    /// </summary>
    /// <param name="str">String.</param>
    public void AddShowObjectNames(string str) {
        m_ShowObjectNames.Add(str);
    }
    /// <summary>
    /// 表示しないオブジェクトを追加
    /// </summary>
    /// <param name="str">String.</param>
    public void AddDisableObjectNames(string str) {
        m_DisableObjectNames.Add(str);
    }
    public void SetDisableObjectNames(string str) {
        // Appends to the existing list without clearing it, and keeps the empty entries produced
        // by doubled or trailing commas.
        string[] strs = str.Split(",".ToCharArray());
        for (int i = 0; i < strs.Length; i++) {
            m_DisableObjectNames.Add(strs[i]);
        }
    }

    /// <summary>
    /// アイテムの文字列をセット
    /// </summary>
    /// <param name="str">String.</param>
    public void SetItemName(string str) {
        // Input is comma-separated entries of the form root_item. For example,
        // "Hip_Sword,Hand_Shield" gives roots [Hip, Hand] and items [Sword, Shield]. An entry
        // without '_' leaves null at its index in both arrays, and tokens after the second are
        // ignored.
        string[] strs = str.Split(",".ToCharArray());
        m_ItemNames = new string[strs.Length];
        m_ItemRootNames = new string[strs.Length];
        for (int i = 0; i < strs.Length; i++) {
            string[] names = strs[i].Split("_".ToCharArray());
            if (names.Length >= 2) {
                m_ItemRootNames[i] = names[0];
                m_ItemNames[i]     = names[1];
            }
        }
    }

    /// <summary>
    /// アニメーションの種類を指定
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetAnimationType(string type) {
        // Exact, case-sensitive match; any other string, including null, selects None.
        if (type == "Normal" ) {
            m_AnimType = PlayerParam.AnimType.Normal;
        }
        else if (type == "Sumo" ) {
            m_AnimType = PlayerParam.AnimType.Sumo;
        }
        else if (type == "Ninja" ) {
            m_AnimType = PlayerParam.AnimType.Ninja;
        }
        else if (type == "Kabuki" ) {
            m_AnimType = PlayerParam.AnimType.Kabuki;
        }
        else if (type == "Ikemen" ) {
            m_AnimType = PlayerParam.AnimType.Ikemen;
        }
        else if (type == "Fighter" ) {
            m_AnimType = PlayerParam.AnimType.Fighter;
        }else {
            m_AnimType = PlayerParam.AnimType.None;
        }
    }

    /// <summary>
    /// アニメーションの種類の文字取得
    /// </summary>
    /// <returns>The animation type to string.</returns>
    public string GetAnimationTypeToString() {
        if (m_AnimType == PlayerParam.AnimType.Normal) {
            return "Normal";
        }
        else if (m_AnimType == PlayerParam.AnimType.Sumo) {
            return "Sumo";
        }
        else if (m_AnimType == PlayerParam.AnimType.Ninja) {
            return "Ninja";
        }
        else if (m_AnimType == PlayerParam.AnimType.Kabuki) {
            return "Kabuki";
        }
        else if (m_AnimType == PlayerParam.AnimType.Ikemen) {
            return "Ikemen";
        }
        else if (m_AnimType == PlayerParam.AnimType.Fighter) {
            return "Fighter";
        }
        // Reached for None and P5, so neither of them round-trips through SetAnimationType.
        return string.Empty;
    }
    ///<summary>
    /// 表示するオブジェクト名の一致検索
    /// <summary>
    /// <returns name = "bool">ボーン名の文字列 (存在している場合はtrue)</returns>
    /// <param name ="str">String.</param>
    public bool HaveShowObjectName(string str) {
        // Linear, case-sensitive scan, called for each child object in
        // PlayerSetting.UpdatePlayerParam.
        for (int i = 0; i < m_ShowObjectNames.Count; i++) {
            if (m_ShowObjectNames[i] == str) {
                return true;
            }
        }
        return false;
    }
    ///<summary>
    /// 表示しないオブジェクト名の一致検索
    /// <summary>
    /// <returns name = "bool">ボーン名の文字列 (存在している場合はtrue)</returns>
    /// <param name ="str">String.</param>
    public bool HaveDisableObjectName(string str) {
        for (int i = 0; i < m_DisableObjectNames.Count; i++) {
            if (m_DisableObjectNames[i] == str) {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// モデルの色をセット
    /// </summary>
    /// <param name="str">String.</param>
    public void SetColorFromString(string str) {
        // Expects at least three '_'-separated components in the range 0 to 255; "255_128_0"
        // becomes (1.0, about 0.502, 0.0). A component that fails to parse becomes 0 and extra
        // components are ignored. Empty, "Normal" or too-short input keeps the current color,
        // which is white by default.
        if (!string.IsNullOrEmpty(str) && str != "Normal") {
            string[] colors = str.Split("_".ToCharArray());
            if (colors.Length >= 3) {
                int cr = 0, cg = 0, cb = 0;
                int.TryParse(colors[0], out cr);
                int.TryParse(colors[1], out cg);
                int.TryParse(colors[2], out cb);
                m_Color = new Color(cr / 255.0f, cg / 255.0f, cb / 255.0f);
            }
        }
    }

    private void _UpdateParamater()
	{
		// Needs both endpoint sets; without them the cached fields keep their values. m_GrawType
		// is read without its own check, so it must be set whenever the other two are.
		if (m_Level1Param != null && m_LevelMaxParam != null) {
			int level = m_iLevel;
			// Levels 0 and -1 from the lock sentinels are treated as level 1, which gives the
			// level-1 values.
			if (level <= 0) {
				level = 1;
			}
			m_iSubCharIncidence = _GetIncidence (level, m_Level1Param.SubCharIncidence, m_LevelMaxParam.SubCharIncidence, m_GrawType.SubCharIncidence);
			m_iBananaIncidence = _GetIncidence (level, m_Level1Param.BananaIncidence, m_LevelMaxParam.BananaIncidence, m_GrawType.BananaIncidence);
			m_iBatchyIncidence = _GetIncidence (level, m_Level1Param.BatchyIncidence, m_LevelMaxParam.BatchyIncidence, m_GrawType.BatchyIncidence);
			m_iHangtime = _GetIncidence (level, m_Level1Param.Hangtime, m_LevelMaxParam.Hangtime, m_GrawType.Hangtime);
			m_iInvincibleTime = _GetIncidence (level, m_Level1Param.InvincibleTime, m_LevelMaxParam.InvincibleTime, m_GrawType.InvincibleTime);
		}
    }

    /// <summary>
    /// 指定レベル、パラメーターから発生率を求める
    /// </summary>
    /// <returns>The incidence.</returns>
    /// <param name="level">Level.</param>
    /// <param name="lowParam">Low.</param>
    /// <param name="maxParam">Max.</param>
    private int _GetIncidence(int level, float lowParam, float maxParam, float graw ){
        // level (current , max)
        float t = (float)(level - 1) / (float)(PlayerParam.sMaxLevel-1);

        // The selector is the growth-type value for the same stat, so each of the five values can
        // follow its own curve. Curve 0 rises fast, then slows: about 0.7 of the range by the
        // midpoint. With sMaxLevel 100, level 49 gives 1.4*48/99 = 0.679, level 50 gives 0.6*49/99
        // + 0.4 = 0.697, and level 100 gives exactly 1. Example: low 10 and max 50 at level 100
        // returns 10 + 40 = 50.
        if (graw == 0)
        {
            //0 .. 0.7
            float low = 0.7f;
            // 0.7 .. 1
            float high = 0.3f;
            if( level < PlayerParam.sMaxLevel / 2.0f ){
                // The int cast truncates toward zero, so fractional results are dropped before
                // they are cached.
                return (int)((t* low * 2.0f) * (maxParam - lowParam) + lowParam);		
            }else{
                return (int)(((t*high*2.0f)+low-high) * (maxParam-lowParam) + lowParam);
            }
        }else if( graw == 1)
        {
            //0 .. 0.2
            float low = 0.2f;
            // 0.8 .. 1
            float high = 0.8f;
            // Curve 1 starts slowly. It covers about 0.2 of the range by the midpoint (level 50
            // gives 1.6*49/99 - 0.6 = 0.192), then the rest by sMaxLevel.
            if( level < PlayerParam.sMaxLevel / 2.0f ){
                return (int)(t*low*2.0f * (maxParam - lowParam) + lowParam);
            }else{
                return (int)(((t*high*2.0f)+low-high) * (maxParam-lowParam) + lowParam);
            }
        }else{
            // Any other selector value gives a straight line. For example, low 10 and max 50 at
            // level 50 gives 49/99*40 + 10 = 29.8, truncated to 29.
            return (int)(t*(maxParam-lowParam) + lowParam);
        }

    }

    /// <summary>
    /// レベルを再チェック
    /// </summary>
    private void _SetLevel(){
        // Negative experience marks a locked character and skips the table.
        if (m_iCorrected >= 0) {
    		// Until the table is loaded, the level is left unchanged.
    		if (sExperiences != null) {
    			int total = 0;
    			// sExperiences holds the experience needed for each level step, and the running
    			// total finds the first cumulative threshold that the experience is below. With
    			// [10, 20, 30], experience 15 is below 30 at index 1, so the level is 2.
    			// Experience 60 reaches every total and sets sMaxLevel, whatever the table's
    			// length.
    			for(int i=0; i<sExperiences.Count; i++)
    			{
    				total += sExperiences[i];
    				if( m_iCorrected < total )
    				{
                        // Recomputes only on a real level change, so assigning experience within
                        // the same level keeps any values set through the setters.
                        if (m_iLevel != i + 1)
                        {
                            m_iLevel = i + 1;
                            _UpdateParamater();
                        }
    					break;
    				}
    				else if( i+1 == sExperiences.Count )
    				{
    					m_iLevel = sMaxLevel;
    					_UpdateParamater();
    				}
    			}

    		}
        }else{
	        // Toggles between sentinels: a level below 1 becomes 1, and any other level becomes
	        // -1.
	        if( m_iLevel < 1 ){
		        m_iLevel = 1;
	        }else{
		        m_iLevel = -1;
	        }
	        _UpdateParamater();
        }
    }
    
	/// <summary>
	/// 次のレベルに上がるためのスコア	
	/// </summary>
	/// <returns>The experiences.</returns>
	public int NextExperiences()
	{
		// A level of -1 is resolved by _SetLevel, and the call still returns -1.
		if( m_iLevel == -1 ){
			_SetLevel();
		}else if( m_iLevel > 0 && m_iLevel < sMaxLevel){
			int total = 0;
			// Experience remaining to the next level. With [10, 20, 30], level 2 and experience
			// 15, the total is 30 and 15 is returned. sExperiences must have at least m_iLevel
			// entries, and max level returns -1.
			for(int i=0; i<m_iLevel; i++)
			{
				total += sExperiences[i];
			}
			return total - m_iCorrected;
		}
		return -1;
	}
	public int NextTotalExperiences()

    { if (m_iLevel == -1) {
            _SetLevel();
        } else if (m_iLevel > 0 && m_iLevel < sMaxLevel) {
            // Size of the current level's step, for example 20 at level 2 with [10, 20, 30].
            return sExperiences[m_iLevel - 1];
        }
        return -1;
    }

    /// <summary>
    /// 子分キャラの発生操作
    /// </summary>
    /// <returns>The sub character correct.</returns>
    public int GetSubCharCorrect(){
        if( sMaxCorrected != null ){
            // sMaxCorrected holds the full-strength value, and the cached incidence is its
            // percentage: max 50 with incidence 40 gives 20. The field is read directly, without
            // the lazy getter.
            return (int)(sMaxCorrected.SubCharIncidence * (float)m_iSubCharIncidence / 100.0f);
        }
        return 0;
    }
    
    /// <summary>
	    /// バチ君補正を取得する
    /// </summary>
	    /// <returns>The batchy correct.</returns>
    public float GetBatchyCorrect(){
        if( sMaxCorrected != null ){
	        // Divided by 100 a second time, which turns the result into a fraction: max 50 with
	        // incidence 40 gives 0.2.
	        return (float)((sMaxCorrected.BatchyIncidence * (float)m_iBatchyIncidence / 100.0f)/100.0f);
        }
        return 0;
    }

    /// <summary>
    /// バナナ回転補正を取得
    /// </summary>
    /// <returns>The banana correct.</returns>
    public float GetBananaCorrect(){
        if( sMaxCorrected != null ){
	        // This goes through the BananaIncidence property, so a value still at -1 is computed
	        // before use.
	        return (float)((sMaxCorrected.BananaIncidence * (float)BananaIncidence / 100.0f)/100.0f);
        }
        return 0;
    }
    
    /// <summary>
    /// 落ちた時の待機時間補正を取得
    /// </summary>
    /// <returns>The hang time correct.</returns>
    public float GetHangTimeCorrect(){
        if( sMaxCorrected != null ){
	    	// Scaled only once: a max of 3.0 with a cached value of 50 gives 1.5.
	    	return (sMaxCorrected.Hangtime * (float)m_iHangtime / 100.0f);
        }
        return 0;
    }
    
    /// <summary>
    /// 無敵時間補正を取得
    /// </summary>
    /// <returns>The invincible time correct.</returns>
    public float GetInvincibleTimeCorrect(){
        if( sMaxCorrected != null ){
        	return (float)(sMaxCorrected.InvincibleTime * (float)m_iInvincibleTime / 100.0f);
        }
    	return 0;
    }
    
    /// <summary>
    /// レベルMAXにする
    /// </summary>
    public void SetLevelMax(){
	    // Sets the raw experience to 200 and reruns the table walk. The level becomes sMaxLevel
	    // only if 200 reaches the sum of sExperiences; otherwise it is the level that total falls
	    // into.
	    m_iCorrected = 200;
	    _SetLevel();
	    Debug.Log("Corrected:"+m_iCorrected);
    }
}

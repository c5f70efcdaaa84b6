/// <summary>
/// Holds one achievement row: its ID, level, title, genre, description and status, plus reward and
/// release conditions kept as type and value strings. The string-array constructor fills it from a
/// header row and a data row matched by column. The int properties parse the reward and release
/// values once and cache the result. GetReword marks the achievement Finish and grants coins or a
/// character through StatusManager.
/// </summary>
public class AchievementData{
	/// <summary>
	/// cGenre_Level's value is also the header name the constructor matches for the Level column.
	/// </summary>
	public const string	cGenre_PlayTime					= "PlayTime";
	public const string	cGenre_Level					= "Level";
	public const string	cGenre_UnlockCharacter			= "UnlockCharacter";
	public const string	cGenre_TotalSubCharacter		= "TotalSubCharacter";
	public const string	cGenre_HighScore				= "HighScore";
	public const string	cGenre_GameOverFromRock			= "GameOverFromRock";
	public const string	cGenre_GameOverFromTrap			= "GameOverFromTrap";
	public const string	cGenre_GameOverFromFall			= "GameOverFromFall";
	public const string	cGenre_GameOverFromTimeup		= "GameOverFromTimeup";
	public const string	cGenre_GetBananaCount			= "GetBananaCount";
	public const string	cGenre_BreakRockCount			= "BreakRockCount";
	public const string	cGenre_SuperJumpCount			= "SuperJumpCount";
	public const string	cGenre_BatchyHitCount			= "BatchyHitCount";
	public const string	cGenre_AllCostumeLevel			= "AllCostumeLevel";
	public enum DataStatus {
		Lock,
		Unlock,
		Finish,
		Hidden, 
	}
	protected int		m_iID;
	protected int		m_iLevel;
	protected string	m_Title;
	protected string	m_Reword;
	protected string	m_RewordType;
	protected string	m_RewordValue;
	protected string	m_ReleaseType;
	protected string	m_ReleaseValue;
	protected string	m_Genre;
	protected string	m_Description;
	protected DataStatus	m_Status;
	private int			m_iCounter;

	// 報酬とリリース値は数値版を準備しておく
	protected int		m_RewordIntValue = -1;	//-1は未準備,-2は準備失敗, 0以上は値をあらわす
	protected int		m_ReleaseIntValue = -1;

	public AchievementData(){
		m_Status = DataStatus.Lock;
	}
	/// <summary>
	/// Fills fields by pairing datas[i] with headers[i]; data cells beyond the header count or
	/// under an empty header are skipped, and unknown headers are ignored.
	/// </summary>
	public  AchievementData(string[] datas , string[] headers){
		m_Status = DataStatus.Lock;
		for (int i = 0; i < datas.Length; i++) {
			string title = string.Empty;
			if(i < headers.Length){
				 title = headers[i];
			}
			if(!string.IsNullOrEmpty( title )){
				if(title == "ID"){
					int result = 0;
					// An unparsable ID or Level becomes 0.
					int.TryParse( datas[i], out result );
					m_iID = result;
				}else if(title == "Genre"){
					m_Genre = datas[i];
				}else if(title == "Title"){
					m_Title = datas[i];
				}else if(title == cGenre_Level){
					int re = 0;
					int.TryParse( datas[i], out re );
					m_iLevel = re;
				}else if(title == "Reword"){
					// 内部形式で持っておく
					// [reword(or coin)]:[arg]
					string[] tmp = datas[i].Split(':');
					if(tmp.Length >= 2){
						m_RewordType = tmp[0];
						m_RewordValue = tmp[1];
					}
				}else if(title == "Release"){
					// [genre]:[value]
					string[]  tmp = datas[i].Split(':');
					if(tmp.Length >= 2){
						m_ReleaseType = tmp[0];
						m_ReleaseValue = tmp[1];
					}
				}else if(title == "Description"){
					// Turns the two-character sequence backslash-n into a real newline, then fills
					// the placeholders from the Release fields, which are only set if the Release
					// column came earlier in the row.
					m_Description = datas[i].Replace("\\n", "\n");
					m_Description = m_Description.Replace("[releaseCount]",m_ReleaseValue);
					m_Description = m_Description.Replace("[releaseType]",m_ReleaseType);
				}
			}
		}
	}

	#region プロパティ
	public int ID{
		get { return m_iID; }
	}
	public int Level {
		get { return m_iLevel; }
	}
	public string Title {
		get { return m_Title; }
        set { m_Title = value; }
    }
	public string Genre {
		get { return m_Genre; }
		set { m_Genre = value; }
	}
	public DataStatus Status{
		get { return m_Status; }
		set { m_Status = value;}
	}
	public string Description {
		get { return m_Description; }
		set { m_Description = value;}
	}
	public string RewordType {
		get { return m_RewordType; }
	}
	public string RewordValue {
		get { return m_RewordValue; }
	}
	public string ReleaseType {
		get { return m_ReleaseType; }
	}
	public string ReleaseValue {
		get { return m_ReleaseValue; }
	}
	public int Counter{
		get { return m_iCounter; }
		set { m_iCounter = value; }
	}
	public int ReleaseIntValue {
		get {
			if(m_ReleaseIntValue == -1){
				// Parses once: on success the number is cached, on failure -2 is stored and
				// returned on every later call, e.g. "50" gives 50 and "abc" gives -2.
				if(!int.TryParse( m_ReleaseValue, out m_ReleaseIntValue )){
					m_ReleaseIntValue  = -2;
				}
			}
			return m_ReleaseIntValue;
		}
	}
	public int RewordIntValue {
		get {
			if(m_RewordIntValue == -1){
				if(!int.TryParse( m_RewordValue, out m_RewordIntValue )){
					m_RewordIntValue  = -2;
				}
			}
			return m_RewordIntValue;
		}
	}
	#endregion

	#region パブリック関数
	public string GetRewordString(){
		return m_Reword;
	}
	/// <summary>
	/// 果鵡達成時に表示するメッセージをゲットする
	/// </summary>
	public string GetRewordDescription(){
		string value = "報酬：";
		// Coin types pick a label from the first digit found in the type, checked in the order 0,
		// 1, 2, then add the count; any type without "coin" is described as a character by its
		// name.
		if(m_RewordType.IndexOf("coin") >= 0){
			// コイン
			if(m_RewordType.IndexOf("0") >= 0){
				value += "銀";
			}else if(m_RewordType.IndexOf("1") >= 0){
				value += "金";
			}else if(m_RewordType.IndexOf("2") >= 0){
				value += "レア";
			}
			value += "サブキャラ　"+m_RewordValue+"体";
		}else{
			// キャラクター
			value += "キャラクター『"+m_RewordValue+"』";
		}
		return value;
	}

	/// <summary>
	/// Sets the status to Finish before granting, then dispatches on substrings of the type; coin
	/// amounts come from RewordIntValue, and a type matching no branch grants nothing.
	/// </summary>
	public virtual void GetReword(){
		Status = DataStatus.Finish;

		// 報酬付与処理
		if(m_RewordType.IndexOf("char") >= 0){
			// キャラクターの場合は解禁したり、使用値を増やしたり
			_GetLevelReword();
		}else if(m_RewordType.IndexOf("coin0") >= 0){
			StatusManager.Instance.AddCoin( RewordIntValue ,Coin.Type.Copper,true);
		}else if(m_RewordType.IndexOf("coin1") >= 0){
			StatusManager.Instance.AddCoin( RewordIntValue ,Coin.Type.Silver,true);
		}else if(m_RewordType.IndexOf("coin2") >= 0){
			StatusManager.Instance.AddCoin( RewordIntValue ,Coin.Type.Gold,true);
		}
	}
	#endregion
	/// <summary>
	/// Looks the character up by the reward value; if found, increments Corrected and unlocks it,
	/// otherwise does nothing.
	/// </summary>
	private void _GetLevelReword(){
		PlayerParam param = StatusManager.Instance.GetPlayerParamWithName(m_RewordValue);
		if(param != null){
			param.Corrected++;
			param.Unlock = true;
		}
	}
}

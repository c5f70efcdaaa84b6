/*
 * Persists player progress. The nested SaveData holds every saved value as plain fields. The outer
 * GameData component exposes those fields through accessors that all go through Data(), which
 * returns SaveData.Instance. The setters, and AddCoin unless its save flag is set, do not call
 * Save themselves, so writing out is left to Save() or SaveData.Save(). Takeover copies values
 * from older PlayerPrefs keys and a CSV file into the fields and then saves. Owned characters and
 * their levels are kept as comma-separated strings that GetHaveCharacterIDs and GetCharacterLevels
 * decode on every call.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

public class GameData : SingletonMonoBehaviour<GameData> {
    //スコア上限
    public const int SCORE_COUNT_STOP = 99999;
    //コイン上限
    private const int COIN_COUNT_STOP = 99999;

    /// <summary>
    /// データの構造
    /// </summary>
	public class SaveData : SavableSingleton<SaveData> {
        //パラメータ
        public int AppVersion;                                                 // アプリバージョン.
        public int SelectPlayerParamID;                                        // 選択したキャラクターのパラメータID
        public int BatchyIconCorrectNum;                                       // バッチーアイコンを正しくひっくり返して渡した回数
        public bool IsShowContinue;                                            // コンティニューが表示されていた
        public int PlayCounter;                                                // プレイ回数.
        public PlayCounterManager.PlayMode PlayMode;                           // モード
        public float HeightScore;                                              // 高さ(cm)スコア.
        public int GoldCoinCount;                                              // ゴールドメダルの取得枚数.
        public int SilverCoinCount;                                            // シルバーメダルの取得枚数.
        public int BronzeCoinCount;                                            // ブロンズメダルの取得枚数.
        public DateTime LastGiftTime;                                          // プレゼント受取最終時間.
        public string HaveCharacterIDs = string.Empty;                         // 所持しているキャラクターのIDの文字列
        public string CharacterLevels = string.Empty;                          // 各キャラクターのレベルの文字列
        public float GameOverPosX;                                          //ゲームオーバー時の座標.
        public float GameOverPosY;                                          //ゲームオーバー時の座標.
        public float GameOverPosZ;                                          //ゲームオーバー時の座標.
        public float GameOverRotationY;                                     //ゲームオーバー時のY回転.
        public int GameoverCountRock;                                       //ゲームオーバー原因＞岩に当たった 回数
        public int GameOverCountTrap;                                       //ゲームオーバー原因＞置物に当たった 回数
        public int GameOverCountFall;                                       //ゲームオーバー原因＞落下 回数
        public int GameOverCountTimeup;                                     //ゲームオーバー原因＞Timeup 回数
        public int GetBananaCount;                                          //バナナを取った数
        public int BreakRockCount;                                          //岩を砕いた数
        public int SuperJumpCount;                                          //スーパージャンプした数
        public int BatchyHitCount;                                          //バッチーを当てた数
        public int Round1SendScore;                                         // round1へ送信したスコア
        public string RewardedAchievement;                                  // 受け取ったアチーブメント

        /// <summary>
        /// The constructor defers to Init, so a fresh instance and one cleared by GameData.Reset
        /// start from the same defaults.
        /// </summary>
        public SaveData() {
            Init();
        }
        
        /// <summary>
        /// Sets every field back to its default: zero counts and scores, Tutorial1 mode,
        /// DateTime.MinValue for the gift time, and empty strings for the character and achievement
        /// strings. A field added to the class needs a matching line here so it is cleared along
        /// with the others.
        /// </summary>
        public void Init() {
            SelectPlayerParamID = 0;
            BatchyIconCorrectNum = 0;
            IsShowContinue = false;
            AppVersion = 0;
            PlayCounter = 0;
            PlayMode = PlayCounterManager.PlayMode.Tutorial1;
            HeightScore = 0f;
            GoldCoinCount = 0;
            SilverCoinCount = 0;
            BronzeCoinCount = 0;
            LastGiftTime = DateTime.MinValue;
            HaveCharacterIDs = string.Empty;
            CharacterLevels = string.Empty;
            GameOverPosX = 0f;                                          //ゲームオーバー時の座標.
            GameOverPosY = 0f;                                          //ゲームオーバー時の座標.
            GameOverPosZ = 0f;                                          //ゲームオーバー時の座標.
            GameOverRotationY =0f;
            Round1SendScore = 0;
            GameoverCountRock = 0;
            GameOverCountTrap = 0;
            GameOverCountFall = 0;
            GameOverCountTimeup = 0;
            GetBananaCount = 0;
            BreakRockCount = 0;
            SuperJumpCount = 0;
            BatchyHitCount = 0;
            
            RewardedAchievement = string.Empty;
        }
        /// <summary>
        /// アチーブメントの保存パス
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string _GetAchievementSavePath(string fileName) {
            string path = string.Empty;
            
            // Builds the path by plain concatenation under Application.persistentDataPath, e.g.
            // fileName "a.csv" gives persistentDataPath followed by "/a.csv".
            path = Application.persistentDataPath + "/" + fileName;

            return path;
        }

        /// <summary>
        /// 旧データからの移行
        /// </summary>
        public void Takeover() {
            // Some legacy key names differ from the field names (heightRecord, copperCoinsCount
            // feeding BronzeCoinCount, selectPlayerParamID). Each key must stay exactly as
            // written, or the old value is silently replaced by the default.
            PlayCounter = PlayerPrefs.GetInt("PlayCounter", 0);
            PlayMode = (PlayCounterManager.PlayMode)PlayerPrefs.GetInt("PlayMode", 0);
            HeightScore = PlayerPrefs.GetFloat("heightRecord", 0);
            GoldCoinCount = PlayerPrefs.GetInt("goldCoinsCount", 0);
            SilverCoinCount = PlayerPrefs.GetInt("silverCoinsCount", 0);
            BronzeCoinCount = PlayerPrefs.GetInt("copperCoinsCount", 0);
            string lastDateTime = PlayerPrefs.GetString("lastGiftTime", string.Empty);
            // Only a non-empty stored string is parsed, so a missing key leaves LastGiftTime
            // unchanged. DateTime.Parse uses the current culture and throws on text it cannot
            // read, and nothing here catches that.
            if (!string.IsNullOrEmpty(lastDateTime)) {
                LastGiftTime = DateTime.Parse(lastDateTime);
            }
            HaveCharacterIDs = PlayerPrefs.GetString("haveCharacterIDs", string.Empty);
            CharacterLevels = PlayerPrefs.GetString("CharacterLevels", string.Empty);
            string gameOver = PlayerPrefs.GetString("GameOverPosition");
            // The old position is one string "x,y,z" parsed with the invariant culture, so the
            // decimal separator must be a period, e.g. "1.5,2,0.25" gives 1.5, 2 and 0.25. A
            // string with fewer than three parts throws IndexOutOfRangeException here.
            if ( !string.IsNullOrEmpty(gameOver) ) {
                string[] temp = gameOver.Split(',');
                GameOverPosX = float.Parse(temp[0], System.Globalization.CultureInfo.InvariantCulture);
                GameOverPosY = float.Parse(temp[1], System.Globalization.CultureInfo.InvariantCulture);
                GameOverPosZ = float.Parse(temp[2], System.Globalization.CultureInfo.InvariantCulture);
            }
            GameOverRotationY = PlayerPrefs.GetFloat("GameOverRotationY",0);
            GameoverCountRock = PlayerPrefs.GetInt("GameOverCountRock",0);
            GameOverCountTrap = PlayerPrefs.GetInt("GameOverCountTrap",0);
            GameOverCountFall = PlayerPrefs.GetInt("GameOverCountFall",0);
            GameOverCountTimeup = PlayerPrefs.GetInt("GameOverCountTimeup",0);
            GetBananaCount = PlayerPrefs.GetInt("GetBananaCount",0);
            BreakRockCount = PlayerPrefs.GetInt("BreakRockCount",0);
            SuperJumpCount = PlayerPrefs.GetInt("SuperJumpCount",0);
            BatchyHitCount = PlayerPrefs.GetInt("BatchyHitCount",0);
            SelectPlayerParamID = PlayerPrefs.GetInt("selectPlayerParamID", 0);
            BatchyIconCorrectNum = PlayerPrefs.GetInt("BatchyIconCorrectNum", 0);
            // The legacy flag was stored as an int, and only 1 counts as true.
            IsShowContinue = (PlayerPrefs.GetInt("IsShowContinue", 0) == 1);
            //達成アチーブメント処理
            string achievementPlayerPrefsPath = _GetAchievementSavePath("achievementFinishData.csv");

            // Only the first line of the file is read into RewardedAchievement. An empty file
            // makes ReadLine return null, so the field becomes null rather than empty. Read errors
            // are only logged.
            if (System.IO.File.Exists(achievementPlayerPrefsPath)) {
                try {

                    StreamReader sr = new StreamReader(achievementPlayerPrefsPath);
                    string achievementString = sr.ReadLine();
                    RewardedAchievement = achievementString;
                    sr.Close();

                } catch (Exception e) {
                    Debug.Log(e.Message);
                }
            }
            //アチーブメント完了
            StatusManager.Instance.AchievementManager.SetFinishAchievement();

            // The save comes after the achievement step and before SetCharacterInfo, so the
            // migrated values are written out before the character data is rebuilt from them.
            GameData.SaveData.Save();
            Debug.Log("HaveCharacterIDs:" + HaveCharacterIDs);
            Debug.Log("CharacterLevels:" + CharacterLevels);
            StatusManager.Instance.SetCharacterInfo();
        }
    }
    
    //*************************************************
    
    /// <summary>
    /// ゲームオーバー時の座標アクセサ.
    /// </summary>
    public Vector3 GameOverPosition {
        get {
            // Reassembles the Vector3 from the three stored floats, and the setter splits it the
            // same way, so callers never touch the separate fields.
            return new Vector3(Data().GameOverPosX, Data().GameOverPosY, Data().GameOverPosZ);
        }
        set {
            Data().GameOverPosX = value.x;
            Data().GameOverPosY = value.y;
            Data().GameOverPosZ = value.z;
        }
    }

    /// <summary>
    /// 距離アクセサ(メートル単位で保存していく).
    /// </summary>
    public float HeightScore {
        get {
            return Data().HeightScore;
        }
        set {

            // The value is stored first and then clamped at the top, e.g. setting 123456.5 leaves
            // 99999. There is no lower bound, so negative values are kept as given.
            Data().HeightScore = value;

            //上限
            if (Data().HeightScore > SCORE_COUNT_STOP) {
                Data().HeightScore = SCORE_COUNT_STOP;
            }
        }
    }
    
    /// <summary>
    /// 金コイン枚数アクセサ.
    /// </summary>
    public int GoldCoinsCount {
        get { return Data().GoldCoinCount; }
    }
    
    /// <summary>
    /// 銀コイン枚数アクセサ.
    /// </summary>
    public int SilverCoinCount {
        get { return Data().SilverCoinCount; }
    }
    
    /// <summary>
    /// 銅コイン枚数アクセサ.
    /// </summary>
    public int BronzeCoinCount {
        get { return Data().BronzeCoinCount; }
    }
    //*************************************************

    /// <summary>
    /// 初期化.
    /// </summary>
    public new void Awake() {
        // 存在チェック.
        if (this != SingletonMonoBehaviour<GameData>.Instance) {
            // When a different instance is already registered, this destroys only this component,
            // not its GameObject, and returns before DontDestroyOnLoad.
            Destroy(this);
            return;
        }
        
        // シーンを跨いでもオブジェクトを破棄しない.
        DontDestroyOnLoad(this.gameObject);
    }
    
    void Start() {
    }
    
    /// <summary>
    /// セーブデータクラスのアクセサ.
    /// </summary>
    public GameData.SaveData Data() {
        // Every accessor in this class reads and writes through here, so they all share one
        // SaveData instance.
        return GameData.SaveData.Instance;
    }
    
    /// <summary>
    /// セーブ.
    /// </summary>
    public void Save() {
        // Times the save and logs the elapsed milliseconds.
        DateTime start = System.DateTime.Now;
        GameData.SaveData.Save();
        Debug.Log((System.DateTime.Now - start).TotalMilliseconds);
    }

    public void Reset() {
        SaveData.Reset();
        // Init runs after SaveData.Reset on whatever instance SaveData.Instance then returns, so
        // that instance ends up with default field values.
        SaveData.Instance.Init();
    }
    
    //*************************************************
    // コインの取得枚数を加算.
    public void AddCoin(int addNum, Coin.Type type, bool save = false) {
        // Only Gold, Silver and Copper are handled, with Copper going to BronzeCoinCount; other
        // types change nothing. addNum is added unchecked, so negatives subtract and there is no
        // upper clamp.
        if (type == Coin.Type.Gold) {
            Data().GoldCoinCount += addNum;
        } else if (type == Coin.Type.Silver) {
            Data().SilverCoinCount += addNum;
        } else if (type == Coin.Type.Copper) {
            Data().BronzeCoinCount += addNum;
        }
        
        // Saves only when asked and when the amount is non-zero, so a zero amount never triggers a
        // save.
        if (addNum != 0 && save) {
            Save();
        }
    }
    
    /// <summary>
    /// 所持しているキャラクターのIDの一覧
    /// </summary>
    /// <returns></returns>
    public List<int> GetHaveCharacterIDs() {
        string idString = Data().HaveCharacterIDs;
        List<int> ids = new List<int>();
        if (!string.IsNullOrEmpty(idString)) {
            // Splits on commas and keeps entries that parse as int, in stored order with
            // duplicates kept, e.g. "1,3,x,5" gives [1, 3, 5]. A null or empty string gives an
            // empty list.
            string[] allIdString = idString.Split(',');
            for (int i = 0; i < allIdString.Length; i++) {
                int addID = -1;
                if (int.TryParse(allIdString[i], out addID)) {
                    ids.Add(addID);
                }
            }
        }
        return ids;
    }
    
    /// <summary>
    /// 各キャラクターのレベルの一覧
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetCharacterLevels() {
        string levelString = Data().CharacterLevels;
        Dictionary<int, int> levels = new Dictionary<int, int>();
        if (!string.IsNullOrEmpty(levelString)) {
            // Each comma-separated entry is "ID_Level". Entries without an underscore are skipped
            // and the first entry for an ID wins, e.g. "1_3,2_5,1_9,7" gives {1:3, 2:5}.
            string[] allLevelString = levelString.Split(',');
            for (int i = 0; i < allLevelString.Length; i++) {
                string[] IDAndLevel = allLevelString[i].Split('_');
                if (IDAndLevel.Length >= 2) {
                    int ID = -1;
                    int Level = 0;
                    // TryParse writes 0 when parsing fails, so an unreadable ID becomes key 0 and
                    // an unreadable level becomes 0, whatever the starting values were.
                    int.TryParse(IDAndLevel[0], out ID);
                    int.TryParse(IDAndLevel[1], out Level);
                    if (!levels.ContainsKey(ID)) {
                        levels.Add(ID, Level);
                    }
                }
            }
        }
        return levels;
    }
}

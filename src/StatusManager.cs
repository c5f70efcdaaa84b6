/*
 * Holds the game's shared runtime state behind a static Instance: debug toggles, sound, reminder
 * and language settings, the character roster, balance tables and friend entries. Most persistent
 * counters are forwarded to GameData's data object rather than kept here. Awake restores settings
 * from PlayerPrefs, rebuilds the roster from the character IDs and levels stored in GameData, and
 * loads the balance table, so callers should rely on the roster and balance lookups only after
 * this component has awoken. During play, the Add... methods and coin helpers update GameData,
 * while the gacha, level-up and gift checks read the same roster and coin totals. Pausing or
 * quitting writes the roster back into GameData and the settings into PlayerPrefs through
 * SaveAllData.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using ValrevelSettingTool;
using UnityEngine;

#endregion

/// <summary>
///     ステータスマネージャー
/// </summary>
public class StatusManager : MonoBehaviour
{
    /// <summary>
    ///     ガチャ方法
    /// </summary>
    public enum GachaOption
    {
        /// <summary>
        ///     対象のレアモードをロックする
        /// </summary>
        Reality_Lock,

        /// <summary>
        ///     対象のレアモードでガチャ制限する
        /// </summary>
        Reality_Limit
    }

    /// <summary>
    ///     結果画面のタイプ
    /// </summary>
    public enum ResultPanelType
    {
        None,
        Incentive,
        Gift,
        Gacha
    }

    /// <summary>
    ///     セーブデータ用キー
    /// </summary>
    private const string ST_REMAINDER = "remainder";
    /// <summary>
    /// PlayerPrefs key for the sound flag, stored as 1 for on and 0 for off; Awake treats a missing
    /// key as on.
    /// </summary>
    private const string ST_SOUND = "soundPlay";
    /// <summary>
    /// PlayerPrefs key holding the raw integer value of the chosen SystemLanguage, including
    /// Unknown.
    /// </summary>
    private const string ST_LANGUAGE = "language";
    /// <summary>
    /// Upper bound for the Add... statistic counters below; once a counter reaches 999 it stops
    /// increasing.
    /// </summary>
    private const int OTHER_COUNT_STOP = 999;

    /// <summary>
    ///     シングルトンインスタンス
    /// </summary>
    private static StatusManager s_StatusManager;

    private bool m_isPowerSave;

    /// <summary>
    ///     キャラクターの影の描画を行うかどうか
    /// </summary>
    private bool m_isNotShadow;
    /// <summary>
    /// Reminder flag loaded from PlayerPrefs in Awake (missing key means off) and checked once in
    /// Start to request notification permission.
    /// </summary>
    private bool m_isRemainder;
    /// <summary>
    /// Mirrors the sound setting; always change it through IsSound so AudioListener.volume stays in
    /// step.
    /// </summary>
    private bool m_isSound;

    /// <summary>
    ///     プレイヤーデータを保持用のHashTable
    /// </summary>
    private Hashtable m_FriendsDatas;
    private int m_iPreviewPlayCounter;

    /// <summary>
    ///     おすすめゲーム表示を行うかどうか
    /// </summary>
    private int m_iRecomenShowAfterCount;

    /// <summary>
    ///     キャラクター設定ファイル
    /// </summary>
    private GorioAsset m_GorioAsset;

    /// <summary>
    ///     被ダメージなし
    /// </summary>
    private bool m_isNoDead;

    /// <summary>
    ///     デバッグ用-スーパージャンプボタン
    /// </summary>
    private bool m_isShowSuperJumpButton;

    /// <summary>
    ///     デバッグ用-バナナボタン
    /// </summary>
    private bool m_isShowBananaButton;

    /// <summary>
    ///     デバッグ用-コインボタン
    /// </summary>
    private bool m_isShowCoinButton;

    /// <summary>
    ///     バランス情報表示
    /// </summary>
    private bool m_isShowBalanceInfo;

    /// <summary>
    ///     拡大率ボタン
    /// </summary>
    private bool m_isShowGameScaleButton;

    /// <summary>
    ///     デバッグガチャボタン
    /// </summary>
    private bool m_isShowDebugGachaButton;

    /// <summary>
    ///     デバッグレベルアップボタン
    /// </summary>
    private bool m_isShowDebugLevelupButton;

    /// <summary>
    ///     時間停止表示用
    /// </summary>
    private bool m_isShowPlayInfoPanel;

    /// <summary>
    ///     デスモードかどうか
    /// </summary>
    private bool m_isDeathMode;

    /// <summary>
    ///     プレイデータ管理クラス
    /// </summary>
    private PlayCounterManager m_PlayCountManager;

    /// <summary>
    ///     最後に動作していた
    /// </summary>
    private ResultPanelType m_LastResultPanelType = ResultPanelType.None;

    /// <summary>
    ///     マネージャー達
    /// </summary>
    [SerializeField] private GameSettingManager m_GameSettingManager;
    /// <summary>
    /// Assigned in the inspector; Reset only calls into it when it is assigned.
    /// </summary>
    [SerializeField] private AchievementManager m_AchievementManager;

    /// <summary>
    ///     バランス設定管理が
    /// </summary>
    private GameBalanceManager m_BalanceManager;
    /// <summary>
    /// Unknown means "follow the device language": the Language getter substitutes
    /// Application.systemLanguage while this stays Unknown.
    /// </summary>
    private SystemLanguage m_Language = SystemLanguage.Unknown;

    /// <summary>
    ///     ゲーム画面の拡大率
    /// </summary>
    private float m_fGameScale = 1f;

    #region BASIC

    /// <summary>
    ///     コンストラクタ
    /// </summary>
    public StatusManager()
    {
        // The most recently constructed instance becomes Instance.
        s_StatusManager = this;
        // The table is created here rather than in Awake, so FriendsDatas is non-null as soon as
        // the object exists.
        m_FriendsDatas = new Hashtable();
    }

    /// <summary>
    ///     インスタンスを取得します
    /// </summary>
    public static StatusManager Instance
    {
        // Returns null until an instance has been constructed.
        get { return s_StatusManager; }
    }

    /// <summary>
    ///     デバッグモードかどうか
    /// </summary>
    public bool IsDebugMode
    {
        // Switches exactly the eight debug flags together; the play-info panel and death mode are
        // not touched.
        set
        {
            m_isNoDead = value;
            m_isShowSuperJumpButton = value;
            m_isShowBananaButton = value;
            m_isShowCoinButton = value;
            m_isShowDebugGachaButton = value;
            m_isShowDebugLevelupButton = value;
            m_isShowBalanceInfo = value;
            m_isShowGameScaleButton = value;
        }

        get
        {
            // Reads true only when all eight flags are on, so turning any single one off through
            // its own property makes this read false.
            return m_isNoDead
                   && m_isShowCoinButton
                   && m_isShowSuperJumpButton
                   && m_isShowDebugGachaButton
                   && m_isShowBananaButton
                   && m_isShowBalanceInfo
                   && m_isShowGameScaleButton
                   && m_isShowDebugLevelupButton;
        }
    }

    /// <summary>
    ///     ダメージを受けないかどうか
    /// </summary>
    public bool NoDead
    {
        get { return m_isNoDead; }
        set { m_isNoDead = value; }
    }

    /// <summary>
    ///     スーパージャンプボタンを表示するか
    /// </summary>
    public bool IsShowSuperJumpButton
    {
        get { return m_isShowSuperJumpButton; }
        set { m_isShowSuperJumpButton = value; }
    }

    /// <summary>
    ///     バナナボタンを表示するか
    /// </summary>
    public bool IsShowBananaButton
    {
        get { return m_isShowBananaButton; }
        set { m_isShowBananaButton = value; }
    }

    /// <summary>
    ///     コインボタンを表示するか
    /// </summary>
    public bool IsShowCoinButton
    {
        get { return m_isShowCoinButton; }
        set { m_isShowCoinButton = value; }
    }

    /// <summary>
    ///     デバッグガチャボタンを表示するか
    /// </summary>
    public bool isShowDebugGachaButton
    {
        get { return m_isShowDebugGachaButton; }
        set { m_isShowDebugGachaButton = value; }
    }

    /// <summary>
    ///     デバッグレベルアップボタンを表示するか
    /// </summary>
    public bool isShowDebugLevelupButton
    {
        get { return m_isShowDebugLevelupButton; }
        set { m_isShowDebugLevelupButton = value; }
    }

    /// <summary>
    ///     バランス設定情報を表示するかどうか
    /// </summary>
    public bool IsShowBalanceInfo
    {
        get { return m_isShowBalanceInfo; }
        set { m_isShowBalanceInfo = value; }
    }

    /// <summary>
    ///     拡大率表示ボタンを表示するかどうか
    /// </summary>
    public bool IsShowGameScaleButton
    {
        get { return m_isShowGameScaleButton; }
        set { m_isShowGameScaleButton = value; }
    }

    /// <summary>
    ///     コンティニューの表示可能状況を返します
    /// </summary>
    public bool IsShowContinue
    {
        // Stored in GameData's data object, so it persists with GameData and is cleared by Reset.
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().IsShowContinue; }
        set { SingletonMonoBehaviour<GameData>.Instance.Data().IsShowContinue = value; }
    }

    /// <summary>
    ///     ゲームの時間停止用パネルを表示するかどうか
    /// </summary>
    public bool IsShowPlayInfoPanel
    {
        get { return m_isShowPlayInfoPanel; }
        set { m_isShowPlayInfoPanel = value; }
    }

    /// <summary>
    ///     デスモードかどうか
    /// </summary>
    public bool IsDeathMode
    {
        set { m_isDeathMode = value; }
        get { return m_isDeathMode; }
    }

    /// <summary>
    ///     拡大率を返します
    /// </summary>
    public float GameScale
    {
        get
        {
            // The stored scale only applies while the scale button is enabled; otherwise callers
            // always get 1, so a stale scale is ignored when debug mode is off.
            if (m_isShowGameScaleButton)
            {
                return m_fGameScale;
            }
            else
            {
                return 1f;
            }
        }

        // Stored even while the button is hidden; it takes effect once the flag is turned on.
        set { m_fGameScale = value; }
    }

    /// <summary>
    ///     リマインダー通知を行うかどうか
    /// </summary>
    public bool IsRemainder
    {
        set { m_isRemainder = value; }
        get { return m_isRemainder; }
    }

    /// <summary>
    ///     音のオンオフ
    /// </summary>
    public bool IsSound
    {
        set
        {
            // Setting the property also drives the global AudioListener volume, muting all audio
            // at 0 and restoring full volume at 1.
            m_isSound = value;
            if (m_isSound)
            {
                AudioListener.volume = 1;
            }
            else
            {
                AudioListener.volume = 0;
            }
        }

        get { return m_isSound; }
    }

    /// <summary>
    ///     最高記録を返します
    /// </summary>
    public float HeightRecord
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().HeightScore; }
        set { SingletonMonoBehaviour<GameData>.Instance.Data().HeightScore = value; }
    }

    /// <summary>
    ///     金コインの合計枚数を返します
    /// </summary>
    public int GoldCoinsCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.GoldCoinsCount; }
    }

    /// <summary>
    ///     銀コインの合計枚数を返します
    /// </summary>
    public int SilverCoinsCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.SilverCoinCount; }
    }

    /// <summary>
    ///     銅コインの合計枚数を返します
    /// </summary>
    public int CopperCoinsCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.BronzeCoinCount; }
    }

    /// <summary>
    ///     ゲームを遊んだ回数を返します
    /// </summary>
    public int PlayCount
    {
        // Yields 0 before Awake has created the play counter manager.
        get { return m_PlayCountManager == null ? 0 : m_PlayCountManager.PlayCounter; }
    }

    /// <summary>
    ///     プレイカウンターマネージャー
    /// </summary>
    public PlayCounterManager PlayCounterManager { get { return m_PlayCountManager; } }

    /// <summary>
    ///     落石が落ちてゲームオーバーになった回数
    /// </summary>
    public int GameOverCountFromRock
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().GameoverCountRock; }
    }

    /// <summary>
    ///     罠に当たって死んだ回数
    /// </summary>
    public int GameOverCountFromTrap
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountTrap; }
    }

    /// <summary>
    ///     奈落に落ちて死んだ回数
    /// </summary>
    public int GameOverCountFromFall
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountFall; }
    }

    /// <summary>
    ///     タイムアップで死んだ回数
    /// </summary>
    public int GameOverCountFromTimeUp
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountTimeup; }
    }

    /// <summary>
    ///     バナナを取った回数
    /// </summary>
    public int GetBananaCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().GetBananaCount; }
    }

    /// <summary>
    ///     岩を壊した回数
    /// </summary>
    public int BreakRockCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().BreakRockCount; }
    }

    /// <summary>
    ///     大ジャンプで岩を飛び越した回数
    /// </summary>
    public int SuperJumpCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().SuperJumpCount; }
    }

    /// <summary>
    ///     パッチーの攻撃に当たった回数
    /// </summary>
    public int BatchyHitCount
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().BatchyHitCount; }
    }

    /// <summary>
    ///     言語
    /// </summary>
    public SystemLanguage Language
    {
        // The device language is substituted only on read; the field keeps Unknown, so SaveAllData
        // persists "follow device" rather than the resolved language.
        get { return m_Language == SystemLanguage.Unknown ? Application.systemLanguage : m_Language; }
        set { m_Language = value; }
    }

    /// <summary>
    ///     ガチャプレゼント時間
    /// </summary>
    public int LimitGiftTime { get { return 15; } }

    /// <summary>
    ///     前回貰った時間
    /// </summary>
    public DateTime LastGiftTime
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().LastGiftTime; }
        set { SingletonMonoBehaviour<GameData>.Instance.Data().LastGiftTime = value; }
    }

    /// <summary>
    ///     最後のリザルトタイプ
    /// </summary>
    public ResultPanelType LastResultPanelType { get { return m_LastResultPanelType; } set { m_LastResultPanelType = value; } }

    /// <summary>
    ///     選択キャラクターパラメーターのID
    /// </summary>
    public int SelectPlayerParamID
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().SelectPlayerParamID; }
        set
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().SelectPlayerParamID = value;
            // Reads the value back after writing it, and death mode is recomputed from it: ID 37
            // turns death mode on, any other ID turns it off. SetCharacterInfo applies the same
            // rule on load.
            if (SingletonMonoBehaviour<GameData>.Instance.Data().SelectPlayerParamID == 37)
            {
                m_isDeathMode = true;
            }
            else
            {
                m_isDeathMode = false;
            }
        }
    }

    /// <summary>
    ///     フレンド情報を返します。
    /// </summary>
    public Hashtable FriendsDatas
    {
        get { return m_FriendsDatas; }
    }

    /// <summary>
    ///     ゴリオ設定ファイルを返します
    /// </summary>
    public GorioAsset GorioAsset
    {
        get { return m_GorioAsset; }
    }

    /// <summary>
    ///     ゲーム設定を返します
    /// </summary>
    public GameSettingManager GameSettingManager
    {
        get { return m_GameSettingManager; }
    }

    /// <summary>
    ///     実績マネージャを返します
    /// </summary>
    public AchievementManager AchievementManager
    {
        get { return m_AchievementManager; }
    }

    /// <summary>
    ///     バランス設定マネージャを返します
    /// </summary>
    public GameBalanceManager BalanceManager
    {
        get { return m_BalanceManager; }
    }

    /// <summary>
    ///     正解したパッチーの表示回数を取得、設定します
    /// </summary>
    public int BatchyIconCorrectNum
    {
        get { return SingletonMonoBehaviour<GameData>.Instance.Data().BatchyIconCorrectNum; }
        set { SingletonMonoBehaviour<GameData>.Instance.Data().BatchyIconCorrectNum = value; }
    }

    /// <summary>
    ///     初期化します
    /// </summary>
    public void Awake()
    {
        // The play counter manager is created first because GetUnit and PlayCount depend on it.
        m_PlayCountManager = new PlayCounterManager();
        m_PlayCountManager.SetUp();
        // A missing key falls back to Unknown, which means the device language is used.
        m_Language = (SystemLanguage)PlayerPrefs.GetInt(ST_LANGUAGE, (int)SystemLanguage.Unknown);
        m_isRemainder = PlayerPrefs.GetInt(ST_REMAINDER, 0) == 1;
        // Goes through the property rather than the field so the AudioListener volume is applied
        // at startup.
        IsSound = PlayerPrefs.GetInt(ST_SOUND, 1) == 1;
        // Rebuilds the roster from GameData's saved IDs and levels; this must run before any
        // roster query such as CanLevelup or GetRandomPlayerParam.
        SetCharacterInfo();
        m_BalanceManager = new GameBalanceManager();
        // Balance data is loaded from the resource path "Data/GameBalance"; GetUnit and
        // GetCoinUnit return null until this has run.
        m_BalanceManager.Load("Data/GameBalance");
        SocialRankingManager.Auth();
    }

    private void Start()
    {
        if (m_isRemainder)
        {
            // Permission is requested only when reminders were enabled in the saved settings.
            LocaleNotificationManager.Instance.PermitNotification();
        }
    }

    private void Update()
    {
    }

    /// <summary>
    ///     レベルアップ可能なキャラクターがいるかどうか
    /// </summary>
    public bool CanLevelup()
    {
        // Returns false when the roster is not loaded yet.
        if (m_GorioAsset != null && m_GorioAsset.PlayerParams != null)
        {
            int coins = 0;
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (!list[i].IsLock)
                    {
                        // The cost of the next level is the base cost for the current level scaled
                        // by this rate. For example, a base cost of 100 with a rate of 0.5 gives
                        // 50. Level must be at least 1 for the array index.
                        float rate = list[i].NextExperiences();
                        int need = (int)(PlayerParam.sCoinExperiences[list[i].Level - 1] * rate);
                        // Rarity 2 is paid in gold; rarity 1 in silver with a 20% surcharge (50
                        // becomes 60); any other rarity in silver at the base cost. Gold and
                        // silver totals are never combined.
                        if (list[i].Reality == 2)
                        {
                            coins = GoldCoinsCount;
                        }
                        else if (list[i].Reality == 1)
                        {
                            coins = SilverCoinsCount;
                            need = (int)(need * 1.2f);
                        }
                        else
                        {
                            coins = SilverCoinsCount;
                        }
                        // Returns on the first unlocked character that is affordable; the list
                        // order does not change the answer, only how early the loop stops.
                        if (coins >= need)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    ///     ガチャ可能かどうか
    /// </summary>
    public bool CanGacha()
    {
        // Either currency alone must reach 100, so 60 gold plus 60 silver is not enough. The debug
        // gacha flag bypasses the check.
        if (GoldCoinsCount >= 100 || SilverCoinsCount >= 100 || m_isShowDebugGachaButton)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    ///     高さからバランス設定を取得します
    /// </summary>
    public GameBalanceUnit GetUnit(float height)
    {
        if (m_BalanceManager != null && m_PlayCountManager != null)
        {
            // The height is truncated to an int (12.9 becomes 12), and the active play count also
            // selects the entry, so the same height can give different units as play count
            // changes.
            return m_BalanceManager.GetUnit((int)height, m_PlayCountManager.ActivePlayCount());
        }
        return null;
    }

    /// <summary>
    ///     高さからコイン出現率設定を取得します
    /// </summary>
    public GameBalanceCoinUnit GetCoinUnit(float height)
    {
        if (m_BalanceManager != null)
        {
            // Height is truncated to an int; returns null until the balance table is loaded.
            return m_BalanceManager.GetCoinPercentageUnit((int)height);
        }
        return null;
    }

    /// <summary>
    ///     コインを追加します
    /// </summary>
    public void AddCoin(int addNum, Coin.Type type, bool save = false)
    {
        // Coin totals live in GameData; the save flag is passed through unchanged.
        SingletonMonoBehaviour<GameData>.Instance.AddCoin(addNum, type, save);
    }

    /// <summary>
    ///     アクティブなキャラクターのパラメータを返します
    /// </summary>
    public PlayerParam GetActivePlayerParam()
    {
        // Falls back to ID 0 when the saved selection matches no character, and still returns null
        // if ID 0 is also absent or the roster is not loaded.
        PlayerParam active = GetPlayerParamWithID(SingletonMonoBehaviour<GameData>.Instance.Data().SelectPlayerParamID);
        if (active != null)
        {
            return active;
        }
        return GetPlayerParamWithID(0);
    }

    /// <summary>
    ///     IDからプレイヤーパラメータを取得します
    /// </summary>
    public PlayerParam GetPlayerParamWithID(int id)
    {
        if (m_GorioAsset != null)
        {
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Linear scan; when IDs repeat, the first match in list order wins.
                    if (list[i].ID == id)
                    {
                        return list[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    ///     名前からプレイヤーパラメータを取得します
    /// </summary>
    public PlayerParam GetPlayerParamWithName(String name)
    {
        if (m_GorioAsset != null)
        {
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Name == name)
                    {
                        return list[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    ///     取得しているキャラクター郡内で一番レベルが低いものを返します
    /// </summary>
    /// <returns></returns>
    public int GetPlayerParamToLowLevel()
    {
        // Starts at 100, so the result is 100 when the roster is empty or missing, or when every
        // level is 100 or higher. Every entry is scanned, whatever its lock state.
        int level = 100;
        if (m_GorioAsset != null)
        {
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (level > list[i].Level)
                    {
                        level = list[i].Level;
                    }
                }
            }
        }
        return level;
    }

    /// <summary>
    ///     アンロック中キャラクター数　
    /// </summary>
    public int GetUnlockPlayerParamCount()
    {
        if (m_GorioAsset != null)
        {
            int cnt = 0;
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Counts only characters that start locked and have since been unlocked;
                    // characters available from the start are not counted.
                    if (!list[i].IsLock && list[i].DefaultLock)
                    {
                        cnt++;
                    }
                }
            }
            return cnt;
        }
        return 0;
    }

    /// <summary>
    ///     初期アンロックされているキャラクターの総数を返します
    /// </summary>
    public int GetDefaultLockPlayerParamCount()
    {
        if (m_GorioAsset != null)
        {
            int cnt = 0;
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].DefaultLock)
                    {
                        cnt++;
                    }
                }
            }
            return cnt;
        }
        return 0;
    }

    /// <summary>
    ///     フレンド情報を保存します。
    /// </summary>
    public void SetFriendsData(string id, string name, int score, Texture2D image = null)
    {
        FriendsData friend = null;
        // Entries are keyed by the friend ID string; an existing entry is updated in place instead
        // of being replaced.
        if (m_FriendsDatas.ContainsKey(id))
        {
            friend = m_FriendsDatas[id] as FriendsData;
        }
        else
        {
            friend = new FriendsData();
            friend.ID = id;
            m_FriendsDatas.Add(id, friend);
        }
        friend.UserName = name;
        friend.Score = score;
        // The image is always overwritten, so calling without an image clears one set earlier.
        friend.Image = image;
    }

    /// <summary>
    ///     言語を登録します
    /// </summary>
    public void SetLanguage(string language)
    {
        // A null or empty name leaves the current language unchanged.
        if (!string.IsNullOrEmpty(language))
        {
            if (language == "Japanese")
            {
                m_Language = SystemLanguage.Japanese;
            }
            else if (language == "English")
            {
                m_Language = SystemLanguage.English;
            }
            else if (language == "Italian")
            {
                m_Language = SystemLanguage.Italian;
            }
            else if (language == "Swedish")
            {
                m_Language = SystemLanguage.Swedish;
            }
            else if (language == "Spanish")
            {
                m_Language = SystemLanguage.Spanish;
            }
            else if (language == "Danish")
            {
                m_Language = SystemLanguage.Danish;
            }
            else if (language == "Turkish")
            {
                m_Language = SystemLanguage.Turkish;
            }
            else if (language == "German")
            {
                m_Language = SystemLanguage.German;
            }
            else if (language == "French")
            {
                m_Language = SystemLanguage.French;
            }
            else if (language == "Portuguese")
            {
                m_Language = SystemLanguage.Portuguese;
            }
            else if (language == "Russian")
            {
                m_Language = SystemLanguage.Russian;
            }
            else if (language == "ChineseSimplified")
            {
                m_Language = SystemLanguage.ChineseSimplified;
            }
            else if (language == "ChineseTraditional")
            {
                m_Language = SystemLanguage.ChineseTraditional;
            }
            else if (language == "Korean")
            {
                m_Language = SystemLanguage.Korean;
            }
            else
            {
                // Matching is exact and case-sensitive; any unrecognised name resets to Unknown,
                // which makes Language follow the device again.
                m_Language = SystemLanguage.Unknown;
            }
        }
    }

    #endregion BASIC

    /// <summary>
    ///     ガチャ
    /// </summary>
    public PlayerParam GetRandomPlayerParam(int reality = -1, GachaOption option = GachaOption.Reality_Limit)
    {
        if (m_GorioAsset != null)
        {
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            if (list != null)
            {
                // Reused later to hold the chosen character ID.
                int random = 0;

                // リアリティが指定されている場合
                if (reality >= 0)
                {
                    List<int> listIds = new List<int>();
                    int useReality = 0;
                    // With Reality_Lock the draw is restricted to the requested rarity; useReality
                    // stays 0 for any option not handled below.
                    if (option == GachaOption.Reality_Lock)
                    {
                        // 対象のリアリティしか取らないように
                        useReality = reality;
                    }
                    else if (option == GachaOption.Reality_Limit)
                    {
                        // Draws a value with Next(0, 100), and the branches below compare that
                        // draw with fixed thresholds.
                        random = GameManager.Random.Next(0, 100);
                        if (reality == 2)
                        {
                            Debug.Log("Rare gacha");
                            // Rare gacha: draws of 95 and up give rarity 2, 90 to 94 give rarity
                            // 0, and lower draws give rarity 1. If the draw is uniform over 0 to
                            // 99, that is 5%, 5% and 90%.
                            if (random >= 95)
                            {
                                useReality = 2;
                            }
                            else if (random >= 90)
                            {
                                useReality = 0;
                            }
                            else
                            {
                                useReality = 1;
                            }
                        }
                        else
                        {
                            Debug.Log("Normal gacha");
                            // Normal gacha, used for every requested rarity except 2: a draw of
                            // exactly 50 is the jackpot, draws below 20 give rarity 1, and the
                            // rest give rarity 0.
                            if (random == 50)
                            {
                                // ノーマルガチャ時のレアリティレア補正
                                if (PlayCounterManager.Mode != PlayCounterManager.PlayMode.NormalPlay)
                                {
                                    // Outside normal play mode the jackpot is reduced to rarity 1;
                                    // only NormalPlay mode gives rarity 2.
                                    useReality = 1;
                                }
                                else
                                {
                                    useReality = 2;
                                }
                            }
                            else if (random < 20)
                            {
                                useReality = 1;
                            }
                            else
                            {
                                useReality = 0;
                            }
                        }
                    }

                    // Only characters of the chosen rarity that are not marked NotPurchase go into
                    // the pool.
                    for (int i = 0; i < list.Count; i++)
                    {
                        // 対象のリアリティかつp購入対象じゃないキャラをストック
                        if (list[i].Reality == useReality && !list[i].NotPurchase)
                        {
                            listIds.Add(list[i].ID);
                        }
                    }
                    // Picks an ID uniformly from the pool. If no character fits, the pool is empty
                    // and indexing it throws rather than returning null.
                    random = listIds[GameManager.Random.Next(0, listIds.Count)];
                }
                else
                {
                    // With no rarity requested, every purchasable character is equally likely,
                    // whatever its rarity.
                    List<int> listIds = new List<int>();
                    for (int i = 0; i < list.Count; i++)
                    {
                        // 購入対象じゃないキャラをストック
                        if (!list[i].NotPurchase)
                        {
                            listIds.Add(list[i].ID);
                        }
                    }
                    random = listIds[GameManager.Random.Next(0, listIds.Count)];
                }
                // The chosen ID is mapped back to its parameter object.
                PlayerParam findRet = GetPlayerParamWithID(random);
                return findRet;
            }
        }
        return null;
    }

    /// <summary>
    ///     次回の取得可能時間
    /// </summary>
    /// <returns></returns>
    public TimeSpan GetNextGiftTime()
    {
        // MinValue marks "no gift taken" (see UnlockGift), which gives no wait.
        DateTime last = SingletonMonoBehaviour<GameData>.Instance.Data().LastGiftTime;
        if (last != DateTime.MinValue)
        {
            TimeSpan time = DateTime.Now - last;
            // LimitGiftTime is used as minutes here: the TimeSpan arguments are hours, minutes and
            // seconds.
            TimeSpan min = new TimeSpan(0, LimitGiftTime, 0);
            if (time < min)
            {
                // Remaining wait: a gift taken 10 minutes ago leaves 15 − 10 = 5 minutes, and one
                // taken 20 minutes ago returns zero. If the local clock moves back before the last
                // time, the elapsed time is negative and the result exceeds 15 minutes.
                return min - time;
            }
        }
        return TimeSpan.Zero;
    }

    /// <summary>
    ///     開放
    /// </summary>
    public void UnlockGift()
    {
        // Setting MinValue makes GetNextGiftTime return zero at once.
        SingletonMonoBehaviour<GameData>.Instance.Data().LastGiftTime = DateTime.MinValue;
    }

    /// <summary>
    ///     リセットします
    /// </summary>
    public void Reset()
    {
        // GameData is reset first; the continue flag and selected ID are written to its data
        // afterwards so they hold their defaults.
        SingletonMonoBehaviour<GameData>.Instance.Reset();
        if (m_PlayCountManager != null)
        {
            m_PlayCountManager.Reset();
        }
        SingletonMonoBehaviour<GameData>.Instance.Data().IsShowContinue = false;
        if (m_AchievementManager != null)
        {
            m_AchievementManager.Reset();
        }
        if (m_GorioAsset != null)
        {
            List<PlayerParam> list = m_GorioAsset.PlayerParams;
            for (int i = 0; i < list.Count; i++)
            {
                // Clears the unlock flag on every character in memory.
                list[i].Unlock = false;
            }
        }
        if (StoreManager.Instance != null)
        {
            StoreManager.Instance.ResetItem();
        }
        SingletonMonoBehaviour<GameData>.Instance.Data().SelectPlayerParamID = 0;
        m_isDeathMode = false;
        m_isShowPlayInfoPanel = false;
        // Wipes every PlayerPrefs key, but the in-memory reminder, sound and language values are
        // kept, so the next SaveAllData writes them back.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    ///     おすすめゲームを表示するかどうか
    /// </summary>
    public bool ShowRecomen()
    {
        // The first two calls after a reset always return false (counter 0 becomes 1, then 1
        // becomes 2).
        if (m_iRecomenShowAfterCount < 2)
        {
            m_iRecomenShowAfterCount++;
            return false;
        }

        // Guarantees a showing by the seventh call: the counter reaches 6 only after four
        // coin-flip misses at counts 2 to 5.
        if (m_iRecomenShowAfterCount >= 6)
        {
            m_iRecomenShowAfterCount = 0;
            return true;
        }

        // For counts 2 to 5, an odd draw shows the recommendation and restarts the cycle.
        if (GameManager.Random.Next(0, 100) % 2 == 1)
        {
            m_iRecomenShowAfterCount = 0;
            return true;
        }

        // The counter is a plain field, so the cycle restarts from zero whenever the app restarts.
        m_iRecomenShowAfterCount++;
        return false;
    }

    /// <summary>
    ///     ゲームカウンターを増加させます
    /// </summary>
    public void AddPlayCount()
    {
        if (m_PlayCountManager != null)
        {
            m_PlayCountManager.UpdatePlayCount();
        }
    }

    /// <summary>
    ///     岩によるGameOverカウントを増加させます
    /// </summary>
    public void AddGameOverCountFromRock()
    {
        // Capped at OTHER_COUNT_STOP: at 998 it becomes 999, then stays there. The counter changes
        // only in GameData memory; nothing here saves it.
        if (SingletonMonoBehaviour<GameData>.Instance.Data().GameoverCountRock < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().GameoverCountRock++;
        }
    }

    /// <summary>
    ///     落下によるGameOverカウントを増加させます
    /// </summary>
    public void AddGameOverCountFromFall()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountFall < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountFall++;
        }
    }

    /// <summary>
    ///     わなによるGameOverカウントを増加させます
    /// </summary>
    public void AddGameOverCountFromTrap()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountTrap < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountTrap++;
        }
    }

    /// <summary>
    ///     時間切れによるGameOverカウントを増加させます
    /// </summary>
    public void AddGameOverCountFromTimeUp()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountTimeup < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().GameOverCountTimeup++;
        }
    }

    /// <summary>
    ///     バナナを取ったカウントを増加させます
    /// </summary>
    public void AddGetBananaCount()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().GetBananaCount < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().GetBananaCount++;
        }
    }

    /// <summary>
    ///     岩を壊したカウントを増加させます
    /// </summary>
    public void AddBreakRockCount()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().BreakRockCount < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().BreakRockCount++;
        }
    }

    /// <summary>
    ///     スーパージャンプをしたカウントを増加させます
    /// </summary>
    public void AddSuperJumpCount()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().SuperJumpCount < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().SuperJumpCount++;
        }
    }

    /// <summary>
    ///     パッチーの攻撃に当たったカウントを増加させます
    /// </summary>
    public void AddBatchyHitCount()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.Data().BatchyHitCount < OTHER_COUNT_STOP)
        {
            SingletonMonoBehaviour<GameData>.Instance.Data().BatchyHitCount++;
        }
    }

    /// <summary>
    ///     ゴリオアセットの個数を保存します
    /// </summary>
    public void SaveHaveCharacterID()
    {
        // Builds a comma-separated list of unlocked character IDs; the separator starts empty so
        // there is no leading comma (unlocked IDs 0, 3 and 5 give "0,3,5").
        string savedata = string.Empty;
        string plus = string.Empty;
        List<PlayerParam> list = m_GorioAsset.PlayerParams;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsLock)
            {
                // Repeated string concatenation, so the cost grows with the number of unlocked
                // characters.
                savedata += plus + list[i].ID;
                if (string.IsNullOrEmpty(plus))
                {
                    plus = ",";
                }
            }
        }
        SingletonMonoBehaviour<GameData>.Instance.Data().HaveCharacterIDs = savedata;
        // Unlike SaveCharacterInfo, this writes only the ID list and always saves GameData.
        SingletonMonoBehaviour<GameData>.Instance.Save();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Resuming only logs; data is saved only when the app is being paused.
        if (!pauseStatus)
        {
            UnityEngine.Debug.Log("OnApplicationPause:false");
            return;
        }

        UnityEngine.Debug.Log("OnApplicationPause : " + pauseStatus);

        // Saving on pause also covers cases where the process is stopped while in the background,
        // which OnApplicationQuit does not.
        SaveAllData();
    }

    /// <summary>
    ///     ゲーム終了時に情報を保存する
    /// </summary>
    private void OnApplicationQuit()
    {
        UnityEngine.Debug.Log("quit");
        // Same save path as pausing.
        SaveAllData();
    }

    /// <summary>
    ///     全データを保存します
    /// </summary>
    public void SaveAllData()
    {
        // Character data goes into GameData and is saved there; settings go to PlayerPrefs below.
        SaveCharacterInfo(true);
        PlayerPrefs.SetInt(ST_REMAINDER, m_isRemainder ? 1 : 0);
        PlayerPrefs.SetInt(ST_SOUND, m_isSound ? 1 : 0);
        // The raw field is stored, so Unknown is kept and the app keeps following the device
        // language on the next launch.
        PlayerPrefs.SetInt(ST_LANGUAGE, (int)m_Language);
        // Flushes the three PlayerPrefs keys to storage.
        PlayerPrefs.Save();
    }

    /// <summary>
    ///     キャラクター情報を保存します
    /// </summary>
    public void SaveCharacterInfo(bool save = true)
    {
        // First pass: IDs of unlocked characters, comma-separated, the same format as
        // SaveHaveCharacterID.
        string ids = string.Empty;
        string plus = string.Empty;
        List<PlayerParam> list = m_GorioAsset.PlayerParams;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsLock)
            {
                ids += plus + list[i].ID;
                if (string.IsNullOrEmpty(plus))
                {
                    plus = ",";
                }
            }
        }
        SingletonMonoBehaviour<GameData>.Instance.Data().HaveCharacterIDs = ids;
        ids = string.Empty;
        plus = string.Empty;
        // Second pass: only characters with Corrected above zero are written, as "ID_Corrected"
        // pairs (for example "3_2,5_4"); SetCharacterInfo reads them back through
        // GetCharacterLevels.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Corrected > 0)
            {
                ids += plus + list[i].ID + "_" + list[i].Corrected;
                if (string.IsNullOrEmpty(plus))
                {
                    plus = ",";
                }
            }
        }
        SingletonMonoBehaviour<GameData>.Instance.Data().CharacterLevels = ids;
        // With save false, only GameData's in-memory strings are updated.
        if (save)
        {
            SingletonMonoBehaviour<GameData>.Instance.Save();
        }
    }

    /// <summary>
    /// キャラクターを上書きするためのメソッド
    /// </summary>
    public void SetCharacterInfo()
    {
        // Saved unlocked IDs and an ID-to-level map, both read back from GameData.
        List<int> ids = SingletonMonoBehaviour<GameData>.Instance.GetHaveCharacterIDs();
        Dictionary<int, int> levels = SingletonMonoBehaviour<GameData>.Instance.GetCharacterLevels();
        // On first use the asset is built from the "Data/GorioSetting" resource together with the
        // saved IDs and levels.
        if (m_GorioAsset == null)
        {
            m_GorioAsset = new GorioAsset();
            m_GorioAsset.Init("Data/GorioSetting", ids.ToArray(), levels);
            // StoreManager.Instance is used directly here, so it must already exist when the asset
            // is first built.
            StoreManager.Instance.StoreData = m_GorioAsset;
        }
        else
        {
            // On later calls the existing asset is updated in place: each saved ID unlocks its
            // character and restores its level when one is stored.
            for (int i = 0; i < ids.Count; i++)
            {
                for (int k = 0; k < m_GorioAsset.PlayerParams.Count; k++)
                {
                    if (ids[i] == m_GorioAsset.PlayerParams[k].ID)
                    {
                        Debug.Log("PlayerParams " + k + "," + ids);
                        // This only ever unlocks; characters missing from the saved IDs keep
                        // whatever lock state they already have.
                        m_GorioAsset.PlayerParams[k].Unlock = true;
                        if (levels.ContainsKey(m_GorioAsset.PlayerParams[k].ID))
                        {
                            m_GorioAsset.PlayerParams[k].Corrected = levels[m_GorioAsset.PlayerParams[k].ID];
                        }
                        // Stops at the first matching entry, so a duplicate ID further down the
                        // list is left untouched.
                        break;
                    }
                }
            }
        }
        // Death mode is recomputed from the saved selection with the same rule as the
        // SelectPlayerParamID setter, keeping the two in step after loading.
        if (SingletonMonoBehaviour<GameData>.Instance.Data().SelectPlayerParamID == 37)
        {
            m_isDeathMode = true;
        }
        else
        {
            m_isDeathMode = false;
        }
    }
}

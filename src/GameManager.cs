/*
 * Runs the scene's game loop as a singleton state machine. A GameStatus value decides which UI is
 * shown, how time scale and music behave, and which subsystems are reset or started. SetStatus
 * handles almost every transition: it reads the previous status to choose side effects and stores
 * the new one only at the end. Update adds up run time and the height record while playing, and
 * maps the Escape key to a back step for each screen. Reset rebuilds the player, camera, hazards,
 * chasers and stage for a fresh run. RestartContinue restores a saved game-over pose so that the
 * next move to Game takes the continue path.
 */
using UnityEngine;
using LitJson;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recently awakened instance and read through Instance by other
    /// components, so it is only valid once Awake has run.
    /// </summary>
    private static GameManager s_GameManager;

    /// <summary>
    /// The values drive both UI selection and transitions. Title is the first value, so it is also
    /// the default of m_Status before any SetStatus call. In this class None marks that
    /// m_DummyStatus holds no override.
    /// </summary>
    public enum GameStatus {
        Title,
        Game,
        Pause,
        Continue,
        ContinueInfo,
        GameOver,

        GetCoin,
        GetGacha,
        GachaResult,
        GetGift,
        Credit,
        CharacterSelect,
        LoadingFile,
        Setting,
        Achievement,
        Option,
        CharacterInfo,
        StoryInfo,
        Language,
        None,
        
    }

    [SerializeField]
    private UIPanel m_UIPanel;
    [SerializeField]
    private FollowCamera m_FollowCamera;
    [SerializeField]
    private Transform m_GachaResultPos;
    [SerializeField]
    private ScreenShotCamera m_ScreenShotCamera;
    [SerializeField]
    private GameObject m_SceneRoot;
    [SerializeField]
    private Stage m_Stage;
    [SerializeField]
    private SnagManager m_SnagManager;
    [SerializeField]
    private UIManager m_UiManager;

    [SerializeField]
    private PlayerCharacter m_Player;
    [SerializeField]
    private BonusCharacter m_BonusCharacter;
    /// <summary>
    /// Every element is reset in Reset and on continue, so an empty slot would throw there.
    /// </summary>
    [SerializeField]
    private ChaserCharacter2[] m_Chasers;
    [SerializeField]
    private ChaserManager m_PursuerManager;

    [SerializeField]
    private AudioManager m_AudioManager;
    [SerializeField]
    private AudioSEManager m_AudioSEManager;
    [SerializeField]
    private BatchyChagerManager m_BatchyChagerManager;
    [SerializeField]
    private SkyManager m_SkyManager;
    [SerializeField]
    private BatchyIconUICharger m_BatchyIconUICharger;

    

    [SerializeField]
    private bool m_isDebugMode;

    [SerializeField]
    private GameObject m_WipeIcon;

    /// <summary>
    /// Copied into Input.multiTouchEnabled once in Awake; changing it later at runtime has no
    /// effect through this class.
    /// </summary>
    [SerializeField]
    private bool m_CanMultiTouch;

    /// <summary>
    /// Adds scaled Time.deltaTime while the status is Game. Reset clears it but the continue path
    /// does not, so a continued run keeps counting from where it stopped.
    /// </summary>
    private float m_GameTimer;

    
    /// <summary>
    /// Per-run coin tallies, raised by AddCoin and cleared by both Reset and ResetCoins.
    /// </summary>
    private int m_iGoldCoinsCount;
    private int m_iSilverCoinsCount;
    private int m_iCopperCoinsCount;
    

    

    private GameStatus m_Status;
    /// <summary>
    /// Overrides what Status reports while it is not None. SetStatus sets it to Pause when a paused
    /// game goes to Title, and only ResetDummyStatus clears it.
    /// </summary>
    private GameStatus m_DummyStatus = GameStatus.None;

    /// <summary>
    /// Best height so far. Start seeds it from StatusManager, and Update raises it from PlayScore
    /// each frame in Game; this class does not write it back.
    /// </summary>
    private float m_fHeightRecord;

    /// <summary>
    /// True until a continue has been used in the current run. SetStatus only turns a GameOver into
    /// Continue or ContinueInfo while this is true, so that conversion happens at most once until
    /// Reset sets it back.
    /// </summary>
    private bool m_isNotContinue;
    /// <summary>
    /// Passed to Stage.PutBonusItems when play resumes from Continue, then cleared so it affects
    /// only that one resume.
    /// </summary>
    private bool m_isSkipContinue;

    /// <summary>
    /// One generator shared by all callers through Random, seeded once when the class is first
    /// used.
    /// </summary>
    private static System.Random s_Random = new System.Random();

    public static GameManager Instance
    {
        get { return s_GameManager; }
    }

    public static System.Random Random
    {
        get { return s_Random; }
    }


    

    public Vector2 WindowSize {
        get { return m_UIPanel.GetWindowSize(); }
    }

    public PlayerCharacter Player {
        get { return m_Player; }
    }

    /// <summary>
    /// Returns the override in m_DummyStatus when one is set. Logic inside this class reads
    /// m_Status directly and so ignores the override.
    /// </summary>
    public GameStatus Status
    {
        get {
            if (m_DummyStatus == GameStatus.None)
                return m_Status;
            else
                return m_DummyStatus;
        }
    }

    public float GameTimer
    {
        get { return m_GameTimer; }
    }

    /// <summary>
    /// Returns zero while paused, on top of Time.timeScale also being 0 then. It checks m_Status,
    /// not the overridden Status.
    /// </summary>
    public float DeltaTime
    {
        get
        {
            if (m_Status == GameStatus.Pause) return 0f;

            return Time.deltaTime;
        }
    }

    public float HeightRecord {
        get { return m_fHeightRecord; }
        set { m_fHeightRecord = value; }
    }

    public int GoldCoinsCount
    {
        get { return m_iGoldCoinsCount; }
    }

    public int SilverCoinsCount
    {
        get { return m_iSilverCoinsCount; }
    }
    public int CopperCoinsCount
    {
        get { return m_iCopperCoinsCount; }
    }
    

   
    public Stage Stage {
        get { return m_Stage; }
    }

    public SnagManager SnagManager {
        get { return m_SnagManager; }
    }

    public BonusCharacter BonusCharacter
    {
        get { return m_BonusCharacter; }
    }

    public FollowCamera FollowCamera
    {
        get { return m_FollowCamera; }
    }

    public AudioManager AudioManager
    {
        get { return m_AudioManager; }
    }

    public AudioSEManager AudioSEManager
    {
        get { return m_AudioSEManager; }
    }

    public BatchyChagerManager BatchyChagerManager
    {
        get { return m_BatchyChagerManager; }
    }

    public SkyManager SkyManager
    {
        get { return m_SkyManager; }
    }

    public BatchyIconUICharger BatchyIconUICharger {
        get { return m_BatchyIconUICharger; }
    }

    public ChaserManager ChaserManager {
        get { return m_PursuerManager; }
    }

    

    public bool IsSkipContinue {
        get { return m_isSkipContinue; }
        set { m_isSkipContinue = value; }
    }

  

    /// <summary>
    /// Continue, ContinueInfo and GameOver share one name, so callers cannot tell them apart from
    /// the string. None and any undefined value give an empty string.
    /// </summary>
    public static string GetGameStatusToString(GameManager.GameStatus status)
    {
        switch (status) {
            case GameStatus.Title: return "Title";
            case GameStatus.Game: return "Game";
            case GameStatus.Pause: return "Pause";
            case GameStatus.Continue: return "GameOver";
            case GameStatus.ContinueInfo: return "GameOver";
            case GameStatus.GameOver: return "GameOver";
            case GameStatus.GetCoin: return "GetCoin";
            case GameStatus.GetGacha: return "GetGacha";
            case GameStatus.GachaResult: return "GachaResult";
            case GameStatus.GetGift: return "GetGift";
            case GameStatus.Credit: return "Credit";
            case GameStatus.CharacterSelect: return "CharacterSelect";
            case GameStatus.LoadingFile: return "LoadingFile";
            case GameStatus.Setting: return "Setting";
            case GameStatus.Achievement: return "Achievement";
            case GameStatus.Option: return "Option";
            case GameStatus.CharacterInfo: return "CharacterInfo";
            case GameStatus.StoryInfo: return "StoryInfo";
            case GameStatus.Language: return "Language";
            default: return string.Empty;
        }
    }

	// Use this for initialization
	void Awake () 
    {
        // Registers the singleton before any Start runs, so other components can use Instance from
        // their own Start.
        s_GameManager = this;
        m_isNotContinue = true;
        Screen.fullScreen = false;

        m_SceneRoot.gameObject.SetActive(true);

        // Gravity is five times Earth's. A new run started from Title replaces the y component
        // again from BalanceManager in SetStatus.
        Physics.gravity = new Vector3(0f, -5f * 9.81f, 0f);

        Application.targetFrameRate = 60;

        //download manager seneを読んでいない場合
        GameObject managers = GameObject.Find("Managers");
        // Each support scene or object is loaded only when no object of the expected name exists.
        // Launching this scene directly still brings them in, and arriving from a scene that
        // already created them does not duplicate them.
        if (managers == null)
        {
            Application.LoadLevelAdditive("DataLoadScene");
        }
        GameObject managers2 = GameObject.Find("CheckVersion");
        if (managers2 == null)
        {
            Application.LoadLevelAdditive("CheckVersion");
        }
        GameObject managers3 = GameObject.Find("PlayData");
        if (managers3 == null)
        {
            GameObject playdata = Resources.Load("Data/PlayData") as GameObject;
            Instantiate(playdata, Vector3.zero, Quaternion.identity);
        }

        Input.multiTouchEnabled = m_CanMultiTouch;

        
	}

    // Use this for initialization
    void Start()
    {

        // Start runs after every Awake, so StatusManager is expected to exist by now. The height
        // record is copied from it before Reset.
        m_fHeightRecord = StatusManager.Instance.HeightRecord;


        PlayerSetting setting = m_Player.GetComponent<PlayerSetting>();
        if (setting != null)
        {
            setting.SetPlayerParam(StatusManager.Instance.GetActivePlayerParam());
        }

        // Unless SetStatus was called earlier, m_Status still holds its default Title here, so the
        // SetStatus(Title) inside Reset changes nothing. That is why Start itself starts the title
        // music and hides the icon charger below.
        Reset();

        m_AudioManager.PlayAudio("Title");

        
        // This only switches debug mode on; a false flag leaves StatusManager's setting as it is.
        if (StatusManager.Instance != null && m_isDebugMode)
        {
            StatusManager.Instance.IsDebugMode = true;
        }

        m_BatchyIconUICharger.HideObject();

        // Hides an active loader object from the previous scene once this scene has started.
        GameObject loader = GameObject.Find("SceneLoader");
        if (loader != null && loader.activeSelf)
        {
            loader.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // The timer and record only advance in Game. With a record of 120 and a MaxHeight of
        // 135.6, PlayScore is 135 and becomes the new record.
        if(m_Status == GameStatus.Game)
        {
            m_GameTimer += Time.deltaTime;
            if(m_fHeightRecord < PlayScore)
            {
                m_fHeightRecord = PlayScore;
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape)) {

            // BackSetting gates all back handling, and when it returns false the Escape press is
            // ignored. An open info panel is closed first, before any status change.
            if(m_UiManager.BackSetting()) {

                if (m_UiManager.ShowInfoPanel())
                {
                    m_UiManager.HideInfoPanel();
                }
                else if (m_Status == GameStatus.Title)
                {

                    if (m_UiManager.IsShowRecomenPanel()) {
                        m_UiManager.HideRecomenPanel();
                    } else {
                        Debug.Log("QuitApplication");
                        // Before quitting, a local notification is scheduled for the next gift
                        // time, floored at 5 seconds. A gift due in 2.7 seconds truncates to 2 and
                        // is raised to 5, and a gift already due, with negative seconds, is also
                        // raised to 5.
                        if (StatusManager.Instance.IsRemainder)
                        {
                            int sec = (int)StatusManager.Instance.GetNextGiftTime().TotalSeconds;
                            if (sec < 5)
                            {
                                sec = 5;
                            }
                            if (LocaleNotificationManager.Instance.AddNotification(
                                    LocalizedManager.Instance.GetLocalizedValue("PushText", "今プレイをすると無料ギフトGet!!"),
                                    sec))
                            {
                                
                            }
                        }
                        
                        Application.Quit();
                        
                        
                    }
                }
                else if (m_Status == GameStatus.Pause) {
                    SetStatus(GameStatus.Game);
                } else if (m_Status == GameStatus.Option) {
                    SetStatus(GameStatus.Title);
                }else if (m_Status == GameStatus.Language) {
                    SetStatus(GameStatus.Option);
                }
                else if (m_Status == GameStatus.Credit) {
                    SetStatus(GameStatus.Option);
                }else if (m_Status == GameStatus.CharacterInfo) {
                    SetStatus(GameStatus.Option);
                }else if (m_Status == GameStatus.StoryInfo) {
                    SetStatus(GameStatus.Option);
                } else if (m_Status == GameStatus.GameOver || m_Status == GameStatus.Continue) {
                    SetStatus(GameStatus.Title);
                } else if (m_Status == GameStatus.CharacterSelect) {
                    SetStatus(GameStatus.Title);
                } else if (m_Status == GameStatus.Achievement) {
                    SetStatus(GameStatus.Title);
                } else if (m_Status == GameStatus.Setting) {
                    SetStatus(GameStatus.Title);
                } else if (m_Status == GameStatus.GetGacha || m_Status == GameStatus.GachaResult) {
                    // Gacha screens go back to whatever status UIManager reports as their origin.
                    SetStatus(m_UiManager.GetGachaBackStatus());
                }else if(m_Status == GameStatus.GetGift)
                {
                    SetStatus(GameStatus.Title);
                } else if (m_Status == GameStatus.Game) {
                    // The run is paused first so the game is frozen while the confirm dialog is
                    // open. Declining leaves it paused. Accepting goes to Title, which records the
                    // paused state in m_DummyStatus.
                    SetStatus(GameStatus.Pause);
                    DialogManager.Instance.SetLabel("OK", "No", "OK");
                    string desc = LocalizedManager.Instance.GetLocalizedValue("Game_BackAlert", "タイトルへ戻りますがよろしいですか？");
                    DialogManager.Instance.ShowSelectDialog(desc, (result) => {
                        if (result) {
                            SetStatus(GameStatus.Title);
                        }
                    });
                }
            }
        }

	}

    /// <summary>
    /// Only an active run is paused when the app is suspended; nothing here resumes it when the app
    /// returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {

        if(pauseStatus) {
            if(m_Status == GameStatus.Game) {
                SetStatus(GameStatus.Pause);
            }
        } else {
           
        }
    }




    /// <summary>
    /// Clears the override so that Status again reports the real m_Status.
    /// </summary>
    public void ResetDummyStatus()
    {
        m_DummyStatus = GameStatus.None;
    }

    /// <summary>
    /// Resets the player and camera first, then reapplies the player setting, then clears coins,
    /// hazards, bonus character, chasers and stage. The closing SetStatus(Title) does nothing when
    /// the status is already Title, because SetStatus ignores repeats unless forced.
    /// </summary>
    public void Reset()
    {

        m_GameTimer = 0f;
        m_isNotContinue = true;

        m_Player.Reset();

        m_FollowCamera.Reset();


        PlayerSetting setting = Instance.Player.GetComponent<PlayerSetting>();
        if (setting != null)
        {
            PlayerParam param = StatusManager.Instance.GetActivePlayerParam();
            // Reapplies parameters only when no parameter is set yet or the selected character's
            // ID differs, so an unchanged character is not set up again on every reset.
            if(setting.Param == null || param.ID != setting.Param.ID)
            {
                setting.SetPlayerParam(param);
            }
        }

        m_iGoldCoinsCount = 0;
        m_iSilverCoinsCount = 0;
        m_iCopperCoinsCount = 0;

        m_SnagManager.Reset();

        m_BonusCharacter.Reset();

        for (int i = 0; i < m_Chasers.Length; i++)
        {
            m_Chasers[i].Reset();
        }
        m_PursuerManager.Reset();


        m_Stage.Reset();

        SetStatus(GameStatus.Title);

       
    }

    /// <summary>
    /// A zero vector is the marker for no saved position, so a save exactly at the origin would
    /// count as none.
    /// </summary>
    public bool CanRestart()
    {
        return SingletonMonoBehaviour<GameData>.Instance.GameOverPosition != Vector3.zero;
    }

    /// <summary>
    /// Puts the player at the saved game-over pose, rebuilds the stage from that height, and
    /// assigns Continue straight to m_Status, so none of SetStatus's UI, audio or analytics work
    /// happens here. The next SetStatus(Game) then takes the continue branch. Clearing and saving
    /// the marker afterwards makes each saved position usable once.
    /// </summary>
    public void RestartContinue()
    {
        if (CanRestart())
        {
            Player.IsPositionHold = true;


            Vector3 pos = SingletonMonoBehaviour<GameData>.Instance.GameOverPosition;
            float rotation = SingletonMonoBehaviour<GameData>.Instance.Data().GameOverRotationY;

            m_Stage.CreateRetryStageSet(pos.y);

            m_Status = GameStatus.Continue;

            m_Player.transform.localRotation = Quaternion.Euler(new Vector3(0f, rotation, 0f));
            m_Player.transform.localPosition = pos;
            // Ground, max height and previous position all start from the restored pose. PlayScore
            // therefore resumes from the saved height, and BeforePosition is where bonus items are
            // placed on resume.
            m_Player.GroundPos = m_Player.transform.position;
            m_Player.MaxHeight = m_Player.transform.position.y;

            m_Player.BeforePosition = pos;

            SingletonMonoBehaviour<GameData>.Instance.GameOverPosition = Vector3.zero;
            SingletonMonoBehaviour<GameData>.Instance.Save();
        }
    }


    public void ResetCoins()
    {
        m_iGoldCoinsCount = 0;
        m_iSilverCoinsCount = 0;
        m_iCopperCoinsCount = 0;
    }

    /// <summary>
    /// Every branch below compares against the old m_Status, which is only replaced at the end;
    /// moving that assignment earlier would change which side effects run. forced repeats the
    /// transition even when the status is unchanged and is also passed to the UI.
    /// </summary>
    public void SetStatus(GameStatus status, bool forced = false)
    {


        if (m_Status != status || forced)
        {

            if (status == GameStatus.Game)
            {
                m_BatchyIconUICharger.Setup();
            }
            else
            {
                m_BatchyIconUICharger.HideObject();
            }

            // In normal play, a GameOver coming straight from Game becomes Continue or
            // ContinueInfo if no continue has been used yet. A first death goes to Continue when
            // IsShowContinue is true, while a death after a continue stays GameOver. The UI and
            // the branches below see the rewritten status.
            if (status == GameStatus.GameOver && m_isNotContinue && m_Status == GameStatus.Game 
                && StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.NormalPlay)
            {
                if (StatusManager.Instance.IsShowContinue)
                {
                    status = GameStatus.Continue;
                }
                else
                {
                    status = GameStatus.ContinueInfo;
                }
            }

            // Cleared on every transition; nothing in this method sets it back to true.
            m_FollowCamera.IsContinue = false;

            m_UiManager.ShowUI(status, forced);
            
            if (status == GameStatus.Title)
            {
                // Menus reached from the title screen return without touching time scale or music.
                // Any other origin, such as Pause, GameOver or Continue, stops the game-side
                // tracks and makes sure the title track is playing.
                if (m_Status != GameStatus.CharacterSelect && 
                    m_Status != GameStatus.LoadingFile &&
                    m_Status != GameStatus.Setting && 
                    m_Status != GameStatus.Option && 
                    m_Status != GameStatus.Achievement &&
                    m_Status != GameStatus.GetGift &&
                    m_Status != GameStatus.GetGacha &&
                    m_Status != GameStatus.GachaResult
                )
                {
                    Time.timeScale = StatusManager.Instance.GameScale;
                    m_AudioManager.StopAudio("Game");
                    m_AudioManager.StopAudio("Banana");

                    m_AudioManager.StopAudio("GameResult");
                    m_AudioManager.StopAudio("SJShose");
					m_AudioManager.StopAudio("GameOver");

                    if (!m_AudioManager.IsPlayAudio("Title"))
                    {
                        m_AudioManager.PlayAudio("Title");
                    }

                    // Records that Title was reached from a pause; Status keeps reporting Pause
                    // until ResetDummyStatus.
                    if (m_Status == GameStatus.Pause)
                    {
                        m_DummyStatus = GameStatus.Pause;
                    }
                }
            }
            else if (status == GameStatus.Game)
            {
                Time.timeScale = StatusManager.Instance.GameScale;

                // There are three ways into Game: resuming from Pause, resuming after a continue,
                // or starting fresh from any other status.
                if (m_Status == GameStatus.Pause)
                {
                    m_AudioManager.UnPauseAudio("Game");
                    m_AudioManager.UnPauseAudio("Banana");
                    m_AudioManager.UnPauseAudio("SJShose");
                    m_AudioManager.UnPauseAudio("GameOver");
                    m_AudioManager.UnPauseAudio("Title");
                }
                else if (m_Status == GameStatus.Continue)
                {
                    // Resuming after a continue places bonus items around the position saved
                    // before the death and resets subsystems without a full Reset. It also clears
                    // m_isNotContinue, so the next death ends in GameOver.
                    m_Player.ReStart();

                    this.Stage.PutBonusItems(m_Player.BeforePosition, m_isSkipContinue);
                    m_isSkipContinue = false;
                    
                    m_FollowCamera.Reset();
                    
                    m_SnagManager.Reset();
                   
                    m_BonusCharacter.ContinueSetting();

                    for (int i = 0; i < m_Chasers.Length; i++)
                    {
                        m_Chasers[i].Reset();
                    }
                    m_PursuerManager.Reset();
               
                    m_isNotContinue = false;
                    m_AudioManager.StopAudio("GameOver");
                    if (m_AudioManager.IsPlayAudio("Title"))
                    {
                        m_AudioManager.StopAudio("Title");
                    }
                    m_AudioManager.StopAudio("GameResult");
                    m_AudioManager.StopAudio("GameOver");
                    m_AudioManager.PlayAudio("Game", 0f);
                }
                else 
                {
                    // Only a start from Title reloads balance values. Walk speed and gravity come
                    // from BalanceManager, with gravity's y set to -7 times RockSpeed; a RockSpeed
                    // of 2 gives -14.
                    if (m_Status == GameStatus.Title)
                    {

                        m_FollowCamera.IsContinue = false;
                        StatusManager.Instance.BalanceManager.Reset();
                        Instance.Player.WalkSpeed = StatusManager.Instance.BalanceManager.PlayerSpeed;    
                        
                        Physics.gravity = new Vector3(Physics.gravity.x, -StatusManager.Instance.BalanceManager.RockSpeed * 7f, Physics.gravity.z);
                        if (StatusManager.Instance.BalanceManager.DebugFlag)
                        {
                            Instance.Player.DebugImmortalMode = true;
                        }

                    }


                    // Starting a run sets the player walking and active, and reports the chosen
                    // character to analytics.
                    m_FollowCamera.Reset();
                    m_SnagManager.Setup();
                    m_BonusCharacter.StartGame();
                    m_Player.SetStatus(Character.CharacterStatus.Walk, 0);
                    m_Player.IsActive = true;

                    BpAnalyticsManager.Instance.SendUseCharacter(StatusManager.Instance.GetActivePlayerParam());
                    m_AudioManager.StopAudio("Title");
                    m_AudioManager.PlayAudio("Game", 0f);
                }

            }
            else if (status == GameStatus.Pause)
            {
                // A time scale of 0 stops physics and scaled time. Sound effects are stopped
                // outright, while music tracks are only paused so that a later move to Game can
                // unpause them.
                Time.timeScale = 0;
                m_AudioSEManager.StopAllSE();
                m_AudioManager.PauseAudio("Game");
                m_AudioManager.PauseAudio("Banana");
                
                m_AudioManager.PauseAudio("SJShose");
                m_AudioManager.PauseAudio("GameOver");
                m_AudioManager.PauseAudio("Title");
            }
            else if(status == GameStatus.ContinueInfo)
            {
                // The score is reported only when arriving from Game.
                Time.timeScale = StatusManager.Instance.GameScale;
                if (m_Status == GameStatus.Game)
                {
                    SocialRankingManager.ReportScore("Valrevel.HeightRecord", PlayScore);
                }
                m_AudioManager.StopAudio("Game");
                m_AudioManager.StopAudio("Banana");
                m_AudioManager.PlayAudio("GameOver");
            }
            else if (status == GameStatus.Continue || status == GameStatus.GameOver)
            {

                // Copies the collected icon count on every entry into Continue or GameOver,
                // including a move from Continue to GameOver.
                StatusManager.Instance.BatchyIconCorrectNum = this.Stage.SceneResourceManager.BatchyIconManager.CollectedIconNum;
                if (m_Status == GameStatus.Game)
                {
                    Time.timeScale = StatusManager.Instance.GameScale;
                    // The score is reported only on the edge out of Game, so a run
                    // is not submitted again when the screens switch between Continue and
                    // GameOver.
                    SocialRankingManager.ReportScore("Valrevel.HeightRecord", PlayScore);
                    m_AudioManager.StopAudio("Game");
                    m_AudioManager.StopAudio("Banana");
                    m_AudioManager.PlayAudio("GameOver");
                }
                else if (m_Status == GameStatus.ContinueInfo)
                {
                }
            }

            // Stored last so the branches above saw the previous status; analytics then records
            // the new one.
            m_Status = status;

            BpAnalyticsManager.Instance.SendScene(m_Status);
        }
    }

    /// <summary>
    /// Adds to the matching tally. An unknown type is ignored and there is no range check, so a
    /// negative amount lowers the count.
    /// </summary>
    public void AddCoin(int addNum, Coin.Type type)
    {
        if(type == Coin.Type.Gold)
        {
            m_iGoldCoinsCount += addNum;
        }
        else if (type == Coin.Type.Silver)
        {
            m_iSilverCoinsCount += addNum;
        }
        else if (type == Coin.Type.Copper)
        {
            m_iCopperCoinsCount += addNum;
        }
    }

    public void ShowIndicator(bool show)
    {
        m_UiManager.ShowIndicator(show);
    }

    public void ShowInfoPanel(InfoPanel.InfoKind kind)
    {
        m_UiManager.ShowInfoPanel(kind);
    }

    /// <summary>
    /// Gacha results are shot from the fixed gacha pose with only the trailing tag as text. Other
    /// screens are shot from the current camera position with a localized line holding the
    /// character name and the score padded to four digits, so 42 becomes 0042.
    /// </summary>
    public void ShareScreenShot(GameStatus status, ScreenShotCamera.StartSocialConnecter callback = null)
    {
        string desc = string.Empty;
        if (status == GameStatus.GachaResult)
        {
            m_ScreenShotCamera.CopyCameraPosition(m_GachaResultPos);
        }
        else
        {
            string name;
            if (StatusManager.Instance.Language == SystemLanguage.Japanese)
            {
                // Both language branches look up the name the same way with the same fallback;
                // only the sentence around it differs.
                name = LocalizedManager.Instance.GetLocalizedValue(StatusManager.Instance.GetActivePlayerParam().Name, "Gorio");
                desc += name + "のコスチューム で" + PlayScore.ToString("0000") + "ｍ達成!!";
            }
            else
            {
                name = LocalizedManager.Instance.GetLocalizedValue(StatusManager.Instance.GetActivePlayerParam().Name, "Gorio");
                desc += name + " costume, " + PlayScore.ToString("0000") + "ｍ achieved!!";
            }
            m_ScreenShotCamera.CopyCameraPosition();
        }
        desc += " #GorioJump";
        m_ScreenShotCamera.ShareScreenShot(status, desc, callback);
    }

    /// <summary>
    /// Works like the overload above, except that on gacha results the text names the given costume
    /// and the camera receives param. Outside gacha results, param is not used.
    /// </summary>
    public void ShareScreenShot(GameStatus status, PlayerParam param, ScreenShotCamera.StartSocialConnecter callback = null)
    {
        string desc = string.Empty;
        if (status == GameStatus.GachaResult)
        {
            if (StatusManager.Instance.Language == SystemLanguage.Japanese)
            {
                string name = LocalizedManager.Instance.GetLocalizedValue(param.Name, "Gorio");
                desc += "コスチューム " + name + " Get!!";
                
            }
            else
            {
                string name = LocalizedManager.Instance.GetLocalizedValue(param.Name, "Gorio");
                desc += "Costume " + name + " Get!!";
            }
            m_ScreenShotCamera.CopyCameraPosition(m_GachaResultPos);
            m_ScreenShotCamera.SetPlayerParam(param);
        }
        else
        {
            string name;
            if (StatusManager.Instance.Language == SystemLanguage.Japanese)
            {
                name = LocalizedManager.Instance.GetLocalizedValue(StatusManager.Instance.GetActivePlayerParam().Name, "Gorio");
                desc += name + "のコスチューム で" + PlayScore.ToString("0000") + "ｍ達成!!";
            }
            else
            {
                name = LocalizedManager.Instance.GetLocalizedValue(StatusManager.Instance.GetActivePlayerParam().Name, "Gorio");
                desc += name + " costume, " + PlayScore.ToString("0000") + "ｍ achieved!!";
            }
            m_ScreenShotCamera.CopyCameraPosition();
        }
        desc += " #GorioJump";
        m_ScreenShotCamera.ShareScreenShot(status, desc, callback);
    }

    /// <summary>
    /// Both icon helpers do nothing when the charger is not assigned.
    /// </summary>
    public void BatchyIconAction(BatchyChager.Type type, Vector3 pos)
    {
        if(m_BatchyIconUICharger != null)
        {
            m_BatchyIconUICharger.BatchyAction(type, pos);
        }
    }

    public void BatchyIconCompleate()
    {
        if (m_BatchyIconUICharger != null)
        {
            m_BatchyIconUICharger.CompleteIconAnime();
        }
    }

    /// <summary>
    /// Truncates MaxHeight toward zero and caps it at 99999, so 123456.7 reports 99999 and 42.9
    /// reports 42. Values below zero are not clamped.
    /// </summary>
    public int PlayScore
    {
        get {

            int score = (int)m_Player.MaxHeight;
            if (score > 99999)
            {
                return 99999;
            }
            else
            {
                return score;
            }
        }
    }

    /// <summary>
    /// Sends the game straight to Title, without the continue handling that SetStatus(GameOver)
    /// would apply.
    /// </summary>
    void GameOver()
    {
        SetStatus(GameStatus.Title);
    }


}

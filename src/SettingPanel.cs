/*
 * Drives a debug settings screen. It mirrors StatusManager flags and the difficulty lock into
 * UIToggle controls, writes toggle changes back, and applies stored slider values to the player,
 * the bonus character and physics gravity. OnEnable refreshes the controls from current state and
 * re-enables the buttons and the scroll area. Saving to the server either opens a touch keyboard,
 * whose result Update polls each frame, or writes "add.csv" directly. GameSettingManager then
 * calls back OnSaveFileSuccess, OnSaveFileExists or OnSaveFileError, and m_bufFileName carries the
 * chosen name across these steps.
 */
using UnityEngine;
using RMC.JSON;
public class SettingPanel : MonoBehaviour {
  //--------------------
  // inspector
  //--------------------
  [SerializeField] SettingParts[] m_SettingParts;
  [SerializeField] UIButton[] m_Buttons;
  [SerializeField] UIToggle m_DebugToggle;
  [SerializeField] UIToggle m_SuperJump;
  [SerializeField] UIToggle m_BananaButtonShow;
  [SerializeField] UIToggle m_NoDead;
  [SerializeField] UIToggle m_CoinButton;
  [SerializeField] UIToggle m_BalanceInfoToggle;
  [SerializeField] UIToggle m_GameScaleButtonToggle;
  [SerializeField] UIScrollView m_Scrollview;
  [SerializeField] UIScrollBar m_ScrollBar;
  [SerializeField] UIToggle m_EasyModeSwitch;
  [SerializeField] UIToggle m_NormalModeSwitch;
  [SerializeField] UIToggle m_HardModeSwitch;
  [SerializeField] UIToggle m_GachaSwitch;
  [SerializeField] UIToggle m_LevelUpSwitch;
  
  //--------------------
  // private
  //--------------------
  const float RockGravityDefault = 7f;

  /// <summary>
  /// Set while ValueChange is changing other toggles. Any nested ValueChange call raised by those
  /// changes sees it and skips its branch, so the master debug toggle and the individual flag
  /// toggles do not write back and forth.
  /// </summary>
  bool m_isLock = false;
  /// <summary>
  /// Base name of the file being saved, without ".csv". It must survive from the keyboard or the
  /// upload click until OnSaveFileSuccess or the overwrite retry in OnSaveFileExists, because both
  /// build the path from it.
  /// </summary>
  string m_bufFileName = null;

  /// <summary>
  /// Non-null only while a keyboard opened by OnClick_ServerUploadButton is awaiting input. Update
  /// polls it and drops it once input is done or cancelled.
  /// </summary>
  TouchScreenKeyboard m_Keyboard = null;
  //--------------------
  // initialize
  //--------------------

  void OnEnable()
  {
    // Asks each settings part to refresh its value each time the panel is shown.
    if (m_SettingParts != null)
    {
      for (int i = 0; i < m_SettingParts.Length; i++)
        this.m_SettingParts[i].UpdateFloatValue();
    }

    // Re-enables the buttons that OnClick_ServerUploadButton disables, so the panel is usable
    // again when it is shown after a save.
    if (m_Buttons != null)
    {
      for (int i = 0; i < m_Buttons.Length; i++)
        m_Buttons[i].isEnabled = true;
    }

    // デバッグボタンのオプションから変更を見る
    if (StatusManager.Instance != null)
    {
      m_DebugToggle.value = StatusManager.Instance.IsDebugMode;
      m_NoDead.value = StatusManager.Instance.NoDead;
      m_SuperJump.value = StatusManager.Instance.IsShowSuperJumpButton;
      m_BananaButtonShow.value = StatusManager.Instance.IsShowBananaButton;
      m_CoinButton.value = StatusManager.Instance.IsShowCoinButton;
      m_GachaSwitch.value = StatusManager.Instance.isShowDebugGachaButton;
      m_LevelUpSwitch.value = StatusManager.Instance.isShowDebugLevelupButton;
      m_BalanceInfoToggle.value = StatusManager.Instance.IsShowBalanceInfo;
      m_GameScaleButtonToggle.value = StatusManager.Instance.IsShowGameScaleButton;

      // 動的ゲームバランスを強制的に難易度ロックから見る
      if (StatusManager.Instance.BalanceManager.LockType == ValrevelSettingTool.GameBalanceManager.CycleType.Easy)
      {
        // Only the switch matching the locked level is checked. With any other LockType, such as
        // None, the three switches keep whatever values they had.
        if (m_EasyModeSwitch != null)
        {
          m_EasyModeSwitch.value = true;
        }

        if (m_NormalModeSwitch != null)
        {
          m_NormalModeSwitch.value = false;
        }

        if (m_HardModeSwitch != null)
        {
          m_HardModeSwitch.value = false;
        }
      }
      else if (StatusManager.Instance.BalanceManager.LockType == ValrevelSettingTool.GameBalanceManager.CycleType.Normal)
      {
        if (m_EasyModeSwitch != null)
        {
          m_EasyModeSwitch.value = false;
        }

        if (m_NormalModeSwitch != null)
        {
          m_NormalModeSwitch.value = true;
        }

        if (m_HardModeSwitch != null)
        {
          m_HardModeSwitch.value = false;
        }
      }
      else if (StatusManager.Instance.BalanceManager.LockType == ValrevelSettingTool.GameBalanceManager.CycleType.Hard)
      {
        if (m_EasyModeSwitch != null)
        {
          m_EasyModeSwitch.value = false;
        }

        if (m_NormalModeSwitch != null)
        {
          m_NormalModeSwitch.value = false;
        }

        if (m_HardModeSwitch != null)
        {
          m_HardModeSwitch.value = true;
        }
      }
    }

    if (m_ScrollBar != null)
    {
      m_ScrollBar.gameObject.SetActive(true);
    }

    if (m_Scrollview != null)
    {
      m_Scrollview.gameObject.SetActive(true);
    }

    // Forgets any file name left over from an earlier save attempt.
    m_bufFileName = string.Empty;
  }

  /// <summary>
  /// Shared change handler for every toggle on the panel. It plays the tap sound, then runs only
  /// the branch whose field is the same object as the toggle passed in.
  /// </summary>
  public void ValueChange(UIToggle toggle)
  {
    GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();

    // The three difficulty switches act as radio buttons. Checking one sets the lock to its level
    // and unchecks the other two. Unchecking one clears the lock only if the lock still holds that
    // switch's level. Example: with Easy locked, checking Hard sets LockType to Hard and unchecks
    // Easy. If that change calls back in, the Easy branch sees LockType Hard rather than Easy, so
    // the lock stays Hard.
    if (toggle == m_EasyModeSwitch)
    {
      if (m_EasyModeSwitch.value)
      {
        StatusManager.Instance.BalanceManager.LockType = ValrevelSettingTool.GameBalanceManager.CycleType.Easy;
        m_NormalModeSwitch.value = false;
        m_HardModeSwitch.value = false;
      }
      else if (StatusManager.Instance.BalanceManager.LockType == ValrevelSettingTool.GameBalanceManager.CycleType.Easy)
      {
        StatusManager.Instance.BalanceManager.LockType = ValrevelSettingTool.GameBalanceManager.CycleType.None;
      }
    }
    else if (toggle == m_NormalModeSwitch)
    {
      if (m_NormalModeSwitch.value)
      {
        StatusManager.Instance.BalanceManager.LockType = ValrevelSettingTool.GameBalanceManager.CycleType.Normal;
        m_EasyModeSwitch.value = false;
        m_HardModeSwitch.value = false;
      }
      else if (StatusManager.Instance.BalanceManager.LockType == ValrevelSettingTool.GameBalanceManager.CycleType.Normal)
      {
        StatusManager.Instance.BalanceManager.LockType = ValrevelSettingTool.GameBalanceManager.CycleType.None;
      }
    }
    else if (toggle == m_HardModeSwitch)
    {
      if (m_HardModeSwitch.value)
      {
        StatusManager.Instance.BalanceManager.LockType = ValrevelSettingTool.GameBalanceManager.CycleType.Hard;
        m_EasyModeSwitch.value = false;
        m_NormalModeSwitch.value = false;
      }
      else if (StatusManager.Instance.BalanceManager.LockType == ValrevelSettingTool.GameBalanceManager.CycleType.Hard)
      {
        StatusManager.Instance.BalanceManager.LockType = ValrevelSettingTool.GameBalanceManager.CycleType.None;
      }
    }
    else if (toggle == m_DebugToggle)//基本設定
    {
      // Master debug switch. It stores the debug mode and copies its state onto every individual
      // debug toggle, holding the lock so those toggles' own branches do nothing for each copy.
      if (m_isLock == false)
      {
        m_isLock = true;
        StatusManager.Instance.IsDebugMode = toggle.value;
        m_NoDead.value = toggle.value;
        m_SuperJump.value = toggle.value;
        m_BananaButtonShow.value = toggle.value;
        m_CoinButton.value = toggle.value;
        m_GachaSwitch.value = toggle.value;
        m_LevelUpSwitch.value = toggle.value;
        m_BalanceInfoToggle.value = toggle.value;
        m_GameScaleButtonToggle.value = toggle.value;
        m_isLock = false;
      }
    }
    else if (toggle == m_NoDead)
    {
      // Each per-flag branch writes its flag only when it differs from StatusManager. It then
      // copies StatusManager's resulting IsDebugMode onto the master toggle, and the lock keeps
      // that master change from overwriting the other flags. The same pattern repeats for every
      // flag below.
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.NoDead)
        {
          StatusManager.Instance.NoDead = toggle.value;

          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if (toggle == m_SuperJump)
    {
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.IsShowSuperJumpButton)
        {
          StatusManager.Instance.IsShowSuperJumpButton = toggle.value;
          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if (toggle == m_BananaButtonShow)
    {
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.IsShowBananaButton)
        {
          StatusManager.Instance.IsShowBananaButton = toggle.value;
          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if (toggle == m_CoinButton)
    {
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.IsShowCoinButton)
        {
          StatusManager.Instance.IsShowCoinButton = toggle.value;
          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if (toggle == m_GachaSwitch)
    {
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.isShowDebugGachaButton)
        {
          StatusManager.Instance.isShowDebugGachaButton = toggle.value;
          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if (toggle == m_LevelUpSwitch)
    {
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.isShowDebugLevelupButton)
        {
          StatusManager.Instance.isShowDebugLevelupButton = toggle.value;
          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if (toggle == m_BalanceInfoToggle)
    {
      if (m_isLock == false)
      {
        m_isLock = true;
        if (toggle.value != StatusManager.Instance.IsShowBalanceInfo)
        {
          StatusManager.Instance.IsShowBalanceInfo = toggle.value;
          bool buf = StatusManager.Instance.IsDebugMode;
          if (m_DebugToggle.value != buf)
            m_DebugToggle.value = buf;
        }
        m_isLock = false;
      }
    }
    else if(toggle == m_GameScaleButtonToggle)
    {
      if(m_isLock == false)
      {
        m_isLock = true;
        if(toggle.value != StatusManager.Instance.IsShowGameScaleButton)
        {
          StatusManager.Instance.IsShowGameScaleButton = toggle.value;
          var buff = StatusManager.Instance.IsDebugMode;
          if(m_DebugToggle.value != buff)
            m_DebugToggle.value = buff;
        }
        m_isLock = false;
      }
    }
  }

  /// <summary>
  /// Maps the popup's current selection to a locked play count: "Tutorial1" through "Tutorial5"
  /// become 0 to 4, and any other selection gives -1. The value is read from UIPopupList.current,
  /// not from list.
  /// </summary>
  public void UpdatePlayCountList(UIPopupList list) {
    string value = UIPopupList.current.value;
    if ( value == "Tutorial1" ) {
      StatusManager.Instance.PlayCounterManager.LockPlayCounter = 0;
    } else if ( value == "Tutorial2") {
      StatusManager.Instance.PlayCounterManager.LockPlayCounter = 1;
    } else if ( value == "Tutorial3") {
      StatusManager.Instance.PlayCounterManager.LockPlayCounter = 2;
    } else if ( value == "Tutorial4") {
      StatusManager.Instance.PlayCounterManager.LockPlayCounter = 3;
    } else if ( value == "Tutorial5") {
      StatusManager.Instance.PlayCounterManager.LockPlayCounter = 4;
    } else {
      StatusManager.Instance.PlayCounterManager.LockPlayCounter = -1;
    }
  }


  //--------------------
  // update
  //--------------------

  void Update()
  {
    // Keeps the player's immortal mode in step with the no-dead toggle every frame, writing only
    // when the two differ.
    if (GameManager.Instance.Player.DebugImmortalMode != m_NoDead.value)
    {
      GameManager.Instance.Player.DebugImmortalMode = m_NoDead.value;
    }

    if(m_Keyboard != null)
    {
      // A finished, uncancelled entry becomes the file name; typing "stage", for example, writes
      // "stage.csv". The three callbacks are attached before WriteServerFileData, so whichever
      // outcome the write reports reaches this panel.
      if (m_Keyboard.done && !m_Keyboard.wasCanceled)
      {
        //サーバに保存
        m_bufFileName = m_Keyboard.text;

        var sm = StatusManager.Instance.GameSettingManager;
        //保存成功
        sm.SaveFileSuccess = OnSaveFileSuccess;

        //ファイルあり
        sm.SaveFileExists = OnSaveFileExists;

        //どこからかでエラー
        sm.SaveFileError = OnSaveFileError;

        //サーバに書き込み
        sm.WriteServerFileData( m_Keyboard.text + ".csv", true );
        // Dropping the reference stops Update from handling the same keyboard result again on the
        // next frame.
        m_Keyboard.active = false;
        m_Keyboard = null;
      }
      else if (m_Keyboard.wasCanceled)
      {
        // Cancelling restores the scroll view, the scroll bar and the buttons hidden by the upload
        // click, and forgets the pending name.
        if (m_Scrollview != null)
          m_Scrollview.gameObject.SetActive(true);

        if (m_ScrollBar != null)
          m_ScrollBar.gameObject.SetActive(true);

        if (m_Buttons != null)
        {
          for (int i = 0; i < m_Buttons.Length; i++)
            m_Buttons[i].isEnabled = true;
        }
        m_Keyboard = null;
        m_bufFileName = string.Empty;
      }
    }
  }

  /// <summary>
  /// Copies each slider's current value into the settings, keyed by the slider's GameObject name,
  /// and then saves. Gift sliders are stored as integers truncated toward zero, so 2.7 becomes 2.
  /// Parts of any other type are skipped.
  /// </summary>
  void SetGameSetting()
  {
    var sm = StatusManager.Instance.GameSettingManager;

    if (m_SettingParts != null)
    {
      for (int i = 0; i < m_SettingParts.Length; i++)
      {
        if (m_SettingParts[i] is ScrollBarSettingParts)
        {
          var parts = m_SettingParts[i] as ScrollBarSettingParts;
          float value = parts.GetFloatValue();
          sm.SetFloatValue(parts.gameObject.name, value);
        }
        else if (m_SettingParts[i] is GiftScrollBarSettingParts)
        {
          var parts = m_SettingParts[i] as GiftScrollBarSettingParts;
          int value = (int)parts.GetFloatValue();
          sm.SetIntValue(parts.gameObject.name, value);
        }
      }
    }

    sm.SaveActiveData();
  }

  // pameter init.
  public bool UpdateGameParameter(bool init = false)
  {
    // Returns false and changes nothing if the parts, the settings manager, the player or the
    // bonus character is missing. Otherwise it reads each recognised key, passing the slider's
    // DefaultValue as the fallback to GetFloatValue. Only four keys are acted on; other sliders
    // are ignored here.
    var sm = StatusManager.Instance.GameSettingManager;

    if (m_SettingParts != null && sm != null
      && GameManager.Instance.Player != null && GameManager.Instance.BonusCharacter != null)
    {
      for (int i = 0; i < m_SettingParts.Length; i++)
      {
        if (m_SettingParts[i] is ScrollBarSettingParts)
        {
          var parts = m_SettingParts[i] as ScrollBarSettingParts;
          string key = parts.gameObject.name;
          var defaultValue = parts.DefaultValue;
          if (key == "歩行速度")
          {
            GameManager.Instance.Player.WalkSpeed = sm.GetFloatValue(key, defaultValue);
          }
          else if (key == "岩の重力")
          {
            //Physics gravity
            Physics.gravity = new Vector3(Physics.gravity.x, 
              -sm.GetFloatValue(key, defaultValue) * RockGravityDefault,
              Physics.gravity.z);
          }
          else if (key == "飛行速度")
          {
            GameManager.Instance.BonusCharacter.FlySpeed = sm.GetFloatValue(key, defaultValue);
          }
          else if ( key == "ゴリオスケール") {
            GameManager.Instance.Player.GorioChangeSize = sm.GetFloatValue( key, defaultValue );
          }
        }
      }
      // With init true, the stage's super-jump setting is left alone. Other calls copy the
      // super-jump toggle onto the stage.
      if (!init)
      {
        GameManager.Instance.Stage.UseJumpShose = m_SuperJump.value;
      }

      return true;
    }
    return false;
  }

  public void OnClick_TutorialEnd() {
    GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
    // Switches play counting back to normal mode before returning to the title.
    StatusManager.Instance.PlayCounterManager.SetNormalMode();
    GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
  }

  public void OnClick_ReturnToTitle()
  {
    GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIBack).Play();
    GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
  }

  /// <summary>
  /// Hides the scroll area and disables every button while a save is under way. They come back on
  /// cancel, on declining an overwrite, or when OnEnable runs again.
  /// </summary>
  public void OnClick_ServerUploadButton()
  {
    if (m_Scrollview != null)
      m_Scrollview.gameObject.SetActive(false);

    if (m_ScrollBar != null)
      m_ScrollBar.gameObject.SetActive(false);

    if (m_Buttons != null)
    {
      for (int i = 0; i < m_Buttons.Length; i++)
        m_Buttons[i].isEnabled = false;
    }

    if (TouchScreenKeyboard.isSupported)
    {
      // The keyboard starts with the last saved name minus its extension, so "stage.csv" shows as
      // "stage". With no stored name it starts empty.
      string fileName = StatusManager.Instance.GameSettingManager.GetValue("ファイル名", string.Empty);
      m_Keyboard = TouchScreenKeyboard.Open(System.IO.Path.GetFileNameWithoutExtension(fileName), TouchScreenKeyboardType.Default);
    }
    else
    {
      //書き込む

      //保存前提
      var sm = StatusManager.Instance.GameSettingManager;
      //保存成功
      sm.SaveFileSuccess = OnSaveFileSuccess;

      //ファイルあり
      sm.SaveFileExists = OnSaveFileExists;

      //どこからかでエラー
      sm.SaveFileError = OnSaveFileError;
      // Without a touch keyboard the name is fixed to "add", so the file written is "add.csv".
      m_bufFileName = "add";
      sm.WriteServerFileData(m_bufFileName + ".csv", true );
    }
  }

  public void OnClick_UnlockButton()
  {
    GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
    // Marks every player parameter entry as unlocked and skips a null list, then returns to the
    // title.
    var playerParams = StatusManager.Instance.GorioAsset.PlayerParams;
    if (playerParams != null)
    {
      for (int i = 0; i < playerParams.Count; i++)
      {
        playerParams[i].Unlock = true;
      }
    }

    GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
  }

  public void OnClick_ResetSetting()
  {
    GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UITap).Play();
    // Reloads the default settings file and applies it to the game before leaving for the title.
    StatusManager.Instance.GameSettingManager.ReloadDefaultFile();
    this.UpdateGameParameter(false);
    GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
  }

  public void OnClick_ResetToScore()
  {
    // Unlike OnClick_ResetSetting, this plays no sound. It also clears the height record, and it
    // resets StatusManager after the defaults are applied.
    GameManager.Instance.HeightRecord = 0;
    StatusManager.Instance.GameSettingManager.ReloadDefaultFile();
    this.UpdateGameParameter(false);
    StatusManager.Instance.Reset();
    GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false);
  }

  /// <summary>
  /// Runs after a successful write. It records "&lt;name&gt;.csv" as the current file name and
  /// clears the buffer. It then stores and saves the slider values and applies them, and finally
  /// shows a dialog that returns to the title when closed. SetGameSetting has to run before
  /// UpdateGameParameter so that the freshly saved values are the ones applied.
  /// </summary>
  public void OnSaveFileSuccess() {
    StatusManager.Instance.GameSettingManager.SetValue("ファイル名", m_bufFileName + ".csv");
    m_bufFileName = string.Empty;
    SetGameSetting();
    UpdateGameParameter(false);
    DialogManager.Instance.SetLabel("OK", "No", "OK");
    string message = "ファイルの書き込みに成功しました。";
    DialogManager.Instance.ShowSubmitDialog(message,
      result => GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false));
  }

  public void OnSaveFileExists()
  {
    DialogManager.Instance.SetLabel("OK", "No", "OK");

    string message = "同一ファイル名のデータが存在します。\n上書きしてよろしいですか？";
    DialogManager.Instance.ShowSelectDialog(message,
      result =>
      {
        // Confirming retries the write with the same buffered name and re-attaches the callbacks,
        // passing false where the first attempt passed true. Declining clears the name and
        // restores the scroll area and the buttons.
        if (result)
        {
          //書き込む
          //保存前提
          var sm = StatusManager.Instance.GameSettingManager;
          //保存成功
          sm.SaveFileSuccess = OnSaveFileSuccess;

          //ファイルあり
          sm.SaveFileExists = OnSaveFileExists;

          //どこからかでエラー
          sm.SaveFileError = OnSaveFileError;

          sm.WriteServerFileData(m_bufFileName + ".csv", false);
        }
        else
        {
          m_bufFileName = string.Empty;

          if (m_Scrollview != null)
            m_Scrollview.gameObject.SetActive(true);

          if (m_ScrollBar != null)
            m_ScrollBar.gameObject.SetActive(true);

          if (m_Buttons != null)
          {
            for (int i = 0; i < m_Buttons.Length; i++)
              m_Buttons[i].isEnabled = true;
          }
        }
      });
  }

  /// <summary>
  /// The error text is not displayed. A fixed message appears, and closing it returns to the title,
  /// while the scroll area and buttons stay as the upload left them until OnEnable runs.
  /// </summary>
  public void OnSaveFileError(string error)
  {
    DialogManager.Instance.SetLabel("OK", "No", "OK");
    string message = "エラーが発生しました。";
    DialogManager.Instance.ShowSubmitDialog(message,
      result => GameManager.Instance.SetStatus(GameManager.GameStatus.Title, false));
  }
}

/*
 * Runs the title screen. When the panel is enabled it either covers everything with the background
 * sprite, hides the title elements and locks input while the FadeIn coroutine reveals them, or
 * shows the buttons and unlocks input at once. ShowButtons picks which buttons are visible and
 * enabled from the current PlayCounterManager mode. After the fade, FadeIn shows exactly one of
 * three things on top: a score-send dialog, the recommendation panel, or a native Android continue
 * dialog. The Android dialog's listeners and LoadSetting_OnClick only set public flags, and Update
 * turns those flags into StartContinue or CancelContinue calls.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 168

public class TitlePanel : MonoBehaviour {
    /// <summary>
    /// Inspector-assigned scene references. OnEnable, Continue and ShowButtons activate and
    /// deactivate these objects directly.
    /// </summary>
    [SerializeField]
    ValrevelButton m_PlayButton;
    [SerializeField]
    ValrevelButton m_CharacterSelectButton;
    [SerializeField]
    UIButton m_LoadSettingButton;
    [SerializeField]
    UIButton m_SettingButton;
    [SerializeField]
    ValrevelButton m_AchievementButton;
    [SerializeField]
    ValrevelButton m_GachaButton;
    [SerializeField]
    ValrevelButton m_OptionButton;
    [SerializeField]
    ValrevelButton m_GiftButton;
    [SerializeField]
    UISprite m_BGSprite;
    [SerializeField]
    GameObject m_TitleLogo;
    [SerializeField]
    UILabel m_BatchLabel;
    [SerializeField]
    UISprite m_BatchBG;
    [SerializeField]
    UIPanel m_RecomenPanel;
    [SerializeField]
    GameObject m_LockCollider;  //操作できない時のタッチをコントロールする
    [SerializeField]
    NumberLabel m_Minutes;      //プレゼント残り時間
    [SerializeField]
    NumberLabel m_Second;       //プレゼント残り時間
    [SerializeField]
    TutorialTelop m_Telop;
    /// <summary>
    /// Read only by FadeIn. When false, the load, setting and hide buttons appear on every fade-in.
    /// HideDebugButton sets it back to true.
    /// </summary>
    [SerializeField]
    bool m_isLockDebugButtons = true;   // デバッグボタンをロックする
    [SerializeField]
    GameObject m_TutorialIcon;          // チュートリアルアイコン
    [SerializeField]
    Round1SendScore m_SendScore;
    /// <summary>
    /// When true, FadeIn shows the recommendation panel whenever a param is found. This skips the
    /// 1-in-5 roll, the update-string check, the score dialog's suppression and the MarketPrice
    /// check.
    /// </summary>
    [SerializeField]
    bool m_isDebugShowRecomen = false;  // おすすめのキャラをデバッグで表示するフラグ
    [SerializeField]
    UIButton m_DebugHideButton;

    Coroutine m_SendRound1Score = null;

    // フェードインするか
    private bool m_isFadeIn = true;

    /// <summary>
    /// Write-only switch for the next OnEnable. Set it false before enabling the panel to skip the
    /// fade. OnEnable resets it to true, so the setting lasts for one enable only.
    /// </summary>
    public bool IsFadeIn {
        set { m_isFadeIn = value; }
    }

    // 初回はおすすめキャラを表示する可能性がある
    bool m_isFirstShow = true;

    /// <summary>
    /// Set by LoadSetting_OnClick and by the positive dialog listener. Update clears it and calls
    /// StartContinue, so the work runs in Unity's update loop rather than inside a Java callback.
    /// </summary>
    public bool m_isStartContinue = false;
    /// <summary>
    /// Set by the negative dialog listener. Update clears it and calls CancelContinue.
    /// </summary>
    public bool m_isDeleteContinue = false;

    /// <summary>
    /// The fade path covers the screen with the background sprite at full alpha and hides every
    /// title element, so that FadeIn can reveal them. The other path skips that and leaves input
    /// unlocked.
    /// </summary>
    void OnEnable() {
        if (m_isFadeIn) {
            m_LockCollider.SetActive(true);
            m_BGSprite.gameObject.SetActive(true);
            m_BGSprite.alpha = 1f;

            m_TitleLogo.gameObject.SetActive(false);
            m_CharacterSelectButton.gameObject.SetActive(false);

            m_LoadSettingButton.gameObject.SetActive(false);
            m_SettingButton.gameObject.SetActive(false);
            m_DebugHideButton.gameObject.SetActive(false);

            m_AchievementButton.gameObject.SetActive(false);
            m_RecomenPanel.gameObject.SetActive(false);

            m_GachaButton.gameObject.SetActive(false);
            m_GiftButton.gameObject.SetActive(false);
            m_OptionButton.gameObject.SetActive(false);

            m_PlayButton.gameObject.SetActive(false);

            // Clears any caption left over from an earlier showing. FadeIn starts it again for
            // Tutorial5 and Tutorial6.
            m_Telop.StopShow(false);

            _ShowBatch(false);

            // チュートリアルアイコンも非表示
            if (m_TutorialIcon.activeSelf) {
                m_TutorialIcon.SetActive(false);
            }

            // フェードインスタート 
            StartCoroutine(FadeIn());
        } else {
            // チュートリアル系ならメニューボタンを出さない
            // ボタン表示
            ShowButtons();
            m_LockCollider.SetActive(false);

            // Shows the badge while the gift countdown is still running and the mode is Tutorial8
            // or later. The later-mode test compares the enum's integer order.
            if (StatusManager.Instance.GetNextGiftTime().TotalMilliseconds > 0 &&
                 (int)StatusManager.Instance.PlayCounterManager.Mode >= (int)PlayCounterManager.PlayMode.Tutorial8) {
                _ShowBatch(true);
            }
        }

        // Resetting here means every later enable fades again unless IsFadeIn is cleared
        // beforehand.
        m_isFadeIn = true;
        // Hidden on every enable. The score dialog in FadeIn may later call SendScore on it.
        m_SendScore.gameObject.SetActive(false);
    }

    void OnDisable() {
        // Stops the caption so it does not keep running while the panel is inactive.
        m_Telop.StopShow(false);
    }

    void Start() {
    }

    void Update() {
        // In a debug build the Z key unlocks the gift and redraws the buttons at once.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Z)) {
            StatusManager.Instance.UnlockGift();
            ShowButtons();
        }
        // While the gift is locked, this shows the remaining wait. Minutes use TotalMinutes, but
        // seconds use the 0–59 component. For example, a wait of 1:15:30 shows Minutes 75 and
        // Second 30.
        if (!m_GiftButton.Enable) {
            TimeSpan ts = StatusManager.Instance.GetNextGiftTime();

            m_Minutes.Number = (int)ts.TotalMinutes;
            m_Second.Number = ts.Seconds;

            // The button unlocks here only when the countdown is exactly zero and IsShowContinue
            // is true. Otherwise it stays disabled at 0:00 until ShowButtons runs again.
            if (ts.TotalMilliseconds == 0 &&
                StatusManager.Instance.IsShowContinue) {
                m_GiftButton.Enable = true;
            }
        }
        // Plays the coin sound effect on W. Unlike the Z key above, this is not limited to debug
        // builds.
        if (Input.GetKeyDown(KeyCode.W)) {
            GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.GetCoin).Play();
        }
        // Each flag is cleared before its method runs, so one request produces one call.
        if (m_isStartContinue) {
            m_isStartContinue = false;
            StartContinue();
        }
        if (m_isDeleteContinue) {
            m_isDeleteContinue = false;
            CancelContinue();
        }
    }

    /// <summary>
    /// Resumes the previous run. It fades the background sprite in over 0.5 s, asks GameManager to
    /// restart, hides the title elements behind the covered screen, switches to the game state and
    /// then fades the sprite out again.
    /// </summary>
    IEnumerator Continue() {
        m_BGSprite.gameObject.SetActive(true);
        m_BGSprite.alpha = 0f;

        // realtimeSinceStartup is not affected by Time.timeScale, so the fade advances even while
        // the game is paused.
        float st = Time.realtimeSinceStartup;
        float w = 0.5f;

        while (true) {
            if ((Time.realtimeSinceStartup - st) > w) {
                break;
            }

            // t is the elapsed fraction of w. For example, 0.25 s into a 0.5 s fade gives t = 0.5
            // and alpha 0.5. The loop exits once the elapsed time exceeds w, so the clamp only
            // matters on the boundary.
            float t = (Time.realtimeSinceStartup - st) / w;
            if (t > 1f) {
                t = 1f;
            }

            m_BGSprite.alpha = t;

            yield return null;
        }

        // 開始
        GameManager.Instance.RestartContinue();

        // These are hidden while the sprite is opaque, so the change is not visible.
        m_TitleLogo.gameObject.SetActive(false);
        m_CharacterSelectButton.gameObject.SetActive(false);

        m_LoadSettingButton.gameObject.SetActive(false);
        m_SettingButton.gameObject.SetActive(false);
        m_DebugHideButton.gameObject.SetActive(false);

        m_AchievementButton.gameObject.SetActive(false);
        m_RecomenPanel.gameObject.SetActive(false);

        m_GachaButton.gameObject.SetActive(false);
        m_GiftButton.gameObject.SetActive(false);
        m_OptionButton.gameObject.SetActive(false);

        m_PlayButton.gameObject.SetActive(false);

        m_Telop.StopShow(false);

        _ShowBatch(false);

        // チュートリアルアイコンも非表示
        if (m_TutorialIcon.activeSelf) {
            m_TutorialIcon.SetActive(false);
        }

        // One frame passes with the screen covered before the state switches to the game.
        yield return null;

        // ゲームシーンへ行く
        GameManager.Instance.SetStatus(GameManager.GameStatus.Game, false);

        // 半秒で消す
        st = Time.realtimeSinceStartup;
        w = 0.5f;

        while (true) {
            if ((Time.realtimeSinceStartup - st) > w) {
                break;
            }

            float t = (Time.realtimeSinceStartup - st) / w;
            if (t > 1f) {
                t = 1f;
            }

            // Reverse fade, alpha = 1 - t. For example, 0.1 s into 0.5 s gives t = 0.2 and alpha
            // 0.8.
            m_BGSprite.alpha = 1f - t;

            yield return null;
        }

        // Deactivated once the fade-out loop ends.
        m_BGSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// First reveals the logo and buttons underneath the background sprite. Then it decides, in
    /// order, on the score dialog, the play info, the recommendation, or the continue dialog.
    /// m_LockCollider stays active until the chosen path releases it.
    /// </summary>
    IEnumerator FadeIn() {
        bool showRecomen = false;
        bool showPlayInfo = false;

        // WaitForSeconds follows Time.timeScale, unlike the realtime fades in this class.
        yield return new WaitForSeconds(0.7f);

        // 半秒で消す
        float st = Time.realtimeSinceStartup;
        float w = 0.5f;
        
        // Activated before the loop, so the logo and buttons appear gradually as the sprite fades.
        m_TitleLogo.gameObject.SetActive(true);
        
        if (!m_isLockDebugButtons) {
            m_LoadSettingButton.gameObject.SetActive(true);
            m_SettingButton.gameObject.SetActive(true);
            m_DebugHideButton.gameObject.SetActive(true);
        }

        // ボタン表示
        ShowButtons();

        while (true) {
            if ((Time.realtimeSinceStartup - st) > w) {
                break;
            }

            float t = (Time.realtimeSinceStartup - st) / w;
            if (t > 1f) {
                t = 1f;
            }

            m_BGSprite.alpha = 1f - t;

            yield return null;
        }

        // m_isFirstShow clears after the first fade-in of this instance whatever the mode. Later
        // enables therefore never roll for a recommendation.
        if (m_isFirstShow) {
            // 初回起動だったら1/5の確率でおすすめのキャラを表示する
            if(StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.NormalPlay && GameManager.Random.Next(5) == 0) {
                showRecomen = true;
            }

            m_isFirstShow = false;
        }

        // コンティニュー系より優先度は低いが、チュートリアル系の時は表示する
        if((StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1)) {
            // In Tutorial1 only the play info is flagged. The non-continue branch then just
            // unlocks input, with no recommendation and no gift badge check.
            showPlayInfo = true;
        }

        // A positive stored score is offered only when the competition status is CompetitionOK and
        // Check(0) returns 10. Whether or not the dialog appears, the stored score is zeroed and
        // saved, so it is offered at most once.
        if(SingletonMonoBehaviour<GameData>.Instance.Data().Round1SendScore > 0) {
            if(RMCHelper.Instance.RMCStatus == RMCHelper.Status.CompetitionOK) {
                int check = RMCHelper.Instance.Check(0);

                if(check == 10) {
                    // Clearing both sends the non-continue branch below to its plain path, unless
                    // the debug recommendation flag is set.
                    showPlayInfo = false;
                    showRecomen = false;
                    // The score is copied into a local before it is zeroed below. The dialog
                    // callback therefore still sends the original value.
                    int score = SingletonMonoBehaviour<GameData>.Instance.Data().Round1SendScore;
                    DialogManager.Instance.SetLabel("OK", "No", "OK");
                    DialogManager.Instance.ShowSelectDialog("前回のプレイスコア『" + score + "m』を\n『みんなのコンペ』に送信できますが、送信いたしますか？", (result) =>
                    {
                        if (result) {
                            m_SendScore.SendScore(score);
                        }
                    });
                }
            }

            SingletonMonoBehaviour<GameData>.Instance.Data().Round1SendScore = 0;
            SingletonMonoBehaviour<GameData>.Instance.Save();
        }

        // 更新urlがある場合はおすすめを表示しない
        if(CheckVersionLoader.Instance.GetUpdateAppString() != string.Empty) {
            showRecomen = false;
        }

        // コンティニューにいけない
        if (!GameManager.Instance.CanRestart()) {
            // The play-info path only unlocks input. The background sprite is hidden after the
            // caption step below.
            if (showPlayInfo) {
                m_LockCollider.SetActive(false);
            } else {
                // おすすめキャラ判定
                PlayerParam param = StatusManager.Instance.GetRandomPlayerParam(-1, StatusManager.GachaOption.Reality_Limit);
                // The debug flag needs only a found param. The normal path also needs showRecomen
                // and a non-empty MarketPrice.
                if (m_isDebugShowRecomen && param != null) {
                    // If the panel has a RecomenPanel component, it receives the chosen param
                    // first. Without one, the panel is still shown.
                    RecomenPanel gorio = m_RecomenPanel.GetComponent<RecomenPanel>();

                    if (gorio != null) {
                        gorio.ActiveParam = param;
                    }

                    m_RecomenPanel.gameObject.SetActive(true);
                    // StopCoroutine with a name only stops coroutines started with that name.
                    // Stopping first means a running ShowRecomen restarts from alpha 0 instead of
                    // two running at once.
                    StopCoroutine("ShowRecomen");
                    StartCoroutine("ShowRecomen");
                }
                else if (showRecomen && param != null && !string.IsNullOrEmpty(param.MarketPrice)) {

                    RecomenPanel gorio = m_RecomenPanel.GetComponent<RecomenPanel>();

                    if (gorio != null) {
                        gorio.ActiveParam = param;
                    }

                    m_RecomenPanel.gameObject.SetActive(true);
                    StopCoroutine("ShowRecomen");
                    StartCoroutine("ShowRecomen");
                } else {
                    // The plain path: no overlay is shown, the gift badge may be shown, and input
                    // is unlocked.
                    m_BGSprite.gameObject.SetActive(false);

                    //プレゼント受け取り状態ならここへ
                    if (StatusManager.Instance.GetNextGiftTime().TotalMilliseconds > 0 &&
                        StatusManager.Instance.PlayCounterManager.Mode >= PlayCounterManager.PlayMode.Tutorial8)
                    {
                        _ShowBatch(true);
                    }

                    m_LockCollider.SetActive(false);
                }
            }

            // The tutorial caption depends on the mode. Tutorial5 and Tutorial6 get their
            // localized text, and every other mode stops the caption.
            if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial5) {
                m_Telop.StartShow(LocalizedManager.Instance.GetLocalizedValue("Tutorial_Gacha", string.Empty), true);
            } else if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial6) {
                m_Telop.StartShow(LocalizedManager.Instance.GetLocalizedValue("Tutorial_Costume", string.Empty), true);
            } else {
                m_Telop.StopShow(false);
            }

            // Hides the background sprite on every non-continue path.
            m_BGSprite.gameObject.SetActive(false);

            if (StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.NormalPlay) {
                // RewordUpdate is called only in NormalPlay and only when no continue is offered.
                CheckVersionLoader.Instance.RewordUpdate();
            }
        } else {
            // The continue path leaves input locked. CancelContinue unlocks it, while the Continue
            // coroutine moves on to the game state instead.
            m_BGSprite.gameObject.SetActive(false);

            // The second argument is the localized lookup's fallback text.
            string mess = LocalizedManager.Instance.GetLocalizedValue("ContinueText", "前回のプレイのコンティニューが出来ます。コンティニューしますか？");

            // Both listeners hold this panel so their onClick can set its flags.
            PositiveButtonListner pl = new PositiveButtonListner(this);
            NegativeButtonListner nl = new NegativeButtonListner(this);

            // Builds a native Android AlertDialog through JNI. An Android dialog must be created
            // and shown on the activity's UI thread, which is why the work is wrapped in
            // runOnUiThread.
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject alertDialogBuilder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
                alertDialogBuilder.Call<AndroidJavaObject>("setMessage", mess);
                // Not cancelable, so the user must press Ok or No. Each button's listener sets one
                // of the flags that Update consumes.
                alertDialogBuilder.Call<AndroidJavaObject>("setCancelable", false);

                // The Builder setters return the builder, which is why they are called with an
                // AndroidJavaObject return type.
                alertDialogBuilder.Call<AndroidJavaObject>("setPositiveButton", "Ok", pl);

                alertDialogBuilder.Call<AndroidJavaObject>("setNegativeButton", "No", nl);

                AndroidJavaObject dialog = alertDialogBuilder.Call<AndroidJavaObject>("create");

                dialog.Call("show");
            }));
        }
    }

    /// <summary>
    /// Stops by name before starting by name, so a second request restarts Continue rather than
    /// running two fades together.
    /// </summary>
    public void StartContinue() {
        StopCoroutine("Continue");
        StartCoroutine("Continue");
    }

    /// <summary>
    /// Saves at once so the cleared position persists. It then releases input, which stayed locked
    /// while the dialog was up.
    /// </summary>
    public void CancelContinue() {
        // コンティニュー拒否したら消す
        SingletonMonoBehaviour<GameData>.Instance.GameOverPosition = Vector3.zero;
        SingletonMonoBehaviour<GameData>.Instance.Save();

        m_LockCollider.SetActive(false);
    }

    /// <summary>
    /// activeSelf reports the panel's own flag, regardless of whether its parents are active.
    /// </summary>
    public bool IsShowRecomenPanel() {
        return m_RecomenPanel.gameObject.activeSelf;
    }

    public void HideRecomenPanel() {
        if (m_RecomenPanel.gameObject.activeSelf) {
            m_RecomenPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes 1 or 0 to the _GrayScale float of the first material on obj's Renderer. It does
    /// nothing when there is no Renderer. Renderer.materials returns this renderer's own material
    /// instances, so only this object changes.
    /// </summary>
    public void SetGrayScale(GameObject obj, bool grayFlag)	{
	    Renderer rendImage = obj.GetComponent<Renderer>();
        if (rendImage != null)	{
        	Material m = rendImage.materials[0];
            
            if (m != null) {
    		    if (grayFlag)	{
                    m.SetFloat("_GrayScale", 1.0f);
    		    }
    		    else {
                    m.SetFloat("_GrayScale", 0.0f);
    		    }
            }
        }
    }

    /// <summary>
    /// In NormalPlay the icon is hidden. In any other mode it is shown and placed at a fixed local
    /// position for that step. In Tutorial4 it turns 180° and moves up when the gift countdown is
    /// zero; otherwise it uses the default spot.
    /// </summary>
    void ShowTutorialIcon(PlayCounterManager.PlayMode mode) {
        if (mode == PlayCounterManager.PlayMode.NormalPlay) {
            if (m_TutorialIcon.activeSelf) {
                m_TutorialIcon.SetActive(false);
            }
        } else {
            if (!m_TutorialIcon.activeSelf) {
                m_TutorialIcon.SetActive(true);
            }

            if (mode == PlayCounterManager.PlayMode.Tutorial4) {
                if (StatusManager.Instance.GetNextGiftTime().TotalMilliseconds == 0) {
                    m_TutorialIcon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
                    m_TutorialIcon.transform.localPosition = new Vector3(3, -221, 0);
                }
                else {
                    m_TutorialIcon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    m_TutorialIcon.transform.localPosition = new Vector3(8, -281, 0);
                }
            } else if (mode == PlayCounterManager.PlayMode.Tutorial5) {
                m_TutorialIcon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                m_TutorialIcon.transform.localPosition = new Vector3(123, -241, 0);
            } else if (mode == PlayCounterManager.PlayMode.Tutorial6) {
                m_TutorialIcon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                m_TutorialIcon.transform.localPosition = new Vector3(123, -299, 0);
            } else if (mode == PlayCounterManager.PlayMode.Tutorial8) {
                m_TutorialIcon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                m_TutorialIcon.transform.localPosition = new Vector3(-111, -299, 0);
            } else {
                m_TutorialIcon.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                m_TutorialIcon.transform.localPosition = new Vector3(8, -281, 0);
            }
        }
    }

    /// <summary>
    /// Play is always activated and enabled first, and later branches may disable it. A mode that
    /// matches none of the branches keeps only these defaults and the tutorial icon.
    /// </summary>
    void ShowButtons() {
        PlayCounterManager pm = StatusManager.Instance.PlayCounterManager;
        PlayCounterManager.PlayMode mode = pm.Mode;

        m_PlayButton.gameObject.SetActive(true);
        m_PlayButton.Enable = true;
        // This only enables the character select button. Visibility is decided per mode below.
        m_CharacterSelectButton.Enable = true;

        ShowTutorialIcon(mode);

        if(mode == PlayCounterManager.PlayMode.NormalPlay) {
            bool isShowGift = false;

            // The gift is ready when its countdown is exactly zero.
            if (StatusManager.Instance.GetNextGiftTime().TotalMilliseconds == 0) {
                isShowGift = true;
            }

            // The two branches differ only in the option button, which is shown and enabled only
            // when IsShowContinue is true.
            if (StatusManager.Instance.IsShowContinue) {

                // おまけ実績は未解放時には表示しない
                m_AchievementButton.gameObject.SetActive(true);
                m_AchievementButton.Enable = true;

                // ガチャは未解放時には表示しない
                // ガチャ可能ならEnableはtrue
                m_GachaButton.gameObject.SetActive(true);
                m_GachaButton.Enable = StatusManager.Instance.CanGacha();
                
                m_CharacterSelectButton.gameObject.SetActive(true);
                m_CharacterSelectButton.Enable = true;
                
                m_GiftButton.gameObject.SetActive(true);
                m_GiftButton.Enable = isShowGift;
                
                m_OptionButton.gameObject.SetActive(true);
                m_OptionButton.Enable = true;
            } else {
                // おまけ実績は未解放時には表示しない
                m_AchievementButton.gameObject.SetActive(true);
                m_AchievementButton.Enable = true;

                // ガチャは未解放時には表示しない
                // ガチャ可能ならEnableはtrue
                m_GachaButton.gameObject.SetActive(true);
                m_GachaButton.Enable = StatusManager.Instance.CanGacha();
                
                m_CharacterSelectButton.gameObject.SetActive(true);
                m_CharacterSelectButton.Enable = true;
                
                m_GiftButton.gameObject.SetActive(true);
                m_GiftButton.Enable = isShowGift;
                
                m_OptionButton.gameObject.SetActive(false);
                m_OptionButton.Enable = false;
            }
        } else if(mode == PlayCounterManager.PlayMode.Tutorial1 ||
                  mode == PlayCounterManager.PlayMode.Tutorial2 ||
                  mode == PlayCounterManager.PlayMode.Tutorial3) {
            // Tutorial1 to Tutorial3 show only the play button among these. The option button's
            // state is left as it was.
            _ShowBatch(false);
            
            m_AchievementButton.gameObject.SetActive(false);
            m_CharacterSelectButton.gameObject.SetActive(false);
            m_GachaButton.gameObject.SetActive(false);
            m_GiftButton.gameObject.SetActive(false);
        } else if(mode == PlayCounterManager.PlayMode.Tutorial4) {
            _ShowBatch(false);

            m_AchievementButton.gameObject.SetActive(false);
            m_CharacterSelectButton.gameObject.SetActive(false);
            m_GachaButton.gameObject.SetActive(false);

            // Exactly one of gift and play is enabled here. If the gift is ready, the gift is
            // enabled and play is disabled; otherwise the reverse.
            if (StatusManager.Instance.GetNextGiftTime().TotalMilliseconds == 0) {
                m_GiftButton.gameObject.SetActive(true);
                m_GiftButton.Enable = true;
                m_PlayButton.Enable = false;
            } else {
                m_GiftButton.gameObject.SetActive(true);
                m_GiftButton.Enable = false;
                m_PlayButton.Enable = true;
            }
        } else if(mode == PlayCounterManager.PlayMode.Tutorial5 
            || mode == PlayCounterManager.PlayMode.Tutorial6
            || mode == PlayCounterManager.PlayMode.Tutorial7) {
            // Tutorial5 to Tutorial7 show the gift button disabled. Tutorial5 enables gacha and
            // disables play, Tutorial6 enables character select and disables play, and Tutorial7
            // enables both with play.
            m_GiftButton.gameObject.SetActive(true);
            m_GiftButton.Enable = false;
            _ShowBatch(false);

            // おまけ実績は未解放時には表示しない
            m_AchievementButton.gameObject.SetActive(false);
            
            if(mode == PlayCounterManager.PlayMode.Tutorial5) {
                m_CharacterSelectButton.gameObject.SetActive(false);

                m_PlayButton.Enable = false;
                m_GachaButton.gameObject.SetActive(true);
                m_GachaButton.Enable = true;
            } else if(mode == PlayCounterManager.PlayMode.Tutorial6) {
                m_GachaButton.gameObject.SetActive(true);
                m_GachaButton.Enable = false;

                m_CharacterSelectButton.gameObject.SetActive(true);
                m_CharacterSelectButton.Enable = true;
                m_PlayButton.Enable = false;
            } else if (mode == PlayCounterManager.PlayMode.Tutorial7) {
                // ガチャは未解放時には表示しない
                // ガチャ可能ならEnableはtrue
                m_GachaButton.gameObject.SetActive(true);
                m_GachaButton.Enable = StatusManager.Instance.CanGacha();

                m_CharacterSelectButton.gameObject.SetActive(true);
                m_CharacterSelectButton.Enable = true;

                m_PlayButton.Enable = true;
            }
        } else if (mode == PlayCounterManager.PlayMode.Tutorial8) {
            // In Tutorial8 only the achievement button is enabled. AchievementButton_OnClick then
            // clears this step.
            m_GiftButton.gameObject.SetActive(true);
            m_GiftButton.Enable = false;

            _ShowBatch(true);

            m_CharacterSelectButton.Enable = false;
            m_CharacterSelectButton.gameObject.SetActive(true);

            m_GachaButton.Enable = false;
            m_GachaButton.gameObject.SetActive(true);

            // おまけ実績は未解放時には表示しない
            m_AchievementButton.Enable = true;
            m_AchievementButton.gameObject.SetActive(true);

            m_PlayButton.Enable = false;
        }
    }

    public void PlayButton_OnClick() {
        // Input is locked before the state switch, as in the other navigation handlers below.
        m_LockCollider.gameObject.SetActive(true);

        // ゲームシーンへ行く
        GameManager.Instance.SetStatus(GameManager.GameStatus.Game, false);
    }

    public void GachaButton_OnClick() {
        GameManager.Instance.SetStatus(GameManager.GameStatus.GetGacha, false);
        m_LockCollider.gameObject.SetActive(true);
    }

    public void GiftButton_OnClick() {
        GameManager.Instance.SetStatus(GameManager.GameStatus.GetGift, false);
        m_LockCollider.gameObject.SetActive(true);
    }

    public void OptionButton_OnClick() {
        GameManager.Instance.SetStatus(GameManager.GameStatus.Option, false);
        m_LockCollider.gameObject.SetActive(true);
    }

    public void CharacterSelect_OnClick() {
        GameManager.Instance.SetStatus(GameManager.GameStatus.CharacterSelect, false);
        m_LockCollider.gameObject.SetActive(true);
    }

    public void LoadSetting_OnClick() {
        // Uses the same flag as the dialog's Ok button, so Update starts Continue on the next
        // frame.
        m_isStartContinue = true;
    }

    public void Setting_OnClick() {
        GameManager.Instance.SetStatus(GameManager.GameStatus.Setting, false);
        m_LockCollider.gameObject.SetActive(true);
    }

    public void HideDebugButton() {
        // Setting the flag keeps these buttons hidden on later fade-ins as well.
        m_isLockDebugButtons = true;
        m_LoadSettingButton.gameObject.SetActive(false);
        m_SettingButton.gameObject.SetActive(false);
        m_DebugHideButton.gameObject.SetActive(false);
    }

    public void AchievementButton_OnClick() {
        // In Tutorial8 the step is unlocked before the screen changes.
        if(StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial8) {
            StatusManager.Instance.PlayCounterManager.UnlockTutorial(PlayCounterManager.PlayMode.Tutorial8);
        }

        GameManager.Instance.SetStatus(GameManager.GameStatus.Achievement, false);
        m_LockCollider.gameObject.SetActive(true);
    }

    void _ShowBatch(bool objectShow) {
    }

    /// <summary>
    /// Fades the panel in from alpha 0 over 0.5 s of scaled time, using deltaTime. It then calls
    /// ShowGorio when the component exists, and finally hides the background and unlocks input.
    /// </summary>
    IEnumerator ShowRecomen() {
        // レコメン画面を表示するときは背景はそのまま
        m_RecomenPanel.alpha = 0f;

        m_RecomenPanel.gameObject.SetActive(true);

        float t = 0.0f;
        float showTime = 0.5f;

        while (true) {
            t += Time.deltaTime;
            if (t >= showTime) {
                t = showTime;
            }
           
            // For example, t = 0.2 s gives alpha 0.4. t is clamped to showTime, so the last frame
            // draws alpha exactly 1.
            m_RecomenPanel.alpha = t / showTime;

            yield return null;

            // The break is checked after the yield, so the frame with full alpha is drawn before
            // moving on.
            if (t >= showTime) {
                break;
            }
        }

        RecomenPanel gorio = m_RecomenPanel.GetComponent<RecomenPanel>();

        if (gorio != null) {
            gorio.ShowGorio();
        }

        // RecomenPanelをタップしてもOKなように
        yield return null;
        m_BGSprite.gameObject.SetActive(false);
        m_LockCollider.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Implements Java's DialogInterface.OnClickListener through AndroidJavaProxy. Android calls
    /// onClick by name, so the method name and parameters must match the Java interface.
    /// </summary>
    public class PositiveButtonListner : AndroidJavaProxy {
        TitlePanel m_titlePanel;

        public PositiveButtonListner(TitlePanel titlePanel) : base("android.content.DialogInterface$OnClickListener") {
            m_titlePanel = titlePanel;
        }

        //ダイアログのボタンをクリックしたとき
        public void onClick(AndroidJavaObject obj, int which) {
            Debug.Log("onClick p");
            // Only sets the flag. Update starts the continue.
            m_titlePanel.m_isStartContinue = true;
        }
    }

    public class NegativeButtonListner : AndroidJavaProxy {
        TitlePanel m_titlePanel;

        public NegativeButtonListner(TitlePanel titlePanel) : base("android.content.DialogInterface$OnClickListener") {
            m_titlePanel = titlePanel;
        }

        //ダイアログのボタンをクリックしたとき
        public void onClick(AndroidJavaObject obj, int which) {
            Debug.Log("onClick n");
            // Only sets the flag. Update calls CancelContinue.
            m_titlePanel.m_isDeleteContinue = true;
        }
    }
}

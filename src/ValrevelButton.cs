/*
 * Wraps a UIButton. Awake derives the hover, pressed and disabled tints from m_Color and registers
 * OnClick. While the button is pressed, Update shrinks the image, shadow, foreground and icon by
 * m_PressCorrected and lowers the badge. Setup runs on enable and on every Enable assignment. It
 * reads a click counter from PlayerPrefs under m_SaveName, toggles the foreground, new icon, lock
 * image and effect by the enabled flag, and refreshes the badge from StatusManager according to
 * m_BatchType. OnClick plays the sound chosen by m_ButtonSEKind and, on the first click, stores 1
 * under m_SaveName so the new icon stays hidden from then on.
 */
using UnityEngine;

public class ValrevelButton : MonoBehaviour {

  [SerializeField]
  UISprite m_Forground;

  [SerializeField]
  UISprite m_ForgroundUnder;

  [SerializeField]
  UISprite m_ButtonImage;

  [SerializeField]
  UISprite m_Shadow;

  [SerializeField]
  Transform m_Icon;

  [SerializeField]
  Color m_Color;

  /// <summary>
  /// Press scale factor: with 0.9, an image 100 high is set to 90 while held.
  /// </summary>
  [SerializeField]
  float m_PressCorrected = 0.9f;

  [SerializeField]
  GameObject m_NewIcon;

  public enum BatchType
  {
    None,
    Achievement,
    Gacha,
    Costume,
    CostumeDetail,
  }


  /// <summary>
  /// Chooses the status source for the badge; the badge is used only when this is not None and
  /// m_BatchControl is set.
  /// </summary>
  [SerializeField]
  BatchType m_BatchType = BatchType.None;

  [SerializeField]
  BatchControl m_BatchControl;

  [SerializeField]
  GameObject m_DisableImage;

  /// <summary>
  /// When true, the foreground scales its own captured height on press instead of following the
  /// button image's default height.
  /// </summary>
  [SerializeField]
  bool m_isForegroundHeightLock = false;

  /// <summary>
  /// Same as the foreground lock, for the shadow.
  /// </summary>
  [SerializeField]
  bool m_isShadowHeightLock = false;

  /// <summary>
  /// Assigning Enable reruns Setup even when the value is unchanged.
  /// </summary>
  bool m_isEnable = true;
  
  [SerializeField]
  bool m_isSetDisableColor = true;
  
  public enum ButtonKind
  {
    None,
    OK,
    Back,
    Select,
    Slide,
  }

  [SerializeField]
  ButtonKind m_ButtonSEKind = ButtonKind.OK;



  /// <summary>
  /// PlayerPrefs key for the click counter; when empty, this component never toggles the new icon.
  /// </summary>
  [SerializeField]
  string m_SaveName = string.Empty;

  [SerializeField]
  ParticleSystem m_Effect;

  /// <summary>
  /// Resting local position of the badge, captured in Awake; the pressed state draws it 10 units
  /// lower.
  /// </summary>
  Vector3 m_BatchPos;

  UIButton m_Button;

  /// <summary>
  /// Captured on the first _ForegroundPress; 0 means not yet captured, as for m_fShadowHeight.
  /// </summary>
  float m_fForegroundHeight;

  float m_fShadowHeight;

  /// <summary>
  /// 0 until a click has been stored under m_SaveName.
  /// </summary>
  int m_iClick = 0;

  /// <summary>
  /// -1 marks the button image height as not yet read.
  /// </summary>
  float m_DefaultHeight = -1.0f;

  /// <summary>
  /// Unpressed Y scale of the icon; pressing sets Y to this times m_PressCorrected.
  /// </summary>
  private float m_DefaultIconScale = 1.0f;
  
  public Transform Icon
  {
    get
    {
      return m_Icon;
    }
    set
    {
      // A newly assigned icon's current Y scale becomes the base for press scaling.
      if (m_Icon != value)
      {
        m_Icon = value;
        if (m_Icon != null)
        {
          m_DefaultIconScale = m_Icon.localScale.y;
        }
      }
    }
  }

  public bool Enable
  {
    get
    {
      return m_isEnable;
    }
    set
    {
      if (m_isEnable != value)
      {
        m_isEnable = value;
      }
      Setup();
    }
  }

  public Color ButtonColor
  {
    get
    {
      return m_Color;
    }
    set
    {
      // Tints change only when the color differs; hover and pressed are 80% per channel, so (1,
      // 0.5, 0) gives (0.8, 0.4, 0), and the three-argument Color sets alpha to 1.
      if (m_Color != value)
      {
        m_Color = value;
        // Hoverは、80%
        m_Button.hover = 
          new Color(
          m_Color.r * 0.8f,
          m_Color.g * 0.8f,
          m_Color.b * 0.8f);
        // Normalは、オリジナルと同じ
        m_Button.defaultColor = m_Color;
        // Pressed
        m_Button.pressed =
          new Color(
          m_Color.r * 0.8f,
          m_Color.g * 0.8f,
          m_Color.b * 0.8f);
        // Disabled

        if (m_isSetDisableColor)
        {
          // Disabledは、グレイアウトにする
          m_Button.disabledColor = new Color(
            50 / 255.0f,
            50 / 255.0f,
            50 / 255.0f);
        }
        else
        {
          m_Button.disabledColor = m_Color;
        }
        // Onclickに追加

        EventDelegate.Add(m_Button.onClick, new EventDelegate(this, "OnClick"));
      }
    }
  }

  void Awake()
  {
    // Needs a UIButton on the same object; every tint below is written to it.
    m_Button = GetComponent<UIButton>();
    // Hoverは、80%
    m_Button.hover = new Color(m_Color.r * 0.8f, m_Color.g * 0.8f, m_Color.b * 0.8f);
    // Normalは、オリジナルと同じ
    m_Button.defaultColor = m_Color;
    // Pressed
    m_Button.pressed = new Color(m_Color.r * 0.8f, m_Color.g * 0.8f, m_Color.b * 0.8f);
    // Disabled

    if (m_isSetDisableColor)
    {
      // Disabledは、グレイアウトにする
      m_Button.disabledColor = new Color(50 / 255.0f, 50 / 255.0f, 50 / 255.0f);
    }
    else
    {
      m_Button.disabledColor = m_Color;
    }
    // Onclickに追加
    
    m_Button.onClick.Add(new EventDelegate(this, "OnClick"));

    if (m_Icon != null)
    {
      m_DefaultIconScale = m_Icon.localScale.y;
    }

    // Default height read here; _ForegroundPress also reads it if it is still -1.
    m_DefaultHeight = m_ButtonImage.height;

    if (_HaveBatch())
    {
      m_BatchPos = m_BatchControl.transform.localPosition;
    }
  }

  void OnEnable()
  {
    Setup ();
  }

  void OnDisable()
  {

  }

  public void Setup ()
  {
    // A missing key reads as 0, which counts as never clicked and lets the new icon show.
    m_iClick = PlayerPrefs.GetInt(m_SaveName, 0);

    if (m_isEnable == false)
    {
      _ShowForground(false);
      _ShowNewIcon(false);
    }
    else
    {
      _ShowForground(true);
      _ShowNewIcon(true);
    }
    _ShowBatch();

    _ShowLockImage(m_isEnable);

    _ForegroundPress(false);

    if (m_Effect != null)
    {
      if (m_isEnable)
      {
        m_Effect.gameObject.SetActive(true);
      }
      else
      {
        m_Effect.gameObject.SetActive(false);
      }
    }
  }

  void _ShowLockImage(bool enable)
  {
    if (m_DisableImage != null)
    {
      // The lock image ends up active exactly when the button is disabled.
      if (m_DisableImage.activeSelf == enable)
      {
        m_DisableImage.SetActive(!enable);
      }
    }
  }

  void _ShowForground(bool enable)
  {
    if (m_Forground != null)
    {
      if (m_Forground.enabled != enable)
      {
        m_Forground.enabled = enable;
      }
    }

    if (m_ForgroundUnder != null)
    {
      if (m_ForgroundUnder.enabled != enable)
      {
        m_ForgroundUnder.enabled = enable;
      }
    }
  }

  void _ForegroundPress(bool press)
  {
    float rate = 1.0f;
    if (press)
    {
      rate = m_PressCorrected;
    }

    if (m_DefaultHeight == -1.0f)
    {
      m_DefaultHeight = m_ButtonImage.height;
    }

    if (m_ButtonImage != null)
    {
      // Heights are truncated to int: a default of 55 at rate 0.9 gives 49.5, so 49.
      if ((int)(m_DefaultHeight * rate) != m_ButtonImage.height)
      {
        m_ButtonImage.height = (int)(m_DefaultHeight * rate);
      }
    }

    if (m_Shadow != null)
    {
      if (m_fShadowHeight == 0)
      {
        m_fShadowHeight = m_Shadow.height;
      }

      // Locked: the shadow scales its own first-read height; otherwise it follows the button
      // image's default height.
      if (m_isShadowHeightLock)
      {
        if (m_fShadowHeight * rate != m_Shadow.height)
        {
          m_Shadow.height = (int)(m_fShadowHeight * rate);
        }
      }
      else
      {
        if ((int)(m_DefaultHeight * rate) != m_Shadow.height)
        {
          m_Shadow.height = (int)(m_DefaultHeight * rate);
        }
      }
    }

    if (m_Forground != null)
    {
      if (m_fForegroundHeight == 0)
      {
        m_fForegroundHeight = m_Forground.height;
      }

      if (m_isForegroundHeightLock)
      {
        if (m_fForegroundHeight * rate != m_Forground.height)
        {
          m_Forground.height = (int)(m_fForegroundHeight * rate);
        }
      }
      else
      {
        if (m_DefaultHeight * rate != m_Forground.height)
        {
          m_Forground.height = (int)(m_DefaultHeight * rate);
        }
      }
    }
  }

  void _ShowNewIcon(bool enable)
  {
    if (m_NewIcon != null && string.IsNullOrEmpty(m_SaveName) == false)
    {
      // The new icon is active only when the button is enabled and has never been clicked.
      if (m_iClick == 0 && enable)
      {
        // セットアップ時にNewIconをアクティブにするか
        if (!m_NewIcon.activeSelf)
        {
          m_NewIcon.SetActive(true);
        }
      }
      else
      {
        if (m_NewIcon.activeSelf)
        {
          m_NewIcon.SetActive(false);
        }
      }
    }
  }

  bool _HaveBatch()
  {
    if (m_BatchType != BatchType.None &&
        m_BatchControl != null)
    {
      return true;
    }

    return false;
  }

  void _ShowBatch()
  {
    if (_HaveBatch())
    {
      if (m_isEnable == true)
      {
        if (m_BatchType == BatchType.Achievement)
        {
          // 実績達成度
          if (StatusManager.Instance != null &&
              StatusManager.Instance.AchievementManager != null)
          {
            // Achievements are refreshed before the unlocked ones are counted.
            StatusManager.Instance.AchievementManager.UpdateAchievement();
            int treasureCount = StatusManager.Instance.AchievementManager.GetUnlockDataCount();
            if (treasureCount > 0)
            {
              // The badge widens with the digit count: 5 gives 30, 42 gives 40, 150 gives 45.
              string buf = treasureCount + string.Empty;

              int size = 30;
              if (treasureCount >= 100)
              {
                size = 45;
              }
              else if (treasureCount >= 10)
              {
                size = 40;
              }

              m_BatchControl.ShowBatch(size, buf);
            }
            else
            {
              m_BatchControl.HiddenBatch();
            }
          }
        }
        else if (m_BatchType == BatchType.Costume)
        {
          // 衣装ボタン
          if (StatusManager.Instance != null && StatusManager.Instance.CanLevelup())
          {
            m_BatchControl.ShowBatch(30, "！");
          }
          else
          {
            m_BatchControl.HiddenBatch();
          }
        }
        else if (m_BatchType == BatchType.Gacha)
        {
          if (StatusManager.Instance != null && StatusManager.Instance.CanGacha())
          {
            m_BatchControl.ShowBatch(30, "！");
          }
          else
          {
            m_BatchControl.HiddenBatch();
          }
        }
        else if (m_BatchType == BatchType.CostumeDetail)
        {
          // 衣装の詳細
          m_BatchControl.ShowBatch(30, "！");
        }
      }
      else
      {
        // A disabled button hides its badge whatever its type.
        m_BatchControl.HiddenBatch();
      }
    }
  }

  public void OnClick()
  {
    // ButtonKind.None plays no sound.
    if (m_ButtonSEKind == ButtonKind.Select)
    {
      // SE
      GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISelect).Play();
    }
    else if (m_ButtonSEKind == ButtonKind.OK)
    {
      GameManager.Instance.AudioSEManager.UITap.Play();
    }
    else if (m_ButtonSEKind == ButtonKind.Back)
    {
      GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UIBack).Play();
    }
    else if (m_ButtonSEKind == ButtonKind.Slide)
    {
      GameManager.Instance.AudioSEManager.GetAudioSource(AudioSEManager.SEType.UISlide).Play();
    }

    if (m_NewIcon != null && string.IsNullOrEmpty(m_SaveName) == false)
    {
      // The first click writes 1 and saves at once, so the new icon stays hidden in later
      // sessions.
      if (m_iClick == 0)
      {
        // 回数ない
        PlayerPrefs.SetInt(m_SaveName, 1);
        PlayerPrefs.Save();

        m_iClick = 1;

        m_NewIcon.SetActive(false);
      }
    }
  }
  
  void Update()
  {
    // Press visuals apply only while enabled; Setup's _ForegroundPress(false) restores the heights
    // when the button is disabled.
    if (m_Button != null)
    {
      if (m_isEnable)
      {
        if (m_Button.state == UIButtonColor.State.Pressed)
        {
          _ForegroundPress(true);

          if (m_Icon != null)
          {
            // The scale is assigned only when it differs from the target, so the transform is not
            // rewritten every frame.
            if (m_Icon.localScale.y != m_DefaultIconScale * m_PressCorrected)
            {
              m_Icon.localScale = new Vector3(m_Icon.localScale.x,
                m_DefaultIconScale * m_PressCorrected,
                m_Icon.localScale.z);
            }
          }
          // While held, a never-clicked button shows its new icon again; OnClick hides it once the
          // click lands.
          if (m_NewIcon != null && string.IsNullOrEmpty(m_SaveName) == false)
          {
            if (m_iClick == 0)
            {
              // 回数ない
              if (!m_NewIcon.activeSelf)
              {
                m_NewIcon.SetActive(true);
              }
            }
          }

          if (_HaveBatch())
          {
            // The badge drops 10 units with the pressed button and returns to m_BatchPos on
            // release.
            m_BatchControl.transform.localPosition = new Vector3(m_BatchPos.x,
                                                                 m_BatchPos.y - 10.0f,
                                                                 m_BatchPos.z);
          }
        }
        else
        {
          if (_HaveBatch())
          {
            m_BatchControl.transform.localPosition = m_BatchPos;
          }

          _ForegroundPress(false);
          
          if (m_Icon != null)
          {
            if (m_Icon.localScale.y != m_DefaultIconScale)
            {
              m_Icon.localScale = new Vector3(m_Icon.localScale.x,
                m_DefaultIconScale,
                m_Icon.localScale.z);
            }
          }
        }
      }
    }
  }
}

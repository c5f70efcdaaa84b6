/*
 * Drives an icon that flies from a world position to a fixed goal on a UI layer, then swings on Y
 * while it is shown. Awake records the goal position, caches the mesh, animator and particle of
 * the "ON" child and the first child mesh of the off object, and disables them. ShowAnimation
 * starts _IconAction. That maps the world point through the follow camera's child camera into the
 * UI camera, eases the icon to the goal, waits, then sets m_isShow and fires the finish callback.
 * Show sets the shown or hidden state at once, and WaitRotation swings the icon only while
 * m_isShow is set. UICamera must be assigned before ShowAnimation runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BatchyIconToggle : MonoBehaviour
{
  /// <summary>
  /// Peak Y rotation in degrees for WaitRotation; the swing runs from 0 up to this value.
  /// </summary>
  [SerializeField] float m_WaitAngle = 45.0f;

  [SerializeField] GameObject m_OnObject;
  [SerializeField] GameObject m_OffObject;

  [SerializeField] Animator m_Animator;
  Camera m_UICamera;

  public delegate void FinishAnimation(BatchyIconToggle toggle);
  /// <summary>
  /// Called with this toggle when _IconAction ends; assigning onFinishAnimation replaces any
  /// earlier handler.
  /// </summary>
  FinishAnimation m_FinishAnimation;

  /// <summary>
  /// Running _IconAction enumerator, kept so ShowAnimation and Show can stop it.
  /// </summary>
  IEnumerator m_Coroutine;

  /// <summary>
  /// Set from the start of _IconAction until it ends; while set, Show(false) does nothing unless
  /// reset is passed.
  /// </summary>
  bool m_isAnimating = false;

  bool m_isShow = false;

  /// <summary>
  /// Time.timeSinceLevelLoad when _SetScreenPosition placed the icon; both the easing duration and
  /// the final wait are measured from it.
  /// </summary>
  float m_fStartTime = 0;

  float m_fBufAngleUnit = 0;

  /// <summary>
  /// Start of the fly-in after mapping to the UI camera, written by _SetScreenPosition.
  /// </summary>
  Vector3 m_StartPoint;

  /// <summary>
  /// Resting position of the on object, captured in Awake and restored whenever a fly-in ends or is
  /// cut short.
  /// </summary>
  Vector3 m_GoalPoint;

  ParticleSystem m_OnParticle;
  MeshRenderer m_OnObjectMesh;
  MeshRenderer m_OffObjectMesh;
  Animator m_OnObjectAnimator;

  #region Property
  public bool IsAnimating
  {
    get
    {
      return m_isAnimating;
    }
  }

  public FinishAnimation onFinishAnimation
  {
    set
    {
      m_FinishAnimation = value;
    }
  }

  public Camera UICamera
  {
    set
    {
      m_UICamera = value;
    }
  }

  public bool IsShow
  {
    get
    {
      return m_isShow;
    }
  }

  public float WaitAngle
  {
    get
    {
      return m_WaitAngle;
    }
    set
    {
      m_WaitAngle = value;
    }
  }
  #endregion Property

  #region public method

  void Awake()
  {
    // 目標地点
    m_GoalPoint = m_OnObject.transform.position;

    // 子オブジェクトの探索
    if (m_OnObject.transform.childCount >= 1)
    {
      // Only children named "ON" are cached; the loop does not break, so if several match, the
      // last one wins.
      for (int i = 0; i < m_OnObject.transform.childCount; ++i)
      {
        Transform buf = m_OnObject.transform.GetChild(i);

        if (buf != null)
        {
          if (buf.name == "ON")
          {
            m_OnObjectAnimator = buf.GetComponent<Animator>();
            m_OnObjectAnimator.enabled = false;

            m_OnObjectMesh = buf.GetComponent<MeshRenderer>();
            m_OnObjectMesh.enabled = false;

            // The particle comes from the first child of the "ON" object only.
            if (buf.transform.childCount >= 1)
            {
              m_OnParticle = buf.GetChild(0).GetComponent<ParticleSystem>();
              m_OnParticle.Stop();
            }
          }
        }
      }
    }

    // Only the first child of the off object supplies its mesh.
    if (m_OffObject.transform.childCount >= 1)
    {
      Transform buf = m_OffObject.transform.GetChild(0);
      if (buf != null)
      {
        m_OffObjectMesh = buf.GetComponent<MeshRenderer>();
        m_OffObjectMesh.enabled = false;
      }
    }
  }

  // Use this for initialization
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
  }

  //--------------------------------
  /// <summary>
  /// 消す
  /// </summary>
  public void Hide()
  {
    // Does nothing unless Awake found all four components.
    if (m_OnParticle == null ||
        m_OnObjectMesh == null ||
        m_OnObjectAnimator == null ||
        m_OffObjectMesh == null)
    {
      return;
    }

    if (m_OnObjectMesh.enabled)
    {
      m_OnObjectMesh.enabled = false;
    }
    if (m_OnObjectAnimator.enabled)
    {
      m_OnObjectAnimator.enabled = false;
    }
    if (m_OffObjectMesh.enabled)
    {
      m_OffObjectMesh.enabled = false;
    }
    m_OnParticle.Stop();
  }

  //--------------------------------
  /// <summary>
  /// 表示、非表示
  /// </summary>
  public void ShowOnObject(bool show)
  {
    if (m_OnObjectMesh != null && m_OnObjectAnimator != null)
    {
      if (m_OnObjectMesh.enabled != show)
      {
        m_OnObjectMesh.enabled = show;
      }
      if (m_OnObjectAnimator.enabled != show)
      {
        m_OnObjectAnimator.enabled = show;
      }
      if (show)
      {
        m_OnParticle.Play();
      }
      else
      {
        m_OnParticle.Stop();
      }
    }
  }

  //--------------------------------
  /// <summary>
  /// 状態を初期設定に整える
  /// </summary>
  public void Setup()
  {
    // Turns the on mesh and animator back on and restarts the "Wait" state with particles stopped.
    if (m_OnObjectMesh != null && m_OnObjectAnimator != null)
    {
      if (m_OnObjectMesh.enabled == false)
      {
        m_OnObjectMesh.enabled = true;
      }
      if (m_OnObjectAnimator.enabled == false)
      {
        m_OnObjectAnimator.enabled = true;
      }
      // 初期ステート
      m_OnObjectAnimator.Play("Wait");
      m_OnParticle.Stop();
    }
  }

  //--------------------------------
  /// <summary>
  /// 表示していたら、待機モーションをする
  /// </summary>
  public bool WaitRotation(float unit)
  {
    // チェック表示中
    if (m_isShow)
    {
      // unit is a fraction of one cycle: 0.25 gives sin 90° = 1, so Y = (1+1)*45/2 = 45; 0.75
      // gives sin 270° = -1, so Y = 0.
      float angle = unit * 360.0f;
      float temp = Mathf.Sin(angle * Mathf.Deg2Rad);

      transform.localRotation = Quaternion.Euler(0, (temp + 1) * m_WaitAngle / 2, 0);
      return true;
    }
    return false;
  }

  //--------------------------------
  /// <summary>
  /// 表示、非表示
  /// </summary>
  public void Show(bool isShow, bool reset = false)
  {
    if (m_OnObjectMesh == null ||
        m_OnObjectAnimator == null ||
        m_OffObjectMesh == null)
    {
      return;
    }

    // Clears any swing left by WaitRotation before switching state.
    transform.localRotation = Quaternion.Euler(0, 0, 0);

    // Showing takes effect even mid-animation and does not stop a running _IconAction, which keeps
    // moving the icon and later invokes the callback.
    if (isShow)
    {
      ShowOnObject(true);

      // OFFの表示切替

      if (m_OffObjectMesh.enabled)
      {
        m_OffObjectMesh.enabled = false;
      }

      m_OnObject.transform.position = m_GoalPoint;

      m_isShow = isShow;
    }
    else if (m_isAnimating == false || reset)
    {
      // Reached only when no fly-in is running or reset is true; a running coroutine is stopped
      // and the icon snapped to the goal so the next fly-in starts from a known place.
      ShowOnObject(false);

      if (m_OffObjectMesh.enabled == false)
      {
        m_OffObjectMesh.enabled = true;
      }

      if (m_Coroutine != null)
      {
        StopCoroutine(m_Coroutine);
        m_Coroutine = null;
        m_OnObject.transform.position = m_GoalPoint;
      }
      m_isAnimating = false;
      m_isShow = isShow;
    }
  }

  //--------------------------------
  /// <summary>
  /// チェックマーク出現
  /// </summary>
  public void ShowAnimation(Vector3 pos)
  {
    // Any earlier fly-in is stopped first so only one coroutine moves the icon.
    if (m_Coroutine != null)
    {
      StopCoroutine(m_Coroutine);
      m_Coroutine = null;
    }

    m_Coroutine = _IconAction(pos);
    StartCoroutine(m_Coroutine);
  }

  #endregion public method

  #region private method

  IEnumerator _IconAction(Vector3 pos)
  {
    // アニメ中
    m_isAnimating = true;

    // 座標セット
    _SetScreenPosition(pos);
    // One frame passes before the Rotate animation and the easing loop begin.
    yield return null;

    if (m_Animator != null)
    {
      m_Animator.Play("Rotate");
    }

    // The fly-in lasts 50/60 s, which is 50 frames at 60 fps.
    float limit = 50.0f / 60;
    float diff = 0;
    while ((diff = Time.timeSinceLevelLoad - m_fStartTime) < limit)
    {
      // 1 - (rate-1)^2 eases out: at rate 0.5 the icon is 0.75 of the way, so it slows near the
      // goal.
      float rate = diff / limit;

      // Lerpして移動させる
      m_OnObject.transform.position = Vector3.Lerp(m_StartPoint, m_GoalPoint, 1f - (rate - 1) * (rate - 1));

      yield return null;
    }
    // 最後
    m_OnObject.transform.position = m_GoalPoint;

    // 少し待ってから終了
    float wait = 62.0f / 60.0f - (Time.timeSinceLevelLoad - m_fStartTime);
    // Tops the total up to 62/60 s from the start: if the loop ends at 0.84 s, the wait is about
    // 0.193 s; if later, there is no wait.
    if (wait > 0)
    {
      yield return new WaitForSeconds(wait);
    }

    // The off mesh is hidden only now, so it stays visible under the icon during the flight.
    if (m_OffObjectMesh.enabled)
    {
      m_OffObjectMesh.enabled = false;
    }

    m_isAnimating = false;

    // 表示する
    m_isShow = true;

    if (m_FinishAnimation != null)
    {
      m_FinishAnimation(this);
    }

    yield return null;
  }

  void _SetScreenPosition(Vector3 v)
  {
    // The projecting camera is the first child of the follow camera that has a Camera; the world
    // point goes to screen space with it, then back to world space with the UI camera.
    GameObject camera = GameManager.Instance.FollowCamera.gameObject;

    // 子
    Camera goalCamera = null;
    for (int i = 0; i < camera.transform.childCount; ++i)
    {
      Transform childObj = camera.transform.GetChild(i);
      if (childObj != null)
      {
        if (childObj.GetComponent<Camera>() != null)
        {
          goalCamera = childObj.GetComponent<Camera>();
          break;
        }
      }
    }

    // ON表示
    ShowOnObject(true);

    Vector3 screenPoint = goalCamera.WorldToScreenPoint(v);

    m_OnObject.transform.position = m_UICamera.ScreenToWorldPoint(screenPoint);

    Vector3 pos = m_OnObject.transform.localPosition;
    // Local z is forced to 0 so the icon sits on its parent's plane whatever depth
    // ScreenToWorldPoint gave.
    pos.z = 0;
    m_OnObject.transform.localPosition = pos;

    // Start point and time are taken after the flattening, so easing begins exactly where the icon
    // was placed.
    m_StartPoint = m_OnObject.transform.position;
    m_fStartTime = Time.timeSinceLevelLoad;
  }

  #endregion private method
}

/*
 * Runs one stage scaffold tile: it picks one visual Variation by weighted random choice, sets the
 * tile up as a floor, a trap or a pit, and switches its colliders and renderers on and off.
 * Initialize re-activates every child object and collider, and Setup then rolls the look, resets
 * traps and applies IsTrap before IsPitFall. Displayed hides or shows the whole tile at once.
 * Variation and RandomObject are per-look data set in the inspector: each Variation owns a base
 * mesh and optional decor objects that appear by their own chance.
 */
using UnityEngine;

public class StageScaffold : MonoBehaviour {

  public const string FLOOR_SHAKE_COLLIDER_NAME = "floorShakeCollider";

  /// <summary>
  /// Setup and the CurrentVariation and GroundType properties index this array directly, so it
  /// needs at least one entry; index 0 is the default look.
  /// </summary>
  [SerializeField] Variation[] m_Variations;

  /// <summary>落下時判定</summary>
  [SerializeField] Collider m_OutsideCollider = null;

  [SerializeField] Collider m_FloorCollider = null;

  [SerializeField] Collider m_PitFallCollider = null;
  [SerializeField] Collider m_ShakeCollider = null;

  /// <summary>足場の高さ</summary>
  [SerializeField] float m_Height = 1;

  /// <summary>足場の角度（度）</summary>
  [SerializeField] float m_Angle = 24;

  [SerializeField] FloorTrap[] m_FloorTrap = null;

  [SerializeField] ScaffoldSurface m_ScaffoldSurface = null;

  public ScaffoldSurface ScaffoldSurface {
    get { return m_ScaffoldSurface; }
  }

  Vector3 m_ScaffoldCenterPos;
  /// <summary>足場の中心</summary>
  public Vector3 ScaffoldCenterPos {
    get { return m_ScaffoldCenterPos; }
    set { m_ScaffoldCenterPos = value; }
  }
  int m_CurrentVariation;
  public Variation CurrentVariation {
    get { return m_Variations[m_CurrentVariation]; }
  }

  public GroundTypes GroundType {
    get { return m_Variations[m_CurrentVariation].groundType; }
  }

  StageSet m_StageSet;
  /// <summary>Owner</summary>
  public StageSet StageSet {
    get { return m_StageSet; }
    set { m_StageSet = value; }
  }

  /// <summary>
  /// Only turns things on: objects or colliders that are inactive or disabled are re-enabled, and
  /// nothing is disabled, so this undoes an earlier Displayed = false or pit state.
  /// </summary>
  public void Initialize() {
    m_Displayed = true;

    if(!gameObject.activeSelf) {
      gameObject.SetActive(m_Displayed);
    }

    for(int i = 0; i < m_Variations.Length; ++i) {
      m_Variations[i].Initialize();
    }
    if(!m_OutsideCollider.gameObject.activeSelf) {
      m_OutsideCollider.gameObject.SetActive(m_Displayed);
    }
    if(!m_OutsideCollider.enabled) {
      m_OutsideCollider.enabled = m_Displayed;
    }
    if(!m_FloorCollider.gameObject.activeSelf) {
      m_FloorCollider.gameObject.SetActive(m_Displayed);
    }
    if(!m_FloorCollider.enabled) {
      m_FloorCollider.enabled = m_Displayed;
    }
    if(!m_PitFallCollider.gameObject.activeSelf) {
      m_PitFallCollider.gameObject.SetActive(m_Displayed);
    }
    if(!m_PitFallCollider.enabled) {
      m_PitFallCollider.enabled = m_Displayed;
    }
    if(!m_ShakeCollider.gameObject.activeSelf) {
      m_ShakeCollider.gameObject.SetActive(m_Displayed);
    }
    if(!m_ShakeCollider.enabled) {
      m_ShakeCollider.enabled = m_Displayed;
    }
    if(!m_ScaffoldSurface.gameObject.activeSelf) {
      m_ScaffoldSurface.gameObject.SetActive(m_Displayed);
    }
    if(!m_ScaffoldSurface.enabled) {
      m_ScaffoldSurface.enabled = m_Displayed;
    }

    for(int i = 0; i < m_FloorTrap.Length; ++i) {
      m_FloorTrap[i].Initialize();
    }
  }

  /// <summary>穴ひとつあける</summary>
  public bool IsPitFall {
    get { return (false == m_FloorCollider.enabled); }
    // A pit hides every variation and swaps the floor collider for the pit collider. Otherwise
    // only the current variation is shown.
    set {
      for(int i = 0; i < m_Variations.Length; ++i) {
        if(i == m_CurrentVariation) {
          m_Variations[i].Displayed = (false == value);
        } else {
          m_Variations[i].Displayed = false;
        }
      }

      m_FloorCollider.enabled = (false == value);
      m_PitFallCollider.enabled = value;

      // A pit cannot also hold a trap, so any shown trap is hidden first.
      if(true == value && true == IsTrap) {
        IsTrap = false;
      }
      if(value == true) {
        RandamObjectDisable();
      }
    }
  }

  /// <summary>
  /// The getter is true while any floor trap is displayed. Turning a trap on only works when the
  /// current variation allows it; turning it off always works.
  /// </summary>
  public bool IsTrap {
    get { return CheckIsFloorTrap(); }
    set {
      if(true == value) {
        if(m_Variations[m_CurrentVariation].canFloorTrap) {
          ActiveFloorTrap(value);
        }
      } else {
        ActiveFloorTrap(value);
      }
    }
  }

  int m_Index;
  /// <summary>Index</summary>
  public int Index {
    get { return m_Index; }
  }

  /// <summary>Indexをセットする</summary>
  /// <param name="index">Index</param>
  public void SetIndex(int index) {
    m_Index = index;
  }

  public float Height {
    get { return m_Height; }
  }

  public float Angle {
    get { return m_Angle; }
  }


  /// <summary>
  /// Hides the decor objects of every variation, not just the current one.
  /// </summary>
  private void RandamObjectDisable() {

    for(int i = 0; i < m_Variations.Length; ++i) {

      for(int j = 0; j < m_Variations[i].randomObjects.Length; ++j) {

        if(true == m_Variations[i].randomObjects[j].randamObject.Displayed) {
          m_Variations[i].randomObjects[j].randamObject.Displayed = false;
        }

      }
    }
  }

  /// <summary>Setup</summary>
  public void Setup(bool isPitfall = false , bool isTrap = false) {

    m_Displayed = true;
    m_CurrentVariation = 0;

    // 見た目をランダム―
    if(m_Variations.Length > 1) {

      float max = 0;
      for(int i = 0; i < m_Variations.Length; ++i) {
        max += m_Variations[i].randomWeight;
      }
      // Cumulative weighted pick. With weights 1, 1 and 2, max is 4; a rand of 2.5 passes the
      // running sums 1 and 2 and stops at 4, so it selects index 2.
      float rand = Random.value * max;
      max = 0;

      // Tiles at y of 1 or below always keep variation 0, even though a random value was already
      // drawn.
      if(transform.position.y > 1) {
        for(int i = 0; i < m_Variations.Length; ++i) {
          max += m_Variations[i].randomWeight;
          if(rand < max) {
            m_CurrentVariation = i;
            break;
          }
        }
      } else {
        m_CurrentVariation = 0;
      }
    }

    // The variation setup is skipped for pits because IsPitFall below hides every variation
    // anyway.
    if(false == isPitfall) {
      for(int i = 0; i < m_Variations.Length; ++i) {
        if(i == m_CurrentVariation) {
          m_Variations[i].Setup();
        } else {
          m_Variations[i].Displayed = false;
        }
      }
    }

    for(int i = 0; i < m_FloorTrap.Length; ++i) {
      m_FloorTrap[i].Reset();
    }

    // The order matters: IsPitFall runs last, so a pit clears a trap that was just placed.
    IsTrap = isTrap;
    IsPitFall = isPitfall;

    // The shake collider always starts disabled after Setup.
    if(null != m_ShakeCollider) {
      m_ShakeCollider.enabled = false;
    }
  }

  private bool CheckIsFloorTrap() {

    for(int i = 0; i < m_FloorTrap.Length; ++i) {
      if(true == m_FloorTrap[i].Displayed) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Random.Range with ints excludes the upper bound, so with 3 traps it picks index 0, 1 or 2.
  /// Only one trap is shown per call.
  /// </summary>
  private void ActiveFloorTrap(bool active) {
    if(true == active) {
      int length = m_FloorTrap.Length;
      if(0 >= length) {
        return;
      }
      int rand = Random.Range(0, length);
      m_FloorTrap[rand].Displayed = true;
    } else {
      for(int i = 0; i < m_FloorTrap.Length; ++i) {
        m_FloorTrap[i].Displayed = false;
      }
    }


  }


  /// <summary>
  /// Only the first trap in the array is stopped.
  /// </summary>
  public void PauseFloorTrap() {
    if(0 < m_FloorTrap.Length) {
      FloorTrap floorTrap = m_FloorTrap[0].GetComponent<FloorTrap>();
      floorTrap.Stop();
    }
  }

  bool m_Pause = false;
  public bool Pause { get { return m_Pause; } }
  /// <summary>
  /// Only the first trap receives the pause. The flag records the state for the Pause property.
  /// </summary>
  public void OnPause(bool isPause) {

    if(0 < m_FloorTrap.Length) {
      FloorTrap floorTrap = m_FloorTrap[0].GetComponent<FloorTrap>();
      floorTrap.OnPause(isPause);
    }

    m_Pause = isPause;
  }

  bool m_Displayed = false;
  public bool Displayed {
    get { return m_Displayed; }
    set {
      m_Displayed = value;

      SetDisplayed(m_Displayed);
    }
  }

  /// <summary>
  /// Unlike Initialize, this only flips the enabled flags and variation display and leaves
  /// GameObjects active. When shown, the floor and pit colliders are both enabled together.
  /// </summary>
  private void SetDisplayed(bool active) {
    m_Displayed = active;

    for(int i = 0; i < m_Variations.Length; ++i) {
      m_Variations[i].Displayed = m_Displayed;
    }
    m_OutsideCollider.enabled = m_Displayed;
    m_FloorCollider.enabled = m_Displayed;
    m_PitFallCollider.enabled = m_Displayed;
    m_ShakeCollider.enabled = m_Displayed;

    m_ScaffoldSurface.SurfaceAnimator.enabled = m_Displayed;

    for(int i = 0; i < m_FloorTrap.Length; ++i) {
      m_FloorTrap[i].Displayed = m_Displayed;
    }
  }

  /// <summary>
  /// The spawn point is the scaffold's right axis scaled by the stage radius, at the scaffold's
  /// height. For example, right (0,0,1), radius 5 and y 3 give (0,3,5).
  /// </summary>
  public void PopCoin(Vector3 pos) {
    Vector3 popPos = transform.right;
    popPos *= GameManager.Instance.Stage.Radius;
    popPos.y = transform.position.y;

    GameManager.Instance.Stage.SceneResourceManager.CoinManager.SetEffectCoin(popPos, Coin.Type.Silver);
  }

  /// <summary>
  /// GroundType reports this value for the current variation.
  /// </summary>
  public enum GroundTypes {
    Soil = 0, // 土
    Rock, // 岩
    Grass, // 草
    Ice, // 氷
    Cloud, // 雲
    Star, //星
    Heaven, // 天空
  }

  [System.Serializable]
  public class Variation {
    public MeshRenderer baseObject;
    public bool canFloorTrap = false;

    public GroundTypes groundType = GroundTypes.Soil;

    // 足場から生えたりする
    public RandomObject[] randomObjects;
    /// <summary>
    /// A relative weight for the cumulative pick in StageScaffold.Setup. Only its share of the
    /// total matters.
    /// </summary>
    public float randomWeight = 1;

    private bool m_Displayed = true;

    private Material baseObjectMaterial;

    /// <summary>
    /// Renderer.material gives a per-renderer instance, so it is fetched once and cached on first
    /// access.
    /// </summary>
    public Material BaseObjectMaterial {
      get {
        if(null == baseObjectMaterial) {
          baseObjectMaterial = baseObject.material;
        }
        return baseObjectMaterial;
      }
    }
    public void Initialize() {
      m_Displayed = true;
      if(!baseObject.gameObject.activeSelf) {
        baseObject.gameObject.SetActive(m_Displayed);
      }
      for(int i = 0; i < randomObjects.Length; ++i) {
        randomObjects[i].randamObject.Initialize();
      }
    }

    /// <summary>
    /// The setter only acts when the value changes, so repeated sets cost nothing. Setup bypasses
    /// this check to force a refresh.
    /// </summary>
    public bool Displayed {
      get { return m_Displayed; }
      set {
        if(m_Displayed != value) {
          m_Displayed = value;
          SetDisplayed(m_Displayed);
        }
      }
    }

    private void SetDisplayed(bool displayed) {
      baseObject.enabled = displayed;
      for(int i = 0; i < randomObjects.Length; ++i) {
        randomObjects[i].randamObject.Displayed = displayed;
      }
    }

    /// <summary>setup</summary>
    public void Setup() {
      m_Displayed = true;
      SetDisplayed(true);

      for(int i = 0; i < randomObjects.Length; ++i) {

        float rand = Random.value;

        if(rand > randomObjects[i].randomWeight) {
          randomObjects[i].randamObject.Displayed = true;
        } else {
          randomObjects[i].randamObject.Displayed = false;
        }
      }
    }
  }

  [System.Serializable]
  public class RandomObject {
    public ScaffoldRandamObject randamObject;
    public float randomWeight = 0.2f;
  }
}

/*
 * Panel with a back button that returns to the option screen. A lock collider is hidden whenever
 * the panel is shown and re-activated on leaving.
 */
using UnityEngine;
using RMC.JSON;

public class StoryInfoPanel : MonoBehaviour {
  //--------------------
  // インスペクタで割り当てるための変数群
  //--------------------
  [SerializeField] UIButton m_BackButton;
  [SerializeField] GameObject m_LockCollider;

  public void OnEnable()
  {
    if (m_LockCollider.activeSelf)
      m_LockCollider.SetActive(false);
  }
	//--------------------
	// 初期化
	//--------------------
	void Start () 
  {
	}
	
	//--------------------
	// 更新
	//--------------------
	void Update () 
  {
	}

  //--------------------
  // クリックボタン
  //--------------------
  public void OnClickButton(UIButton button)
  {
    if (button == m_BackButton)
    {
      GameManager.Instance.SetStatus(GameManager.GameStatus.Option, false);
      // Re-activates the collider that OnEnable hid, ready to be hidden again next time.
      if (!m_LockCollider.activeSelf)
        m_LockCollider.SetActive(true);
    }
  }

  //--------------------
  // 最新の状態に更新
  //-------------------
  public void ShowGameObject(GameObject gm, bool active)
  {
    // Changes gm only when its state differs; null is ignored.
    if (gm != null && gm.activeSelf != active)
      gm.SetActive(active);
  }
}

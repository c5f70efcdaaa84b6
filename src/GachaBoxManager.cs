/*
 * Keeps a ring of gacha boxes, one of which is current. Init leaves only the first box active, at
 * x 0. Each slide sends the current box OFFSET_WIDTH away with StopHide set, so it hides on
 * arrival. It then brings the neighbouring box in from the opposite side to 0 with the manager's
 * H_FinishBoxMove attached, wrapping the index at either end.
 */
using UnityEngine;

public class GachaBoxManager : MonoBehaviour
{
	public delegate void CoinTypeDelegate(Coin.Type type);

	public GachaBoxManager.CoinTypeDelegate	H_FinishBoxMove;

	private const float						OFFSET_WIDTH = 3.0f;
	private const float						SLIDE_SPEED = 6.0f;

	[SerializeField]
	private GachaBoxController[]			m_GachaBoxes = new GachaBoxController[3];
	private int								m_CurrentBoxIndex = 0;

	public GachaBoxController CurrentBox
	{
		get { return m_GachaBoxes[m_CurrentBoxIndex]; }
	}
	
	void Awake()
	{
		Init();
	}
	
	void OnEnable()
	{	
	}
	
	/// <summary>
	/// Returns true if obj is the GameObject of any box in the ring.
	/// </summary>
	public bool EqualGameObject (GameObject obj)
	{
		for ( int i = 0; i < m_GachaBoxes.Length; i++ )
		{
			if ( m_GachaBoxes[i].gameObject == obj )
			{
				return true;
			}
		}
		return false;
	}
	
	private void Init()
	{
		m_CurrentBoxIndex = 0;
		m_GachaBoxes[0].CurrentLocalPosX = 0;
		m_GachaBoxes[0].Speed = SLIDE_SPEED;
		m_GachaBoxes[0].gameObject.SetActive(true);
		for (int i = 1; i < m_GachaBoxes.Length; i++)
		{
			m_GachaBoxes[i].gameObject.SetActive(false);
			m_GachaBoxes[i].Speed = SLIDE_SPEED;
		}
	}
	public void SlideBoxesLeft()
	{
		m_GachaBoxes[m_CurrentBoxIndex].SetPosition(m_GachaBoxes[m_CurrentBoxIndex].CurrentLocalPosX, m_GachaBoxes[m_CurrentBoxIndex].CurrentLocalPosX + OFFSET_WIDTH);
		m_GachaBoxes[m_CurrentBoxIndex].StopHide = true;
		// Clearing the outgoing box's handler means only the incoming box reports a finished move.
		m_GachaBoxes[m_CurrentBoxIndex].H_FinishBoxMove = null;
		
		int id = m_CurrentBoxIndex-1;
		// With three boxes, sliding left from index 0 makes box 2 current.
		if (id < 0){id = m_GachaBoxes.Length-1;}
		
		m_GachaBoxes[id].SetPosition(-OFFSET_WIDTH, 0);
		m_GachaBoxes[id].StopHide = false;
		m_GachaBoxes[id].H_FinishBoxMove = H_FinishBoxMove;
		if (!m_GachaBoxes[id].gameObject.activeSelf) { m_GachaBoxes[id].gameObject.SetActive(true); }
		m_CurrentBoxIndex = id;
	}
	
	public void SlideBoxesRight()
	{
		m_GachaBoxes[m_CurrentBoxIndex].SetPosition(m_GachaBoxes[m_CurrentBoxIndex].CurrentLocalPosX, m_GachaBoxes[m_CurrentBoxIndex].CurrentLocalPosX - OFFSET_WIDTH);
		m_GachaBoxes[m_CurrentBoxIndex].StopHide = true;
		m_GachaBoxes[m_CurrentBoxIndex].H_FinishBoxMove = null;

		int id = m_CurrentBoxIndex+1;
		// With three boxes, sliding right from index 2 wraps back to box 0.
		if (id > m_GachaBoxes.Length-1){id = 0;}
		
		m_GachaBoxes[id].SetPosition(OFFSET_WIDTH, 0);
		m_GachaBoxes[id].StopHide = false;
		m_GachaBoxes[id].H_FinishBoxMove = H_FinishBoxMove;
		if (!m_GachaBoxes[id].gameObject.activeSelf) { m_GachaBoxes[id].gameObject.SetActive(true); }
		m_CurrentBoxIndex = id;
	}
}

/*
 * Slides a gacha box along local x from a start position to an end position. SetPosition picks the
 * direction and arms the move. Update snaps the box to the start on the first frame, then moves it
 * linearly. On arrival it either fires H_FinishBoxMove with the box's coin type or, when StopHide
 * is set, deactivates the box.
 */
using UnityEngine;

public class GachaBoxController : MonoBehaviour
{
	public GachaBoxManager.CoinTypeDelegate	H_FinishBoxMove;
	
	private enum ScrollTypes
	{
		Non,
		Left,
		Right
	}
	[SerializeField]
	private Coin.Type				m_BoxType;
	
	private ScrollTypes				m_ScrollType = ScrollTypes.Non;
	[SerializeField]
	private float					m_StPos = 0;
	[SerializeField]
	private float					m_EndPos = 0; 
	[SerializeField]
	private float					m_Speed = 2;
	/// <summary>
	/// A value of -1 marks a move that has not started yet; the first Update of a move snaps the
	/// box to m_StPos and sets this to 0.
	/// </summary>
	private float					m_Time = -1;
	
	[SerializeField]
	private Animator 				m_Animator;
	
	private UIButton				m_GachaGetButton;
	
	public bool						StopHide = false;
	
	public Coin.Type BoXType
	{
		get { return m_BoxType; }
	}
	
	public float Speed
	{
		get { return m_Speed; }
		set { m_Speed = value; }
	}
	
	public float CurrentLocalPosX
	{
		get { return this.transform.localPosition.x; }
		set { this.transform.localPosition = new Vector3(value, this.transform.localPosition.y, this.transform.localPosition.z); }
	}
	
	public Animator Animator
	{
		get { return m_Animator; }
	}
	
	public UIButton GachaGetButton
	{
		get { return m_GachaGetButton; }
		set { m_GachaGetButton = value; }
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_ScrollType == ScrollTypes.Non)
		{}
		
		else if (m_ScrollType == ScrollTypes.Left)
		{
			if (m_Time == -1)
			{
				this.transform.localPosition = new Vector3(m_StPos, this.transform.localPosition.y, this.transform.localPosition.z);
				m_Time = 0;
				return;
			}
			
			m_Time += Time.deltaTime;
			
			// Progress is m_Time*m_Speed, so a move always lasts 1/m_Speed seconds whatever the
			// distance. For example, going from 0 to 3 at speed 6 arrives after about 0.17 s.
			float val = (m_EndPos-m_StPos) * m_Time * m_Speed + m_StPos;
			
			// Overshoot is clamped to m_EndPos. The state is reset before the callback, so the
			// callback runs with the box already idle.
			if ( val >= m_EndPos)
			{
				val = m_EndPos;
				m_ScrollType = ScrollTypes.Non;
				m_Time = -1;
				
				if (!StopHide)
				{
					if (H_FinishBoxMove != null)
					{
						H_FinishBoxMove(m_BoxType);
					}
				}
				else
				{
					this.gameObject.SetActive(false);
				}
			}
			
			this.transform.localPosition = new Vector3(val, this.transform.localPosition.y, this.transform.localPosition.z);
		}
		else if (m_ScrollType == ScrollTypes.Right)
		{
			if (m_Time == -1)
			{
				this.transform.localPosition = new Vector3(m_StPos, this.transform.localPosition.y, this.transform.localPosition.z);
				m_Time = 0;
				return;
			}
			
			m_Time += Time.deltaTime;
			
			float val = (m_EndPos-m_StPos) * m_Time * m_Speed + m_StPos;
			
			// When moving toward lower x, the arrival test flips to <=.
			if ( val <= m_EndPos)
			{
				val = m_EndPos;
				m_ScrollType = ScrollTypes.Non;
				m_Time = -1;
				
				if (!StopHide)
				{
					if (H_FinishBoxMove != null)
					{
						H_FinishBoxMove(m_BoxType);
					}
				}
				else
				{
					this.gameObject.SetActive(false);
				}	
			}
			
			this.transform.localPosition = new Vector3(val, this.transform.localPosition.y, this.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// If start equals end, no move is armed and the box is placed at st immediately.
	/// </summary>
	public void SetPosition(float st, float end)
	{
		if (st < end)
		{
			m_StPos = st;
			m_EndPos = end;
			m_ScrollType = ScrollTypes.Left;
		}
		else if (end < st)
		{
			m_StPos = st;
			m_EndPos = end;
			m_ScrollType = ScrollTypes.Right;
		}
		else
		{
			m_StPos = 0;
			m_EndPos = 0;
			m_ScrollType = ScrollTypes.Non;
			this.CurrentLocalPosX = st;
		}
	}
	
	public void StartScroll()
	{}
}

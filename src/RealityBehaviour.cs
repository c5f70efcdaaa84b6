/*
 * Shows a rarity as a row of star sprites, lighting stars up to the given index with the on colour
 * and size and shrinking the rest with the off colour.
 */
using UnityEngine;

public class RealityBehaviour : MonoBehaviour
{
	/// <summary>
	/// 星のアイコンの配列
	/// </summary>
	[SerializeField]
	private UISprite[] m_Stars;
	/// <summary>
	/// 外枠の星の配列
	/// </summary>
	[SerializeField]
	private UISprite[] m_FrameStarts;
	/// <summary>
	/// ステータスがオンの時の星の色
	/// </summary>
	[SerializeField]
	private Color m_OnColor;
	/// <summary>
	/// ステータスがオフの時の星の色
	/// </summary>
	[SerializeField]
	private Color m_OffColor;
	/// <summary>
	/// ステータスがオフの時の星のサイズ
	/// </summary>
	[SerializeField]
	private int	m_MinSize;
	/// <summary>
	/// ステータスがオンの時の星のサイズ
	/// </summary>
	[SerializeField]
	private int	m_MaxSize;

	[SerializeField]
	private int	m_FrameSize;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	public void SetReality ( int reality)
	{
		for (int i = 0; i < m_Stars.Length; i++) {
			// The index is zero-based, so a reality of 2 lights three stars and -1 lights none;
			// frame stars are resized only for off stars, which requires m_FrameStarts to be at
			// least as long as m_Stars.
			if( i <= reality){
				m_Stars[i].color = m_OnColor;
				m_Stars[i].width = m_MaxSize;
				m_Stars[i].height = m_MaxSize;
			} else {
				m_Stars[i].color = m_OffColor;
				m_Stars[i].width = m_MinSize;
				m_Stars[i].height = m_MinSize;

				if(m_FrameStarts[i] != null){
					m_FrameStarts[i].width = m_FrameSize;
					m_FrameStarts[i].height = m_FrameSize;
				}
			}
		}
	}
}

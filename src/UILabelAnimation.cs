using UnityEngine;

/// <summary>
/// UILabel拡縮アニメーション
/// </summary>
public class UILabelAnimation : MonoBehaviour
{
	/// <summary>
	/// アニメ制限時間
	/// </summary>
	[SerializeField] float	m_AnimeLimitTime;

	/// <summary>
	/// UILabel
	/// </summary>
	UILabel m_Label;

	/// <summary>
	/// 更新開始時刻
	/// </summary>
	float	m_fUpdateStart;

	/// <summary>
	/// サイズ最大
	/// </summary>
	[SerializeField] float m_MaxScale;

	/// <summary>
	/// サイズ最小
	/// </summary>
	[SerializeField] float m_MinScale;

	/// <summary>
	/// Null until Start runs, so SetText before Start silently does nothing.
	/// </summary>
	public UILabel	Label { get { return m_Label; } }

	/// <summary>
	/// OnEnable
	/// </summary>
	void	OnEnable()
	{
		// On the first enable m_Label is still null because Start runs after OnEnable; scale is
		// only reset on later re-enables.
		if ( m_Label != null ) {
			// スケール初期化
			m_fUpdateStart = -1;
			m_Label.transform.localScale = Vector3.one;
		}
	}
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		m_Label = GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		// -1 marks "not animating"; any real start time is a non-negative realtimeSinceStartup
		// value.
		if ( m_fUpdateStart != -1 ) {
			// 更新中
			float	fTime = Time.realtimeSinceStartup - m_fUpdateStart;
			
			if ( fTime < m_AnimeLimitTime ) {
				// 更新開始からアニメ制限時間未満
				float	fAnimeParam = 1.0f - ( m_AnimeLimitTime - fTime ) / m_AnimeLimitTime;
				// Eases from max to min quadratically; e.g. max 1.5, min 1.0, halfway gives 1.5 -
				// 0.25*0.5 = 1.375.
				float	fScale = m_MaxScale - fAnimeParam*fAnimeParam*( m_MaxScale - m_MinScale );
				m_Label.transform.localScale = new Vector3( fScale, fScale, fScale );
			}
			else {
				// 終了
				m_fUpdateStart = -1;
				m_Label.transform.localScale = new Vector3( m_MinScale, m_MinScale, m_MinScale );
			}
		}
	}
	/// <summary>
	/// テキスト設定
	/// </summary>
	/// <param name="text">テキスト</param>
	public void	SetText( string text, bool isUpdate = true )
	{
		// Setting the same text again neither rewrites the label nor restarts the pop.
		if ( m_Label != null && m_Label.text != text ) {
			// テキスト更新
			m_Label.text = text;
			
			if(isUpdate){
				// 更新開始
				m_fUpdateStart = Time.realtimeSinceStartup;
			}
		}
	}
}

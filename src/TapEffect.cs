/*
 * Plays a tap ripple: a mesh that grows from 0 along an ease-out curve and fades, with a light
 * turned on while it runs. Update drives it as a state machine. JumpStart queues Setup, which on
 * the next Update moves the effect to the tap's screen point, restarts the timing and enters
 * Short. ChangeLongJump switches a running effect to Long, which shrinks it back while it fades.
 * LocalTapSceen starts an effect in place in a given state. Each ending sets alpha to 0, hides the
 * mesh and the light, and returns to Wait, where Update does nothing.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour 
{
	// 公開変数
	[SerializeField]
	private Camera m_UICamera;
	[SerializeField]
	private MeshRenderer	m_Mesh;
	[SerializeField]
	private Light m_Light;

	/// <summary>
	/// The peak scale of the ease curve, reached at m_EffectTime.
	/// </summary>
	[SerializeField]
	private float m_LimitScale = 40.0f;

	[SerializeField]
	private float m_EffectTime = 0.2f;
	[SerializeField]
	private float m_JudgeTime = 0.125f;
	[SerializeField]
	private float m_MaxAlpha = 0.8f;
	
	// privateフィールド
	private Vector3 m_BaseVecter3;
	
	private AnimType m_AnimType;
	
	private Material m_Material;
	
	private float m_fStartTime;

	private UIPanel m_Panel;
	private float m_EndTime;
	private Color m_BaseColor;
	
	/// <summary>
	/// 開始
	/// </summary>
	void Start () 
	{
		// メッシュレンダを一旦オフ
		m_Mesh.enabled = false;

		// マテリアルを取得
		m_Material = m_Mesh.materials[0];

		// ライトを一旦オフ
		m_Light.gameObject.SetActive(false);

		// Cached colour whose RGB is reused for every alpha change.
		m_BaseColor = m_Material.GetColor("_Color");
	}
	
	void Update () 
	{
		// スタイルがワイトだった場合の処理はやらない
		if(m_AnimType == AnimType.Wait) {
			return;
		}

		// スタイルがセットだった場合
		if( m_AnimType == AnimType.Setup) {
			if(!m_Mesh.enabled) {
				m_Mesh.enabled = true;
			}
			_SetScreenPosition(m_BaseVecter3);
			m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, m_MaxAlpha));
			// Timing restarts here. With m_EffectTime 0.2, the effect lasts at most 0.4 s.
			m_fStartTime = Time.time;
			m_EndTime = m_EffectTime * 2;		// 3倍にするとちょい長すぎな感じだったので
			m_AnimType = AnimType.Short;
			
			m_Mesh.transform.localScale = new Vector3(0f,0f,0f);
			
			if(!m_Light.gameObject.activeSelf) {
				m_Light.gameObject.SetActive(true);
			}
			
		} else if ( m_fStartTime != -1f) {
			
			// Seconds elapsed since the effect started.
			float fHensa = Time.time - m_fStartTime;
			
			// タイムシーケンスが範囲内かどうか
			if(fHensa < m_EndTime) {
				if(fHensa < m_EffectTime) {
					float fRate = fHensa / m_EffectTime;
					// Ease-out curve. With m_EffectTime 0.2 and m_LimitScale 40, at 0.1 s the rate
					// is 0.5 and the scale is (1 - 0.25) × 40 = 30.
					float fScale = (1.0f - (1.0f - fRate) * (1.0f - fRate)) * m_LimitScale;
					m_Mesh.transform.localScale = new Vector3(fScale, fScale, fScale);
					
					if(m_AnimType == AnimType.Short) {
						float fLateRate = fHensa / (m_EffectTime*2/3);
						if( 1 < fLateRate) {
							fLateRate = 1.0f;
						}
						
						// 回転を90～0に割り当て
						fLateRate = Mathf.Cos(90.0f* fLateRate / 180.0f * Mathf.PI);
						
						// Alpha follows a cosine over the first two thirds of m_EffectTime and is
						// 0 after that. At 0.1 s of 0.2 the rate is 0.75 and cos 67.5° ≈ 0.38, so
						// alpha ≈ 0.8 × 0.38 ≈ 0.31.
						m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, m_MaxAlpha * fLateRate));
					}
				} else if( m_AnimType == AnimType.Long) {
					// Long continues the same curve past its peak at rate 1, so the ripple
					// shrinks. 0.0667 s after m_EffectTime the rate is 1.5 and the scale drops
					// back to 30.
					float fRate = ((fHensa - m_EffectTime)/ (m_EffectTime*2/3))+1;
					float fScale = (1.0f - (1.0f - fRate) * (1.0f - fRate)) * m_LimitScale;
					m_Mesh.transform.localScale = new Vector3(fScale, fScale, fScale);
					
					if( (fHensa - m_EffectTime) < (m_EffectTime*2/3)) {
						float fLateRate = (fHensa - m_EffectTime) / (m_EffectTime*2/3);
						if( 1 < fLateRate) {
							fLateRate = 1.0f;
						}
						
						// 回転を90～0に割り当て
						fLateRate = Mathf.Cos(90.0f* fLateRate / 180.0f * Mathf.PI);
						
						// This fade starts from the alpha captured when ChangeLongJump was called,
						// not from m_MaxAlpha.
						m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, m_BaseColor.a * fLateRate));
					} else {
							
						// Long ends two thirds of m_EffectTime after the growth phase, which is
						// before m_EndTime.
						m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, 0));
						if(m_Mesh.enabled) {				
							m_Mesh.enabled = false;
						}
						m_AnimType = AnimType.Wait;
						
						if(m_Light.gameObject.activeSelf) {
							m_Light.gameObject.SetActive(false);
						}
					}
				} else if((m_AnimType == AnimType.Short)) {
	
					// A Short effect ends as soon as m_EffectTime has passed.
					m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, 0));
					if(m_Mesh.enabled) {				
						m_Mesh.enabled = false;
					}
					m_AnimType = AnimType.Wait;
					
					if(m_Light.gameObject.activeSelf) {
						m_Light.gameObject.SetActive(false);
					}
				}
			} else {

				// Once m_EndTime has passed, any effect still running ends here.
				m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, 0));
				if(m_Mesh.enabled) {				
					m_Mesh.enabled = false;
				}
				m_AnimType = AnimType.Wait;
				
				if(m_Light.gameObject.activeSelf) {
					m_Light.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// UIPanelを検索
	/// </summary>
	/// <returns>UIPanel</returns>
	/// <param name="t">親検索対象</param>
	private UIPanel SearchUIPanel(Transform t) {
		UIPanel panel;
		// The search starts at the parent, so a UIPanel on this object itself is never returned.
		// It gives the nearest ancestor's panel, or null at the root.
		if(t.parent != null) {
			panel = t.parent.GetComponent<UIPanel>();
			if(panel != null) {
				return panel;
			} else {
				return SearchUIPanel(t.parent);
			}
		}
		
		return null;
	}
	

	/// <summary>
	/// スクリーン位置をセット
	/// </summary>
	/// <param name="v">ポジション</param>
	private void _SetScreenPosition(Vector3 v)
	{	
		// The world position is recomputed only when the point differs from the current local
		// position.
		if(v != transform.localPosition) {
			if(m_Panel == null) {
				m_Panel = SearchUIPanel(transform);
			}

			// スクリーン座標をワールド座標に変換して値を探す
			Vector3 vNew = m_UICamera.ScreenToWorldPoint(v);
			transform.position = vNew;
		}
	}
	
	/// <summary>
	/// ジャンプ開始シーケンス
	/// </summary>
	/// <param name="v">ポジション</param>
	public void JumpStart(Vector3 v)
	{
		// Setup uses this colour's RGB together with m_MaxAlpha.
		m_BaseColor = m_Material.GetColor("_Color");
		
		m_BaseVecter3 = v;
		m_AnimType = AnimType.Setup;
	}
	
	/// <summary>
	/// ロングジャンプに切り替える
	/// </summary>
	public void ChangeLongJump()
	{
		m_BaseColor = m_Material.GetColor("_Color");
		
		m_AnimType = AnimType.Long;
	}
	
	/// <summary>
	/// アニメーションタイプ
	/// </summary>
	public enum AnimType
	{
		Wait,
	    Setup,
		Short,
		Long,
		End
	};

	/// <summary>
	/// TapEffect
	/// </summary>
	public void LocalTapSceen( AnimType type ){	
		if(!m_Mesh.enabled) {
			m_Mesh.enabled = true;
		}
		m_Material.SetColor("_Color", new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, m_MaxAlpha));
		m_fStartTime = Time.time;
		m_EndTime = m_EffectTime * 2;		// 3倍にするとちょい長すぎな感じだったので
		m_AnimType = type;
		
		m_Mesh.transform.localScale = new Vector3(0f,0f,0f);
		
		if(!m_Light.gameObject.activeSelf) {
			m_Light.gameObject.SetActive(true);
		}
		
		// Read after alpha was set to m_MaxAlpha, so a later Long fade starts from m_MaxAlpha.
		m_BaseColor = m_Material.GetColor("_Color");
	}
}

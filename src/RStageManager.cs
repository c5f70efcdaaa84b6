/*
 * Plays the result screen climb. An icon rises to a fixed height, then the stage from
 * RStageAnimatiionHelper scrolls under it until it reaches the stage offset of the reached height,
 * while the background drifts and tints and the score counts up. ShowLayers either starts
 * _ShowLayer or jumps straight to the final state, and HideLayers slides the icon and stage off to
 * the left. Each stops the other's coroutine first. ResetLayers should run before showing, since
 * it caches the background sprite and the record that the animation compares against.
 */
using UnityEngine;
using System.Collections;

public class RStageManager : MonoBehaviour
{
	/// <summary>
	/// Icon height at which the icon stops rising and the stage starts scrolling.
	/// </summary>
	[SerializeField]
	float m_AnimStartPos = 200;
	[SerializeField]
	RStageAnimatiionHelper m_AnimationHelper = null;
	
	[SerializeField]
	GameObject m_IconChar = null;
	
	[SerializeField]
	bool m_isResetPlay = false;
	
	[SerializeField]
	int m_TestHeight = 80;
	
	[SerializeField]
	GameObject m_Background = null;
	
	[SerializeField]
	float m_AeroSpacePosH = 250;
	[SerializeField]
	GameOverScoreManager m_ScoreLabel = null;
	
	IEnumerator m_Anim;
	
	float m_fHighScore;
	
	[SerializeField]
	UISprite m_Sea = null;
	
	UISprite m_BackgroundSprite;
		
	public GameObject IconChar {
		get {
			return m_IconChar;
		}
	}
	
	void Start ()
	{
	}
	
	public void ResetLayers()
	{
		if (m_Anim != null) {
			StopCoroutine(m_Anim);
		}
		m_AnimationHelper.ResetPosition();
		m_IconChar.transform.localPosition = Vector3.zero;
		m_Background.transform.localPosition = Vector3.zero;
		// The background's first child is cached once as the sprite to tint.
		if (m_BackgroundSprite == null && m_Background.transform.childCount >= 1) {
			m_BackgroundSprite = m_Background.transform.GetChild(0).GetComponent<UISprite>();
		}
		if (m_BackgroundSprite != null) {
			m_BackgroundSprite.color = Color.white;
		}
		m_fHighScore = StatusManager.Instance.HeightRecord;
		m_Sea.width = (int)(GameManager.Instance.WindowSize.x * 2.2f);
	}

	/// <summary>
	/// Returns a coroutine only when it animates a positive height, otherwise null.
	/// </summary>
	public Coroutine ShowLayers(float height, bool isAnim=true)
	{
		if (GameManager.Instance != null) {
			if (m_isResetPlay) {
				m_AnimationHelper.Reset();
			}
			float end = m_AnimationHelper.AnimEndHeight(height);
			if (m_Anim != null) {
				StopCoroutine(m_Anim);
			}
			// Stopped by name because HideLayers starts it by name.
			StopCoroutine("_HideLayers");
			
			if (isAnim) {
				if (height > 0) {
					m_Anim = _ShowLayer(end, height);
					return StartCoroutine(m_Anim);
				}
			} else {
				// A low end moves only the icon. Otherwise the icon holds at m_AnimStartPos and
				// the stage scrolls by the rest, so end 900 with start 200 scrolls by 700.
				if (end < m_AnimStartPos) {
					m_IconChar.transform.localPosition = new Vector3(0, end, 0);
					m_AnimationHelper.ResetPosition();
					m_Background.transform.localPosition = Vector3.zero;
				} else {
					m_IconChar.transform.localPosition = new Vector3(0, m_AnimStartPos, 0);
					m_AnimationHelper.ScrollStage(end - m_AnimStartPos);
					SkyManager.Kind sky = SkyManager.Kind.LowLayer;
					float hCount = m_AnimationHelper.GetLayerHeight(sky);
					for(int i=1; i<=4; i++) {
						if (end >= hCount) {
							sky = (SkyManager.Kind)((int)sky+1);
							hCount += m_AnimationHelper.GetLayerHeight(sky);
							if (sky == SkyManager.Kind.Heaven) {
								break;
							}
						} else {
							break;
						}
					}
					// Offset = m_AeroSpacePosH * (end - start) / (3 * layer height - start),
					// capped at 720: values 900, 200, 300 and 250 give 700 / 700 * 250 = 250.
					float background = (end - m_AnimStartPos) / ((m_AnimationHelper.GetLayerHeight(0)* 3) - m_AnimStartPos);
					float pos = m_AeroSpacePosH * background;
					if (pos > 720) {
						pos = 720;
					}
					m_Background.transform.localPosition = new Vector3(0, -pos, 0);
				}
				m_ScoreLabel.SetScore(height, false);
				m_ScoreLabel.SetScoreScale(1.0f);
				if (height >= m_fHighScore) {
					m_ScoreLabel.SetHighScore(height, false);
				}
			}
		}
		return null;
	}
	
	public Coroutine HideLayers()
	{
		if (m_Anim != null) {
			StopCoroutine(m_Anim);
			m_Anim = null;
		}
		return StartCoroutine("_HideLayers");
	}
	
	/// <summary>
	/// Keys: 0 plays m_TestHeight, 9 stops a running show and zeroes positions, and 8 also fully
	/// resets the stage.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Alpha0)) {
			ShowLayers(m_TestHeight);
		} else if(Input.GetKeyDown(KeyCode.Alpha9)) {
			if (m_Anim != null) {
				StopCoroutine(m_Anim);
				m_AnimationHelper.ResetPosition();
				m_IconChar.transform.localPosition = Vector3.zero;
				m_Background.transform.localPosition = Vector3.zero;
			}
		} else if(Input.GetKeyDown(KeyCode.Alpha8)) {
			StopCoroutine(m_Anim);
			m_AnimationHelper.Reset();
			m_IconChar.transform.localPosition = Vector3.zero;
			m_Background.transform.localPosition = Vector3.zero;
		}
	}
	
	
	/// <summary>
	/// Slides the icon and stage left by half the window width over 0.2 seconds; t is clamped so
	/// the last frame lands exactly on that offset.
	/// </summary>
	IEnumerator _HideLayers()
	{
		float t=0;
		float showTime = 0.2f;
		while(true) {
			
			t+=Time.deltaTime;
			if (t >= showTime){ 
				t = showTime;	
			}

			m_IconChar.transform.localPosition = new Vector3(-GameManager.Instance.WindowSize.x / 2 * (t/showTime), m_IconChar.transform.localPosition.y, m_IconChar.transform.localPosition.z);
			m_AnimationHelper.transform.localPosition = new Vector3(-GameManager.Instance.WindowSize.x / 2 * (t/showTime), m_AnimationHelper.transform.localPosition.y, m_AnimationHelper.transform.localPosition.z);
			
			yield return null;
			if (t >= showTime) {
				break;
			}
		}
		
		yield return null;
	}
	
	IEnumerator _ShowLayer(float end, float height)
	{
		// hCount is the cumulative top of the sky band held in sky.
		SkyManager.Kind sky = GameManager.Instance.SkyManager.GetSkyKind(0);
		float hCount = m_AnimationHelper.GetLayerHeight(sky);
		
		float start = Time.time;
		
		float fallTime = 0f;
		float posH = 0;
		float iconPosH = 0;
		bool overrun = false;
		bool highScore = false;

		m_AnimationHelper.ResetPosition();
		m_IconChar.transform.localPosition = new Vector3(0, 0, 0);
		m_ScoreLabel.SetScore(0f, false);
		yield return null;
		while(true) {
			float time = Time.time - start;
			start = Time.time;
			
			if(overrun) {
				// Landing runs 3.5 times faster than real time, so its 2 units last about 0.57
				// seconds; during the first unit the icon makes a half-sine hop up to 20 above its
				// rest height.
				fallTime += time * 3.5f;
				if (fallTime < 2f) {
					if (fallTime < 1f) {
						float h = iconPosH + Mathf.Sin(fallTime * Mathf.PI) * 20;
						m_IconChar.transform.localPosition = new Vector3(0, h, 0);
					} else {
						if(m_IconChar.transform.localPosition.y != iconPosH) {
							m_IconChar.transform.localPosition = new Vector3(0, iconPosH, 0);
						}
					}
					if (fallTime >= 0.5f) {
						// The score pulse 1 + 0.8 * sin(pi * (fallTime - 0.4) / 1.5) peaks at 1.8
						// when fallTime is 1.15.
						m_ScoreLabel.SetScoreScale( 1.0f + Mathf.Sin(180 * ((fallTime - 0.4f) / (1.5f)) * Mathf.PI / 180) * 0.8f);
					}
				} else {
					if(m_IconChar.transform.localPosition.y != iconPosH) {
						m_IconChar.transform.localPosition = new Vector3(0, iconPosH, 0);
					}
					m_ScoreLabel.SetScore(height, false);
					m_ScoreLabel.SetScoreScale(1.0f);
					if (highScore) {
						m_ScoreLabel.SetHighScore(height,false);
					}
					if (posH >= hCount && sky != SkyManager.Kind.Heaven) {
						sky = (SkyManager.Kind)((int)sky+1);
						hCount += m_AnimationHelper.GetLayerHeight(sky);
					}
					break;
				}
			} else {
				float unit;
				
				// Speed is 1400 per second until within 600 of the end, then slows linearly
				// towards 300, so 300 left gives 300 + 1100 * 0.5 = 850.
				if (posH + 600 < end) {
					unit = 1400;
				} else {
					unit = 300 + 1100 * ((end-posH) / 600); 	
				}
				
				posH += time * unit;
				if(posH < m_AnimStartPos) {
					m_IconChar.transform.localPosition = new Vector3(0, posH, 0);	
					iconPosH = posH;
					// An end below m_AnimStartPos finishes before the stage ever scrolls.
					if (posH > end) {
						overrun = true;	
					}
				} else if (posH < end) {
					if (m_IconChar.transform.localPosition.y != m_AnimStartPos) {
						m_IconChar.transform.localPosition = new Vector3(0, m_AnimStartPos, 0);
						iconPosH = m_AnimStartPos;
					}
					m_AnimationHelper.ScrollStage(posH - m_AnimStartPos);
					
					float background = (posH - m_AnimStartPos) / ((m_AnimationHelper.GetLayerHeight(sky)* 3) - m_AnimStartPos);
					float pos = m_AeroSpacePosH * background;
					if (pos > 720) {
						pos = 720;
					}
					m_Background.transform.localPosition = new Vector3(0, -pos, 0);
					
					// Tinting needs the sprite cached by ResetLayers.
					if (m_BackgroundSprite != null) {
						Color c;
						// Aerosphere goes from white at posH 600 (94 + 161 = 255, and so on) to
						// (94, 116, 173) at 900. Space continues from there to (0, 15, 116) at
						// 1200, which Heaven keeps.
						if (sky == SkyManager.Kind.Aerosphere) {
							float delta = posH - 600;
							c = new Color((94+161*(1-(delta/300)))/255, (116+139*(1-(delta/300)))/255, (173+82*(1-(delta/300)))/255);
							if (m_BackgroundSprite.color != c) {
								m_BackgroundSprite.color = c;	
							}
						} else if (sky == SkyManager.Kind.Space) {
							float delta = posH - 900;
							c = new Color((0+94*(1-(delta/300)))/255, (15+101*(1-(delta/300)))/255, (116+57*(1-(delta/300)))/255);
							if (m_BackgroundSprite.color != c) {
								m_BackgroundSprite.color = c;	
							}
						} else if (sky == SkyManager.Kind.Heaven) {
							c = new Color(0, 15f/255, 116f/255);
							if (m_BackgroundSprite.color != c) {
								m_BackgroundSprite.color = c;	
							}	
						} else {
							if (m_BackgroundSprite.color != Color.white) {
								m_BackgroundSprite.color = Color.white;	
							}
						}
					}
					// Moves to the next band once posH passes the top of the current one; Heaven
					// is the last band.
					if (posH >= hCount && sky != SkyManager.Kind.Heaven) {
						sky = (SkyManager.Kind)((int)sky+1);
						hCount += m_AnimationHelper.GetLayerHeight(sky);
					}
				} else {
					m_AnimationHelper.ScrollStage(end - m_AnimStartPos);
					overrun = true;
				}
				if (overrun) {
					m_ScoreLabel.SetScore(height, false);
					if (highScore) {
						m_ScoreLabel.SetHighScore(height,false);
					}
				} else {
					// The count-up follows progress, so halfway to end shows half the height;
					// highScore remembers that the record was passed, for the final display.
					float score = (height * posH ) / end ;
					if (score <= height) {
						m_ScoreLabel.SetScore(score, false);
					}
					if (score >= m_fHighScore) {
						m_ScoreLabel.SetHighScore(score, false);
						highScore = true;
					}
				}
			}
			yield return null;
		}
		if (end > m_AnimStartPos) {
			m_AnimationHelper.ScrollStage(end - m_AnimStartPos);
		}
		yield return null;
	}
}

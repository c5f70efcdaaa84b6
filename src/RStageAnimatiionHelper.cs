/*
 * Stacks child RStageLayer objects into a vertical stage and scrolls it to follow a climb. Start
 * sorts the children into ordinary layers, one Heaven template that is cloned into a small pool,
 * and a child named Sea. ResetHighScore then spaces the layers m_LayerHeight apart and reveals
 * detail below the recorded best. ScrollStage shows only the pages inside a fixed window and moves
 * Heaven layers onto pages above the ordinary ones. AnimEndHeight turns a game height into the
 * stage offset that scrolling uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class RStageAnimatiionHelper : MonoBehaviour
{
	List<RStageLayer> m_Layers;
	List<RStageLayer> m_HeavenLayers;
	GameObject m_Sea;
	
	[SerializeField]
	float m_LayerHeight = 300;
	[SerializeField]
	float m_fBaseH = 30;
	[SerializeField]
	float m_fHeavenLayerDistanceUnit = 600;
	
	bool m_isShowHeaven;
	float m_HeighScore;

	void Start ()
	{
		RStageLayer heavenLayer = null;
		
		m_Layers = new List<RStageLayer>();
		m_HeavenLayers = new List<RStageLayer>();
		for (int i=0; i<transform.childCount; i++) {
			Transform tran = transform.GetChild(i);
			if (tran != null) {
				RStageLayer stageLayer = tran.GetComponent<RStageLayer>();
				if (stageLayer != null) {
					// Every Heaven child is hidden, but only the last one found becomes the
					// template.
					if (stageLayer.Kind == SkyManager.Kind.Heaven) {
						heavenLayer = stageLayer;
						heavenLayer.gameObject.SetActive(false);
					} else {
						m_Layers.Add(stageLayer);
					}
				} else if (tran.name == "Sea") {
					m_Sea = tran.gameObject;
				}
			}
		}
		
		if (heavenLayer != null) {
			m_HeavenLayers.Add(heavenLayer);
			// Clone (720 + m_LayerHeight) / m_LayerHeight copies: with 300 that is 1020 / 300 = 3,
			// giving 4 Heaven layers.
			for (int i=0; i<(int)(720+m_LayerHeight)/(int)m_LayerHeight; i++) {
				GameObject cloneObject = (GameObject)GameObject.Instantiate(heavenLayer.gameObject);
				cloneObject.transform.parent = transform;
				cloneObject.transform.localPosition = new Vector3(0, 0, 0);
				cloneObject.transform.localScale = heavenLayer.transform.localScale;
				cloneObject.SetActive(false);
				RStageLayer stageLayer = cloneObject.GetComponent<RStageLayer>();
				m_HeavenLayers.Add(stageLayer);
			}
		}
		
		ResetHighScore();
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// ResetPosition re-reveals detail up to the record first, and then each locked layer turns its
	/// white images black again, so detail comes back only as ScrollStage reveals it.
	/// </summary>
	public void Reset()
	{
		ResetPosition();
		if (m_Layers != null) {
			for (int i=0; i<m_Layers.Count; i++) {
				m_Layers[i].Reset();
			}
		}
		if (m_HeavenLayers != null) {
			m_isShowHeaven = false;
			for (int i=0; i<m_HeavenLayers.Count; i++) {
				m_HeavenLayers[i].Reset();
			}
		}
		m_Sea.SetActive(true);
	}
	
	public void ResetHighScore()
	{
		if (m_Layers != null) {
			float highscore = StatusManager.Instance.HeightRecord;
			float highscorePos = AnimEndHeight(highscore);
			m_HeighScore = highscorePos;
			
			SkyManager.Kind kind = SkyManager.Kind.LowLayer;
			float baseH = GetLayerHeight(kind);
			
			// Layer i sits at y = i * m_LayerHeight, and the Heaven layers continue the stack
			// above the last one.
			for (int i=0; i<m_Layers.Count; i++) {
				m_Layers[i].Setup((int)(m_LayerHeight*i), (int)(m_LayerHeight*i), (int)highscorePos);
			}
			if (m_HeavenLayers != null) {
				for (int i=0; i<m_HeavenLayers.Count; i++) {
					m_HeavenLayers[i].Setup((int)(m_LayerHeight*(m_Layers.Count+i)), (int)(m_LayerHeight*(m_Layers.Count+i)), (int)highscorePos);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the first four ordinary layers stay visible; positions and reveals are then recomputed
	/// from the current record.
	/// </summary>
	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
		if (m_Layers != null) {
			for (int i=0; i<m_Layers.Count; i++) {
				if (i < 4) {
					if (!m_Layers[i].gameObject.activeSelf) {
						m_Layers[i].gameObject.SetActive(true);
					}
				} else {
					if (m_Layers[i].gameObject.activeSelf) {
						m_Layers[i].gameObject.SetActive(false);
					}
				}
			}
			for (int i=0; i<m_HeavenLayers.Count; i++) {
				if (m_HeavenLayers[i].gameObject.activeSelf) {
					m_HeavenLayers[i].gameObject.SetActive(false);
				}
			}
		}
		if (m_Sea != null) {
			m_Sea.SetActive(true);
		}
		
		ResetHighScore();
	}
	
	public float GetLayerHeight(SkyManager.Kind kind)
	{
		return GetLayerHeight((int)kind);
	}
	public float GetLayerHeight(int index)
	{
		return m_LayerHeight;
	}
	
	public void ScrollStage(float posH)
	{
		transform.localPosition = new Vector3(0, -posH, 0);
		if (posH > 80 && m_Sea.activeSelf) {
			m_Sea.SetActive(false);
		}
		float visibleMostUnder = 	-43+posH;	// 再現可能なステージでポジションが最も-の値
		float visibleMostUpper = 	677+posH;			// 再現可能なステージでポジションが最も＋の値
		
		// The visible span runs from posH-43 to posH+677 in pages of m_LayerHeight: posH 500 with
		// 300 gives pages 457/300 = 1 to 1177/300 = 3.
		int pageIndexUnder = (int)visibleMostUnder/ (int)m_LayerHeight;	// 見える中でもっとも-の値
		int pageIndexOver =  (int)visibleMostUpper/ (int)m_LayerHeight; // 見える中でもっとも+の値
		
		if (pageIndexUnder < 0) {
			pageIndexUnder = 0;
		}
		
		for(int i=0; i<m_Layers.Count; i++) {
			RStageLayer stage = m_Layers[i];
			if (i >= pageIndexUnder && i <= pageIndexOver) {
				if(!m_Layers[i].gameObject.activeSelf) {
					m_Layers[i].gameObject.SetActive(true);
				}
				m_Layers[i].ShowStageDetail(posH + 200);
			} else {
				if (m_Layers[i].gameObject.activeSelf) {
					m_Layers[i].gameObject.SetActive(false);
				}
			}
		}
		
		// When the window reaches past the ordinary layers, Heaven layer i takes page
		// max(pageIndexUnder, count) + i. With 4 ordinary layers and posH 1000, pages 3 to 5 are
		// visible, so Heaven layers 0 and 1 go to y 1200 and 1500.
		if (m_Layers.Count <= pageIndexOver) {
			if (pageIndexUnder < m_Layers.Count) {
				pageIndexUnder = m_Layers.Count;
			}
			for(int i=0; i<m_HeavenLayers.Count; i++) {
				if (i + pageIndexUnder <= pageIndexOver) {
					float y = (float)(i + pageIndexUnder) * m_LayerHeight;
					// A Heaven layer that changed page is reset and set up again, which restarts
					// its reveal from the record.
					if (m_HeavenLayers[i].transform.localPosition.y != y) {
						m_HeavenLayers[i].Reset();
						m_HeavenLayers[i].Setup((int)y, (int)y, (int)m_HeighScore);
						m_HeavenLayers[i].transform.localPosition = new Vector3(0, y, 0);
					}
					if (!m_HeavenLayers[i].gameObject.activeSelf) {
						m_HeavenLayers[i].gameObject.SetActive(true);
					}
					m_HeavenLayers[i].ShowStageDetail(posH + 200);
				} else {
					if (m_HeavenLayers[i].gameObject.activeSelf) {
						m_HeavenLayers[i].gameObject.SetActive(false);
					}
				}
			}
		} else {
			for(int i=0; i<m_HeavenLayers.Count; i++) {
				if (m_HeavenLayers[i].gameObject.activeSelf) {
					m_HeavenLayers[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Below Heaven, it sums the LayerHeight of the layers before the first layer of matching kind
	/// and adds that layer's LayerHeight times SkyManager.GetChearsUnit. The result is 0 when there
	/// are no layers, when no layer matches, or when the unit is -1.
	/// </summary>
	public float AnimEndHeight(float height)
	{
		float ret = 0;
		if (m_Layers != null) {
			SkyManager.Kind kind = GameManager.Instance.SkyManager.GetSkyKind(height);
			float nextH = -1;
			if (kind != SkyManager.Kind.Heaven) {
				nextH = GameManager.Instance.SkyManager.GetChearsUnit(height);
				float total = 0;
				for (int i=0; i<m_Layers.Count; i++) {
					if (m_Layers[i].Kind <= kind && m_Layers[i].Kind == kind && nextH != -1) {
						ret = (total+m_Layers[i].LayerHeight*nextH);
						break;
					}
					total += m_Layers[i].LayerHeight;
				}
			} else {
				// In Heaven, the height above its start adds m_LayerHeight per
				// m_fHeavenLayerDistanceUnit, so 1200 above the start adds 1200 / 600 * 300 = 600
				// with the defaults.
				nextH = GameManager.Instance.SkyManager.GetLayerHeight(kind);
				nextH = height - nextH;
				float total = 0;
				for (int i=0; i<m_Layers.Count; i++) {
					if (m_Layers[i].Kind != SkyManager.Kind.Heaven) {
						total += m_Layers[i].LayerHeight;
					}
				}
				ret = total + (nextH / m_fHeavenLayerDistanceUnit * m_LayerHeight);
			}
		}
		return ret;
	}
}

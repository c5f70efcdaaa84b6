/*
 * A stage layer whose sprite children turn from black to white as a height passes them, with a
 * label child that is shown while none of them is revealed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RStageLayer : MonoBehaviour
{
	[SerializeField]
	SkyManager.Kind m_Kind;
	[SerializeField]
	float m_LayerPositinH;
	
	[SerializeField]
	float m_LayerHeight = 190;
	
	[SerializeField]
	bool m_isUnLock;
	
	public SkyManager.Kind Kind {
		get { return m_Kind; }
	}
	
	public float LayerHeight {
		get { return m_LayerHeight; }
	}
	
	GameObject m_HideLabel;
	List<UISprite> m_Images;
	
	void Awake()
	{
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		
	}
	
	public void Reset()
	{
		// Unlocked layers keep their revealed images.
		if (!m_isUnLock) {
			if (m_Images == null) {
				_InitImages();
			}
			if (!m_HideLabel.activeSelf) {
				m_HideLabel.SetActive(true);
			}
			for(int i=0; i<m_Images.Count; i++) {
				if (m_Images[i].color == Color.white) {
					m_Images[i].color = Color.black;
				}
			}
		}
	}
	
	public void Setup(int posY)
	{
		transform.localPosition = new Vector3(0, posY, 0);	
		m_LayerPositinH = posY;
	}
	
	public void Setup(int posY, int height, int highScorePos)
	{
		transform.localPosition = new Vector3(0, posY, 0);	
		m_LayerPositinH = height;
		ShowStageDetail(highScorePos);
	}
	
	public bool ShowStageDetail(float length)
	{
		bool ret = false;
		if (m_Images == null) {
			_InitImages();
		}
		// Image i is revealed when m_LayerPositinH + i * m_LayerHeight / count <= length. Height
		// 190, 5 images and origin 300 give thresholds 300, 338, 376, 414 and 452, so length 400
		// reveals three. A true result means at least one image is not black, and it hides the
		// label.
		float offsetH = m_LayerHeight / (float)m_Images.Count;
		for(int i=0; i<m_Images.Count; i++) {
			if (m_Images[i].color == Color.black) {
				if (m_isUnLock || (m_LayerPositinH + (float)i * offsetH) <= length) {
					if (m_Images[i].color != Color.white) {
						m_Images[i].color = Color.white;
					}
					if (!ret) {
						ret = true;
					}
				}
			} else {
				if (!ret) {
					ret = true;
				}
			}
		}
		if (ret) {
			if (m_HideLabel.activeSelf) {
				m_HideLabel.SetActive(false);
			}
		} else {
			if (!m_HideLabel.activeSelf) {
				m_HideLabel.SetActive(true);
			}
		}
		return ret;
	}
	
	/// <summary>
	/// A UILabel child becomes the hide label (the last one wins); UISprite children become the
	/// images in child order.
	/// </summary>
	void _InitImages()
	{
		m_Images = new List<UISprite>();
		UISprite sprite = null;
		
		for (int i=0; i<transform.childCount; i++) {
			Transform tran = transform.GetChild(i);
			if (tran != null) {
				if (tran.GetComponent<UILabel>() != null) {
					m_HideLabel = tran.gameObject;
				} else if ((sprite=tran.GetComponent<UISprite>()) != null) {
					m_Images.Add(sprite);
				}
			}
		}
	}
}

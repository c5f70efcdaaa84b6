/*
 * Draws a non-negative integer as a row of digit sprites from m_Atlas. _SetNumber splits the value
 * into digits, ones first, and has _ShowNumber reuse or create the sprite at each index, hiding
 * any left over. _SetPosition then sizes the digits through _SetRect and lays them out by
 * m_Alignment, with m_UnitLabel placed beside them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数値 ラベル
/// </summary>
public class NumberLabel : MonoBehaviour
{
	[SerializeField]
	private UIAtlas m_Atlas;
	[SerializeField]
	private bool m_AutoCreate = true;
	[SerializeField]
	private int m_DebugNumber;
	[SerializeField]
	private Vector2 m_WrapSize = new Vector2(64, 64);
	[SerializeField]
	private NGUIText.Alignment m_Alignment  = NGUIText.Alignment.Right;
	[SerializeField]
	private int m_Depth;
	[SerializeField]
	private int m_ZeroLockNum;
	[SerializeField]
	private Transform m_UnitLabel;
	[SerializeField]
	private NGUIText.Alignment m_UnitAlignment = NGUIText.Alignment.Right;
	
	private List<UISprite> m_Numbers;
	private float m_fScale;
	private int m_iDisplayNum;
	/// <summary>
	/// Starts at -1, which no clamped value can equal, so the first set always draws.
	/// </summary>
	private int m_iNumber = -1;
	private Rect m_NumberRect;
	
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While m_AutoCreate is on, any differing value set through Number is replaced by
		// m_DebugNumber on the next frame.
		if (m_AutoCreate && m_iNumber != m_DebugNumber)
		{
			_SetNumber(m_DebugNumber);
		}
	}
	
	private void _CreateArray()
	{
		m_Numbers = new List<UISprite>();
		m_NumberRect = new Rect();
		// Child order fixes digit order: the first matching child shows the ones digit, and
		// children are renamed 1, 2, 3 to match.
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child != null)
			{
				UISprite sprite = child.GetComponent<UISprite>();
				if (sprite != null
				&& sprite.atlas == m_Atlas)
				{
					m_Numbers.Add(sprite);
					child.name = m_Numbers.Count + string.Empty;
				}
			}
		}
	}
	
	private void _SetNumber(int num)
	{
		if (num < 0)
		{
			num = 0;
		}
		if (m_iNumber != num
		&&  num >= 0)
		{
			m_iNumber = num;
			if (m_Numbers == null) _CreateArray();
			if (m_Numbers != null)
			{
				int n = num;
				int showCount = 0;
				// Zero without padding shows a single 0. The i == 0 test runs the loop once even
				// with no sprites, so _ShowNumber creates the first one.
				if (num == 0 && m_ZeroLockNum == 0)
				{
					for(int i = 0; i < m_Numbers.Count || i == 0; i++)
					{
						if (i == 0 || i < m_ZeroLockNum)
						{
							_ShowNumber(0, 0);
							showCount++;
						}
						else
						{
							if (m_Numbers[i].gameObject.activeSelf)
							m_Numbers[i].gameObject.SetActive(false);
						}
					}
				}
				else
				{
					int i = 0;
					// Digits are emitted ones first and zero-padded up to m_ZeroLockNum. For
					// example, 7 with m_ZeroLockNum 3 fills indexes 0, 1 and 2 with 7, 0 and 0,
					// which reads as 007.
					while (n > 0 || i < m_ZeroLockNum)
					{
						int no = n % 10;
						n /= 10;
						_ShowNumber(no, i);
						i++;
						showCount++;
					}
					if (showCount == 0)
					{
						_ShowNumber(0, i);
						i++;
						showCount++;
					}
					if (i < m_Numbers.Count)
					{
						for(int j = i; j < m_Numbers.Count; j++)
						{
							if (m_Numbers[j].gameObject.activeSelf)
								m_Numbers[j].gameObject.SetActive(false);
						}
					}
				}
				
				_SetPosition(showCount);
			}
		}
	}
	
	private void _SetPosition(int showCount)
	{
		if (m_iDisplayNum != showCount)
		{
			m_iDisplayNum = showCount;
			_SetRect();
		}
		
		for(int i = 0; i < showCount; i++)
		{
			// Right: the ones digit is centred at -w/2 and each higher digit sits one width
			// further left, for example -16, -48 and -80 when w is 32.
			if (m_Alignment == NGUIText.Alignment.Right)
			{
				m_Numbers[i].transform.localPosition = new Vector3(
					m_NumberRect.x + -(int)m_NumberRect.width * i,
					0,
					0);
			}
			else
			if (m_Alignment == NGUIText.Alignment.Left)
			{
				// Left: the highest digit sits at w/2 and the ones digit furthest right, so the
				// row starts at the origin.
				m_Numbers[i].transform.localPosition = new Vector3(
					m_NumberRect.x + (int)m_NumberRect.width * (showCount - (i + 1)),
					0,
					0);
			}
			else
			if (m_Alignment == NGUIText.Alignment.Center)
			{
				// Center uses the Left formula but with x = -w/2 * (count - 1). Three digits of
				// width 32 land at -32, 0 and 32.
				m_Numbers[i].transform.localPosition = new Vector3(
					m_NumberRect.x + (int)m_NumberRect.width * (showCount - (i + 1)),
					0,
					0);
			}
			
			m_Numbers[i].width = (int)m_NumberRect.width;
			m_Numbers[i].height = (int)m_NumberRect.height;
		}
		
		if (m_UnitLabel != null)
		{
			float pos;
			// Left puts the unit at the left edge of the highest digit. Any other setting puts it
			// at the right edge of the ones digit.
			if (m_UnitAlignment == NGUIText.Alignment.Left)
			{
				if (m_iDisplayNum > 0)
				{
					pos = m_Numbers[m_iDisplayNum - 1].transform.localPosition.x - m_NumberRect.width / 2f;
				}
				else
				{
					pos = m_Numbers[0].transform.localPosition.x - m_NumberRect.width / 2f;
				}
			}
			else
			{
				pos = m_Numbers[0].transform.localPosition.x + m_NumberRect.width / 2f;
			}
			
			if (m_UnitLabel.localPosition.x != pos)
			{
				m_UnitLabel.localPosition = new Vector3(
					pos,
					m_UnitLabel.localPosition.y,
					m_UnitLabel.localPosition.z);
			}
		}
	}
	
	private void _SetRect()
	{
		
		float width = m_Atlas.GetSprite("0").width;
		float height = m_Atlas.GetSprite("0").height;
		
		m_fScale = width / height;

		m_NumberRect.height = m_WrapSize.y;
		m_NumberRect.width = m_NumberRect.height * m_fScale;
		// If the row would overflow m_WrapSize.x, the width is split evenly and the height follows
		// the sprite's aspect. A 40x60 sprite in a 64x64 box is about 42.7 wide, so two digits
		// become 32 by 48.
		if (m_NumberRect.width * m_iDisplayNum > m_WrapSize.x)
		{
			m_fScale = height / width;
			m_NumberRect.width = m_WrapSize.x / m_iDisplayNum;
			m_NumberRect.height = m_NumberRect.width * m_fScale;
		}
		
		if (m_Alignment == NGUIText.Alignment.Right)
		{
			m_NumberRect.x = -m_NumberRect.width / 2f;
		}
		else
		if (m_Alignment == NGUIText.Alignment.Left)
		{
			m_NumberRect.x = m_NumberRect.width / 2f;
		}
		else
		if (m_Alignment == NGUIText.Alignment.Center)
		{
			m_NumberRect.x = -m_NumberRect.width / 2f * (m_iDisplayNum - 1);
		}
	}
	
	private void _ShowNumber(int num, int index)
	{
		UISprite sprite;
		if (index >= m_Numbers.Count)
		{
			sprite = new GameObject()
			{
				transform =
				{
					parent = this.transform,
					localPosition = Vector3.zero,
					localScale = new Vector3(1,1,1),
				},
				name = (m_Numbers.Count+1) + string.Empty,
			}.AddComponent<UISprite>();
			sprite.atlas = m_Atlas;
			
			sprite.width = m_Atlas.GetSprite("0").width;
			sprite.height = m_Atlas.GetSprite("0").height;
			m_Numbers.Add(sprite);
		}
		else
		{
			sprite = m_Numbers[index];
			if (!m_Numbers[index].gameObject.activeSelf)
			{
				m_Numbers[index].gameObject.SetActive(true);
			}
		}
		
		sprite.depth = m_Depth;
		sprite.spriteName = num + string.Empty;
	}
	
	public int Number
	{
		get
		{
			return m_iNumber;
		}
		
		set
		{
			_SetNumber(value);
		}
	}
}

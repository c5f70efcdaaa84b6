/*
 * Binds a float setting to a scroll bar between serialized minimum and maximum values, converting
 * through the base class's GetValue and GetUnit.
 */
using UnityEngine;

public class ScrollBarSettingParts : SettingParts
{
	[SerializeField]
	private UIScrollBar m_ScrollBar;
	[SerializeField]
	private UILabel m_Label;
	
	[SerializeField]
	private float m_MinValue;
	
	[SerializeField]
	private float m_MaxValue;
	
	[SerializeField]
	private float m_DefaultValue;
	
	public float DefaultValue
	{
		get{return m_DefaultValue;}
	}

	void Update()
	{

		if(m_ScrollBar!=null)
		{
			if(m_Label!=null)
			{
				float unit = m_ScrollBar.value;
				// The label is refreshed every frame, to one decimal place.
				m_Label.text = GetValue(unit,m_MinValue,m_MaxValue).ToString("F1");
			}
		}
	}
	
	public override float GetFloatValue ()
	{
		if(m_ScrollBar != null)
		{
			return GetValue(m_ScrollBar.value,m_MinValue,m_MaxValue);
		
		}
		
		// Returns -1 when no scroll bar is assigned.
		return -1;
	}
	
	public void SetValue(float v)
	{
		m_ScrollBar.value = GetUnit(v,m_MinValue,m_MaxValue);
	}
	
	
	
	public override void UpdateFloatValue ()
	{

			if(m_ScrollBar  != null)
			{
				

				
				// The value is keyed by this object's name, with m_DefaultValue passed as the
				// default.
				float value = StatusManager.Instance.GameSettingManager.GetFloatValue(gameObject.name,m_DefaultValue);
				
				m_ScrollBar.value = GetUnit(value,m_MinValue,m_MaxValue);

				
			}
	}

}

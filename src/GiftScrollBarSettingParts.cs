/*
 * Converts a saved gift time in minutes to a position on a scroll bar with steps 0 to 18, and
 * converts it back. UpdateFloatValue sets the bar from the saved minutes. GiftTime_OnValueChange
 * turns a bar move into minutes, stores them and labels them, and GetFloatValue reports those
 * minutes.
 */
using UnityEngine;

public class GiftScrollBarSettingParts : SettingParts
{
	[SerializeField]
	private UIScrollBar m_ScrollBar;

	[SerializeField]
	private UILabel m_Label;

	[SerializeField]
	private float m_DefaultValue;


    private float m_MinValue;
	private int m_Minutes;
    private float m_MaxValue = 18;



    public override void UpdateFloatValue()
    {
        if (StatusManager.Instance != null && StatusManager.Instance.GameSettingManager != null)
        {

            float minutes = StatusManager.Instance.GameSettingManager.GetFloatValue(gameObject.name, m_DefaultValue);

            float unit = 0f;
            // The bands use 5-minute steps up to 10 minutes, 15-minute steps up to 30 and hourly
            // steps up to 720. For example, 30 minutes gives 30/15+2 = 4 and 120 minutes gives
            // 120/60+5 = 7.
            if (minutes <= 10)
            {
                unit = minutes / 5f;
            }
            else if (minutes <= 30)
            {
                unit = minutes / 15f + 2;
            }
            else if (minutes <= 720)
            {
                unit = minutes / 60f + 5;
            }
            else
            {
                unit = m_MaxValue;
            }

            m_ScrollBar.value = unit / m_MaxValue;


        }
    }

	public override float GetFloatValue()
	{
        // This is 0 until GiftTime_OnValueChange has run.
        return m_Minutes;
	}

	
    public void GiftTime_OnValueChange(UIScrollBar bar)
    {
        int unit = (int)GetValue(bar.value, m_MinValue, m_MaxValue);

        int minutes = 0;

        // Step 18 is the top of the scale and maps to 1440 minutes; step 7 gives (7-5)*60 = 120,
        // which is labelled in hours as 2.
        if (unit == 18)
        {
                minutes = 1440;
        }
        else
        {
        	if (unit < 3.0f)
        	{
            	minutes = unit * 5;
        	}
        	else if (unit < 6.0f)
        	{
                minutes = 15 * (unit - 2);
        	}
        	else
        	{
                minutes = (unit - 5) * 60;
        	}
        }

		if (minutes >= 60) {
                        m_Label.text = minutes / 60 + "時間";
		}else{
            m_Label.text = minutes + "分";
        }

        m_Minutes = minutes;
    }


}

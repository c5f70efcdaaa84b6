using UnityEngine;

/// <summary>
/// 表示画面大きさキープ
/// </summary>
public class GachaAspectLock : MonoBehaviour
{
	float	m_Aspect;
	
	// Use this for initialization
	void Start()
	{
		// Height over width; e.g. 1920x1080 portrait gives 1.78 and x scale 2/1.78 = 1.125.
		float	aspect = (float)Screen.height / (float)Screen.width;
		
		// The field starts at 0, so the first pass always applies the scale.
		if (m_Aspect != aspect)
		{
			m_Aspect = aspect;
			
			transform.localScale = new Vector3(2f/aspect, 2f, transform.localScale.z);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		float	aspect = (float)Screen.height / (float)Screen.width;
		
		if (m_Aspect != aspect)
		{
			m_Aspect = aspect;
			
			transform.localScale = new Vector3(2f/aspect, 2f, transform.localScale.z);
		}
	}
}

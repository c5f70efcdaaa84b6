/*
 * Shows a percentage, nominally 0 to 100, across a row of child gauges, each holding a fill from 0
 * to 1. SetGauges lazily collects the first GaugeNum children and spaces them Interval apart along
 * x. SetValue redraws at once and cancels any tween. SetValueAnim starts a tween from the last
 * settled m_Value, which Update interpolates each frame through _SetValue with highlighting on.
 */
using UnityEngine;

public class BananaGaugeManager : MonoBehaviour {

	private BananaGaugeControl[] m_Gauges;

	[SerializeField]
	private int GaugeNum = 5;
	[SerializeField]
	private float Interval = 18;

	private double m_Value;

	private double m_AfterValue;

	private float m_fTime = 0f;

	private float m_fDeltaTime = 0f;
	
	void OnEnable()
	{
		// OnEnable runs before Start on first enable, so m_Gauges is still null then and this does
		// nothing.
		ResetBananaStatus ();
	}

	// Use this for initialization
	void Start () {
		SetGauges ();
	}

	// Update is called once per frame
	void Update () {
	
		if (m_fTime > 0f) {

			m_fDeltaTime += Time.deltaTime;
			if (m_fDeltaTime > m_fTime) {

				// Clamping makes the equality test below hit exactly on the last frame, so the
				// tween ends on the target value.
				m_fDeltaTime = m_fTime;
			}

			float dt = m_fDeltaTime / m_fTime;

			_SetValue(m_Value + (m_AfterValue - m_Value) * dt, true);

			if (m_fDeltaTime == m_fTime) {

				m_Value = m_AfterValue;
				m_AfterValue = 0.0;
				m_fDeltaTime = 0;
				m_fTime = 0;
			}
		}
	}

	// バナナ画像の初期化
	public void ResetBananaStatus()
	{
	
		// 登録
		if (m_Gauges != null) {
			for (int i = 0; i < GaugeNum; i++) {

				m_Gauges [i].ScaleBanana (1);
				m_Gauges [i].RightBanana (false);
			}
		}

	}

	void SetGauges()
	{
		if (m_Gauges == null) {

			// 登録
			int num = 0;
			m_Gauges = new BananaGaugeControl[GaugeNum];
			for (int k = 0; k < transform.childCount; k++) {

				if (k < GaugeNum) {

					GameObject obj = transform.GetChild (k).gameObject;
					obj.name = "Gauge" + (k + 1);
					obj.transform.localPosition = new Vector3 (Interval * k, 0, 0);
					m_Gauges [k] = obj.GetComponent<BananaGaugeControl> ();

					num++;
				}
			}

			// With fewer children than GaugeNum, GaugeNum shrinks to the child count, and every
			// loop uses it as the bound.
			if (num != GaugeNum)
				GaugeNum = num;
		
		}
	}

	// 任意セット
	public void SetValue(double num)
	{
		SetGauges ();

		if (m_Value != num) {
			m_Value = num;
			m_AfterValue = 0.0;
			m_fTime = 0f;
			m_fDeltaTime = 0f;

			_SetValue (num);
		}
	}

	// 値セット
	void _SetValue(double num, bool anim = false)
	{
		SetGauges ();

		// The small offset lets exact boundaries count as full despite rounding. Example with 5
		// gauges and 50: draw_num 0.5001 and unit 0.2, so gauges 0 and 1 are full, gauge 2 gets
		// 0.1001/0.2 ≈ 0.5, and gauges 3 and 4 get 0.
		double draw_num = num / 100 + 0.0001;
		
		// 表示キャラ算出
		double unit = 1f / GaugeNum;

		for (int k = 0; k < GaugeNum; k++) {
			
			if (draw_num >= unit * (k + 1)) {

				m_Gauges [k].Value = 1;
				if (anim) {

					m_Gauges [k].ScaleBanana ( 1.4f );
					m_Gauges [k].RightBanana (true);
				}

			} else {
				
				double tmp = draw_num - unit * k;
				
				if (tmp < 0) {
					m_Gauges [k].Value = 0;
					if (anim) {
					
						m_Gauges [k].ScaleBanana (1);
						m_Gauges [k].RightBanana (false);
					}

				} else {

					m_Gauges [k].Value = tmp / unit;
					if (anim) {
					
						m_Gauges [k].ScaleBanana (1.4f);
						m_Gauges [k].RightBanana (true);
					}
				}
			}
			
			// Without animation, every gauge drops back to normal scale and unhighlighted.
			if (!anim) {
				m_Gauges [k].ScaleBanana (1);
				m_Gauges [k].RightBanana (false);
			}
		}
	}

	public void SetValueAnim(float after, float time)
	{
		SetGauges ();

		m_AfterValue = after;
		m_fTime = time;
		m_fDeltaTime = 0f;
	}
}

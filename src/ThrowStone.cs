/*
 * Moves an object in a straight line from StartPosition to EndPosition over 0.3 seconds after
 * Throw. It then fires H_FinishEvent once, pushes the object with a force and hides it one second
 * later. Reset runs on Awake and on every Throw and cancels a pending hide, so a reused object
 * starts clean.
 */
using UnityEngine;

public class ThrowStone : MonoBehaviour {
	private Rigidbody		m_Rigidbody				= null;
	private Vector3			m_StartPosition			= Vector3.zero;
	private Vector3			m_EndPosition			= Vector3.zero;
	private float			m_FlightTime			= 0.3f;
	private float			m_TimeCount				= 0.0f;
	private bool			m_finishEvent			= false;

	private bool			m_IsThrow				= false;


	public ThrowStone.FinishEventHandler H_FinishEvent=null;
	public delegate void FinishEventHandler();

	public Vector3 StartPosition{
		get{
			return m_StartPosition;
		}
		set{
			m_StartPosition=value;
		}
	}
	public Vector3 EndPosition{
		get{
			return m_EndPosition;
		}
		set{
			m_EndPosition=value;
		}
	}

	private void Awake()
	{
		if(null == m_Rigidbody){
			m_Rigidbody = GetComponent<Rigidbody>();
		}

		Reset();
	}

	void Start () {
	}
	void Update () {
		if (!m_IsThrow) {
			return;
		}


		m_TimeCount += Time.deltaTime;

		// The blend factor is elapsed time over flight time, so 0.15 s puts the object halfway.
		if(m_FlightTime >= m_TimeCount){
			// 疑似飛翔の実装
			transform.position = Vector3.Lerp(m_StartPosition,m_EndPosition,m_TimeCount / m_FlightTime);
		}else{
			// With no handler set, the stone neither gets pushed nor hidden.
			if(!m_finishEvent && this.H_FinishEvent != null){
				H_FinishEvent();
				var _vec = transform.position;
				_vec.z *= -1.0f;
				m_Rigidbody.AddForce(_vec.normalized * 40,ForceMode.Force);
				m_finishEvent = true;
				Invoke("Finish",1.0f);
			}
		}
	}

	private void Finish()
	{
		transform.gameObject.SetActive(false);
	}

	public void Throw(){
		Reset();
		m_IsThrow = true;
	}

	private void Reset()
	{
		m_TimeCount = 0.0f;
		CancelInvoke("Finish");
		m_finishEvent = false;

		m_IsThrow = false;
	}
}

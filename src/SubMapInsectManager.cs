/*
 * Each frame, keeps the insect object active while at least one target object is active and
 * inactive when none is, calling SetActive only when the state must change.
 */
using UnityEngine;

public class SubMapInsectManager : MonoBehaviour {
	[SerializeField]
	private GameObject[]		m_Targets;
	[SerializeField]
	private GameObject			m_Insect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		bool isStart = false;
		for (int i = 0; i < m_Targets.Length; i++) {
			if(m_Targets[i].activeSelf){
				isStart = true;
				break;
			}
		}
		if(isStart){
			if(!m_Insect.activeSelf){
				m_Insect.SetActive(true);
			}
		}else{
			if(m_Insect.activeSelf){
				m_Insect.SetActive(false);
			}
		}
	}
}

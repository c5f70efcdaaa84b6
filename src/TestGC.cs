using UnityEngine;

/// <summary>
/// Forces a full garbage collection every frame.
/// </summary>
public class TestGC : MonoBehaviour {
	private float	m_timeCnt;
	private float	m_time = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RunGC();
	}
	void RunGC(){
		System.GC.Collect();
	}
}

using UnityEngine;

/// <summary>
/// Empty panel behaviour with no logic.
/// </summary>
public class ContentsInfoPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

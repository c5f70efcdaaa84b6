using UnityEngine;

public class RotateUV : MonoBehaviour {

	[SerializeField] float speed = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		// The modulo keeps the rotation value in 0 to 1, and real time keeps spinning even when
		// the game's time scale is zero.
		mr.material.SetFloat ("_UVRotate", Time.realtimeSinceStartup * speed % 1f);
	}
}

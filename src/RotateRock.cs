using UnityEngine;

public class RotateRock : MonoBehaviour {

	private BounceStoneSnag2 BounceStoneSnag2;

	// Use this for initialization
	void Start () {
		// Expects the parent object to carry a BounceStoneSnag2, or Update will throw.
		this.BounceStoneSnag2 = transform.parent.GetComponent<BounceStoneSnag2>();
	}
	
	// Update is called once per frame
	void Update () {
		if( !this.BounceStoneSnag2.IsPause )
		{
			this.transform.Rotate(0, 0, Time.deltaTime * 600);
		}
	}
}

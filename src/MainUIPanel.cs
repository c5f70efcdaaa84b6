using UnityEngine;

/// <summary>
/// メインUIパネル
/// </summary>
public class MainUIPanel : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector; this class does not update it.
	/// </summary>
	[SerializeField]
	private UILabel m_CoinLabel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}

using UnityEngine;

/// <summary>
/// パワーアップモードの当たり判定
/// </summary>
public class PowerUpModeCollider : MonoBehaviour 
{
    [SerializeField]
    private PlayerCharacter m_Player;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter(Collider other) 
    {
        
    }
}

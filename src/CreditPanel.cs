/*
 * Credit screen panel: enabling it hides a lock collider, and the back button switches the game
 * status to Option and shows that collider again.
 */
using UnityEngine;

public class CreditPanel : MonoBehaviour {
	[SerializeField]private UIButton		m_BackButton;
	[SerializeField] private GameObject		m_LockCollider;

	// Use this for initialization
	public void OnEnable () {
		if( m_LockCollider.activeSelf ){ m_LockCollider.SetActive( false ); }
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void OnClickButton( UIButton button ){
		if( button == m_BackButton ){
			GameManager.Instance.SetStatus( GameManager.GameStatus.Option );
			
			// This undoes the hiding done in OnEnable, so the collider stays active until the
			// panel is next enabled.
			if( !m_LockCollider.activeSelf ){ m_LockCollider.SetActive( true ); }
		}
	}
	/// <summary>
	/// A null object, or one already in the requested state, is left untouched.
	/// </summary>
	public void	ShowGameObject( GameObject gm, bool active )
	{
		if ( gm != null && gm.activeSelf != active )
		{
			gm.SetActive( active );
		}
	}
}

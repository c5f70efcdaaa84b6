/*
 * Switches a treasure between a still default object and an animated object. OnEnable and
 * StopAnime show the default one, and ShowAnime shows the animated one and plays "Charge".
 */
using UnityEngine;

public class GiftTreasureBehaviour : MonoBehaviour
{
	[SerializeField]
	private GameObject m_AnimeObject;

	[SerializeField]
	private GameObject m_DefaultObject;

	[SerializeField]
	private Animator m_Animator;

	/// <summary>
	/// Public so GiftPanel can reset the look directly without toggling the component.
	/// </summary>
	public void OnEnable()
	{
		if( m_AnimeObject != null )
		{
			m_AnimeObject.SetActive( false );
		}

		if( m_DefaultObject != null )
		{
			m_DefaultObject.SetActive( true );
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ShowAnime()
	{
		if( m_AnimeObject != null )
		{
			m_AnimeObject.SetActive( true );
		}
		
		if( m_DefaultObject != null )
		{
			m_DefaultObject.SetActive( false );
		}
		
		m_Animator.Play( "Charge" );
	}

	public void StopAnime()
	{
		if( m_AnimeObject != null )
		{
			m_AnimeObject.SetActive( false );
		}
		
		if( m_DefaultObject != null )
		{
			m_DefaultObject.SetActive( true );
		}
	}
}

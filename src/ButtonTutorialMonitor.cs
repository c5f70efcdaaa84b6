/*
 * Shows a "new" icon and extra objects on a button until the button is clicked once, and keeps
 * that click in PlayerPrefs under m_SaveName. OnEnable loads the click flag and calls Show, which
 * binds the UIButton and its OnClick handler on first use and then calls Setup. While the button
 * is unclicked and clickable, Setup shows the objects only once the play-counter mode has reached
 * m_UnlockMode. Update calls Show again whenever the button's clickable state flips, until the
 * first click.
 */
using UnityEngine;

public class ButtonTutorialMonitor : MonoBehaviour
{
	[SerializeField]
	private PlayCounterManager.PlayMode m_UnlockMode;
	
	[SerializeField]
	private GameObject[] m_ShowObjects;

	[SerializeField]
	private GameObject m_NewIcon;

	[SerializeField]
	private string m_SaveName;

	/// <summary>
	/// Last clickable state Update saw; a change triggers Show.
	/// </summary>
	private bool enableButton = false;
	private UIButton m_Button = null;
	private BoxCollider m_ButtonCollider = null;

	/// <summary>
	/// 0 until the first click, then 1, which is stored and never reset here.
	/// </summary>
	private int m_iClick = 0;
	void OnEnable()
	{
		m_iClick = PlayerPrefs.GetInt( m_SaveName , 0 );
		Show();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_Button != null )
		{
			if( m_Button.gameObject.activeSelf && m_iClick == 0 )
			{
				if( enableButton != CanButton() )
				{
					enableButton = !enableButton;
					Show();
				}
			}
		}
	}

	public void Show()
	{
		// Runs only on the first call, so the click handler is added once.
		if( m_Button == null )
		{
			m_Button = GetComponent<UIButton>();
			EventDelegate.Add( m_Button.onClick , OnClick );
			enableButton = m_Button.isEnabled;
		}
	
		Setup();
	}

	private bool CanButton()
	{
		if( m_Button.isEnabled && m_Button.enabled )
		{
			if( m_ButtonCollider == null ) m_ButtonCollider = m_Button.GetComponent<BoxCollider>();
			// Clickable only when the button, its component and its BoxCollider are all enabled.
			if( m_ButtonCollider != null && m_ButtonCollider.enabled ) return true;
		}
		return false;
	}

	private void Setup( bool update = true )
	{
		bool finger = false;
		if( m_iClick == 0 && CanButton() )
		{
			if( StatusManager.Instance != null && StatusManager.Instance.PlayCounterManager != null )
			{
			       
				if( StatusManager.Instance.PlayCounterManager.Mode >= m_UnlockMode )
				{
					for( int i = 0 ; i < m_ShowObjects.Length ; i++ )
					{
						if( !m_ShowObjects[i].activeSelf ) m_ShowObjects[i].SetActive( true );
					}

					if( !m_NewIcon.activeSelf ) m_NewIcon.SetActive( true );
				}
				else
				{
					for( int i = 0 ; i < m_ShowObjects.Length ; i++ )
					{
						if( m_ShowObjects[i].activeSelf ) m_ShowObjects[i].SetActive( false );
					}
					
					if( m_NewIcon.activeSelf ) m_NewIcon.SetActive( false );
				}
			}
		}
		else
		{
			// Once clicked, or while not clickable, only the icon is hidden and m_ShowObjects keep
			// their state.
			if( m_NewIcon.activeSelf ) m_NewIcon.SetActive( false );
		}
	}

	public void OnClick()
	{
		if (m_iClick == 0)
		{
			m_iClick = 1;
			PlayerPrefs.SetInt(m_SaveName, m_iClick);
			PlayerPrefs.Save();
			Setup(false);
		}
	}
}

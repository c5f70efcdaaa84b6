/*
 * Shows or hides a scaffold decoration. Initialize forces everything visible, activating any
 * inactive object and enabling any disabled renderer. Displayed toggles only renderer enable state
 * for the meshes and active state for the option objects, and acts only when the value changes.
 */
using UnityEngine;

public class ScaffoldRandamObject : MonoBehaviour
{
	[SerializeField]
	MeshRenderer m_BaseObject;

	[SerializeField]
	MeshRenderer[] m_ChildObjectMesh;

	[SerializeField]
	GameObject[] m_OptionObject;

	bool m_Displayed = true;


	public void Initialize ()
	{
		// Resetting the cache keeps the Displayed setter's change check consistent with what is
		// turned on below.
		m_Displayed = true;

		if(false == gameObject.activeSelf)
		{
			gameObject.SetActive (m_Displayed);
		}

		if(false == m_BaseObject.gameObject.activeSelf)
		{
			m_BaseObject.gameObject.SetActive(m_Displayed);
		}

		if(false == m_BaseObject.enabled)
		{
			m_BaseObject.enabled = m_Displayed;
		}

		for(int iCnt = 0; iCnt < m_ChildObjectMesh.Length; iCnt++)
		{
			if(false == m_ChildObjectMesh[iCnt].gameObject.activeSelf)
			{
				m_ChildObjectMesh[iCnt].gameObject.SetActive (m_Displayed);
			}

			if(false == m_ChildObjectMesh[iCnt].enabled)
			{
				m_ChildObjectMesh[iCnt].enabled = m_Displayed;
			}
		}

		for(int iCnt = 0; iCnt < m_OptionObject.Length; iCnt++)
		{
			if(false == m_OptionObject[iCnt].gameObject.activeSelf)
			{
				m_OptionObject[iCnt].gameObject.SetActive (m_Displayed);
			}
		}
	}

	public bool Displayed
	{
		set
		{
			if( m_Displayed != value )
			{
				m_Displayed = value;

				SetDisplayed(m_Displayed);
			}
		}
		get{ return m_Displayed; }
	}
		
	/// <summary>
	/// Mesh objects stay active and only their renderers toggle; option objects are activated or
	/// deactivated whole.
	/// </summary>
	void SetDisplayed(bool displayed)
	{
		m_BaseObject.enabled = displayed;

		for( int loop=0; loop<m_ChildObjectMesh.Length; loop++ )
		{
			m_ChildObjectMesh[loop].enabled = displayed;
		}

		for(int iCnt = 0; iCnt < m_OptionObject.Length; iCnt++)
		{
			if(displayed != m_OptionObject[iCnt].activeSelf)
			{
				m_OptionObject[iCnt].SetActive (displayed);
			}
		}
	}
}

/*
 * Clones one GriController into a cube grid at one-unit spacing and toggles all clones from the
 * keyboard: C flips the Change animator flag, A activation, P pause. The template is hidden after
 * cloning.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ごりお　透明デバッグ用
/// </summary>
public class GorioTest : MonoBehaviour
{
	[SerializeField]
	GriController m_BaseObj;
	[SerializeField]
	int m_num = 3;

	bool m_Change;
	bool m_Active;
	bool m_Pause;

	List<GriController> m_Gorios = new List<GriController>();

	void Awake()
	{
		// Loops i, j and k offset z, x and y from the template's position; m_num 3 makes 27
		// clones.
		var num = m_num;
		var pos = m_BaseObj.transform.position;
		for (int i = 0; i < num; ++i)
		{
			var position = new Vector3(pos.x, 0, pos.z + i);
			for (int j = 0; j < num; ++j)
			{
				position.x = pos.x + j;
				for (int k = 0; k < num; ++k)
				{
					// The template is activated before each Instantiate so every clone starts
					// active.
					m_BaseObj.gameObject.SetActive(true);
					var gorio = Instantiate(m_BaseObj) as GriController;
					gorio.transform.rotation = m_BaseObj.transform.rotation;
					gorio.transform.localScale = m_BaseObj.transform.localScale;
					gorio.transform.parent = m_BaseObj.transform.parent;
					position.y = pos.y + k;
					gorio.transform.position = position;
					m_Gorios.Add(gorio);
				}
			}
		}
		m_BaseObj.gameObject.SetActive(false);
	}

	void Start()
	{
	}

	void Update ()
	{
		// Change !
		if (Input.GetKeyUp(KeyCode.C))
		{
			// Each key flips one shared flag and pushes it to every clone, keeping all clones in
			// step.
			m_Change = !m_Change;
			for (int i = 0; i < m_Gorios.Count; i++)
			{
				m_Gorios[i].Change(m_Change);
			}
		}
		// Active !
		if (Input.GetKeyUp(KeyCode.A))
		{
			m_Active = !m_Active;
			for (int i = 0; i < m_Gorios.Count; i++)
			{
				m_Gorios[i].Active(m_Active);
			}
		}
		// Pause !
		if (Input.GetKeyUp(KeyCode.P))
		{
			m_Pause = !m_Pause;
			for (int i = 0; i < m_Gorios.Count; i++)
			{
				m_Gorios[i].Pause(m_Pause);
			}
		}
	}
}

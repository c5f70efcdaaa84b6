/*
 * Pool of InsectController instances. Awake makes 15 butterflies and 15 lizards from two prefabs,
 * all parented here, active, hidden and parked at y -100. GetInsect returns the first hidden
 * instance of a type and grows the pool when none is free; callers claim it by setting Displayed
 * true. Reset calls hand instances back by hiding them, and OnPause is forwarded to every
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using ValrevelSettingTool;

public class InsectManager : MonoBehaviour
{
	[SerializeField] private InsectController m_ButterflyBase;
	[SerializeField] private InsectController m_LizardBase;
	private List<InsectController> Insects = new List<InsectController>();

	public enum InsectType {Butterfly, Lizard};

	private Vector3 m_ResetPosition;

	private void Awake ()
	{
		// Parking spot for hidden insects, far below the play area.
		m_ResetPosition = new Vector3(0f, -100f, 0f);

		for (int i=0; i<15; i++) 
		{
			ButteflyGene();
		}

		for (int i=0; i<15; i++) 
		{
			LizardGene();
		}
	}

	/// <summary>
	/// Hides every active insect below the given world height; their positions are left unchanged.
	/// </summary>
	public void CheckLeftBehindCharacters (float hight)
	{
		for (int i=0; i<Insects.Count; i++) 
		{
			if(Insects[i].transform.position.y < hight && Insects[i].gameObject.activeSelf)
			{
				Insects[i].Reset();
			}
		}
	}

	private InsectController ButteflyGene ()
	{
		InsectController ic = Instantiate(m_ButterflyBase) as InsectController;
		// Names come from the pool size at creation time, so the first butterfly is "Butterfly_0"
		// and the first lizard "Lizard_15".
		ic.transform.name = "Butterfly_" + Insects.Count.ToString();
		ic.Type = InsectType.Butterfly;
		ic.transform.parent = this.transform;
		ic.InsectManager = this;
		if (!ic.gameObject.activeSelf) 
		{
			// Kept active so Update runs; visibility is controlled only through Displayed.
			ic.gameObject.SetActive(true);
		}
		ic.Displayed = false;
		ic.transform.position = m_ResetPosition;
		Insects.Add(ic);
		return ic;
	}

	private InsectController LizardGene ()
	{
		InsectController ic = Instantiate(m_LizardBase) as InsectController;
		ic.transform.name = "Lizard_" + Insects.Count.ToString();
		ic.Type = InsectType.Lizard;
		ic.transform.parent = this.transform;
		ic.InsectManager = this;
		if (!ic.gameObject.activeSelf) 
		{
			ic.gameObject.SetActive(true);
		}
		ic.Displayed = false;
		ic.transform.position = m_ResetPosition;
		Insects.Add(ic);
		return ic;
	}

	/// <summary>
	/// Linear scan of the pool. The result stays hidden until the caller sets Displayed true, so
	/// two calls without that step return the same instance.
	/// </summary>
	public InsectController GetInsect (InsectType type)
	{
		for (int i=0; i<Insects.Count; i++) 
		{
			if(Insects[i].Type == type)
			{
				if(!Insects[i].Displayed)
					return Insects[i];
			}
		}

		if (type == InsectType.Butterfly) 
		{
			// A newly made instance is added to the pool and reused afterwards.
			return ButteflyGene();
		}
		else 
		{
			return LizardGene();
		}
	}

	public void SetInsect (InsectType type, Vector3 pos)
	{
		InsectController ic = GetInsect(type);
		ic.transform.position = pos;
		// Yaw comes from the position's angle in the XZ plane: pos (1, 0, 1) gives atan2 = 45°, so
		// the yaw is -45.
		float angle = Mathf.Atan2(pos.z, pos.x);
		ic.transform.rotation = Quaternion.Euler(0.0f, -angle * Mathf.Rad2Deg, 0.0f);
		ic.Displayed = true;

	}

	public void AllReset()
	{
		for (int i=0; i<Insects.Count; i++) 
		{
			if(Insects[i].Type == InsectType.Butterfly){
				// Butterflies are reparented to this manager's parent, which detaches them from
				// any object they were attached to, before being hidden and parked.
				Insects[i].transform.parent = this.transform.parent;
			}
			Insects[i].Reset();
			Insects[i].transform.position = m_ResetPosition;

		}
	}

	public void OnPause (bool isPause)
	{
		for (int i=0; i<Insects.Count; i++) 
		{
			Insects[i].OnPause(isPause);
		}
	}
}

/*
 * Keeps a pool of hole-marker objects for each ground type. Awake clones each template five times
 * under this object, inactive, and hides the templates. SetDumyHole reuses a free clone of the
 * requested type, using Rock when no template has that type, and clones the template once more
 * when none is free. CheckLeftBehindCharacters and AllReset deactivate clones, which returns them
 * to the pool. Nothing is placed while GameManager or its sky manager is missing, or while the sky
 * is Space or Heaven.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DumyHoleObjtManager : MonoBehaviour
{
	[Serializable]
	public class Variation
	{
		[SerializeField]
		GameObject m_GameObject;

		[SerializeField]
		StageScaffold.GroundTypes m_GroundType = StageScaffold.GroundTypes.Rock;


		public GameObject GameObject{
			set{
				m_GameObject = value;
			}
			get{
				return m_GameObject;
			}
		}

		public StageScaffold.GroundTypes GroundType{
			set{
				m_GroundType = value;
			}
			get{
				return m_GroundType;
			}
		}
	}

	[SerializeField]
	GameObject m_BaseObject;	

	[SerializeField]
	Variation[] m_Variations;

	/// <summary>
	/// An active entry is in use; an inactive one is free.
	/// </summary>
	List<Variation> m_DumyHoles;

	void Awake()
	{
		m_DumyHoles = new List<Variation>();

		int iNum = 5;

		for (int i = 0; i < m_Variations.Length; ++i) {
			for (int z = 0; z < iNum; ++z) {
				Variation addVariation = new Variation ();
				GameObject DumyHole  = GameObject.Instantiate(m_Variations[i].GameObject)as GameObject;
					
				addVariation.GameObject = DumyHole;
				addVariation.GameObject.transform.parent = transform;
				addVariation.GameObject.SetActive (false);
				addVariation.GroundType = m_Variations [i].GroundType;

				m_DumyHoles.Add (addVariation);
			}
			m_Variations [i].GameObject.SetActive (false);
		}
	}

	public void SetDumyHole( Vector3 setPos, StageScaffold.GroundTypes groundType ,GameObject groundObj = null){


		if (GameManager.Instance == null || GameManager.Instance.SkyManager == null) {
			return;
		}
		if (GameManager.Instance.SkyManager.SkyKind == SkyManager.Kind.Space
			|| GameManager.Instance.SkyManager.SkyKind == SkyManager.Kind.Heaven) {
			return;
		}


		// Yaw from the origin to the point: setPos (0, y, 5) gives atan2(5, 0) = 90°, so the hole
		// turns -90° about y. This is used when no ground object is given.
		float angle = Mathf.Atan2 (setPos.z, setPos.x);

		Quaternion rotation = Quaternion.Euler (0.0f, -angle * Mathf.Rad2Deg, 0.0f);

		Variation groundVariation = null;
		for (int i = 0; i < m_Variations.Length; ++i) {
			if (m_Variations [i].GroundType == groundType) {
				groundVariation = m_Variations [i];
				break;
			}
		}
		// Only the type changes here; the Rock template is looked up further down, and only if no
		// free clone is found.
		if( groundVariation == null ){
			groundType = StageScaffold.GroundTypes.Rock;
		}


		Variation dumyHole = null;
		for (int i = 0; i < m_DumyHoles.Count; ++i) {
			
			if( m_DumyHoles[i].GroundType == groundType && !m_DumyHoles[i].GameObject.activeSelf ){
				dumyHole = m_DumyHoles [i];
				dumyHole.GameObject.transform.position = setPos;
				dumyHole.GameObject.transform.rotation = groundObj != null ? groundObj.transform.rotation : rotation;
				dumyHole.GameObject.SetActive(true);
				return;
			}
		}
		
		// Reached only when the pool has no free clone of the type, which then grows by one; if
		// there is no Rock template either, nothing is placed.
		if (groundVariation == null) {

			for (int i = 0; i < m_Variations.Length; ++i) {
				if (m_Variations [i].GroundType == groundType) {
					groundVariation = m_Variations [i];
					break;
				}
			}
		}	

		if (groundVariation != null) {
			dumyHole = new Variation();
			GameObject addVariation = GameObject.Instantiate (groundVariation.GameObject)as GameObject;

			dumyHole.GameObject = addVariation;
			dumyHole.GameObject.transform.parent = transform;
			dumyHole.GameObject.transform.rotation = rotation;
			dumyHole.GameObject.SetActive (true);
			dumyHole.GroundType = groundType;

			m_DumyHoles.Add (dumyHole);
			dumyHole.GameObject.transform.position = setPos;

			if (groundObj != null) {
				dumyHole.GameObject.transform.rotation = groundObj.transform.rotation;
			}

		}
	}

	/// <summary>
	/// Frees every active clone whose height is below the given value.
	/// </summary>
	public void CheckLeftBehindCharacters( float hight ){
		for (int i = 0; i < m_DumyHoles.Count; ++i) {
			if( m_DumyHoles[i].GameObject.transform.position.y < hight 
				&& m_DumyHoles[i].GameObject.activeSelf ){
							
				m_DumyHoles [i].GameObject.SetActive (false);

			}
		}
	}

	public void AllReset()
	{		
		for( int i = 0; i < m_DumyHoles.Count; ++i)
		{
			m_DumyHoles[i].GameObject.SetActive(false);
		}
	}
}

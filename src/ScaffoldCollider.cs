/*
 * Exposes the StageScaffold this collider belongs to; when none is assigned, Awake takes it from
 * the parent object.
 */
using UnityEngine;

public class ScaffoldCollider : MonoBehaviour
{
	[SerializeField]
	StageScaffold m_StageScaffold = null;

	public StageScaffold StageScaffold
	{
		get{ return m_StageScaffold; }
	}

	void Awake()
	{
		if(null == m_StageScaffold)
		{
			m_StageScaffold = transform.parent.GetComponent<StageScaffold>();
		}
	}

}

/*
 * Forwards GorioTest's toggles: Change sets the animator flag, Active turns the GameObject on or
 * off, and Pause stops the animator and hides the skinned meshes.
 */
using UnityEngine;

/// <summary>
/// ごり 透明化生成デバッグ用
/// </summary>
public class GriController : MonoBehaviour {

	[SerializeField]
	Animator m_Animator;
	[SerializeField]
	SkinnedMeshRenderer[] m_SkinMeshRenderer;
	[SerializeField]
	MeshRenderer m_MeshRenderer;
	[SerializeField]
	Collider m_Collider;

	int _StateHase;
	int _StateHase1;
	int _CurrentStateNameHase1;
	
	AnimatorStateInfo anim;

	public void Change(bool change)
	{
		m_Animator.SetBool("Change",change);
	}

	public void Active(bool active)
	{
		gameObject.SetActive(active);
	}

	public void Pause(bool pause)
	{
		if (pause)
		{
			m_Animator.enabled = false;
			MeshEnable(false);
		}
		else
		{
			m_Animator.enabled = true;
			MeshEnable(true);
		}
	}

	/// <summary>
	/// Touches only the skinned mesh renderers; m_MeshRenderer and m_Collider are left as they are.
	/// </summary>
	void MeshEnable(bool enable)
	{
		for (int i = 0; i < m_SkinMeshRenderer.Length; i++)
		{
			m_SkinMeshRenderer[i].enabled = enable;
		}
	}

	void Awake()
	{
		_StateHase = Animator.StringToHash("Gri_invincible_loop");
		_StateHase = Animator.StringToHash("Gri_invincible_loop_kai");
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
}

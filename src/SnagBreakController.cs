using UnityEngine;

/// <summary>
/// 破壊パーティクルを表示するクラス。
/// 透過処理
/// </summary>
public class SnagBreakController : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator;

	private void OnEnable()
	{
		m_Animator.Play("RockBreak");
		m_Animator.speed = 1;
	}
	
	private void OnDisable()
	{
		m_Animator.Play("Reset");
	}

	/// <summary>
	/// Speed 0 when isPause is true, and 1 when false.
	/// </summary>
	public void OnPause(bool isPause)
	{
		if(isPause)
		{
			m_Animator.speed = 0;
		}
		else
		{
			m_Animator.speed = 1;
		}
	}
}

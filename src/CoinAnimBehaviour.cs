/*
 * Animates a pooled coin flying from a start point to a goal along a curved path, then plays the
 * get-coin sound. MoveAnimation accepts a request only in Wait status, marks the coin Moving and
 * starts the _MoveAnimation coroutine, which ends by setting Finish or Perticle.
 * ChangeStatusForWait stops the coroutine, restores the base time and deactivates the object so it
 * can be reused. The inspector's AnimType picks the path shape and the scaling, while TimeScale
 * and ChangeAnimTime change the flight length.
 */
using UnityEngine;
using System.Collections;

public class CoinAnimBehaviour : MonoBehaviour
{
	#region Enum
	/// <summary>
	/// Wait means idle and reusable, Moving means in flight, and Finish means landed; Perticle
	/// means landed with particles shown and is set only for ManyCoin2.
	/// </summary>
	public enum AnimStatus : int
	{
		Wait = 0,
		Moving,
		Finish,
		Perticle,
	}
	public enum AnimType : int
	{
		ManyCoin = 0,
		ManyCoin2,
		OnceCoin,
	}
	#endregion

	/// <summary>
	/// 移動アニメーションにかかる時間
	/// </summary>
	[SerializeField]
	private float 	m_fAnimTime = 0.2f;
	/// <summary>
	/// 移動アニメーションで進行方向から回転する最大角度
	/// </summary>
	[SerializeField]
	private int	m_MaxAnimAngle = 30;
	/// <summary>
	/// 移動アニメーションで進行方向から回転する最小角度
	/// </summary>
	[SerializeField]
	private int	m_MinAnimAngle = -30;
	/// <summary>
	/// アニメーターの再生速度
	/// </summary>
	[SerializeField]
	private float	m_AnimationSpeed = 4;
	/// <summary>
	/// 移動中に表示するパーティクル
	/// </summary>
	[SerializeField]
	private ParticleSystem	m_Perticle;
	[SerializeField]
	private float 	m_fStartScaleTime = 0.1f;
	[SerializeField]
	private float 	m_fEndScaleTime = 0.2f;
	[SerializeField]
	private AnimType	m_AnimType;

	private float 	m_fTimeScale = 1f;
	/// <summary>
	/// A value of -1 means the base time has not been captured yet; whichever of Start or
	/// ChangeAnimTime runs first copies m_fAnimTime into it.
	/// </summary>
	private float 	m_fBaseAnimTime = -1f;

	private bool		m_isAnimating;
	private Vector2		m_StartPos;
	private Vector2		m_GoalPos;
	private Vector2		m_AddVecter;
	private AnimStatus	m_AnimStatus;
	private IEnumerator	m_Animation;
	private GameObject	m_Coin;

	public AnimStatus Status
	{
		get {
			return m_AnimStatus;
		}
	}

	private bool IsAnimating
	{
		get {
			return m_isAnimating;
		}
	}

	private bool	m_ShowPerticle = true;
	public float TimeScale
	{
		get {
			return m_fTimeScale;
		}
		set {
			m_fTimeScale = value;
		}
	}
	public bool ShowPerticle
	{
		get {
			return m_ShowPerticle;
		}
		set {
			m_ShowPerticle = value;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		Animator anim = GetComponent< Animator>();
		if (anim != null) {
			// Update then keeps the speed at m_AnimationSpeed on every frame.
			anim.speed = 4;
		}
		if(m_fBaseAnimTime == -1f){
			m_fBaseAnimTime = m_fAnimTime;
		}
	}

	void OnDisable ()
	{
		// Deactivating the object stops its coroutines, so a coin disabled mid-flight is marked
		// Finish here instead of staying Moving.
		if (m_AnimStatus == AnimStatus.Moving) {
			m_AnimStatus = AnimStatus.Finish;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
		Animator anim = GetComponent< Animator>();
		if (anim != null && anim.speed != m_AnimationSpeed) {
			anim.speed = m_AnimationSpeed;
		}
	}

	public void ChangeAnimTime( float devTime )
	{
		if(m_fBaseAnimTime == -1f){
			m_fBaseAnimTime = m_fAnimTime;
		}
		// Shortens the base time by devTime. A result of zero or less becomes 0.1, and it never exceeds
		// the base. With base 0.2 and devTime 0.15, the time is 0.05.
		m_fAnimTime = m_fBaseAnimTime - devTime;
		if (m_fAnimTime <= 0) {
			m_fAnimTime = 0.1f;
		}
		else if (m_fAnimTime > m_fBaseAnimTime) {
			m_fAnimTime = m_fBaseAnimTime;
		}
	}

	public void ChangeStatusForWait()
	{
		// Does nothing when the coin is already waiting.
		if (m_AnimStatus != AnimStatus.Wait) {
			if (m_Animation != null) {
				StopCoroutine (m_Animation);
			}
			if (m_Perticle != null) {
				m_Perticle.gameObject.SetActive( false);
			}
			m_fAnimTime = m_fBaseAnimTime;
			m_AnimStatus = AnimStatus.Wait;
			gameObject.SetActive (false);
		}
	}

	public Coroutine MoveAnimation (Vector3 start, Vector3 goal)
	{
		// Returns null when the coin is busy, so a caller yielding on the result does not wait.
		if (m_AnimStatus == AnimStatus.Wait) {
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}
			transform.position = start;
			if (m_Animation != null) {
				StopCoroutine (m_Animation);
			}
			if( m_AnimType == AnimType.ManyCoin){
				m_Animation = _MoveAnimation (start, goal);
			} else {
				m_Animation = _MoveAnimation (start, goal);
			}
			m_AnimStatus = AnimStatus.Moving;
			return StartCoroutine (m_Animation);
		}
		return null;
	}

	IEnumerator _MoveAnimation (Vector3 start, Vector3 goal)
	{
		// A random yaw between -90 and 89 degrees, applied only to ManyCoin2 coins.
		float coinRad = GameManager.Random.Next(0, 180) - 90;

		int i = 0;
		// The first child whose name contains "Coin" is cached for reuse on later flights.
		if ( m_Coin == null){
			for ( i = 0; i < transform.childCount; i++) {
				if( transform.GetChild(i).name.IndexOf("Coin") >= 0){
					m_Coin = transform.GetChild(i).gameObject;
					break;
				}
			}
		}

		if (m_AnimType == AnimType.ManyCoin2 ) {
			m_Coin.transform.Rotate(0,coinRad,0,Space.World);
		}

		if (m_Perticle != null) {
			if( m_ShowPerticle){
				if( !m_Perticle.gameObject.activeSelf){
					m_Perticle.gameObject.SetActive( true);
				}
				m_Perticle.emissionRate = 30;
			} else {
				if( m_Perticle.gameObject.activeSelf){
					m_Perticle.gameObject.SetActive( false);
				}
				m_Perticle.emissionRate = 00;
			}
		}


		m_Coin.SetActive (true);
		m_Coin.transform.localScale = new Vector3 (1, 1, 1);

		float t = 0;
		float unit = 0;

		// dx and dy point from the goal to the start, so goal plus distance along deg is the start
		// point itself when no angle offset is added.
		float dx = start.x - goal.x;
		float dy = start.y - goal.y;

		float rad = Mathf.Atan2( dy, dx);
		float deg = rad * Mathf.Rad2Deg;

		float distance = Vector2.Distance( start, goal);

		float animTime = m_fAnimTime / m_fTimeScale;

		float angle = GameManager.Random.Next(m_MinAnimAngle, m_MaxAnimAngle);

		while (true) {
			// The duration is recomputed each frame so a TimeScale change applies mid-flight; with
			// m_fAnimTime 0.2 and TimeScale 2, the flight takes 0.1 seconds.
			animTime = m_fAnimTime / m_fTimeScale;
			t += Time.deltaTime;
			if (t >= animTime) {
				t = animTime;
			}
			Vector2 pos = goal;
			unit = t / animTime;
			Vector2 vec;
			if (m_AnimType == AnimType.ManyCoin) {
				// The offset angle eases in by 1-(u-1)^2 while the point is pulled toward the goal
				// by u^3; at u=0.5 that is 75% of the angle and 12.5% of the pull, and at u=1 the
				// coin is exactly at the goal.
				pos.x += (distance) * Mathf.Cos ((deg + angle * (1f - (unit - 1f) * (unit - 1f))) / 180f * Mathf.PI);
				pos.y += (distance) * Mathf.Sin ((deg + angle * (1f - (unit - 1f) * (unit - 1f))) / 180f * Mathf.PI);
				vec = Vector2.Lerp (pos, goal, unit * unit * unit);

			}
			else if(m_AnimType == AnimType.ManyCoin2) {

				// The angle grows linearly and the pull eases out by sin(90u degrees), about 0.707
				// at u=0.5.
				pos.x += (distance) * Mathf.Cos ((deg + angle * (unit)) / 180f * Mathf.PI);
				pos.y += (distance) * Mathf.Sin ((deg + angle * (unit)) / 180f * Mathf.PI);
				vec = Vector2.Lerp (pos, goal, Mathf.Sin(90f*unit/180f*Mathf.PI));

				if( m_AnimType == AnimType.ManyCoin2){
				}


			}
			else {
				// Same curve as ManyCoin, but the pull toward the goal is linear.
				pos.x += (distance) * Mathf.Cos ((deg + angle * (1f - (unit-1f)*(unit-1f))) / 180f * Mathf.PI);
				pos.y += (distance) * Mathf.Sin ((deg + angle * (1f - (unit-1f)*(unit-1f))) / 180f * Mathf.PI);
				vec = Vector2.Lerp (pos, goal, unit);
			}

			transform.position = new Vector3 (vec.x, vec.y, transform.position.z);

			if (m_Perticle != null) {
			}

			if (m_AnimType != AnimType.ManyCoin2 ) {
				// The scale times are fractions of progress, not seconds; with m_fEndScaleTime
				// 0.2, the scale is 0.5 at u=0.9 and 0 at u=1.
				if (unit > (1f - m_fEndScaleTime)) {
					m_Coin.transform.localScale = new Vector3 (
						1f - (unit - (1f - m_fEndScaleTime)) / m_fEndScaleTime, 
						1f - (unit - (1f - m_fEndScaleTime)) / m_fEndScaleTime, 
						1f - (unit - (1f - m_fEndScaleTime)) / m_fEndScaleTime);
				}
			} else {
				if (unit > (1f - m_fEndScaleTime)) {
					m_Coin.transform.localScale = new Vector3 (
						1f - (unit - (1f - m_fEndScaleTime)) / m_fEndScaleTime, 
						1f - (unit - (1f - m_fEndScaleTime)) / m_fEndScaleTime, 
						1f - (unit - (1f - m_fEndScaleTime)) / m_fEndScaleTime);
				} else if (unit < m_fStartScaleTime) {
					// ManyCoin2 also grows in at the start; with m_fStartScaleTime 0.1, the scale
					// is 0.5 at u=0.05.
					m_Coin.transform.localScale = new Vector3 (
						unit / m_fStartScaleTime, 
						unit / m_fStartScaleTime, 
						unit / m_fStartScaleTime);
				} else if (m_Coin.transform.localScale.x != 1f)  {
					m_Coin.transform.localScale = new Vector3 (
						1f, 
						1f, 
						1f);
					
				}
			}
			yield return null;
			// The exit check comes after the yield so the final frame, at the goal with u=1, is
			// rendered.
			if (t >= animTime) {
				break;
			}
		}
		if (m_Perticle != null && m_ShowPerticle) {
			m_Perticle.emissionRate = 0;
		}
		yield return new WaitForSeconds( 0.05f);

		// ManyCoin2 with particles enabled reports Perticle instead of Finish.
		if (m_AnimType == AnimType.ManyCoin2) {
			
			if (m_ShowPerticle) {
				m_AnimStatus = AnimStatus.Perticle;
			} else {
				m_AnimStatus = AnimStatus.Finish;
			}
		} else {
			m_AnimStatus = AnimStatus.Finish;
		}
		AudioSource source = GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.GetCoin);
		// Stop before Play restarts the shared sound even if it is still playing from another
		// coin.
		source.Stop();
		source.Play();

		// Only ManyCoin hides the coin object; the other types leave it active at its shrunken
		// scale.
		if (m_AnimType == AnimType.ManyCoin) {
			m_Coin.SetActive (false);
		}
		yield return null;
	}
}

/*
 * Keeps a chaser active during the Game state and targets the player with it. Touching the player
 * during play sets the player to Die, and Reset puts the chaser on the stage rim at a random yaw
 * between 150 and 160 degrees.
 */
using UnityEngine;

public class ChaserCharacter : SubCharacter {

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake ();

	}

	protected override void Start () {
		base.Start ();

		m_TargetCharacter = GameManager.Instance.Player;

		m_ChaseSpeed = 0.8f;
	}
	
	// Update is called once per frame
	protected override void Update () {
		if( GameManager.Instance.Status == GameManager.GameStatus.Game )
		{
			IsActive = true;
		}

		base.Update ();
	}

	public override void Reset ()
	{

		base.Reset ();

		// Translate moves along the rotated local x axis, so the chaser ends Radius out at that
		// angle.
		transform.rotation = Quaternion.AngleAxis( 150 + Random.value * 10, Vector3.up );
		transform.position = Vector3.zero;
		transform.Translate( GameManager.Instance.Stage.Radius, 0, 0 );

		IsActive = true;
		m_Collider.enabled = true;
		
	}

	public override void TouchCharacter( Character character, Collider collider )
	{
		if( GameManager.Instance.Status != GameManager.GameStatus.Game )
		{
			return;
		}

		PlayerCharacter p = (object)character as PlayerCharacter;
		if( p == null )
		{
			return;
		}

		// プレイヤと当たった場合
		p.SetStatus( CharacterStatus.Die );
	}
}

/*
 * Debug panel that lets tuning values be edited with scroll bars and toggles. OnEnable reads the
 * current values from GameManager, Physics and the stone generator, and turns each into a 0..1 bar
 * position using its Min/Max pair. Update then writes every bar and toggle back each frame, so the
 * game follows the controls for as long as the panel is enabled. The buttons change game status,
 * and the gift-time bar uses a stepped 19-position scale.
 */
using UnityEngine;


public class DebugPanel : MonoBehaviour {

	/// <summary>
	/// Each Min/Max pair maps bar value v to Min + v*(Max-Min). For example, a walk speed of 10.5
	/// gives (10.5-1)/19 = 0.5.
	/// </summary>
	private	const float		WalkSpeedMin	= 1.0f;
	private	const float		WalkSpeedMax	= 20.0f;
	private	const float		RockGravityMin	= 1.0f;
	private	const float		RockGravityMax	= 20.0f;
	/// <summary>
	/// Gravity is edited as a multiple of this value. A gravity y of -14 reads as 2, which gives a
	/// bar position of (2-1)/19.
	/// </summary>
	private	const float		RockGravityDefault	= 7.0f;
	private	const float		RockAmountMin	= 1.0f;
	private	const float		RockAmountMax	= 20.0f;
	private	const float		FlySpeedMin	= 1.0f;
	private	const float		FlySpeedMax	= 20.0f;
	private	const float		GriScaleMin	= 1.0f;
	private	const float		GriScaleMax	= 2.0f;
	
	[SerializeField]private	UIScrollBar		m_WalkSpeed;
	[SerializeField]private	UILabel			m_WalkSpeedValueLabel;
	[SerializeField]private	UIScrollBar		m_RockGravity;
	[SerializeField]private	UILabel			m_RockGravityValueLabel;
	[SerializeField]private	UIScrollBar		m_RockAmount;
	[SerializeField]private	UILabel			m_RockAmountValueLabel;
	[SerializeField]private	UIScrollBar		m_FlyingSpeed;
	[SerializeField]private	UILabel			m_FlyingSpeedValueLabel;
	[SerializeField]private	UIToggle		m_ImmortalMode;
	[SerializeField]private	UIToggle		m_FireStone;
	[SerializeField]private	UIToggle		m_SuperJump;
	[SerializeField]private	UIToggle		m_UseBounceRock;
	[SerializeField]private	RollingStoneGenerator	m_RollingStoneGenerator;
	
	[SerializeField] private UIScrollBar m_GiftScrollBar;
	[SerializeField] private UILabel m_GiftTimeLabel;
	
	[SerializeField] private UIScrollBar	m_GriScale;
	[SerializeField] private UILabel 		m_GriScaleLabel;

	void OnEnable() {
		// プレイヤー情報
		float	fWalkSpeed	= GameManager.Instance.Player.WalkSpeed;
		float	fWalkNomal	= fWalkSpeed - WalkSpeedMin;
		fWalkNomal /= (WalkSpeedMax - WalkSpeedMin);
		m_WalkSpeed.value = fWalkNomal;
		
		// Gravity points down along y, so it is negated and divided by RockGravityDefault to get
		// the multiplier that the bar edits.
		float	fRockGravity	= -Physics.gravity.y/RockGravityDefault;
		float	fRockNomalGravity	= fRockGravity - RockGravityMin;
		fRockNomalGravity /= (RockGravityMax - RockGravityMin);
		m_RockGravity.value = fRockNomalGravity;
		
		float	fRockAmount		= m_RollingStoneGenerator.RockAmount;
		float	fRockNomalAmount	= fRockAmount - RockAmountMin;
		fRockNomalAmount /= (RockAmountMax - RockAmountMin);
		m_RockAmount.value = fRockNomalAmount;
	
		float	fFlySpeed	= GameManager.Instance.BonusCharacter.FlySpeed;
		float	fFlyNomal	= fFlySpeed - FlySpeedMin;
		fFlyNomal /= (FlySpeedMax - FlySpeedMin);
		m_FlyingSpeed.value = fFlyNomal;
		
		m_ImmortalMode.value = GameManager.Instance.Player.DebugImmortalMode;
		m_FireStone.value = m_RollingStoneGenerator.UseFireStone;
		m_SuperJump.value = GameManager.Instance.Stage.UseJumpShose;
		m_UseBounceRock.value = m_RollingStoneGenerator.UseBounceStone;
		
		float	fGriScale		= GameManager.Instance.Player.GorioChangeSize;
		float	fGriScaleBarVal	= fGriScale - GriScaleMin;
		fGriScaleBarVal /= (GriScaleMax - GriScaleMin);
		m_GriScale.value = fGriScaleBarVal;
		
		SetGiftScrollBar();
	}
	
	/// <summary>
	/// This is the inverse of GiftTime_OnValueChange. Minutes are turned into a step from 0 to 18
	/// with integer division, then divided by 18 for the bar. For example, 10 gives 2, 30 gives 4,
	/// 120 gives 7, 7 gives 1, and anything over 720 gives 18.
	/// </summary>
	void SetGiftScrollBar()
	{
		int time = StatusManager.Instance.LimitGiftTime;
		float t = 0;
		if ( time <= 10 ) {
			t = time / 5;	
		} else if ( time <= 30 ) {
			t = time / 15 + 2;
		} else if ( time <= 720 ) {
			t = time / 60 + 5;
		} else {
			t = 18;	
		}
		m_GiftScrollBar.value = t / 18;
	}

	// Update is called once per frame
	void Update () {
		// プレイヤー情報
		float	fnomalWalkSpeed = m_WalkSpeed.value;
		// This is written every frame from the bar, so any change to WalkSpeed made elsewhere is
		// overwritten while the panel is active. The label reads the value back from the property.
		GameManager.Instance.Player.WalkSpeed = (fnomalWalkSpeed*(WalkSpeedMax - WalkSpeedMin)+WalkSpeedMin);
		m_WalkSpeedValueLabel.text = GameManager.Instance.Player.WalkSpeed.ToString("F1");

		float	fnomalRockGravity = m_RockGravity.value;
		fnomalRockGravity = fnomalRockGravity*(RockGravityMax - RockGravityMin)+RockGravityMin;
		// Only the y component is replaced; x and z are kept. A bar at 0 gives -1*7 = -7, and a
		// bar at 1 gives -20*7 = -140.
		Physics.gravity = new Vector3( Physics.gravity.x, -fnomalRockGravity*RockGravityDefault, Physics.gravity.z);
		m_RockGravityValueLabel.text = (-Physics.gravity.y/RockGravityDefault).ToString("F1");

		float	fnomalRockAmount = m_RockAmount.value;
		m_RollingStoneGenerator.RockAmount = (fnomalRockAmount*(RockAmountMax - RockAmountMin)+RockAmountMin);
		m_RockAmountValueLabel.text = m_RollingStoneGenerator.RockAmount.ToString("F1");
		
		float	fnomalFlySpeed = m_FlyingSpeed.value;
		GameManager.Instance.BonusCharacter.FlySpeed = (fnomalFlySpeed*(FlySpeedMax - FlySpeedMin)+FlySpeedMin);
		m_FlyingSpeedValueLabel.text = GameManager.Instance.BonusCharacter.FlySpeed.ToString("F1");
		
		// The toggles are also pushed to the game every frame, not only when they change.
		GameManager.Instance.Player.DebugImmortalMode = m_ImmortalMode.value;
		m_RollingStoneGenerator.UseFireStone = m_FireStone.value;
		GameManager.Instance.Stage.UseJumpShose = m_SuperJump.value;
		m_RollingStoneGenerator.UseBounceStone = m_UseBounceRock.value;
		
		float	fGriScale = m_GriScale.value;
		GameManager.Instance.Player.GorioChangeSize = (fGriScale*(GriScaleMax - GriScaleMin)+GriScaleMin);
		m_GriScaleLabel.text = GameManager.Instance.Player.GorioChangeSize.ToString("F1");
	}

	// ========================================================================
	public void	OnClick_ReturnToTitle()
	{
		GameManager.Instance.SetStatus(GameManager.GameStatus.Title);
	}

	// ========================================================================
	public void	OnClick_ReturnToGame()
	{
		GameManager.Instance.SetStatus( GameManager.GameStatus.Game );
	}

	// ========================================================================
	public void	OnClick_ResetToScore()
	{
		// The height record is cleared before StatusManager is reset and the game returns to the
		// title.
		GameManager.Instance.HeightRecord = 0;
		StatusManager.Instance.Reset();
		GameManager.Instance.SetStatus(GameManager.GameStatus.Title);
	}

	/// <summary>
	/// The bar value is scaled to a step from 0 to 18 and truncated. Steps 0-2 give 0/5/10 minutes,
	/// 3-5 give 15/30/45, 6-17 give 1 to 12 hours, and 18 gives 1440 minutes. In this method the
	/// result only sets the label text.
	/// </summary>
	public void GiftTime_OnValueChange(UIScrollBar bar)
	{
		int time = (int)(bar.value * 18);
		int limitTime = 0;
		if ( time == 18 ) limitTime = 1440;
		else if ( time < 3 ) limitTime = time * 5;
		else if ( time < 6 ) limitTime = 15 * (time-2);
		else limitTime = (time-5) * 60;
		
		// From 60 minutes up, the label shows whole hours; for example, 120 shows 2時間.
		if ( limitTime >= 60 )
			m_GiftTimeLabel.text = (limitTime/60) + "時間";
		else 
			m_GiftTimeLabel.text = limitTime + "分";
	}
}

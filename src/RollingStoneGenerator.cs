/*
 * Spawns falling stones around the player from three pools kept in the assigned SnagManager. Start
 * fills the rolling-stone pool with a fixed set of clones of a deactivated template, while the two
 * bouncing pools grow on demand. Each Update, unless paused or disabled, refreshes spawn intervals
 * from StatusManager as the player climbs, holds off while waiting for a target height, drops an
 * opening set of three stones once the game timer passes GenarateStoneTime, and afterwards spawns
 * each stone type on its own interval. Reset rewinds the timers and difficulty.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollingStoneGenerator : SnagGenerator {
    /// <summary>
    /// Fixed size of the rolling-stone pool; once all are active, rolling spawns fail until one
    /// deactivates.
    /// </summary>
    private const int LIMIT_STONESNAG_NUM = 50;
	[SerializeField]
	private bool	m_NoGenarateStones;
    [SerializeField]
    private bool m_WaitGenarateStones;

	[SerializeField]
	private RollingStoneSnag 	m_RollingStoneBase;
	[SerializeField]
	private BounceStoneSnag 	m_BounceStoneBases;
    [SerializeField]
    private BounceStoneSnag2    m_AlwaysBounceStoneBases;
	[SerializeField]
	private bool	m_UseBounceStone;

    private bool m_UseFireStone;
    
	private float m_GeneRockLastTime;
	private float m_GeneJumppingRockLastTime;
	private float m_GeneBounceRockLastTime;
	private bool m_GenarateStoneStart;
	/// <summary>
	/// Height at which intervals were last read; the next read happens once the offset height
	/// exceeds it by m_DifficultySwitchDistace.
	/// </summary>
	private float m_DifficultySwitchLastPositionY;

	private float	m_GenarateStoneTime = 0.5f;
	private float m_fRockCreateTime;
	private float m_fJumpingRockCreateTime;
	private float m_fBounceRockCreateTime;
    private float m_WaitHeight;
    private bool m_IsPause;

	private float	m_RockAmount = 13.5f;

	private float m_DifficultySwitchingOffset = 10;
	private float m_DifficultySwitchDistace = 30;

	public float GenarateStoneTime{ get{ return m_GenarateStoneTime; } set{ m_GenarateStoneTime = value; } }
	public float RockAmount{ get{ return m_RockAmount; } set{ m_RockAmount = value; } }
	public bool UseFireStone{ get{ return m_UseFireStone; } set{ m_UseFireStone = value; } }
	public bool UseBounceStone{ get{ return m_UseBounceStone; } set{ m_UseBounceStone = value; } }

	protected override void Awake()
	{
		base.Awake();

		// Deactivating the template first makes every clone made in Start begin inactive, since
		// Instantiate copies the active state.
		m_RollingStoneBase.gameObject.SetActive (false);
	}

	protected override void Start()
	{
		base.Start();
        
		GenarateRollingStone();
	}

	private void DifficultySetting(float height)
	{
        ValrevelSettingTool.GameBalanceUnit unit = StatusManager.Instance.GetUnit(height);

        m_fRockCreateTime = unit.RockCreateTime;
        m_fJumpingRockCreateTime = unit.JumpingRockCreateTime;
        m_fBounceRockCreateTime = unit.BounceRockCreateTime;

        m_DifficultySwitchLastPositionY = height;
	}
    
	protected override void Update()
	{
		if (m_IsPause || m_NoGenarateStones)
		{
			return;
		}
		
		base.Update();

		// Example: last switch at 0 and player ground y 25 give 35, above 0 + 30, so intervals are
		// read for height 35; the next read needs a height above 65.
		float height = GameManager.Instance.Player.GroundPos.y + m_DifficultySwitchingOffset;
		if(m_DifficultySwitchLastPositionY + m_DifficultySwitchDistace < height )
		{
			DifficultySetting(height);
		}

        // The difficulty check above still runs while waiting; spawning resumes once the player's
        // ground y reaches m_WaitHeight.
        if (m_WaitGenarateStones)
        {
            if (m_WaitHeight <= GameManager.Instance.Player.GroundPos.y)
            {
                m_WaitGenarateStones = false;
            }
            return;
        }

		if( GameManager.Instance.Status == GameManager.GameStatus.Game )
		{
			var gametime = GameManager.Instance.GameTimer;
			if(m_GenarateStoneStart)
			{
				// An interval of zero or less turns that stone type off. The timestamp moves only
				// when placement succeeded, so a failed attempt is retried next frame; e.g.
				// interval 2 and last spawn at 10 spawn again once the timer passes 12.
				if (0 < m_fRockCreateTime && gametime - m_GeneRockLastTime > m_fRockCreateTime)
				{
					if (PutStoneSnag2(StoneType.Roling))
					{
			        	m_GeneRockLastTime = gametime;
					}
				}
				
				if (0 < m_fJumpingRockCreateTime && gametime - m_GeneJumppingRockLastTime > m_fJumpingRockCreateTime )
				{
					if (PutStoneSnag2(StoneType.Bounce))
					{
			        	m_GeneJumppingRockLastTime = gametime;
					}
				}

				if (0 < m_fBounceRockCreateTime && gametime - m_GeneBounceRockLastTime > m_fBounceRockCreateTime)
				{
					if (PutStoneSnag2(StoneType.AlwaysBounce))
					{
			        	m_GeneBounceRockLastTime = gametime;
					}
				}

			}
			else if(!m_GenarateStoneStart && gametime >= m_GenarateStoneTime)
			{
				// Opening set: three rolling stones at the positions Stage.GetMovedPosition
				// returns for offsets 90, 140 and 200 from the player's ground position, each
				// raised 2 units; it runs once because the flag is then set.
				var pos = GameManager.Instance.Stage.GetMovedPosition(GameManager.Instance.Player.GroundPos, 90.0f);
				pos.y += 2.0f;
				SetStoneSnag(pos);

	            pos = GameManager.Instance.Stage.GetMovedPosition(GameManager.Instance.Player.GroundPos, 140.0f);
	            pos.y += 2.0f;
	            SetStoneSnag(pos);
				
	            pos = GameManager.Instance.Stage.GetMovedPosition(GameManager.Instance.Player.GroundPos, 200.0f);
	            pos.y += 2.0f;
				SetStoneSnag(pos);

				m_GenarateStoneStart = true;
			}
		}
	}

    public override void Setup()
    {
        base.Setup();
    }
    
	/// <summary>
	/// Returns the first inactive pooled rolling stone, or null when the whole pool is active; this
	/// pool never grows.
	/// </summary>
	private RollingStoneSnag GetRollingStone()
	{
		var snags = this.SnagManager.Snags;
		for (int i = 0; i < snags.Count; i++)
		{
			if( !snags[i].gameObject.activeSelf )
			{
				if( snags[i] is RollingStoneSnag )
				{
					return snags[i];
				}
			}
		}

		return null;
	}

    private void GenarateRollingStone()
    {
		List<RollingStoneSnag> snags = this.SnagManager.Snags;
		for (int i = 0; i < LIMIT_STONESNAG_NUM; i++)
		{
            RollingStoneSnag snag = Instantiate(m_RollingStoneBase);
            snag.transform.parent = this.transform;
			snags.Add(snag);
		}
    }
	
	/// <summary>
	/// Reuses the first inactive bounce stone, otherwise clones a new one, names it with its index
	/// and appends it, so this never returns null.
	/// </summary>
	private BounceStoneSnag GetBounceStone()
	{
        List<BounceStoneSnag> snags = this.SnagManager.Snags2;
		for (int i = 0; i < snags.Count; i++)
		{
			if( !snags[i].gameObject.activeSelf )
			{
				return snags[i];
			}
		}

	    BounceStoneSnag snag = Instantiate(m_BounceStoneBases);
	    snag.transform.parent = this.transform;
		snag.name = m_BounceStoneBases.name + "_" + snags.Count;
		snags.Add(snag);

		return snag;
	}

    private BounceStoneSnag2 GetAlwaysBounceStone()
    {
        List<BounceStoneSnag2> snags = this.SnagManager.Snags3;
        for (int i = 0; i < snags.Count; i++)
        {
            if (!snags[i].gameObject.activeSelf)
            {
                return snags[i];
            }
        }

        BounceStoneSnag2 snag = Instantiate(m_AlwaysBounceStoneBases);
        snag.transform.parent = this.transform;
        snag.name = m_AlwaysBounceStoneBases.name + "_" + snags.Count;
        snags.Add(snag);

        return snag;
    }

    private enum StoneType
	{
		Roling,
		Bounce,
		AlwaysBounce,
	}

	/// <summary>
	/// Places a pooled rolling stone at pos with the top stage's kind, re-enabling its collider;
	/// does nothing when the pool is exhausted.
	/// </summary>
	private void SetStoneSnag(Vector3 pos, StoneType stoneType = StoneType.Roling)
	{
        RollingStoneSnag snag = GetRollingStone();
		if( null == snag )
		{
			return;
		}

		snag.ChangeKindTYpe(GameManager.Instance.Stage.TopStageSet.KindType);

		snag.GetComponent<Collider>().enabled = true;
		snag.transform.position = pos;
		snag.transform.parent = this.transform;
		snag.gameObject.SetActive(true);
	}

	private bool PutStoneSnag2(StoneType stoneType)
	{
		// Every type drops from a random stage standing point, 45 units above the player's ground
		// height; Random.Range with ints excludes the upper bound, so any index can be chosen.
		var height = GameManager.Instance.Player.GroundPos.y + 45;
		var movedPosition = GameManager.Instance.Stage.StageRoundStandingPoints;
		var index = UnityEngine.Random.Range( 0, movedPosition.Length );
		var pos = movedPosition[ index ];
		pos.y = height;
		if (stoneType == StoneType.Roling)
		{
	        RollingStoneSnag snag = GetRollingStone();
			if( null == snag )
			{
				return false;
			}
			snag.transform.position = pos;
			snag.gameObject.SetActive(true);
	        snag.ChangeKindTYpe(GameManager.Instance.Stage.TopStageSet.KindType);
			if(m_UseFireStone)
			{
                // With fire stones on, each rolling spawn has a 10% chance to burn.
                snag.IsFireStone = Random.value < 0.1f;
			}
		}
		else if(stoneType == StoneType.Bounce)
		{
			// Only one bounce stone may be live at a time: any active member of the pool makes
			// this spawn return false.
			var alyrive = false;
			var snags = this.SnagManager.Snags2;
			for (int i = 0; i < snags.Count; i++)
			{
				if( snags[i].gameObject.activeSelf )
				{
					alyrive = true;
				}
			}
			if( alyrive)
			{
				return false;
			}

	        var snag = GetBounceStone();
			if( null == snag )
			{
				return false;
			}
			
			snag.GetComponent<Collider>().enabled = true;
			snag.transform.position = pos;
			snag.gameObject.SetActive(true);
	       snag.ChangeKindTYpe(GameManager.Instance.Stage.TopStageSet.KindType);
		}
		else if (stoneType == StoneType.AlwaysBounce)
		{
			var alyrive = false;
			var snags = this.SnagManager.Snags3;
			for (int i = 0; i < snags.Count; i++)
			{
				if( snags[i].gameObject.activeSelf )
				{
					alyrive = true;
				}
			}
			if( alyrive)
			{
				return false;
			}

			var snag = GetAlwaysBounceStone();
			if( null == snag )
			{
				return false;
			}
			
			snag.GetComponent<Collider>().enabled = true;
			snag.transform.position = pos;
			snag.gameObject.SetActive(true);
	        snag.ChangeKindTYpe(GameManager.Instance.Stage.TopStageSet.KindType);
		}
		
		
		return true;
	}

	private RollingStoneSnag PutRollingStone()
	{
        var snag = GetRollingStone();
        snag.GetComponent<Collider>().enabled = true;

		var pos = GameManager.Instance.Player.GroundPos;
		pos.y += 35;

        snag.transform.position = pos;
        // (int)(Random.value * 3) is usually 0, 1 or 2, giving scales 1.5, 1.8 or 2.1; e.g. 0.7 ×
        // 3 = 2.1 truncates to 2, scale 2.1.
        float scalec = (1.5f + (int)(UnityEngine.Random.value * 3.0f) * 0.3f);
        snag.transform.parent = this.transform;
        snag.transform.localScale = new Vector3(scalec, scalec, scalec);
		snag.gameObject.SetActive(true);

		if(m_UseFireStone)
		{
            snag.IsFireStone = Random.value < 0.1f;
		}

		return snag;
	}
    
	public override void Reset()
	{
		// Zeroed timers make the game-timer comparisons in Update start fresh, and difficulty is
		// re-read for height 0.
		m_GeneRockLastTime = 0;
		m_GeneJumppingRockLastTime = 0;
		m_GeneBounceRockLastTime = 0;

        m_WaitGenarateStones = false;
		m_GenarateStoneStart = false;
        
		DifficultySetting(0);
	}

	private void InitialGenerateStones()
	{
	}

	public void SetSeVolume(float vol)
	{
		// Templates are set too, so bounce stones cloned later carry this volume; the null check
		// covers calls made before SnagManager.Awake assigns the manager.
		m_RollingStoneBase.SetSeVolume(vol);
		m_BounceStoneBases.SetSeVolume(vol);
		m_AlwaysBounceStoneBases.SetSeVolume(vol);

		if( null != this.SnagManager )
		{
			this.SnagManager.SetSeVolume(vol);
		}
	}

    public void StoneSnagResetWait()
    {
	    // SnagManager.Reset also calls this generator's Reset, which clears the wait flag, so the
	    // flag must be set after it.
	    this.SnagManager.Reset();
        
        m_WaitGenarateStones = true;

    }

	public void WaitGenalateToHeight(float height)
	{
		// Stored before the reset so Update can compare the player's ground y against it.
		m_WaitHeight = height;
		StoneSnagResetWait();
	}

	public void OnPause(bool isPause)
	{
		// Inactive pooled stones are paused as well, so all stones in the pools share the state.
		m_IsPause = isPause;

		var snags1 = this.SnagManager.Snags;
		for (int i = 0; i < snags1.Count; i++)
		{
			snags1[i].OnPauseRollingStone(isPause);
		}

		var snags2 = this.SnagManager.Snags2;
		for (int i = 0; i < snags2.Count; i++)
		{
			snags2[i].OnPauseBounceStone(isPause);
		}

		var snags3 = this.SnagManager.Snags3;
		for (int i = 0; i < snags3.Count; i++)
		{
			snags3[i].OnPauseBounceStone(isPause);
		}
	}
}

/*
 * Builds and runs a rising spiral stage made of 30-step stage sets, and pools the sets and the
 * items placed on them. Start clones each variation's prefab sets into pools. Update, and
 * CreateRetryStageSet on a retry, take sets from GetStageSet and stack them at 30-unit heights.
 * They apply the play-mode layout and place the bonus bird and friend flags, while sets far below
 * the player are parked at a standby point for reuse. SetStageScaffoldBothEnds then refreshes the
 * top and bottom bounds that CheckLeftBehindCharacters and callers read. The remaining methods
 * convert between heights, scaffolds and positions on a circle of Radius, run the item lottery,
 * hand out pooled items, and forward pause and reset to the parts of the stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage : MonoBehaviour {

	//-- Class Define -----------------------------------
	[System.Serializable]
	public class StageVariation {
		[SerializeField] private SkyManager.Kind m_kindType;
		/// <summary>
		/// Start replaces this array with its own clones of these prefabs. After Start it lists the
		/// pooled sets parented to the stage, which GetStageSet draws from, not the inspector
		/// assets.
		/// </summary>
		public StageSet[] m_StageSetBases;
		
		public StageVariation() {
		}
		public SkyManager.Kind KindType {get{return m_kindType;}}
	}

	//-- Constant ---------------------------------------
	public const string FLOOR_COLLIDER_NAME = "floorCollider"; // 落下判定
	public const string PITFALL_COLLIDER_NAME = "pitfallCollider"; // 落とし穴判定
	public const string SPEAR_COLLIDER_NAME = "SpearCollider"; // 槍判定

	// 段の数
	private const int STEAG_ROUND_SCAFFOLD_NUM = 30;

	//-- Serialize Field --------------------------------
	[SerializeField] private float m_InsideRadius;
	[SerializeField] private float m_OutsideRadius;
	[SerializeField] private StageVariation[] m_Variations;
	[SerializeField] private StageSet[] m_StageSetBases;
	[SerializeField] private GameObject m_Flag;
	[SerializeField] private GameObject m_FriendsFlagRoot;
	/// <summary>
	/// Template for friend flags, taken lazily as the first child of m_FriendsFlagRoot the first
	/// time any friend data is present.
	/// </summary>
	private GameObject m_FriendsFlagBase;
	[SerializeField] private Coin m_CoinBase;
	[SerializeField] private ManyCoin m_ManyCoinBase;
	[SerializeField] private Banana m_BananaBase;
	[SerializeField] private SubCharacter m_SubCharaBase;
	[SerializeField] private JumpShose m_JumpShoseBase;
	[SerializeField] private ItemBox m_ItemBoxBase;
	[SerializeField] private RollingStoneGenerator m_RollingStoneGenerator;
	[SerializeField] private BatchyChagerManager m_BatchyChagerManager;
	[SerializeField] private SubCharacterManager m_SubCharacterManager;
	/// <summary>
	/// Read from m_SceneResourceManager in Awake; null until then.
	/// </summary>
	private CoinManager m_CoinManager;

	//-- Field ------------------------------------------
	private StageScaffold m_ActiveScaffoldStageTop;
	private StageScaffold m_ActiveScaffoldStageBottom;
	private StageSet m_TopStageSet;
	private StageSet m_BottomStageSet;
	private Vector3[] m_StageRoundStandingPoints;
	[SerializeField] private SceneResourceManager m_SceneResourceManager;
	private PlayCounterManager m_PlayCounterManager;

	private StageVariation m_CurrentStageVariation;

	/// <summary>
	/// Every set cloned in Start, across all variations; Update, Reset and the height lookups scan
	/// this list. Sets are never removed or destroyed here, only parked at m_StandbyPos.
	/// </summary>
	private List<StageSet> m_StageSets = new List<StageSet>();

	private bool m_IsPitFall = true;

	private bool m_IsTrap = true;

	/// <summary>
	/// Pools filled by the Get methods below; an entry counts as free while its GameObject is
	/// inactive.
	/// </summary>
	private List<Coin> m_Coins = new List<Coin>();
	private List<Banana> m_Bananas = new List<Banana>();
	private List<JumpShose> m_JumpShoses = new List<JumpShose>();
	private List<ItemBox> m_ItemBoxes = new List<ItemBox>();


	/// <summary>
	/// Parking spot for sets that are out of play. Update and Reset move sets here and clear
	/// Displayed so GetStageSet can hand them out again.
	/// </summary>
	private Vector3 m_StandbyPos = new Vector3 (0f, -100f, 0f);

	/// <summary>
	/// Defaults used until SetStageScaffoldBothEnds finds a displayed set; afterwards they track
	/// the top of the highest set and the base of the lowest.
	/// </summary>
	private float m_StageTop = 30f;
	private float m_StageBottom = 1f;

	/// <summary>
	/// Player ground heights at the last banana and jump-shoe award; GetItemLottery needs 30 units
	/// of climb since each before it offers that item again.
	/// </summary>
	private float m_BananaGetLastPositionY = 0f;
	private float m_JumpShoseGetLastPositionY = 0f;
	private float m_BatchyChagerGetLastPositionY = 0f;

	/// <summary>
	/// Count lotteries that ended in the coin fallback; at 3 the next eligible draw forces the
	/// item.
	/// </summary>
	private int m_BonusItemBananaOutCount = 0;
	private int m_BonusItemJumpShoseOutCount = 0;
	/// <summary>
	/// Whole-number record height copied in Reset; the bird is only placed when this exceeds 10.
	/// </summary>
	private float m_BonusInkoSetHeight = 0f;
	private bool m_IsPause = false;

	private bool m_UseJumpShose = true;

	private bool m_UseSubCharacter = true;

	/// <summary>
	/// Not read in this class; exposed through the properties below. The first lists the 15 odd
	/// values 1 to 29, the second the 7 multiples of 4 up to 28.
	/// </summary>
	private int[] m_PitFallsMaxBaseAry = new int[]{
		1,3,5,7,9,11,13,15,17,19,21,23,25,27,29
	};
	private int[] m_PitFallsHalfBaseAry = new int[]{
		4,8,12,16,20,24,28
	};


	/// <summary>
	/// Shared hit buffer for the raycast in GetMovedPosition; every call overwrites it.
	/// </summary>
	private RaycastHit m_WorkRH = new RaycastHit ();
	
	//-- Property ---------------------------------------
	public RollingStoneGenerator RollingStoneGenerator {
		set{ m_RollingStoneGenerator = value; }
		get{ return m_RollingStoneGenerator; }
	}
	public BatchyChagerManager BatchyChagerManager {
		set{ m_BatchyChagerManager = value; }
		get{ return m_BatchyChagerManager; }
	}
	public SubCharacterManager SubCharacterManager {
		set{ m_SubCharacterManager = value; }
		get{ return m_SubCharacterManager; }
	}
	public CoinManager CoinManager {
		get{ return m_CoinManager ; }
	}
	public StageSet TopStageSet {
		get{ return m_TopStageSet ; }
	}
	public StageSet BottomStageSet {
		get{ return m_BottomStageSet ; }
	}
	public bool UseJumpShose {
		set{ m_UseJumpShose = value; }
		get{ return m_UseJumpShose; }
	}
	public bool UseSubCharacter {
		set{ m_UseSubCharacter = value; }
		get{ return m_UseSubCharacter; }
	}
	public bool IsPitFall {
		set{ m_IsPitFall = value; }
		get{ return m_IsPitFall; }
	}

	public bool IsTrap {
		set{ m_IsTrap = value; }
		get{ return m_IsTrap; }
	}
	
	public float InsideRadius {
		get { return m_InsideRadius; }
	}
	public float OutsideRadius {
		get { return m_OutsideRadius; }
	}
	public float Radius {
		// Point 60% of the way from the inner to the outer radius, e.g. inside 4 and outside 6
		// give 5.2. The placement helpers below use this as the circle that characters stand on.
		get { return ((m_OutsideRadius - m_InsideRadius) * 0.6f) + m_InsideRadius; }
	}
	
	public float StageBottom {
		get { return m_StageBottom; }
	}
	public float StageTop {
		get { return m_StageTop; }
	}

	public StageScaffold ActiveScaffoldStageBottom {
		get { return m_ActiveScaffoldStageBottom; }
	}

	public StageScaffold ActiveScaffoldStageTop {
		get { return m_ActiveScaffoldStageTop; }
	}

	/// <summary>
	/// Dereferences the active scaffold, so it needs Update to have found a displayed set first;
	/// before that the field is null.
	/// </summary>
	public Vector3 ActiveScaffoldStageBottomPosition {
		get { return GetScaffoldOnCharacterPosition(m_ActiveScaffoldStageBottom); }
	}
	public Vector3 ActiveScaffoldStageTopPosition {
		get { return GetScaffoldOnCharacterPosition(this.ActiveScaffoldStageTop); }
	}

	public int[] PitFallsMaxBaseAry {
		get { return m_PitFallsMaxBaseAry; }
	}

	public int[] PitFallsHalfBaseAry {
		get { return m_PitFallsHalfBaseAry; }
	}

	public SceneResourceManager SceneResourceManager {
		get { return m_SceneResourceManager; }
	}

	public Vector3[] StageRoundStandingPoints {
		get{ return m_StageRoundStandingPoints ; }
	}

	public Vector2 GetRoundStandingPosition (int index) {

		Vector2 pos = Vector2.zero;
		
		return pos;
	}

	//-- Main -------------------------------------------
	private void Awake () {
		// Runs before anything reads StageRoundStandingPoints and uses Radius, so the serialized
		// radii must already be set.
		InitStageRoundStadingPoint();
		m_CoinBase.gameObject.SetActive(false);	

		// Falls back to a component on the same GameObject when none was assigned in the
		// inspector.
		if (null == m_BatchyChagerManager) {
			m_BatchyChagerManager = transform.GetComponent<BatchyChagerManager>();
		}

		// Reset and DebugStageItemReset later call into this manager, so m_SceneResourceManager
		// must be assigned in the inspector.
		m_CoinManager = m_SceneResourceManager.CoinManager;
		m_Flag.gameObject.SetActive(false);
		m_SubCharaBase.gameObject.SetActive(false);

		m_Flag.SetActive(false);

	}

	private void Start ()
	{
		// Sets the copy count. Each variation is cloned in whole passes: 6 / count passes, plus
		// one more when 4 is not a multiple of count. A variation with 4 bases gets 1 pass (4
		// sets); one with 3 bases gets 2 + 1 = 3 passes (9 sets). An empty base array makes the
		// division throw.
		int kStageMax = 4;

		// Neither bound changes in the loop, so every clone gets 0 for both limits.
		float bottom = 0f;
		float top = 0f;

		//vars of stage sets in current stage.
		List<StageSet> sets = new List<StageSet>();

		for (int stageVariationIndex = 0; stageVariationIndex < m_Variations.Length; stageVariationIndex++) {
			int removeCount = 6 / m_Variations[stageVariationIndex].m_StageSetBases.Length;

			if (0 < (kStageMax % m_Variations[stageVariationIndex].m_StageSetBases.Length)) {
				// 足す。
				removeCount++;
			}

			// 足りない分をコピーする。
			for (int offset = 0; offset < removeCount; offset++) {
				for (int indexInCurrentVariation = 0; indexInCurrentVariation < m_Variations[stageVariationIndex].m_StageSetBases.Length; indexInCurrentVariation++) {

					// The prefab is switched on so the clone is created active, then switched off
					// again after cloning. Only the clones stay live under this transform.
					m_Variations[stageVariationIndex].m_StageSetBases[indexInCurrentVariation].gameObject.SetActive(true);
					var work = Instantiate(m_Variations[stageVariationIndex].m_StageSetBases[indexInCurrentVariation]) as StageSet;
					// ステージごとにタイプを引き継ぐ
					work.KindType = m_Variations[stageVariationIndex].KindType;

					work.name = m_Variations[stageVariationIndex].m_StageSetBases[indexInCurrentVariation].name;
					work.transform.parent = this.transform;

					work.UpperLimit = top;
					work.LowerLimit = bottom;
					work.Initialize();

					sets.Add(work);

					m_StageSets.Add(work);

					m_Variations[stageVariationIndex].m_StageSetBases[indexInCurrentVariation].gameObject.SetActive(false);
				}
			}

			// From here on the variation lists only its clones; sets is cleared so the next
			// variation starts empty.
			m_Variations[stageVariationIndex].m_StageSetBases = sets.ToArray();
			sets.Clear();
		}	

		// Update and CreateRetryStageSet both read this to pick the tutorial layout, so neither
		// may run before Start.
		m_PlayCounterManager = StatusManager.Instance.PlayCounterManager;
	}

	// Retryのステージセットを生成する。
	public void CreateRetryStageSet (float height) {

		// The player is only used for the angel ring update when a heaven set is placed.
		var player = GameManager.Instance.Player;

		// Rounds the height down to a 30-unit set boundary and steps back two sets, because the
		// loop adds 30 before each use. For example, height 95 gives 3 * 30 - 60 = 30, then 60, 90
		// and 120 are built. Any negative height is skipped.
		float heightCache = (int)(height / 30f) * 30f - 60f;

		// Builds three consecutive sets. Each is a free or lowest set from GetStageSet, so sets
		// already on screen may be moved.
		for (int setCount = 0; setCount < 3; setCount++) {

			heightCache += 30f;

			// ステージセットの生成
			// 生成する高さがマイナスの場合は処理しない
			if (heightCache >= 0f) {

				StageSet set = this.GetStageSet(heightCache);

				//エンジェルリング関連
				if(set.KindType == SkyManager.Kind.Heaven && player.AngelRingController.HeavenReach == false)
				{
					// Runs before the set is moved below, so it receives the set's previous y
					// rather than heightCache.
					player.AngelRingController.UpDateAngelRing(set.transform.position.y);
				}

				set.transform.position = new Vector3(0f, heightCache, 0f);
				if (!set.gameObject.activeSelf) {
					set.gameObject.SetActive(true);
				}
				// Displayed marks the set as in use, so GetStageSet skips it and
				// SetStageScaffoldBothEnds counts it.
				set.Displayed = true;
				
				//RandomRotateAngleの初期化を行っている。
				if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.NormalPlay) {
					set.Setup(heightCache, false);
				}
				else if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1) {
					// The layout only applies when this equals 0, the lowest height the guard
					// above builds.
					if (heightCache == 0f) {
						set.Setup(heightCache, true);
						// ツルツル足場
						for (int idx = 1; idx < STEAG_ROUND_SCAFFOLD_NUM; idx++) {
							// idx takes the even values 2 to 28 except 18, and idx - 1 is passed.
							// Silver coins therefore land on every odd index from 1 to 27 except
							// 17.
							if (idx != 18 && ((idx % 2) == 0)) {
								set.SetCoinOnScaffoldAtIndex(idx-1, Coin.Type.Silver);
							}
						}
						// 落とし穴
						set.SetTrapInScaffoldAtIndex(16, true, false);
						// 確定槍
						set.SetTrapInScaffoldAtIndex(21, false, true);
						//バナナ
						set.SetBananaOnScaffoldAtIndex(27);
						m_RollingStoneGenerator.WaitGenalateToHeight(29f);
					}
					else {
						set.Setup(heightCache, false);
					}
				}
				else if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial2) {

					// Covers heightCache 0 and 30, so both lower sets get the tutorial layout.
					if (40 > heightCache) {
						set.Setup(heightCache, true);

						if (heightCache == 0f) {
							m_RollingStoneGenerator.WaitGenalateToHeight(40f);
							set.SetBananaOnScaffoldAtIndex(29);
						}

						// コイン足場
						for (int idx = 1; idx < STEAG_ROUND_SCAFFOLD_NUM; idx++) {
							// Multiples of 6 below 30 put coins on indices 5, 11, 17 and 23.
							if ((idx % 6) == 0) {
								set.SetCoinOnScaffoldAtIndex(idx-1, Coin.Type.Silver);
							}
						}
					}
					else {
						set.Setup(heightCache, false);
					}
				}
				else if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial3) {
					if (heightCache == 0f) {
						set.Setup(heightCache, true);
						// チェイサー足場
						int startIndex = 5;
						// Places chasers on scaffold indices 5 through 9.
						for (int idx = 0; idx < 5; idx++) {
							set.SetChagerOnScaffoldAtIndex(idx + startIndex);
						}
						// 岩発射（すぐ出るように設定しておく。
						m_RollingStoneGenerator.WaitGenalateToHeight(30f);
					}
					else {
						set.Setup(heightCache, false);
					}
				}
				else {
					set.Setup(heightCache, false);
				}

				// インコ
				if (10f < m_BonusInkoSetHeight && heightCache <= m_BonusInkoSetHeight && m_BonusInkoSetHeight < (heightCache + 30f)) {
					// The index is the height offset inside the set; e.g. a record of 47 with the
					// set at 30 gives scaffold 17. Trap and pitfall are cleared there so the
					// bird's spot is a plain step.
					StageScaffold scaffold = set.GetScaffoldAtIndex((int)(m_BonusInkoSetHeight - heightCache));
					scaffold.IsTrap = false;
					scaffold.IsPitFall = false;
					Vector3 position = GetScaffoldOnCharacterPosition(scaffold);

					this.SceneResourceManager.BonusInkoManager.transform.rotation = scaffold.transform.rotation;
					this.SceneResourceManager.BonusInkoManager.SetActive(position);
				}

				// 友達旗
				if ((null != StatusManager.Instance.FriendsDatas) && 0 < StatusManager.Instance.FriendsDatas.Count) {

					if (null == m_FriendsFlagBase) {
						// The template is the root's first child, so the root must keep at least
						// one child.
						m_FriendsFlagBase = m_FriendsFlagRoot.transform.GetChild(0).gameObject;
					}

					foreach (var key in StatusManager.Instance.FriendsDatas.Keys) {

						var data = StatusManager.Instance.FriendsDatas [key] as FriendsData;

						// データ名と同じ名前の子を探す。
						Transform target = null;
						Transform targetRoot = m_FriendsFlagRoot.transform;
						for (int i = 0; i < targetRoot.childCount; ++i) {
							// Matching is by substring, so the first child whose name contains the
							// user name is reused.
							if (targetRoot.GetChild (i).name.IndexOf (data.UserName) >= 0) {
								target = targetRoot.GetChild (i);
								break;
							}
						}

						// 現在生成した Set 内に座標が存在した場合は設置する。
						if (heightCache <= data.Score && data.Score < (heightCache + 30f)) {
							StageScaffold scaffold = set.GetScaffoldAtIndex ((int)(data.Score - heightCache));

							// 存在しなかった場合は生成する。
							if (null == target) {

								// 生成する。
								GameObject go = GameObject.Instantiate (m_FriendsFlagBase) as GameObject;
								// The new flag is parented under the root, so later passes find it
								// by its UserName + Flag name.
								go.name = data.UserName + "Flag";
								go.transform.parent = targetRoot;

								// 撮りなおし。
								target = go.transform;

								Transform image = null;
								UILabel label = null;
								for (int i = 0; i < target.childCount; ++i) {

									Transform child = target.GetChild (i);

									if ("Label" == child.name ) {
										label = child.GetComponent<UILabel> ();
										if (null != label && label.text != data.UserName) {
											label.text = data.UserName;
										}
									} else if ("Image" == child.name) {
										image = child;
									}
								}

								// 調整
								if (null != label && null != image) {
									Vector3 pos = image.transform.localPosition;
									// Each whole 30 of label height beyond 30 raises the image one
									// unit; e.g. height 90 gives (90 - 30) / 30 = 2.
									pos.y += (int)(label.height - 30) / 30;
									image.transform.localPosition = pos;
								}
							}

							// 期待する Offset が発生するまでの角度
							float angle = (data.Score / 15f % 1f) * 360f;

							// Uses the scaffold's rotation and standing point, so the flag sits
							// where a character on that step would stand.
							target.transform.rotation = scaffold.transform.rotation;
							target.transform.position = GetScaffoldOnCharacterPosition(scaffold);

							if (!target.gameObject.activeSelf) {
								target.gameObject.SetActive(true);
							}
						}
					}
				}

				if (set.KindType == SkyManager.Kind.Heaven) {
					// Heaven sets get their scaffold colours set after all placement is done.
					set.ScaffoldColorSetUp();
				}
			}
		}
	}

	private void Update ()
	{
		// Each frame parks passed sets, spawns at most one new set at the top, refreshes the top
		// and bottom bounds, then hides items below the bottom.
		PlayerCharacter player = GameManager.Instance.Player;

		float topPosition = 0f;

		//一番下のステージの高さを取得する。
		float standHeight = -1f;
		// Both start at -1, meaning no set found yet.
		int standIndex = -1;
		for (int i = 0; i < m_StageSets.Count; i++) {
			if (m_StageSets[i].gameObject.activeSelf) {

				// 大きく通り過ぎたステージセットは待機位置へ戻す
				if (player.GroundPos.y > m_StageSets[i].transform.position.y + m_StageSets[i].Height + 80f) {
					m_StageSets[i].Displayed = false;
					m_StageSets[i].transform.position = m_StandbyPos;
				}
				else {
					// Parked sets are skipped here. standIndex ends as the lowest set still in
					// play, and topPosition as the highest set top, which stays 0 when no set is
					// in play.
					if (-1f == standHeight || standHeight > m_StageSets[i].transform.position.y) {
						standHeight = m_StageSets[i].transform.position.y;
						standIndex = i;
					}

					float stageTop = m_StageSets[i].transform.position.y + m_StageSets[i].Height;

					if (stageTop > topPosition) {
						topPosition = stageTop;
					}
				}
			}
		}

		//一定の高さになったら落としあなの設置判定を切る
		if (player.GroundPos.y > 70f) {
			// Needs at least one set in play, so that standIndex points at the lowest one.
			m_StageSets[standIndex].NotPitFall();
		}

		//線を超えた時に生成する
		if (player.MaxHeight > (topPosition - 50f)) {
			StageSet set = this.GetStageSet(topPosition);

			//エンジェルリング関連
			if(set.KindType == SkyManager.Kind.Heaven && player.AngelRingController.HeavenReach == false)
			{
				player.AngelRingController.UpDateAngelRing(set.transform.position.y);
			}

			set.transform.position = new Vector3(0f, topPosition, 0f);
			if (!set.gameObject.activeSelf) {
				set.gameObject.SetActive(true);
			}
			set.Displayed = true;

			//RandomRotateAngleの初期化を行っている。
			if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.NormalPlay) {
				set.Setup(topPosition, false);
			}
			else if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1) {
				if (topPosition == 0f) {
					set.Setup(topPosition, true);
					// ツルツル足場
					for (int idx = 1; idx < STEAG_ROUND_SCAFFOLD_NUM; idx++) {
						if (idx != 18 && ((idx % 2) == 0)) {
							set.SetCoinOnScaffoldAtIndex(idx-1, Coin.Type.Silver);
						}
					}
					// 落とし穴
					set.SetTrapInScaffoldAtIndex(16, true, false);
					// 確定槍
					set.SetTrapInScaffoldAtIndex(21, false, true);
					//バナナ
					set.SetBananaOnScaffoldAtIndex(27);
					m_RollingStoneGenerator.WaitGenalateToHeight(29f);
				}
				else {
					set.Setup(topPosition, false);
				}
			}
			else if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial2) {
				if (40f > topPosition) {
					set.Setup(topPosition, true);
					
					if (topPosition == 0f) {
						m_RollingStoneGenerator.WaitGenalateToHeight(40f);
                        //バナナ
                        set.SetBananaOnScaffoldAtIndex(29);
					}

					// コイン足場
					for (int idx = 1; idx < STEAG_ROUND_SCAFFOLD_NUM; idx++) {
						if ((idx % 6) == 0) {
							set.SetCoinOnScaffoldAtIndex(idx-1, Coin.Type.Silver);
						}
					}
				}
				else {
					set.Setup(topPosition, false);
				}
			}
			else if (m_PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial3) {
				if (topPosition == 0f) {
					set.Setup(topPosition, true);
					// チェイサー足場
					int startIndex = 5;
					for (int idx = 0; idx < 5; idx++) {
						set.SetChagerOnScaffoldAtIndex(idx + startIndex);
					}
					// 岩発射（すぐ出るように設定しておく。
					m_RollingStoneGenerator.WaitGenalateToHeight(30f);
				}
				else {
					set.Setup(topPosition, false);
				}
			}
			else {
				set.Setup(topPosition, false);
			}

			// インコ
			if (10f < m_BonusInkoSetHeight && topPosition <= m_BonusInkoSetHeight && m_BonusInkoSetHeight < (topPosition + 30f)) {
				StageScaffold scaffold = set.GetScaffoldAtIndex((int)(m_BonusInkoSetHeight - topPosition));
				scaffold.IsTrap = false;
				scaffold.IsPitFall = false;
				Vector3 position = GetScaffoldOnCharacterPosition(scaffold);

				this.SceneResourceManager.BonusInkoManager.transform.rotation = scaffold.transform.rotation;
				this.SceneResourceManager.BonusInkoManager.SetActive(position);
			}

			// 友達旗
			if ((null != StatusManager.Instance.FriendsDatas) && 0 < StatusManager.Instance.FriendsDatas.Count) {

				if (null == m_FriendsFlagBase) {
					m_FriendsFlagBase = m_FriendsFlagRoot.transform.GetChild(0).gameObject;
				}

				foreach (var key in StatusManager.Instance.FriendsDatas.Keys) {

					var data = StatusManager.Instance.FriendsDatas [key] as FriendsData;

					// データ名と同じ名前の子を探す。
					Transform target = null;
					Transform targetRoot = m_FriendsFlagRoot.transform;
					for (int i = 0; i < targetRoot.childCount; ++i) {
						if (targetRoot.GetChild (i).name.IndexOf (data.UserName) >= 0) {
							target = targetRoot.GetChild (i);
							break;
						}
					}

					// 現在生成した Set 内に座標が存在した場合は設置する。
					if (topPosition <= data.Score && data.Score < (topPosition + 30f)) {
						StageScaffold scaffold = set.GetScaffoldAtIndex ((int)(data.Score - topPosition));

						// 存在しなかった場合は生成する。
						if (null == target) {

							// 生成する。
							GameObject go = GameObject.Instantiate (m_FriendsFlagBase) as GameObject;
							go.name = data.UserName + "Flag";
							go.transform.parent = targetRoot;

							// 撮りなおし。
							target = go.transform;

							Transform image = null;
							UILabel label = null;
							for (int i = 0; i < target.childCount; ++i) {

								Transform child = target.GetChild (i);

								if ("Label" == child.name ) {
									label = child.GetComponent<UILabel> ();
									if (null != label && label.text != data.UserName) {
										label.text = data.UserName;
									}
								} else if ("Image" == child.name) {
									image = child;
								}
							}

							// 調整
							if (null != label && null != image) {
								Vector3 pos = image.transform.localPosition;
								pos.y += (int)(label.height - 30) / 30;
								image.transform.localPosition = pos;
							}
						}

						// 期待する Offset が発生するまでの角度
						float angle = (data.Score / 15f % 1f) * 360f;

						target.transform.rotation = scaffold.transform.rotation;
						target.transform.position = GetScaffoldOnCharacterPosition(scaffold);

						if (!target.gameObject.activeSelf) {
							target.gameObject.SetActive(true);
						}
					}
				}
			}

			if (set.KindType == SkyManager.Kind.Heaven) {
				set.ScaffoldColorSetUp();
			}
		}

		// Runs after any spawn so the bounds include the new set; CheckLeftBehindCharacters then
		// uses the updated StageBottom.
		SetStageScaffoldBothEnds();

		CheckLeftBehindCharacters();
	}

	//-- Public Method ----------------------------------
	// 新しいステージセットを取得する
	private StageSet GetStageSet (float y) {

		// このやり方だと天国と地獄が途切れた位置の高さ計算に少数が入ってしまい、
		// Z=15.xxと言った宙に浮いた位置に段ができてしまう 

		m_CurrentStageVariation = null;
		// 空のタイプに合わせて変わる
		SkyManager.Kind kind = StatusManager.Instance.BalanceManager.SkyUnit.GetSkyKind((int)y);
		// Picks the variation whose kind matches the sky at the whole-number height. If none
		// matches, the last variation is used, so m_Variations must not be empty.
		for (int i = 0; i < m_Variations.Length; i++) {
			if (kind == m_Variations[i].KindType) {
				m_CurrentStageVariation = m_Variations[i];
				break;
			}
		}
		// 見つからなかったら一番最後
		if (null == m_CurrentStageVariation) {
			m_CurrentStageVariation = m_Variations[m_Variations.Length - 1];
		}

		bool usedAllStageSetsForCurrent = true;
		float targetHeight = -1f;
		int targetIndex = 0;
		// 現在のステージの使えるベースの段を表示し切ったかの判定
		for (int i = 0; i < m_CurrentStageVariation.m_StageSetBases.Length; i++) {

			// どの段から開けて下か最も低い位置を選んでいく
			if (-1f == targetHeight || targetHeight > m_CurrentStageVariation.m_StageSetBases[i].transform.position.y) {
				// Tracks the variation's lowest set, often one parked at m_StandbyPos, as the
				// fallback when every set is displayed.
				targetHeight = m_CurrentStageVariation.m_StageSetBases[i].transform.position.y;
				targetIndex = i;
			}

			// 表示しきれたかチェック
			if (!m_CurrentStageVariation.m_StageSetBases[i].Displayed) {
				usedAllStageSetsForCurrent = false;
			}
		}

		// 完全に表示しきっていないなら、ランダムで探す
		if (!usedAllStageSetsForCurrent) {
			while (true) {
				// Random.value can be 1; subtracting 0.0001 keeps the product below Length, e.g. 9
				// bases give at most 8.999, index 8. The loop retries until it hits a set that is
				// not displayed, which the check above shows exists.
				int randomIndex = (int)((Random.value - 0.0001f) * m_CurrentStageVariation.m_StageSetBases.Length);
				if (!m_CurrentStageVariation.m_StageSetBases[randomIndex].Displayed) {
					return m_CurrentStageVariation.m_StageSetBases[randomIndex];
				}
			}
		} else {
			Debug.Log("bug fix");
			// ステージセット全て表示したなら
			// 一番下にあるステージセットを返す
			// 使えるステージないがないのでランダムは考えない
			return m_CurrentStageVariation.m_StageSetBases[targetIndex];
		}
	}

	//アイテムボックスからアイテムを抽選する
	public void SeItemBoxToStageItem (ItemBox itemBox) {

		// Fixes the item the box will release at the moment this is called.
		itemBox.ReleaseItem = GetItemLottery();
	}

	public StageItem GetItemLottery () {

		//コイン（仮）
		StageItem item = m_ManyCoinBase;
		// With jump shoes turned off, every draw is the many-coin item and the counters stay
		// untouched.
		if (m_UseJumpShose) {
			float nowHeight = GameManager.Instance.Player.GroundPos.y;
			float bananaLastTime = nowHeight - m_BananaGetLastPositionY;
			float jumpShosLastTime = nowHeight - m_JumpShoseGetLastPositionY;

			if (30f <= bananaLastTime ) {
				// Gives a banana about 20% of the time, or always after 3 coin fallbacks, once the
				// player has climbed 30 units since the last one. The banana check runs first, so
				// it wins when both items qualify.
				if (Random.value > 0.8f || 3 <= m_BonusItemBananaOutCount) {
					//バナナ
					item = GetBanana();
					m_BonusItemBananaOutCount = 0;
					m_BananaGetLastPositionY = nowHeight;
					// The returned item is a pooled object that is not yet activated or
					// positioned.
					return item;
				}
			}

			if (30f <= jumpShosLastTime ) {
				if (Random.value > 0.8f || 3 <= m_BonusItemJumpShoseOutCount) {
					//ジャンプ靴
					item = GetJumpShose();
					m_BonusItemJumpShoseOutCount = 0;
					m_JumpShoseGetLastPositionY = nowHeight;
					return item;
				}
			}

			item = m_ManyCoinBase;
			// Both counters grow only on the coin fallback; an award resets just its own counter.
			m_BonusItemJumpShoseOutCount ++;
			m_BonusItemBananaOutCount ++;
		}

		return item;
	}

	public float BananaGetLastPositionY {
		get { return m_BananaGetLastPositionY; }
		set { m_BananaGetLastPositionY = value; }
	}

	public float BatchyChagerGetLastPositionY {
		get { return m_BatchyChagerGetLastPositionY; }
		set { m_BatchyChagerGetLastPositionY = value; }
	}

	public StageItem GetStageItem () {
		//コイン（仮）
		return m_ManyCoinBase;
	}

	public void Reset () {
		m_TopStageSet = null;
		m_BottomStageSet = null;

		// Parks every set and then hides every pooled item, so Update finds no set in play and
		// topPosition starts from 0.
		for (int i = 0; i < m_StageSets.Count; i++) {
			m_StageSets[i].Displayed = false;
			m_StageSets[i].transform.position = m_StandbyPos;
		}

		for (int i = 0; i < m_Coins.Count; i++) {
			if (m_Coins[i].gameObject.activeSelf) {
				m_Coins[i].gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < m_Bananas.Count; i++) {
			if (m_Bananas[i].gameObject.activeSelf) {
				m_Bananas[i].gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < m_JumpShoses.Count; i++) {
			if (m_JumpShoses[i].gameObject.activeSelf) {
				m_JumpShoses[i].gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < m_ItemBoxes.Count; i++) {
			if (m_ItemBoxes[i].gameObject.activeSelf) {
				m_ItemBoxes[i].gameObject.SetActive(false);
			}
		}

		m_SubCharacterManager.Reset();
		m_CoinManager.Reset();

		m_BatchyChagerManager.ChagerHide();
		m_BatchyChagerManager.CheckChagerCompReset();

		m_SceneResourceManager.Reset();

		// Static reset on StageSet, shared by every set.
		StageSet.CommonParameterReset();

		m_BananaGetLastPositionY = 0f;
		m_JumpShoseGetLastPositionY = 0f;
		m_BonusItemBananaOutCount = 0;
		m_BonusItemJumpShoseOutCount = 0;
		m_BatchyChagerGetLastPositionY = 0f;

		//フラグ
		float height = GameManager.Instance.HeightRecord;
		if (1f <= height) {
			//角度
			int angle = ((int)(height % 30f) * 24);
			m_Flag.transform.position = Vector3.zero;
			m_Flag.transform.rotation = Quaternion.Euler(new Vector3(0, -angle, 0));
			m_Flag.transform.Translate(Radius, (int)height, 0f);
			m_Flag.gameObject.SetActive(true);
			//インコ座標
			m_BonusInkoSetHeight = (int)height;
		}
		else {
			// A record below 1 clears the bird height, so no set places the bird.
			m_BonusInkoSetHeight = 0f;
		}
	}

	public void PutBanana (Vector3 pos) {
		// Takes a free banana from the pool and activates it, which marks it as used for later
		// GetBanana calls.
		var banana = GetBanana();

		banana.transform.position = pos;
		banana.gameObject.SetActive(true);
	}
	

	//プールから使ってないコインを返してくれる
	public Coin GetCoin () {
		//子要素をループさせて、使ってないものを探す
		int childCount = m_Coins.Count;
		// Returns the first inactive coin. The caller must activate it, or the next call returns
		// the same coin.
		for (int childCountIndex = 0; childCountIndex < childCount; childCountIndex++) {
			if (!m_Coins[childCountIndex].gameObject.activeSelf) {
				//使ってないものを返す
				return m_Coins[childCountIndex];
			}
		}

		//なかったら新しく作って返す
		var result = Instantiate(m_CoinBase) as Coin;
		// A new coin copies m_CoinBase, which Awake deactivated, so it also starts inactive.
		result.transform.parent = this.transform;
		m_Coins.Add(result);
		return result;
	}


	public Banana GetBanana () {
		//子要素をループさせて、使ってないものを探す
		int childCount = m_Bananas.Count;
		for (int childCountIndex = 0; childCountIndex < childCount; childCountIndex++) {
			if (!m_Bananas[childCountIndex].gameObject.activeSelf) {
				//使ってないものを返す
				return m_Bananas[childCountIndex];
			}
		}

		//なかったら新しく作って返す
		Banana result = Instantiate(m_BananaBase) as Banana;
		// Named by its list index; e.g. the first banana created is Banana_0.
		result.transform.name = "Banana_" + childCount;
		result.transform.parent = this.transform;
		m_Bananas.Add(result);
		return result;
	}

	public JumpShose GetJumpShose () {
		//子要素をループさせて、使ってないものを探す
		int childCount = m_JumpShoses.Count;
		for (int childCountIndex = 0; childCountIndex < childCount; childCountIndex++) {
			if (!m_JumpShoses[childCountIndex].gameObject.activeSelf) {
				//使ってないものを返す
				return m_JumpShoses[childCountIndex];
			}
		}

		//なかったら新しく作って返す
		JumpShose result = Instantiate(m_JumpShoseBase) as JumpShose;
		result.transform.name = "JumpShose_" + childCount;
		result.transform.parent = this.transform;
		m_JumpShoses.Add(result);
		return result;
	}

	public ItemBox GetItemBox () {
		//子要素をループさせて、使ってないものを探す
		ItemBox itemBox = null;
		int childCount = m_ItemBoxes.Count;
		for (int childCountIndex = 0; childCountIndex < childCount; childCountIndex++) {
			if (!m_ItemBoxes[childCountIndex].gameObject.activeSelf) {
				//使ってないものを返す
				itemBox = m_ItemBoxes[childCountIndex];
				break;
			}
		}

		//なかったら新しく作って返す
		if (null == itemBox) {
			itemBox = Instantiate(m_ItemBoxBase) as ItemBox;
			itemBox.name = m_ItemBoxBase.name + "_" + (childCount + 1); // インデックスは "0" から。ボックス名は "1" から。
			itemBox.transform.parent = this.transform;
			m_ItemBoxes.Add(itemBox);
		}

		return itemBox;
	}

	public SubCharacter GetSubChara () {
		//サブキャラは足りなかったら０を返す。
		return m_SubCharacterManager.GetNotUsingSubCharacter(SubCharacter.CharacterType.One);
	}

	public Coin GetCoin (Coin.Type type) {
		// Draws from CoinManager's pool by type, separate from the m_Coins pool used by the
		// parameterless overload.
		return SceneResourceManager.CoinManager.GetNotUsingCoin (type);
	}

	//-- Private Method ---------------------------------
	private void CheckLeftBehindCharacters () {
		//バナナ
		for (int i = 0; i < m_Bananas.Count; i++) {
			// Items that fall below the lowest set are deactivated, which returns them to their
			// pools; coins and item boxes are not checked here.
			if (m_Bananas[i].gameObject.transform.position.y < StageBottom) {
				m_Bananas[i].gameObject.SetActive(false);
			}
		}
		//ジャンプ靴
		for (int i = 0; i < m_JumpShoses.Count; i++) {
			if (m_JumpShoses[i].gameObject.transform.position.y < StageBottom) {
				m_JumpShoses[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Finds the highest and lowest active sets that are displayed, leaving out parked ones. If
	/// none is active, StageTop and StageBottom keep their last values.
	/// </summary>
	private void SetStageScaffoldBothEnds () {
		// Cleared on each call, so sets parked since an earlier frame cannot stay as an end.
		m_TopStageSet = null;
		m_BottomStageSet = null;
		for (int i = 0; i < m_StageSets.Count; i++) {
			if (m_StageSets[i].gameObject.activeSelf && m_StageSets[i].Displayed) {
				//一番上？
				if (null == m_TopStageSet) {
					m_TopStageSet = m_StageSets[i];
				}
				else if (m_TopStageSet.transform.position.y < m_StageSets[i].transform.position.y) {
					m_TopStageSet = m_StageSets[i];
				}

				//一番下？
				if (null == m_BottomStageSet) {
					m_BottomStageSet = m_StageSets[i];
				}
				else if (m_BottomStageSet.transform.position.y > m_StageSets[i].transform.position.y) {
					m_BottomStageSet = m_StageSets[i];
				}
			}
		}

		//高さの計算
		if (null != m_TopStageSet) {
			m_ActiveScaffoldStageTop = m_TopStageSet.TopScaffold;
			// The top bound is the highest set's base plus its Height; the bottom bound below is
			// the lowest set's base.
			m_StageTop = m_TopStageSet.transform.position.y + m_TopStageSet.Height;
		}
		if (null != m_BottomStageSet) {
			m_ActiveScaffoldStageBottom = m_BottomStageSet.BottomScaffold;
			m_StageBottom = m_BottomStageSet.transform.position.y;
		}
	}

	public Vector3 GetStagePositionAtHeight (float height) {

		// 15 units of height make a full turn at 24 degrees per unit; e.g. height 20 gives 5 * 24
		// = 120 degrees. The point lies on the Radius circle at that angle.
		float angle = (height % 15) * 24;
		// OutSideで固定していたRadiusを変数化
		float z = Mathf.Sin(angle * Mathf.Deg2Rad) * Radius;
		float x = Mathf.Cos(angle * Mathf.Deg2Rad) * Radius;
		Vector3 result = new Vector3(x, height, z);

		return result;
	}

	public StageScaffold GetScaffoldAtHeight (int height) {
		int stageSetHeight = STEAG_ROUND_SCAFFOLD_NUM;

		// 高さから高次のステージ段数とステージインデックスを算出。
		int stageSetHeightTimes = 0;
		int indexInStage = 0;
		int indexCalcWork = height;
		float targetHeight = 0;
		// Negative heights keep index 0 and target height 0. Otherwise, height 47 gives the set at
		// y 30 and index 17.
		if (0 <= indexCalcWork) {
			stageSetHeightTimes = height / stageSetHeight; // 何段階目か
			indexInStage = indexCalcWork % stageSetHeight; // ステージ内の段インデックス
			targetHeight = stageSetHeightTimes * stageSetHeight; // 対象のステージ Y
		}

		// 対象の高さのステージを検索
		StageSet targetStageSet = null;
		for (int i = 0; i < this.m_StageSets.Count; ++i) {

			// Exact float comparison, so a set only matches when it sits at a whole multiple of
			// 30.
			if (
				this.m_StageSets [i].transform.position.y == targetHeight) {
				targetStageSet = this.m_StageSets [i];
				break;
			}
		}

		// ピッタリあるなら
		if (null != targetStageSet) {
			return targetStageSet.GetScaffoldAtIndex (indexInStage);
		}

		// ステージが見つからないので適当な段で返しておく。
		for (int i = 0; i < m_StageSets.Count; i++) {
			if (m_StageSets[i].gameObject.activeSelf) {
				if (null == targetStageSet) {
					targetStageSet = m_StageSets[i];
				}
				else if (targetStageSet.transform.position.y < m_StageSets[i].transform.position.y) {
					targetStageSet = m_StageSets[i];
				}
			}
		}

		// 帰結
		if (null != targetStageSet) {
			return targetStageSet.GetScaffoldAtIndex (STEAG_ROUND_SCAFFOLD_NUM - 1);
		}
		return null;
	}

	public void SetStagePositionAtHeight (float height, Transform tra) {
		// Unlike GetStagePositionAtHeight, this turns 24 degrees per unit over a 30-unit cycle of
		// the whole-number height. It sets both the position and the rotation of the transform.
		float angle = ((int)height % 30) * 24;

		tra.position = Vector3.zero;
		tra.rotation = Quaternion.Euler(new Vector3(0, -angle, 0));
		tra.Translate(Radius, height, 0f);
	}

	//立っている足場の上に乗っているキャラの位置を返す
	public Vector3 GetScaffoldOnCharacterPosition (StageScaffold scaffold) {

		// The point lies Radius out along the scaffold's rotated local X axis. A Y rotation e maps
		// local X to (cos e, 0, -sin e), which equals (cos -e, 0, sin -e).
		float rotAng = (scaffold.transform.eulerAngles.y) * Mathf.Deg2Rad;
		Vector3 pos = new Vector3(Radius * Mathf.Cos(-rotAng), scaffold.transform.position.y, Radius * Mathf.Sin(-rotAng));
		return pos;
	}

	//基準足場から指定段違いの足場を返す
	//プラス指定は次の足場、マイナス指定は前の足場
	public StageScaffold GetScaffoldAtOffset (StageScaffold scaffold, int offset) {
		//差がないならそのまま返す
		if (0 == offset && null != scaffold) {
			// A zero offset returns the scaffold itself; a null scaffold returns null.
			return scaffold;
		}

		//Scaffoldが無効なものならnull
		if (null == scaffold) {
			return null;
		}

		//指定の形式に合わせて、その足場からの位置を計算する
		int nowHeight = scaffold.Index;
		int setHeight = (int)scaffold.StageSet.Height;
		int targetSetOffset = 0;
		int targetScaffoldIndex = 0;
		int targetHeight = 0;
		targetHeight = nowHeight + offset;
		if (0 <= targetHeight) {
			//Setの差はどのくらいか
			targetSetOffset = targetHeight / setHeight;
			//set内でscaffoldの高さ差はどのくらいか
			targetScaffoldIndex = targetHeight % setHeight;
		}
		else {
			// Negative targets round down instead of toward zero: -3 gives set -1 index 27, -30
			// gives set -1 index 0, and -31 gives set -2 index 29.
			targetSetOffset = -1;
			targetSetOffset += ((targetHeight + 1) / setHeight);
			targetScaffoldIndex = targetHeight % setHeight;
			targetScaffoldIndex = (targetScaffoldIndex + setHeight) % setHeight;
		}

		StageSet stageSet = null;
		if (0 < targetSetOffset) {
			// If the wanted set is missing, nearer sets are tried. A nearer hit returns that set's
			// top scaffold when going up, or its bottom scaffold when going down. At step 0,
			// GetStageSetAtOffset returns the scaffold's own set, so these loops reach that set
			// last.
			for (int searchSet = targetSetOffset; 0 <= searchSet; searchSet--) {
				stageSet = GetStageSetAtOffset(scaffold.StageSet, searchSet);
				if (null != stageSet) {
					if (searchSet == targetSetOffset) {
						return stageSet.GetScaffoldAtIndex(targetScaffoldIndex);
					}
					return stageSet.GetScaffoldAtIndex(setHeight -1);
				}
			}
		}
		else if (0 > targetSetOffset) {
			for (int searchSet = targetSetOffset; 0 >= searchSet; searchSet++) {
				stageSet = GetStageSetAtOffset(scaffold.StageSet, searchSet);
				if (null != stageSet) {
					if (searchSet == targetSetOffset) {
						return stageSet.GetScaffoldAtIndex(targetScaffoldIndex);
					}
					return stageSet.GetScaffoldAtIndex(0);
				}
			}
		}
		else {
			return scaffold.StageSet.GetScaffoldAtIndex(targetScaffoldIndex);
		}

		return null;
	}

	//基準ステージセットから指定段違いのステージセットを返す
	//プラス指定は次の足場、マイナス指定は前の足場
	public StageSet GetStageSetAtOffset (StageSet stageSet, int offset) {
		//Scaffoldが無効なものならnull
		if (null == stageSet) {
			return null;
		}
		if (null != stageSet && 0 == offset) {
			return stageSet;
		}

		float distance = 0f;
		float setDir = 30f;
		if (0 > offset) {
			setDir = -setDir;
		}
		int absOffset = Mathf.Abs(offset);
		// Tries the farthest offset first and steps back toward the start, returning the first
		// active set at exactly y + k * 30. With offset 3 and no set at +90, a set at +60 is
		// returned. The step is fixed at 30, not the set's Height.
		for (int ofsIndex = absOffset; ofsIndex > 0; ofsIndex--) {
			distance = stageSet.transform.position.y + (ofsIndex * setDir);
			for (int i = 0; i < m_StageSets.Count; i++) {
				if (m_StageSets[i].gameObject.activeSelf) {
					if (m_StageSets[i].transform.position.y == distance) {
						return m_StageSets[i];
					}
				}
			}
		}

		return null;
	}

	//指定バランス距離加算した位置を返す
	//力によって、動く距離が違う
	public Vector3 GetMovedPosition (Vector3 bPos, float distance) {

		Vector3 result = bPos;
		//半径(胴回り)に掛ける事で、RoundListの0の開始位置から加算する 2π
		float rad = distance / (Radius * Mathf.PI) * 2f;
		float angle = Mathf.Atan2(result.z, result.x);
		angle = angle + rad;

		result.z = Mathf.Sin(angle) * Radius;
		result.x = Mathf.Cos(angle) * Radius;

		// Raises the point 2.5 units per radian, about 2.2 in the example. It then casts 5 units
		// down on the stage layer and snaps to the hit; without a hit the raised point is
		// returned.
		float offset = (rad * 2.5f);
		result.y += offset;

		bool isRaycast = false;
		float fireRange = 5f;

		isRaycast = Physics.Raycast(result, Vector3.down, out m_WorkRH, fireRange, LayerMasks.Stage);
		if (isRaycast) {
			result = m_WorkRH.point;
		}
		
		return result;
	}

	private void InitStageRoundStadingPoint () {
		int kStageRoundScaffold = STEAG_ROUND_SCAFFOLD_NUM;

		m_StageRoundStandingPoints = new Vector3[kStageRoundScaffold];

		for (int i = 0; i < m_StageRoundStandingPoints.Length; ++i) {
			Vector3 v = new Vector3 ();

			float angleForOneScaffold = 0f;

			if (i != 0 ) {
				// Integer maths gives i * 720 / 30, or 24 degrees per step; e.g. i = 1 gives 24
				// and i = 15 gives 360, so the 30 points make two turns, rising one unit each.
				angleForOneScaffold = (((i) * 360) * 2) / kStageRoundScaffold;
			}

			v.x = Mathf.Cos (angleForOneScaffold * Mathf.Deg2Rad)* Radius;
			v.z = Mathf.Sin (angleForOneScaffold * Mathf.Deg2Rad)* Radius;
			v.y = (i);

			m_StageRoundStandingPoints [i] = (v).normalized * Radius;

			m_StageRoundStandingPoints [i] = v;
		} 
	}

	//ラッキーボーナス配置
	public void PutBonusItems (Vector3 pos, bool skip) {
		// The banana goes 7 units of walking ahead and 3.5 higher. The coin layout starts 15 units
		// ahead, with 16 coins when skip is set and 30 otherwise.
		Vector3 pos1 = GameManager.Instance.Stage.GetMovedPosition(pos, 7f);
		pos1.y += 3.5f;

		GameManager.Instance.Stage.PutBanana(pos1);

		if (skip) {
			GameManager.Instance.Stage.SceneResourceManager.CoinManager.SetCoinBonusLayout(GameManager.Instance.Stage.GetMovedPosition(pos, 15f), 16, false);
		}
		else {
			GameManager.Instance.Stage.SceneResourceManager.CoinManager.SetCoinBonusLayout(GameManager.Instance.Stage.GetMovedPosition(pos, 15f), STEAG_ROUND_SCAFFOLD_NUM, false);
		}
	}
	
	public bool IsPause {
		set { m_IsPause = value; }
		get { return m_IsPause; }
	}

	//ポーズ中
	public void OnPause (bool isPause) {
		m_IsPause = isPause;

		// Every set is told, active or not, while bananas and jump shoes are only told when
		// active.
		for (int i = 0; i < m_StageSets.Count; i++) {
			m_StageSets[i].OnPause(isPause);
		}

		m_RollingStoneGenerator.OnPause(isPause);
		m_SceneResourceManager.OnPause(isPause);

		for (int i = 0; i < m_Bananas.Count; i++) {
			if (m_Bananas[i].gameObject.activeSelf) {
				m_Bananas[i].OnPause(isPause);
			}
		}
		for (int i = 0; i < m_JumpShoses.Count; i++) {
			if (m_JumpShoses[i].gameObject.activeSelf) {
				m_JumpShoses[i].OnPause(isPause);
			}
		}

		// Passes the flag read back through GameManager's Stage, which equals isPause only when
		// that Stage is this one.
		GameManager.Instance.BonusCharacter.OnPause(GameManager.Instance.Stage.IsPause);
		GameManager.Instance.ChaserManager.OnPause(GameManager.Instance.Stage.IsPause);
	}

	//-- Debug Method ---------------------------------
	public void DebugChagerSet (Vector3 pos) {
		m_SceneResourceManager.BatchyIconManager.DebugChagerSet(pos);
	}

	public void DebugStageItemReset () {
		// Hides pooled items and resets managers like Reset does. It leaves sets, item boxes and
		// the lottery counters as they are.
		for (int i = 0; i < m_Coins.Count; i++) {
			if (m_Coins[i].gameObject.activeSelf) {
				m_Coins[i].gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < m_Bananas.Count; i++) {
			if (m_Bananas[i].gameObject.activeSelf) {
				m_Bananas[i].gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < m_JumpShoses.Count; i++) {
			if (m_JumpShoses[i].gameObject.activeSelf) {
				m_JumpShoses[i].gameObject.SetActive(false);
			}
		}

		m_SubCharacterManager.Reset();
		m_CoinManager.Reset();

		m_SceneResourceManager.BatchyIconManager.IconsHide();
		if (m_SceneResourceManager.BatchyIconManager.CheckIconComplete()) {//コンプリートしていたらリセット
			m_SceneResourceManager.BatchyIconManager.CollectedIconReset();//アイコンをリセット
		}
		m_SceneResourceManager.Reset();
	}
}

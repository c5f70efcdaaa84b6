/*
 * Loads game balance values from XML and, given a climbed length, picks the balance unit that
 * governs the current stretch of play. Load or LoadText fills the scalar tuning values, sky
 * thresholds, coin percentages and per-difficulty unit lists through _Load, and Load also reads a
 * separate death-mode list. GetUnit folds the length into one Easy, Normal, Hard cycle. It then
 * reads a per-band index list that CreateUnitSet fills with one random in-range pick per change
 * interval, kept until a new high length enters another band. Lock IDs and LockType, set from
 * outside, force a fixed unit or band, and Reset clears the cached picks and the high-water mark.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace ValrevelSettingTool
{
	public class GameBalanceManager
	{
		//*********************************************************
		// クラス定義
		//*********************************************************

		//サイクル名
		public enum CycleType
		{
			/// <summary>
			/// None is also LockType's "no lock" value and m_LastType's value before any unit has
			/// been picked.
			/// </summary>
			None,
			Easy,
			Normal,
			Hard,
			/// <summary>
			/// Death units come only from their own file. A Death-typed Cycle in the main file is
			/// not kept.
			/// </summary>
			Death,	//デスモード
		}
		
		//*********************************************************
		// カスタムメンバー変数
		//*********************************************************

		static System.Random sRandom;	//ランダムクラス

		//読み込んだ中身
		private float m_fPlayerSpeed;
		private float m_fRockSpeed;
		private float m_fInvincibleTime;
		private float m_fSuperJumpTime;
		private float m_fWaitOverTime;

		private float m_fGameCycleEasyRange;
		private float m_fGameCycleNormalRange;
		private float m_fGameCycleHardRange;
		private float m_fGameCycleChangeInterval;
		private float m_fSkyCycleRange;

		private List<GameBalanceUnit> m_EasyUnits;
		private List<GameBalanceUnit> m_NormalUnits;
		private List<GameBalanceUnit> m_HardUnits;
		private List<GameBalanceUnit> m_DeathUnits;
		private List<GameBalanceCoinUnit> m_CoinPercentages;


		private CycleType m_LastType;
		/// <summary>
		/// High-water mark of the lengths passed to GetUnit. In death mode it instead marks the
		/// start of the current death cycle.
		/// </summary>
		private int m_fLastHeight;	//最後に高度
		/// <summary>
		/// Scratch list reused by CreateUnitSet, first for lock matches and then for each
		/// interval's candidates.
		/// </summary>
		private List<int> m_ReferIndexes;	//参照候補のunitのインデックス
		/// <summary>
		/// Holds one pick per change interval for the Easy band, as indexes into m_EasyUnits.
		/// CreateUnitSet rebuilds it and Reset clears it.
		/// </summary>
		private List<int> m_EasyReferIndexes;	//参照候補のunitのインデックス
		private List<int> m_NormalReferIndexes;	//参照候補のunitのインデックス
		private List<int> m_HardReferIndexes;	//参照候補のunitのインデックス
		private List<int> m_DeathReferIndexes;	//参照候補のunitのインデックス

		/// <summary>
		/// A TypeID here forces one unit for the whole band. Any negative value means unlocked.
		/// </summary>
		private int m_iLockEasyID = -1;
		private int m_iLockNormalID = -1;
		private int m_iLockHardID = -1;
		private bool m_isDebugFlag = false;	//デバッグフラグ

		/// <summary>
		/// When not None, GetUnit draws from this band's list whatever the height.
		/// </summary>
		private CycleType m_LockType = CycleType.None;



		private int m_iDeathModeBuf;
		

		/// <summary>
		/// Null until a Sky element is loaded, and GetCoinPercentageUnit returns null while it is.
		/// </summary>
		GameBalanceSkyUnit m_SkyUnit;

		//ゲーム難易度情報を作成
		public GameBalanceManager()
		{
			// The field is static and replaced by every new manager, so all instances share the
			// newest generator.
			sRandom = new System.Random();

			m_ReferIndexes = new List<int>();
			m_LastType = CycleType.None;
			m_EasyUnits = new List<GameBalanceUnit>();
			m_NormalUnits = new List<GameBalanceUnit>();
			m_HardUnits = new List<GameBalanceUnit>();
			m_DeathUnits = new List<GameBalanceUnit>();
			m_CoinPercentages = new List<GameBalanceCoinUnit>();
			m_EasyReferIndexes = new List<int>();
			m_NormalReferIndexes = new List<int>();
			m_HardReferIndexes = new List<int>();
			m_DeathReferIndexes = new List<int>();
		}

		public List<GameBalanceUnit> EasyUnit
		{
			get { return m_EasyUnits; }
		}

		public List<GameBalanceUnit> NormalUnits
		{
			get { return m_NormalUnits; }
		}

		public List<GameBalanceUnit> HardUnits
		{
			get { return m_HardUnits; }
		}

		public List<GameBalanceUnit> DeathUnits
		{
			get { return m_DeathUnits; }
		}

		public List<GameBalanceCoinUnit> CoinPercentages
		{
			get { return m_CoinPercentages; }
		}

		public int LockEasyID
		{
			get { return m_iLockEasyID; }
			set { m_iLockEasyID = value; }
		}

		public int LockNormalID
		{
			get { return m_iLockNormalID; }
			set { m_iLockNormalID = value; }
		}

		public int LockHardID
		{
			get { return m_iLockHardID; }
			set { m_iLockHardID = value; }
		}

		public float PlayerSpeed
		{
			get { return m_fPlayerSpeed; }
			set { m_fPlayerSpeed = value; }
		}

		public float GameCycleChangeInterval
		{
			get { return m_fGameCycleChangeInterval; }
		}

		public float RockSpeed
		{
			get { return m_fRockSpeed; }
			set { m_fRockSpeed = value; }
		}

		public float InvincibleTime
		{
			get 
			{ 
				// Outside a game scene the raw loaded value is returned. Inside one, the player's
				// correction is added.
				if( GameManager.Instance != null )
				{
					float fInvincibleTime = m_fInvincibleTime;
					PlayerParam param = GameManager.Instance.Player.GetComponent<PlayerSetting>().Param;
					if( param != null )
					{
						fInvincibleTime += param.GetInvincibleTimeCorrect();
					}
					return fInvincibleTime;
				} 
				return m_fInvincibleTime;
			}
			set { m_fInvincibleTime = value; }
		}

		public float SuperJumpTime
		{
			get 
			{ 
				if( GameManager.Instance != null )
				{
					float fSuperJumpTime = m_fSuperJumpTime;
					PlayerParam param = GameManager.Instance.Player.GetComponent<PlayerSetting>().Param;
					if( param != null )
					{
						// The value is scaled before the correction is added: base 1, Reality 1
						// and correction 0.5 give 1 * 2 + 0.5 = 2.5.
						fSuperJumpTime *= (param.Reality+1);
						fSuperJumpTime += param.GetHangTimeCorrect();
					}
					return fSuperJumpTime;
				}
				return m_fSuperJumpTime; 
			}
			set { m_fSuperJumpTime = value; }
		}

		public float WaitOverTime
		{
			get { return m_fWaitOverTime; }
			set { m_fWaitOverTime = value; }
		}

		public float GameCycleEasyRange
		{
			get { return m_fGameCycleEasyRange; }
			set { m_fGameCycleEasyRange = value; }
		}

		public float GameCycleNormalRange
		{
			get { return m_fGameCycleNormalRange; }
			set { m_fGameCycleNormalRange = value; }
		}

		public float GameCycleHardRange
		{
			get { return m_fGameCycleHardRange; }
			set { m_fGameCycleHardRange = value; }
		}

		public float SkyCycleRange
		{
			get { return m_fSkyCycleRange; }
			set { m_fSkyCycleRange = value; }
		}

		public bool DebugFlag
		{
			get { return m_isDebugFlag; }
			set { m_isDebugFlag = value; }
		}

		public CycleType LockType
		{
			get { return m_LockType; }
			set { m_LockType = value; }
		}

		public GameBalanceSkyUnit SkyUnit
		{
			get { return m_SkyUnit; }
		}

		//設定読み込み
		public bool Load( string fileName )
		{
			try
			{
				XmlDocument doc = null;
				//ファイル読込
				//GameBalance.xml

				doc = new XmlDocument();
				// fileName is a Resources path. A missing asset leaves asset null, and the
				// resulting exception is logged and reported as false.
				TextAsset asset = (TextAsset)Resources.Load(fileName,typeof(TextAsset));
				doc.LoadXml( asset.text );

				// Only Load reads the death-mode file. LoadText leaves the death list as it was.
				if( _Load( doc ) )
				{
					//DeathModeデータを作成
					_LoadDeathMode();

					return true;	
				}
			}
			catch( System.Exception e )
			{
				Debug.Log( e.Message );
			}

			return false;
		}

		//設定読み込み
		public bool LoadText( string text )
		{
			try
			{
				XmlDocument doc = null;
				//テキストのロード

				doc = new XmlDocument();
				doc.LoadXml( text );


				if( _Load( doc ) )
				{
					return true;	
				}
			}
			catch( System.Exception e )
			{
				Debug.Log( e.Message );
			}
			
			return false;
		}


		//設定読み込み
		private bool _Load( XmlDocument xmlDoc )
		{
			if (xmlDoc != null)
			{
				// Death units, the sky unit and the scalar settings are not cleared, so any
				// element absent from the document keeps its earlier value.
				m_EasyUnits.Clear();
				m_NormalUnits.Clear();
				m_HardUnits.Clear();
				m_CoinPercentages.Clear();

				// The _Parse* defaults apply only when an element's text fails to parse, not when
				// the element is missing.
				foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
				{
					switch (node.Name)
					{
						case "PlayerSpeed":
							m_fPlayerSpeed = _ParseFloat(node.InnerText, 10);
							break;
						case "RockSpeed":
							m_fRockSpeed = _ParseFloat(node.InnerText, 7);
							break;
						case "InvincibleTime":
							m_fInvincibleTime = _ParseFloat(node.InnerText, 3);
							break;
						case "SuperJumpRange":
							m_fSuperJumpTime = _ParseFloat(node.InnerText, 1);
							break;
						case "WaitOverTime":
							m_fWaitOverTime = _ParseFloat(node.InnerText, 7);
							break;
						case "GameCycleEasyRange":
							m_fGameCycleEasyRange = _ParseFloat(node.InnerText, 200);
							break;
						case "GameCycleNormalRange":
							m_fGameCycleNormalRange = _ParseFloat(node.InnerText, 200);
							break;
						case "GameCycleHardRange":
							m_fGameCycleHardRange = _ParseFloat(node.InnerText, 200);
							break;
						case "GameCycleChangeInterval":
							m_fGameCycleChangeInterval = _ParseFloat(node.InnerText, 20);
							break;
						case "SkyCycleRange":
							m_fSkyCycleRange = _ParseFloat(node.InnerText, 200 );
							break;
						case "Coin":
							{
								GameBalanceCoinUnit unit = new GameBalanceCoinUnit();
								// Layer numbers in the file are one-based, so layer 1 becomes sky
								// type 0. A missing layer attribute throws and fails the whole
								// load.
								unit.SetSkyType( _ParseInt( node.Attributes.GetNamedItem( "layer" ).Value, -1 ) - 1 );
								foreach( XmlNode childNode in node.ChildNodes )
								{
									switch( childNode.Name )
									{
										case "Bronze":
										{
											unit.BronzePercentage = _ParseInt( childNode.InnerText, 100 );
											break;
										}
										case "Silver":
										{
											unit.SilverPercentage = _ParseInt( childNode.InnerText, 0 );
											break;
										}
										case "Gold":
										{
											unit.GoldPercentage = _ParseInt( childNode.InnerText, 0 );
											break;
										}
									}
								}
								m_CoinPercentages.Add( unit );
							}
							break;
						case "Sky":
							{
								//ゲームモード
								m_SkyUnit = new GameBalanceSkyUnit();
								// Each Sky element creates a fresh sky unit, so a later Sky
								// element discards earlier thresholds. Children missing from it
								// keep the class defaults (90, 180, 360, 480), not the parse
								// fallbacks below.
								foreach (XmlNode childNode in node.ChildNodes)
								{
									switch (childNode.Name)
									{
										case "LowLayer":
											m_SkyUnit.LowLayerH = _ParseInt(childNode.InnerText, 90);
											break;
										case "HighLayer":
											m_SkyUnit.HighLayerH = _ParseInt(childNode.InnerText,210 );
											break;
										case "Aerosphere":
											m_SkyUnit.AerosphereH = _ParseInt(childNode.InnerText, 450);
											break;
										case "Space":
											m_SkyUnit.SpaceH = _ParseInt(childNode.InnerText, 1020);
											break;
									}
								}
							}
							break;
						case "Cycle":
							{
								//ゲームモード
								GameBalanceUnit unit = new GameBalanceUnit();
								// The id attribute is required, and a missing one throws. TypeID
								// is optional; it is what the lock IDs and the settings popup
								// match against.
								unit.ID = _ParseInt(node.Attributes.GetNamedItem("id").Value, -1);
                                if (node.Attributes.GetNamedItem("TypeID") != null)
                                {
                                    unit.TypeID = _ParseInt(node.Attributes.GetNamedItem("TypeID").Value, -1);
                                }
								foreach (XmlNode childNode in node.ChildNodes)
								{
									switch (childNode.Name)
									{
										case "Type":
											// Enum.Parse is case-sensitive here and throws on an
											// unknown name, which aborts the load.
											unit.Type = (CycleType)Enum.Parse(typeof(CycleType), childNode.InnerText);
											break;
										case "Name":
											unit.Title = childNode.InnerText;
											break;
										case "Description":
											unit.Description = childNode.InnerText;
											break;
										case "LimitPlayCount":
											unit.LimitPlayCount = _ParseInt(childNode.InnerText, 0);
											break;
										case "LimitHighRange":
											unit.LimitHighRange = _ParseInt(childNode.InnerText, 0);
											break;
										case "LimitLowRange":
											unit.LimitLowRange = _ParseInt(childNode.InnerText, 0);
											break;
										case "RockCreateTime":
											unit.RockCreateTime = _ParseFloat(childNode.InnerText, 3);
											break;
										case "HoleCount":
											unit.HoleCount = _ParseInt( childNode.InnerText,3);
											break;
										case "TrapCount":
											unit.TrapCount = _ParseInt(childNode.InnerText,3);
											break;
										case "BananaAppearRange":
											unit.BananaAppearRange = _ParseInt( childNode.InnerText, 60 );
											break;
										case "BatchyIconRange":
											unit.BatchyIconRange = _ParseInt( childNode.InnerText, 60 );
											break;
										case "LackyBananaPercentage":
											unit.LackyBananaPercentage = _ParseInt(childNode.InnerText, 10);
											break;
										case "HoleNearTrap":
											unit.HoleNearTrap = _ParseBool(childNode.InnerText, false);
											break;
										case "BounceRockCreateTime":
											unit.BounceRockCreateTime = _ParseFloat(childNode.InnerText, 0f);
											break;
										case "JumpingRockCreateTime":
											unit.JumpingRockCreateTime = _ParseFloat(childNode.InnerText, 0f);
											break;
										case "SubcharCount":
											unit.SubcharCount = _ParseInt(childNode.InnerText, 3);
											break;
									}
								}

								// Units of any other type, including Death and None, are parsed
								// but not kept.
								switch (unit.Type)
								{
									case CycleType.Easy:
										m_EasyUnits.Add(unit);
										break;
									case CycleType.Normal:
										m_NormalUnits.Add(unit);
										break;
									case CycleType.Hard:
										m_HardUnits.Add(unit);
										break;
								}
							}
							break;
					}
				}
				return true;
			}
			return false;
		}

		//デスモード用の読み込み
		private void _LoadDeathMode()
		{
			// Any failure is swallowed, leaving the death list with whatever cycles were added
			// before it.
			try
			{
				XmlDocument doc = null;
				//ファイル読込

				m_DeathUnits.Clear();

				doc = new XmlDocument();
				// Always reads this fixed resource, whatever file was passed to Load.
				TextAsset asset = (TextAsset)Resources.Load("Data/DeathBalance",typeof(TextAsset));
				doc.LoadXml( asset.text );

				foreach (XmlNode node in doc.DocumentElement.ChildNodes)
				{
					switch (node.Name)
					{
						case "Cycle":
							{
								GameBalanceUnit unit = new GameBalanceUnit();

								foreach (XmlNode childNode in node.ChildNodes)
								{
									switch (childNode.Name)
									{
										case "Type":
											unit.Type = (CycleType)Enum.Parse(typeof(CycleType), childNode.InnerText);
											break;
										case "Name":
											unit.Title = childNode.InnerText;
											break;
										case "Description":
											unit.Description = childNode.InnerText;
											break;
										case "LimitPlayCount":
											unit.LimitPlayCount = _ParseInt(childNode.InnerText, 0);
											break;
										case "LimitHighRange":
											unit.LimitHighRange = _ParseInt(childNode.InnerText, 0);
											break;
										case "LimitLowRange":
											unit.LimitLowRange = _ParseInt(childNode.InnerText, 0);
											break;
										case "RockCreateTime":
											unit.RockCreateTime = _ParseFloat(childNode.InnerText, 3);
											break;
										case "HoleCount":
											unit.HoleCount = _ParseInt( childNode.InnerText,3);
											break;
										case "TrapCount":
											unit.TrapCount = _ParseInt(childNode.InnerText,3);
											break;
										case "BananaAppearRange":
											unit.BananaAppearRange = _ParseInt( childNode.InnerText, 60 );
											break;
										case "BatchyIconRange":
											unit.BatchyIconRange = _ParseInt( childNode.InnerText, 60 );
											break;
										case "LackyBananaPercentage":
											unit.LackyBananaPercentage = _ParseInt(childNode.InnerText, 10);
											break;
										case "HoleNearTrap":
											unit.HoleNearTrap = _ParseBool(childNode.InnerText, false);
											break;
										case "BounceRockCreateTime":
											unit.BounceRockCreateTime = _ParseFloat(childNode.InnerText, 0f);
											break;
										case "JumpingRockCreateTime":
											unit.JumpingRockCreateTime = _ParseFloat(childNode.InnerText, 0f);
											break;
										case "SubcharCount":
											unit.SubcharCount = _ParseInt(childNode.InnerText, 3);
											break;
									}
								}

								// Every Cycle is kept regardless of its Type element.
								m_DeathUnits.Add(unit);
							}
							break;
					}
				}
			}
			catch
			{
			}
		}


		/// <summary>
		///	戻る時のリセット
		/// </summary>
		public void Reset()
		{
			// Death-mode state (m_deathbuf), the lock IDs and LockType all survive a reset.
			m_EasyReferIndexes.Clear();
			m_NormalReferIndexes.Clear();
			m_HardReferIndexes.Clear();
			m_LastType = CycleType.None;
			m_fLastHeight = 0;
		}

		/// <summary>
		///  難易度のサイクル幅
		/// </summary>
		public float GetTotalCycleRange()
		{
			// With all three ranges at 200 this is 600, the length of one Easy, Normal, Hard
			// cycle.
			return m_fGameCycleEasyRange + m_fGameCycleNormalRange + m_fGameCycleHardRange;
		}
		
		/// <summary>
		///  指定高度の空コイン割合情報を取得
		/// </summary>
		public GameBalanceCoinUnit GetCoinPercentageUnit( int height )
		{
			if( m_SkyUnit != null )
			{
				// Returns the first coin entry whose Type equals the band for height, or null when
				// no entry matches.
				SkyManager.Kind kind = m_SkyUnit.GetSkyKind( height );
				for( int i = 0; i < m_CoinPercentages.Count; ++i )
				{
					if( m_CoinPercentages[ i ].Type == kind )
					{
						return m_CoinPercentages[ i ];
					}
				}
			}
			return null;
		}

		//デスモード用のユニットを取得
		GameBalanceUnit GetDeathUnit( int length, int playCount )
		{
			int iIndex = 0;

			// With no death units (after LoadText only, or a failed death load) there is no unit
			// to return.
			if( m_DeathUnits.Count == 0 )
			{
				return null;
			}

			// Built once and never reset. Slot 0 is unit 0, slots 1 and 2 are random units, and
			// any further slots stay 0, so every death cycle replays the same picks.
			if( m_deathbuf == null )
			{
				m_deathbuf = new int[Math.Max( 3, m_DeathUnits.Count )];
				m_deathbuf[0] = 0;
				m_deathbuf[1] = GameManager.Random.Next( 0, m_DeathUnits.Count );
				m_deathbuf[2] = GameManager.Random.Next( 0, m_DeathUnits.Count );
			}			
			else
			{
				// Moves the cycle start forward by one full period (interval times unit count)
				// once length has passed it; the call that creates the buffer never advances it.
				// Example with interval 20, three units and start 0: length 70 exceeds 60, so the
				// start becomes 60 and the index is (70 - 60) / 20 = 0.
				if( length - m_fLastHeight > ( m_fGameCycleChangeInterval * m_DeathUnits.Count ) )
				{
					m_fLastHeight += (int)(m_fGameCycleChangeInterval * m_DeathUnits.Count);
				}
			
			}

			iIndex = (length - m_fLastHeight) / (int)m_fGameCycleChangeInterval;

			// A jump of more than one period in a single call can leave the index out of range,
			// and it then falls back to slot 0.
			if( iIndex < 0 || iIndex >= m_DeathUnits.Count )
			{
				iIndex = 0;
			}

			return m_DeathUnits[m_deathbuf[iIndex]];
		}

		int[] m_deathbuf; //次の２つを固定化しておく

		//サイクルセットを作成
		void CreateUnitSet( List<GameBalanceUnit> list, List<int> indexes, CycleType type, int modeLength )
		{
			int iStartLength = 0;
			bool isLock = false;
            // modeLength is the band's range. With range 200 and interval 20 the set holds 10
            // picks, one per interval.
            int iUnitCount = modeLength / (int)m_fGameCycleChangeInterval;

			//候補を作る。
			m_ReferIndexes.Clear();

			//高度の始まりを設定する
			if( type == CycleType.Normal )
			{
				// iStartLength is the band's offset within one cycle, so the candidate lengths
				// below are cycle-relative heights.
				iStartLength += (int)m_fGameCycleEasyRange;
			}
			else if( type == CycleType.Hard )
			{
				iStartLength += (int)(m_fGameCycleEasyRange + m_fGameCycleNormalRange);
			}

			//固定バナナの制御
			if( m_iLockNormalID >= 0 )
			{
				// Locks are checked Normal, Hard, then Easy. Each one applies when its band is
				// either the height's band or LockType, and it searches the list passed in by
				// TypeID. Only the first index found is used.
				if( type == CycleType.Normal ||
				   LockType == CycleType.Normal )
				{
					for( int i = 0; i < list.Count; ++i )
					{
						if( list[ i ].TypeID == m_iLockNormalID )
						{
							m_ReferIndexes.Add( i );
							isLock = true;
							break;
						}
					}
				}
			}

			//固定バナナの制御
			if( m_iLockHardID >= 0 )
			{
				if( type == CycleType.Hard||
				   LockType == CycleType.Hard )
				{
					for( int i = 0; i < list.Count; ++i )
					{
						if( list[ i ].TypeID == m_iLockHardID )
						{
							m_ReferIndexes.Add( i );
							isLock = true;
							break;
						}
					}
				}
			}	

			//固定バナナの制御
			if( m_iLockEasyID >= 0 )
			{
				if( type == CycleType.Easy ||
				   LockType == CycleType.Easy )
				{
					for( int i = 0; i < list.Count; ++i )
					{
						if( list[ i ].TypeID == m_iLockEasyID )
						{
							m_ReferIndexes.Add( i );
							isLock = true;
							break;
						}
					}
				}
			}

			//リミットによって候補を絞る
			indexes.Clear();
			// A lock fills every interval with the same unit.
			if( isLock )
			{
				//固定
				for( int j = 0; j < iUnitCount; ++j )
				{
					indexes.Add( m_ReferIndexes[0] );
				}
			}
			else
			{
				//リミットによって候補を絞る
				for( int j = 0; j < iUnitCount; ++j )
				{
					//リミットによって候補を絞る
					m_ReferIndexes.Clear();
					// The candidate length is the cycle-relative height at the start of interval
					// j: for Normal with EasyRange 200 and interval 20, j = 3 gives 260.
					int iLength = (int)(iStartLength + m_fGameCycleChangeInterval * j );
					for( int i = 0; i < list.Count; ++i )
					{
						if( list[ i ].BitweenRange( iLength ) )
						{
							m_ReferIndexes.Add( i );
						}
					}
				
					//候補があればその中からランダムで決定
					if( m_ReferIndexes.Count > 0  )
					{
						// Each interval draws its own random candidate, so neighbouring intervals
						// can repeat or differ.
						int iIndex = sRandom.Next( 0, m_ReferIndexes.Count );
						indexes.Add( m_ReferIndexes[ iIndex ] );
					}
					else
					{
						// When no unit is in range for that height, index 0 of the list is used.
						indexes.Add( 0 );
					}
				}
			}
		}


		//ゆにっとを取得
		public GameBalanceUnit GetUnit( int length, int playCount )
		{
			// Negative lengths are treated as 0, so the modulo below never gives a negative
			// height.
			if( length < 0 )
			{
				length = 0;
			}


			//デスモードかどうか
			if( StatusManager.Instance.IsDeathMode )
			{
				// Death mode skips the band logic, and m_fLastHeight then moves only by
				// GetDeathUnit's period steps.
				return GetDeathUnit( length, playCount );
			}

			//ロックいるか？
			if( StatusManager.Instance.PlayCounterManager.LockPlayCounter != -1 )
			{
				playCount = StatusManager.Instance.PlayCounterManager.LockPlayCounter;
			}

			//ゲームモードの高度の幅を取得
			int iModeLength = (int)GetTotalCycleRange();
			// A total range of 0 would make the modulo below divide by zero, so null is returned
			// instead.
			if( iModeLength == 0 )
			{
				//エラーリターン
				return null;
			}

			//幅の中で現在の高度を取得
			int iGameModeHeight = ( length % iModeLength );

			// Example with ranges of 200 each and interval 20: length 1450 gives height 1450 % 600
			// = 250, which is Normal, and pick index (250 - 200) / 20 = 2.
			CycleType type = CycleType.None;

			List<GameBalanceUnit>	list = null;
			List<int>				indexes = null;
			int						iStartHeight;
			int 					iIndex;

			//current mode
			type = _GetType( iGameModeHeight );

			//今の状態によって定義情報を選択する
			if( type == CycleType.Easy  )
			{
				list = m_EasyUnits;
				indexes = m_EasyReferIndexes;
				// iStartHeight holds the band's range, not its start, and CreateUnitSet uses it to
				// size the pick list.
				iStartHeight = (int)m_fGameCycleEasyRange;
				iIndex = iGameModeHeight / (int)m_fGameCycleChangeInterval;
			}
			else if( type == CycleType.Normal )
			{
				list = m_NormalUnits;
				indexes = m_NormalReferIndexes;
				iStartHeight = (int)m_fGameCycleNormalRange;
				iIndex = (int)(iGameModeHeight - m_fGameCycleEasyRange) / (int)m_fGameCycleChangeInterval ;
			}
			else
			{
				list = m_HardUnits;
				indexes = m_HardReferIndexes;
				iStartHeight = (int)m_fGameCycleHardRange;
				iIndex = (int)(iGameModeHeight - m_fGameCycleEasyRange - m_fGameCycleNormalRange ) / (int)m_fGameCycleChangeInterval ;
			}

			//レンジロックされているかをチェック
			if( LockType != CycleType.None )
			{
				// LockType swaps the list and its cache but keeps iIndex from the real band, so
				// the position within the locked band still follows the current height.
				if( LockType == CycleType.Easy )
				{
					list = m_EasyUnits;
					indexes = m_EasyReferIndexes;
				}
				else if( LockType == CycleType.Normal )
				{
					list = m_NormalUnits;
					indexes = m_NormalReferIndexes;
				}
				else
				{
					list = m_HardUnits;
					indexes = m_HardReferIndexes;
				}
			}

			//モードの切り替え時に参照候補リストも作り替える
			if( ( type != m_LastType && length > m_fLastHeight) || indexes.Count == 0 )
			{
				// Picks are rebuilt on entering a different band at a new high length, or when the
				// cache is empty. Dropping back below the high-water mark reuses the old picks,
				// while each new cycle rebuilds every band with fresh random picks.
				CreateUnitSet( list, indexes, type, iStartHeight );
			}

			GameBalanceUnit unit = null;
			//目的のアイテムを取得する
			try
			{
				// The modulo keeps the index inside the cache. Any exception, such as a modulo by
				// zero when the band range is shorter than one interval, leaves unit null.
				unit = list[ indexes[ (iIndex)%indexes.Count ] ];
			}
			catch
			{
			}

			//現在位置の高度を記録する
			if( length > m_fLastHeight )
			{
				// Only increasing lengths move the high-water mark and the last band.
				m_fLastHeight = length;
				m_LastType = type;
			}

			if( unit == null )
			{
				// This fallback needs at least one Easy unit to be loaded.
				unit = m_EasyUnits[0];
			}

			return unit;
		}

		CycleType _GetType( int length )
		{
			// With ranges of 200 each, heights 0 to 199 are Easy, 200 to 399 are Normal, and 400
			// and above are Hard.
			if( length >= m_fGameCycleEasyRange + m_fGameCycleNormalRange )
			{
				return CycleType.Hard;
			}
			else if( length >= m_fGameCycleEasyRange )
			{
				return CycleType.Normal;
			}
			return CycleType.Easy;
		}


		///  以下は内部関数です
		int _ParseInt( string text, int def )
		{
			int iValue = 0;
			// Parsing uses the current culture, and unparsable or null text gives def.
			if (Int32.TryParse(text, out iValue))
			{
				return iValue;
			}
			return def;
		}

		float _ParseFloat(string text, float def)
		{
			float fValue = 0.0f;
			// Invariant culture with exponents and thousands separators, so "1,000.5" reads as
			// 1000.5 whatever the device locale.
			if (float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
			{
				return fValue;
			}
			return def;
		}

		bool _ParseBool(string text, bool def)
		{
			bool bValue = def;
			// Accepts "true" or "false" in any letter case. Anything else gives def.
			if (bool.TryParse(text, out bValue))
			{
				return bValue;
			}
			return def;
		}
		
		
				
		//テキストデータを取得する	
		public override string ToString()
		{
			// Death units, coin entries and sky thresholds are left out of this dump.
			string text = string.Empty;
			text += "Class Name:GameBalanceManager\n";

			text += "PlayerSpeed:" + m_fPlayerSpeed + "\n";
			text += "RockSpeed:" + m_fRockSpeed + "\n";
			text += "InvincibleTime:" + m_fInvincibleTime + "\n";
			text += "SuperJumpTime:" + m_fSuperJumpTime + "\n";
			text += "WaitOverTime:" + m_fWaitOverTime + "\n";
			text += "GameCycleEasyRange:" + m_fGameCycleEasyRange + "\n";
			text += "GameCycleNormalRange:" + m_fGameCycleNormalRange + "\n";
			text += "GameCycleHardRange:" + m_fGameCycleHardRange + "\n";
			text += "GameCycleChangeInterval:" + m_fGameCycleChangeInterval + "\n";
			text += "SkyCycleRange:" + m_fSkyCycleRange + "\n";

			for (int i = 0; i < m_EasyUnits.Count; ++i)
			{
				text += "******************\n";
				text += m_EasyUnits[i] + "\n";
				text += "******************\n";
			}

			for (int i = 0; i < m_NormalUnits.Count; ++i)
			{
				text += "******************\n";
				text += m_NormalUnits[i] + "\n";
				text += "******************\n";
			}

			for (int i = 0; i < m_HardUnits.Count; ++i)
			{
				text += "******************\n";
				text += m_HardUnits[i] + "\n";
				text += "******************\n";
			}

			return text;
		}


	
	}
}

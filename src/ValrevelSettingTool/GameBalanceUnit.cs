/*
 * Holds one row of game-balance settings: play limits, rock, hole and trap values, spawn ranges
 * and text. Most properties store and return their field unchanged. BananaAppearRange,
 * BatchyIconRange and SubcharCount getters change their result using StatusManager's
 * GameCycleChangeInterval and the current player's PlayerParam corrections. The two BitweenRange
 * overloads test a value or an interval against the low and high limits. ToString dumps the raw
 * stored fields.
 */
using UnityEngine;
namespace ValrevelSettingTool
{
    /// <summary>
    /// In both BitweenRange overloads a limit of 0 means that side is open, and 0 or less on both
    /// sides lets everything pass. The int overload treats the low limit as inclusive and the high
    /// limit as exclusive: with low 100 and high 300, 100 and 299 pass but 300 fails. It switches
    /// to a one-sided check only when a limit equals exactly 0.
    /// </summary>
    public class GameBalanceUnit
    {
        /// <summary>
        /// ゲームバランス情報ユニットクラス
        /// </summary>
        // ID
        private int m_ID;
        // 種類ID
        private int m_iTypeID;
        // 制限タイプ
        private GameBalanceManager.CycleType m_Type;
        // プレイ回数の制限
        private int m_iLimitPlayCount;
        // 制限範囲(高い方) 0は制限範囲がない
        private int m_iLimitHighRange;
        // 制限範囲(低い方) 0は制限範囲がない
        private int m_iLimitLowRange;
        // 岩石生成間隔
        private float m_fRockCreateTime;
        // 穴の数
        private int m_iHoleCount;
        // トラップの数
        private int m_iTrapCount;
        // バナナ出現範囲 m
        private int m_iBananaAppearRange;
        // バッチ出現範囲 m
        private int m_iBatchyIconRange;
        // ラッキーバナナ確率
        private int m_iLackyBananaPercentage;
        // 穴がトラップの隣に来るかどうか
        private bool m_isHoleNearTrap;
        // 岩石生成間隔(バウンス)
        private float m_fBounceRockCreateTime;
        // 岩石生成間隔(ジャンプ)
        private float m_fJumpingRockCreateTime;
        // サブキャラの数
        private float m_fSubcharCount;
        // タイトル
        private string m_Title;
        // 説明
        private string m_Description;

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            // Setters in this class store the value as given; any adjustment happens only in the
            // three computed getters.
            set { m_ID = value; }
        }

        /// <summary>
        /// 種類ID
        /// </summary>
        public int TypeID
        {
            get { return m_iTypeID; }
            set { m_iTypeID = value; }
        }

        /// <summary>
        /// 制限タイプ
        /// </summary>
        public GameBalanceManager.CycleType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// プレイ回数の制限
        /// </summary>
        public int LimitPlayCount
        {
            get { return m_iLimitPlayCount; }
            set { m_iLimitPlayCount = value; }
        }

        /// <summary>
        /// 制限範囲(高い方) 0は制限範囲がない
        /// </summary>
        public int LimitHighRange
        {
            get { return m_iLimitHighRange; }
            set { m_iLimitHighRange = value; }
        }

        /// <summary>
        /// 制限範囲(低い方) 0は制限範囲がない
        /// </summary>
        public int LimitLowRange
        {
            get { return m_iLimitLowRange; }
            set { m_iLimitLowRange = value; }
        }

        /// <summary>
        ///   岩石生成間隔
        /// </summary>
        public float RockCreateTime
        {
            get { return m_fRockCreateTime; }
            set { m_fRockCreateTime = value; }
        }

        /// <summary>
        /// 穴の数
        /// </summary>
        public int HoleCount
        {
            get { return m_iHoleCount; }
            set { m_iHoleCount = value; }
        }

        /// <summary>
        /// トラップの数
        /// </summary>
        public int TrapCount
        {
            get { return m_iTrapCount; }
            set { m_iTrapCount = value; }
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>
        /// 説明
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// バナナの出現範囲
        /// </summary>
        public int BananaAppearRange
        {
            get
            {
                // The stored value only acts as a switch. Any positive value returns
                // GameCycleChangeInterval cut down to an int, otherwise 0; for example, stored 50
                // with an interval of 120.7 returns 120.
                if(m_iBananaAppearRange > 0)
                {
                    return (int)(StatusManager.Instance.BalanceManager.GameCycleChangeInterval);
                }
                return 0;
            }
            // Stores the raw value, and ToString prints that raw value.
            set { m_iBananaAppearRange = value; }
        }

        /// <summary>
        /// バッチ出現範囲
        /// </summary>
        public int BatchyIconRange
        {
            get 
            {
                // With a GameManager, the stored range is turned into a cycle-based count; without
                // one the raw stored value is returned.
                if (GameManager.Instance != null)
                {
                    // キャラクターの特性によって増加
                    float range = m_iBatchyIconRange;
                    // The player object must carry a PlayerSetting component here.
                    PlayerParam param = GameManager.Instance.Player.GetComponent<PlayerSetting>().Param;
                    // The range is scaled by 1 plus the character's correction, then
                    // GameCycleChangeInterval is divided by it. Example: stored 40 with correction
                    // 0.25 gives 50, and an interval of 200 returns 4. A range of 0 returns 0 and
                    // avoids dividing by zero.
                    if (param != null)
                        range = (int)range * (1f + param.GetBatchyCorrect());
                    // バッチの出現範囲を周回数で割ることで、バッチが出現する周回数を返す
                    if (range != 0)
                        return (int)(StatusManager.Instance.BalanceManager.GameCycleChangeInterval / range);
                    else
                        return 0;
                }
                
                return m_iBatchyIconRange;
            }
            set 
            { 
                m_iBatchyIconRange = value; 
            }
        }

        /// <summary>
        /// ラッキーバナナの確率
        /// </summary>
        public int LackyBananaPercentage
        {
            get { return m_iLackyBananaPercentage; }
            set { m_iLackyBananaPercentage = value; }
        }

        /// <summary>
        /// 穴がトラップの隣に来るかどうか
        /// </summary>
        public bool HoleNearTrap
        {
            get { return m_isHoleNearTrap; }
            set { m_isHoleNearTrap = value; }
        }

        /// <summary>
        /// 岩石生成間隔(バウンス)
        /// </summary>
        public float BounceRockCreateTime
        {
            get { return m_fBounceRockCreateTime; }
            set { m_fBounceRockCreateTime = value; }
        }

        /// <summary>
        /// 岩石生成間隔(ジャンプ)
        /// </summary>
        public float JumpingRockCreateTime
        {
            get { return m_fJumpingRockCreateTime; }
            set { m_fJumpingRockCreateTime = value; }
        }

        /// <summary>
        /// サブキャラの数
        /// </summary>
        public float SubcharCount
        {
            get
            {
                if (GameManager.Instance != null)
                {
                    // キャラクターの特性によって増加
                    float count = m_fSubcharCount;
                    PlayerParam param = GameManager.Instance.Player.GetComponent<PlayerSetting>().Param;
                    if (param != null)
                        count += param.GetSubCharCorrect();
                    // The correction is added and the sum cut to a whole number: stored 2 with
                    // correction 1.5 gives 3.5 and returns 3.
                    return (int)count;
                }

                // Without a GameManager the stored value is returned as is, fractions included.
                return m_fSubcharCount;
            }
            set { m_fSubcharCount = value; }
        }


        #region Public Functions
        /// <summary>
        /// 指定の値が範囲内にあるかどうかを調べる
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public bool BitweenRange(int range)
        {
            // 範囲指定が０の場合素通り
            if (m_iLimitHighRange <= 0 && m_iLimitLowRange <= 0)
                return true;

            // 高いまたは低いに０が設定されているかどうかで調べ方を減らす
            if (m_iLimitLowRange == 0)
                return range < m_iLimitHighRange;
            else if (m_iLimitHighRange == 0)
                return range >= m_iLimitLowRange;
            else
                return (range < m_iLimitHighRange && range >= m_iLimitLowRange);
        }

        /// <summary>
        /// 指定の値の間が範囲内にあるかどうかを調べる
        /// </summary>
        /// <param name="low"></param>
        /// <param name="high"></param>
        /// <returns></returns>
        public bool BitweenRange(float low, float high)
        {
            // 範囲指定が０の場合素通り
            if (m_iLimitHighRange <= 0 && m_iLimitLowRange <= 0)
                return true;

            // 下限がない場合は上限の値より低いかどうか
            if (m_iLimitLowRange <= 0)
            {
                // The float overload asks whether the interval from low to high touches the
                // limits, with both ends inclusive. With only a high limit of 300, (250, 400)
                // passes because 250 ≤ 300. (350, 400) fails this test and then fails the checks
                // below as well.
                if (low <= m_iLimitHighRange || high <= m_iLimitHighRange)
                    return true;
            }

            // 上限がない場合は下限の値より高いかどうか
            if (m_iLimitHighRange <= 0)
            {
                // With only a low limit of 100, the interval passes if either end is at least 100;
                // (50, 80) fails here and below.
                if (low >= m_iLimitLowRange || high >= m_iLimitLowRange)
                    return true;
            }

            // 下限と上限に挟まっているかどうか
            if (low <= m_iLimitLowRange && high >= m_iLimitLowRange || low <= m_iLimitHighRange && high >= m_iLimitHighRange || low >= m_iLimitLowRange && high <= m_iLimitHighRange)
                return true;

            // Reached when the interval neither crosses a limit nor lies between them. With low
            // 100 and high 300: (50, 150) crosses 100 and (150, 250) lies inside, so both return
            // true above, while (310, 400) ends here.
            return false;
        }

        /// <summary>
        /// Prints one "Name:value" line per stored field, using raw fields rather than getter
        /// results, so BatchyIconRange shows the stored range and not the computed count. TypeID,
        /// Title and Description are not included.
        /// </summary>
        public override string ToString ()
        {
            string str = string.Empty;
            str += "Class Name:GameBalanceUnit\n";
            str += "ID:" + m_ID + "\n";
            str += "Type:" + m_Type + "\n";
            str += "LimitPlayCount:" + m_iLimitPlayCount + "\n";
            str += "LimitHighRange:" + m_iLimitHighRange + "\n";
            str += "LimitLowRange:" + m_iLimitLowRange + "\n";
            str += "RockCreateTime:" + m_fRockCreateTime + "\n";
            str += "HoleCount:" + m_iHoleCount + "\n";
            str += "TrapCount:" + m_iTrapCount + "\n";
            str += "BananaAppearRange:" + m_iBananaAppearRange + "\n";
            str += "BatchyIconRange:" + m_iBatchyIconRange + "\n";
            str += "LackyBananaPercentage:" + m_iLackyBananaPercentage + "\n";
            str += "HoleNearTrap:" + m_isHoleNearTrap + "\n";
            str += "BounceRockCreateTime:" + m_fBounceRockCreateTime + "\n";
            str += "JumpingRockCreateTime:" + m_fJumpingRockCreateTime + "\n";
            str += "SubcharCount:" + m_fSubcharCount + "\n";
            return str;
        }
        #endregion
    }
}

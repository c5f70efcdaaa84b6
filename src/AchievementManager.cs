/*
 * Holds the achievement list. Awake reads definitions from the Data/AchievementData CSV text
 * resource into m_Datas and marks as Finish the IDs stored in GameData's RewardedAchievement
 * string; pause and quit write the Finish IDs back into that string. UpdateAchievement moves Lock
 * entries to Unlock by comparing each entry's Genre threshold with counters read from
 * StatusManager. For display, m_Mode picks the view. Mode.All pages through m_SortDatas, which
 * SortDatas must fill before GetDatas, while the pickup modes page through m_Datas and keep only
 * the first one or two non-finished entries of each run of equal Genre. GetDataNum and
 * GetMaxPageNum size the pages by the same mode rules.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// All lists every entry in sorted order. PickUp keeps only the first non-finished entry of
	/// each consecutive run of entries sharing a Genre in file order, and PickUpTwo keeps up to
	/// two.
	/// </summary>
	public enum Mode
	{
		All = 0,
		PickUp = 1,
		PickUpTwo = 2,
	};

    #region UnityDelegateFunc

    private void Awake()
    {
        // Created empty here and filled only by SortDatas, so in Mode.All GetDatas yields an empty
        // page until SortDatas has run.
        m_SortDatas = new List<AchievementData>();
        _LoadData();
    }

	// Update is called once per frame
	void Update () 
    {
	}

    #endregion

    #region UnityDelegateEventFunc

    /// <summary>
    /// Finish IDs are also saved when the app is paused, since a paused mobile app can be closed
    /// without OnApplicationQuit being called.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause == true)
        {
            _SaveData(_GetSavePath("achievementFinishData.csv"));
        }
    }

    void OnApplicationQuit()
    {
        _SaveData(_GetSavePath("achievementFinishData.csv"));
    }

    #endregion

    /// <summary>
    /// Puts every entry back to Lock, Finish entries included. Only memory changes, so the next
    /// save writes an empty RewardedAchievement string, and m_SortDatas keeps its old order until
    /// SortDatas runs again.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < m_Datas.Count; ++i)
        {
            m_Datas[i].Status = AchievementData.DataStatus.Lock;
        }
    }

    /// <summary>
    /// Mode.All counts only Unlock entries, not Finish ones; the pickup modes count Unlock entries
    /// among those the pickup rule would show.
    /// </summary>
    public int GetUnlockDataCount()
    {
        if (m_Mode == Mode.All)
        {
            return _GetAllUnlockDataCount();
        }
        else
        {
            return _GetPickupUnlockDataCount();
        }
    }

    public int GetDataNum()
    {
        if (m_Mode == Mode.All)
        {
            return _GetAllDataNum();
        }
        else
        {
            return _GetPickupDataNum();
        }
    }

    /// <summary>
    /// Counts Unlock and Finish entries over all data whatever the mode, unlike GetUnlockDataCount.
    /// Returns 0 when no data is loaded.
    /// </summary>
    public int GetAllUnlockDataCount()
    {
        int count = 0;
        if (m_Datas != null)
        {
            for (int i = 0; i < m_Datas.Count; ++i)
            {
                if (m_Datas[i].Status == AchievementData.DataStatus.Unlock
                    || m_Datas[i].Status == AchievementData.DataStatus.Finish)
                {
                    count += 1;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Ceiling of GetDataNum over the page size, with at least one page even when empty: 25 entries
    /// at 10 per page gives (24 / 10) + 1 = 3, 20 gives 2, and 0 gives 1. m_MaxNumWithPage is
    /// expected to be above zero.
    /// </summary>
    public int GetMaxPageNum()
    {
        int num = 0;

        num = GetDataNum();

        if (num == 0)
        {
            return 1;
        }
        return ((num - 1) / m_MaxNumWithPage) + 1;
    }

    /// <summary>
    /// With reset, rebuilds m_SortDatas in the order Unlock, then Lock, then Finish (only when
    /// m_isShowFinishedData). Without reset, the existing order is kept and newly unlocked entries
    /// are moved up to the end of the unlocked block.
    /// </summary>
    public void SortDatas(bool reset = true)
    {
        if (m_SortDatas != null)
        {
            if (reset == true)
            {
                m_SortDatas.Clear();

                // Only Mode.All refills the list; in the pickup modes it is left empty, because
                // GetDatas reads m_Datas there.
                if (m_Mode == Mode.All)
                {
                    for (int i = 0; i < m_Datas.Count; ++i)
                    {
                        if (m_Datas[i].Status == AchievementData.DataStatus.Unlock)
                        {
                            m_SortDatas.Add(m_Datas[i]);
                        }
                    }

                    // Any status other than Unlock and Finish lands in this middle group, in file
                    // order.
                    for (int i = 0; i < m_Datas.Count; ++i)
                    {
                        if (m_Datas[i].Status != AchievementData.DataStatus.Unlock
                            && m_Datas[i].Status != AchievementData.DataStatus.Finish)
                        {
                            m_SortDatas.Add(m_Datas[i]);
                        }
                    }

                    for (int i = 0; i < m_Datas.Count; ++i)
                    {
                        if (m_Datas[i].Status == AchievementData.DataStatus.Finish && m_isShowFinishedData == true)
                        {
                            m_SortDatas.Add(m_Datas[i]);
                        }
                    }
                }
            }
            else
            {
                // Keeps the current order and only pulls up Unlock entries that sit after the
                // first entry that is neither Unlock nor Finish. unlockCount becomes that entry's
                // index, the next free slot, and each later Unlock entry moves there while the
                // entries between shift one place right. Example: [Unlock, Lock A, Lock B, Unlock
                // X] sets unlockCount to 1, then X at index 3 moves to 1, giving [Unlock, X, Lock
                // A, Lock B] and unlockCount 2. Entries before that first one, and Finish entries
                // after it, stay put.
                bool bCheck = false;
                int unlockCount = -1;

                for (int i = 0; i < m_SortDatas.Count; ++i)
                {
                    if (bCheck == true)
                    {
                        if (m_SortDatas[i].Status == AchievementData.DataStatus.Unlock)
                        {
                            var data = m_SortDatas[i];
                            // unlockCount is at least 0 here because bCheck is set only together
                            // with it.
                            for(int j = i; j > unlockCount; --j)
                            {
                                m_SortDatas[j] = m_SortDatas[j - 1];
                            }
                            m_SortDatas[unlockCount] = data;

                            unlockCount ++;
                        }
                    }
                    else
                    {
                        if (m_SortDatas[i].Status != AchievementData.DataStatus.Finish
                            && m_SortDatas[i].Status != AchievementData.DataStatus.Unlock)
                        {
                            bCheck = true;

                            unlockCount = i;
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Reuses the caller's list after clearing it, or creates one if null, and returns it. page is
    /// 1-based.
    /// </summary>
    public List<AchievementData> GetDatas(List<AchievementData> datas, int page)
    {
        if (datas == null)
        {
            datas = new List<AchievementData>();
        }
        else
        {
            datas.Clear();
        }
        int num = 0;

        if (m_Mode == Mode.All)
        {
            for (int i = 0; i < m_SortDatas.Count; ++i)
            {
                // Skips the first (page - 1) * m_MaxNumWithPage sorted entries and takes up to a
                // full page. With 10 per page, page 2 returns indices 10 to 19, and a page past
                // the end returns an empty list.
                if (i >= (page - 1) * m_MaxNumWithPage)
                {
                    datas.Add(m_SortDatas[i]);

                    num++;
                    if (num >= m_MaxNumWithPage)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // The pickup path appends to the list cleared above.
            datas = _GetPickupData(datas, page);
        }

        return datas;
    }

    #region PlayerParam

    /// <summary>
    /// Only Lock entries are examined, so Unlock and Finish entries never change here. Each entry's
    /// Genre string picks the StatusManager counter to compare; TotalSubCharacter entries and
    /// genres not listed are left as they are.
    /// </summary>
    public void UpdateAchievement()
    {
        List<AchievementData> list = m_Datas;
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].Status == AchievementData.DataStatus.Lock)
                {
                    // Level entries name a player by ReleaseType. Counter takes that player's
                    // level, and the entry unlocks once the level reaches ReleaseIntValue. A
                    // negative ReleaseIntValue or an unknown player name leaves it Lock.
                    if (list[i].Genre == "Level")
                    {
                        PlayerParam param = StatusManager.Instance.GetPlayerParamWithName(list[i].ReleaseType);

                        if (param != null)
                        {
                            list[i].Counter = param.Level;
                            if (list[i].ReleaseIntValue >= 0 && param.Level >= list[i].ReleaseIntValue)
                            {
                                list[i].Status = AchievementData.DataStatus.Unlock;
                            }
                        }
                    }
                    else if (list[i].Genre == "PlayTime")
                    {
                        // Each genre passes its own Genre, so the genre check inside
                        // _UpdateAchievement always matches. PlayTime progress is taken from
                        // PlayCount.
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.PlayCount);
                    }
                    else if (list[i].Genre == "HighScore")
                    {
                        // The cast drops any fractional part of HeightRecord before the
                        // comparison.
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           (int)StatusManager.Instance.HeightRecord);
                    }
                    else if (list[i].Genre == "TotalSubCharacter")
                    {
                        continue;
                    }
                    else if (list[i].Genre == "UnlockCharacter")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.GetUnlockPlayerParamCount());
                    }
                    else if (list[i].Genre == "GameOverFromRock")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.GameOverCountFromRock);
                    }
                    else if (list[i].Genre == "GameOverFromTrap")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.GameOverCountFromTrap);
                    }
                    else if (list[i].Genre == "GameOverFromFall")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.GameOverCountFromFall);
                    }
                    else if (list[i].Genre == "GameOverFromTimeup")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.GameOverCountFromTimeUp);
                    }
                    else if (list[i].Genre == "GetBananaCount")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.GetBananaCount);
                    }
                    else if (list[i].Genre == "BreakRockCount")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.BreakRockCount);
                    }
                    else if (list[i].Genre == "SuperJumpCount")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.SuperJumpCount);
                    }
                    else if (list[i].Genre == "BatchyHitCount")
                    {
                        _UpdateAchievement(list[i],
                                           list[i].Genre,
                                           StatusManager.Instance.BatchyHitCount);
                    }
                    else if (list[i].Genre == "AllCostumeLevel")
                    {
                        _UpdateAchievementGenreAllCostume(list[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counter becomes the number of players whose level is at least ReleaseIntValue, and the entry
    /// unlocks only when every player qualifies. Example: threshold 3 with levels 3, 4 and 2 gives
    /// Counter 2, and the entry stays Lock. An empty player list gives 0 of 0 and unlocks; a null
    /// list changes nothing.
    /// </summary>
    private void _UpdateAchievementGenreAllCostume( AchievementData data )
    {
        List<PlayerParam> playerParam = StatusManager.Instance.GorioAsset.PlayerParams;
        if( playerParam != null )
        {
            int count = 0;
            for( int i = 0; i < playerParam.Count; ++i )
            {
                if( playerParam[ i ].Level >= data.ReleaseIntValue )
                {
                    count++;
                }
            }
            data.Counter = count;
            if( count == playerParam.Count )
            {
                data.Status = AchievementData.DataStatus.Unlock;
            }
        }
    }

    /// <summary>
    /// Joins the IDs of Finish entries with underscores in m_Datas order: IDs 3, 7 and 12 give
    /// "3_7_12", and none gives an empty string. The result is stored as RewardedAchievement and
    /// GameData is saved. Unlock status is not part of this string.
    /// </summary>
    private bool _SaveData(string filePath)
    {
        string data = string.Empty;
        string sprite = "";
        for (int i = 0; i < m_Datas.Count; ++i)
        {
            if (m_Datas[i].Status == AchievementData.DataStatus.Finish)
            {
                data = data + sprite + m_Datas[i].ID;
                sprite = "_";
            }
        }
        SingletonMonoBehaviour<GameData>.Instance.Data().RewardedAchievement = data;
        SingletonMonoBehaviour<GameData>.Instance.Save();
        return false;
    }

    #endregion

    #region Private_Func

    //-------------------------------------Achievement---------------------------------------

    private void _UpdateAchievement(List<AchievementData> datas, string genre, int value, string releaseType = "")
    {
        // Applies the single-entry rule to every Lock entry of genre in the list, limited to a
        // matching ReleaseType when one is given. Here a negative ReleaseIntValue never unlocks.
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                if (datas[i].Genre == genre
                    && datas[i].Status == AchievementData.DataStatus.Lock)
                {
                    if (string.IsNullOrEmpty(releaseType) || datas[i].ReleaseType == releaseType)
                    {
                        datas[i].Counter = value;

                        if (datas[i].ReleaseIntValue >= 0 && value >= datas[i].ReleaseIntValue)
                        {
                            datas[i].Status = AchievementData.DataStatus.Unlock;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets Counter to value for a Lock entry of the given genre; an empty releaseType matches any
    /// ReleaseType. A threshold of 0 or more unlocks once value reaches it, so ReleaseIntValue 10
    /// with value 12 unlocks. A negative threshold unlocks only an UnlockCharacter entry whose
    /// ReleaseValue is ALL, and only when value equals GetDefaultLockPlayerParamCount.
    /// </summary>
    private void _UpdateAchievement(AchievementData data, string genre, int value, string releaseType = "")
    {
        if (data.Genre == genre
            && data.Status == AchievementData.DataStatus.Lock)
        {
            if (string.IsNullOrEmpty(releaseType) || data.ReleaseType == releaseType)
            {
                data.Counter = value;

                if (data.ReleaseIntValue >= 0)
                {
                    if (value >= data.ReleaseIntValue)
                    {
                        data.Status = AchievementData.DataStatus.Unlock;
                    }
                } else
                {
                    if (genre == "UnlockCharacter" && data.ReleaseValue == "ALL")
                    {
                        var gots = StatusManager.Instance.GetDefaultLockPlayerParamCount();
                        if (value == gots)
                        {
                            data.Status = AchievementData.DataStatus.Unlock;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Counts only Unlock entries; Finish entries are left out.
    /// </summary>
    private int _GetAllUnlockDataCount()
    {
        int count = 0;
        if (m_Datas != null)
        {
            for (int i = 0; i < m_Datas.Count; ++i)
            {
                if (m_Datas[i].Status == AchievementData.DataStatus.Unlock)
                {
                    count += 1;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Counts Unlock entries among those the pickup rule selects, walking m_Datas with the same
    /// genre-run logic as _GetPickupData. Example in PickUpTwo with A(Unlock), A(Lock), A(Unlock),
    /// B(Lock): the first two A entries are picked, the third is over the limit, and B starts a new
    /// run, so the count is 1.
    /// </summary>
    private int _GetPickupUnlockDataCount()
    {
        int count = 0;

        string genre = string.Empty;
        int curGenreNum = 0; 

        for (int i = 0; i < m_Datas.Count; ++i)
        {
            if (m_Datas[i].Status != AchievementData.DataStatus.Finish)
            {
                // A new Genre always starts a run. A repeat of the same Genre is taken only in
                // PickUpTwo while fewer than two have been taken; in PickUp the second test fails,
                // so only the first entry of a run is taken.
                if ((genre != m_Datas[i].Genre) || (m_Mode == Mode.PickUpTwo && curGenreNum < 2))
                {
                    if (genre != m_Datas[i].Genre)
                    {
                        curGenreNum = 0;
                        genre = m_Datas[i].Genre;
                    }

                    if (m_Datas[i].Status == AchievementData.DataStatus.Unlock)
                    {
                        count += 1;
                    }

                    if (m_Mode == Mode.PickUpTwo)
                    {
                        curGenreNum ++;
                    }
                }
            }
        }
        return count;
    }

	/// <summary>
	/// With finished entries shown every entry counts; otherwise Finish entries are left out. This
	/// equals the length of m_SortDatas after SortDatas(true), so GetMaxPageNum agrees with
	/// GetDatas in Mode.All.
	/// </summary>
	private int _GetAllDataNum()
	{
		int count = 0;
		if (m_Datas != null) 
		{
			for (int i = 0; i < m_Datas.Count; ++i)
			{
                if (m_isShowFinishedData == true)
				{
					count += 1;
				}
                else if (m_Datas[i].Status != AchievementData.DataStatus.Finish)
                {
                    count += 1;
                }
			}
		}
		return count;
	}

	/// <summary>
	/// When shown, each Finish entry adds one outside the genre rule and does not affect the
	/// current run; otherwise Finish entries are skipped. Other entries count under the same pick
	/// rule as _GetPickupData.
	/// </summary>
	private int _GetPickupDataNum()
	{
		int count = 0;

        string genre = string.Empty;
        int curGenreNum = 0; 

		for (int i = 0; i < m_Datas.Count; ++i)
		{
            if (m_isShowFinishedData == true)
            {
                if (m_Datas[i].Status == AchievementData.DataStatus.Finish)
                {
                    count++;
                    continue;
                }
            }
            else if (m_Datas[i].Status == AchievementData.DataStatus.Finish)
            {
                continue;
            }

            if ((genre != m_Datas[i].Genre) || (m_Mode == Mode.PickUpTwo && curGenreNum < 2))
            {
                if (genre != m_Datas[i].Genre)
                {
                    curGenreNum = 0;
                    genre = m_Datas[i].Genre;
                }

				{
					count += 1;

                    if (m_Mode == Mode.PickUpTwo)
                    {
                        curGenreNum ++;
                    }
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Pages directly over m_Datas in up to three passes: Unlock entries when m_isAchieveOrder is
	/// set, then entries that are neither Unlock nor Finish, then Finish entries when
	/// m_isShowFinishedData is set. num counts every entry passed across all passes, so with 10 per
	/// page, page 2 takes entries numbered 10 to 19 and returns once 10 are added. page -1 takes
	/// everything, and a null m_Datas returns null.
	/// </summary>
	private List<AchievementData> _GetAllData(List<AchievementData> datas, int page)
	{
		int num = 0;
        if (m_Datas == null) 
        {
            return null;
        }

        if (m_isAchieveOrder)
        {
            for (int i = 0; i < m_Datas.Count; ++i)
            {
                if (m_Datas[i].Status == AchievementData.DataStatus.Unlock)
                {
                    if (page == -1)
                    {
                        datas.Add(m_Datas[i]);
                    }
                    else if (num >= m_MaxNumWithPage * (page - 1))
                    {
                        datas.Add(m_Datas[i]);
                    }
                    num++;

                    if (page != -1 && datas.Count == m_MaxNumWithPage)
                    {
                        return datas;
                    }
                }
            }
        }

		for (int i = 0; i < m_Datas.Count; ++i)
		{
            if (m_Datas[i].Status != AchievementData.DataStatus.Unlock
                && m_Datas[i].Status != AchievementData.DataStatus.Finish)
            {
                if (page == -1)
                {
                    datas.Add(m_Datas[i]);
                } else if (num >= m_MaxNumWithPage * (page - 1))
                {
                    datas.Add(m_Datas[i]);
                }
                num++;

                if (page != -1 && datas.Count == m_MaxNumWithPage)
                {
                    return datas;
                }
            }
        }

        if (m_isShowFinishedData == true)
        {
            for (int i = 0; i < m_Datas.Count; ++i)
            {
                if (m_Datas[i].Status == AchievementData.DataStatus.Finish)
                {
                    if (page == -1)
                    {
                        datas.Add(m_Datas[i]);
                    } else if (num >= m_MaxNumWithPage * (page - 1))
                    {
                        datas.Add(m_Datas[i]);
                    }
                    num++;

                    if (page != -1 && datas.Count == m_MaxNumWithPage)
                    {
                        return datas;
                    }
                }
            }
        }

        return datas;
    }

	/// <summary>
	/// Appends the pickup selection for page to datas; page -1 takes picks from the start. Entries
	/// are chosen by the same genre-run rule as the counting methods, and Finish entries are never
	/// picked.
	/// </summary>
	private List<AchievementData> _GetPickupData(List<AchievementData> datas, int page)
	{
		int num = 0;

        int curGenreNum = 0;
        string genre = string.Empty;

		for (int i = 0; i < m_Datas.Count; ++i)
		{
            if (m_Datas[i].Status != AchievementData.DataStatus.Finish)
            {
                if ((genre != m_Datas[i].Genre) || (m_Mode == Mode.PickUpTwo && curGenreNum < 2))
                {
                    if (genre != m_Datas[i].Genre)
                    {
                        genre = m_Datas[i].Genre;
                        curGenreNum = 0;
                    }

                    {
                        if (page == -1)
                        {
                            datas.Add(m_Datas[i]);

                            if (m_Mode == Mode.PickUpTwo)
                            {
                                curGenreNum ++;
                            }
                        }
                        else if (num >= m_MaxNumWithPage * (page - 1))
                        {
                            datas.Add(m_Datas[i]);

                            if (m_Mode == Mode.PickUpTwo)
                            {
                                curGenreNum ++;
                            }
                        }
                        else if (m_Mode == Mode.PickUpTwo)
                        {
                            curGenreNum ++;
                        }

                        // num counts every pick, whether added or skipped, and is compared with
                        // the page start.
                        num++;
                    }

                    // Checked for page -1 as well, so even the unpaged call stops at
                    // m_MaxNumWithPage entries.
                    if (datas.Count == m_MaxNumWithPage)
                    {
                        break;
                    }
                }
            }
		}
		return datas;
	}

	/// <summary>
	/// Returns true only in Mode.All, for a non-finished entry whose position checkCounter has
	/// reached the start of page; the pickup modes return false.
	/// </summary>
	private bool _IsShowAchievement(int index, int checkCounter, int page)
	{
		if (m_Datas[index].Status != AchievementData.DataStatus.Finish)
        {
			if (m_Mode == Mode.All)
			{
				if (checkCounter >= m_MaxNumWithPage * (page - 1))
				{
					return true;
				}
			}
			else
			{
				if (m_Mode == Mode.PickUp)
				{
				}
				else if (m_Mode == Mode.PickUpTwo)
				{
				}
			}
		}

		return false;
	}

    /// <summary>
    /// Moves Unlock entries to the front while keeping the order within both groups; unlockCount is
    /// the next front slot. Example: [Lock, Unlock, Lock, Unlock] becomes [Unlock, Lock, Lock,
    /// Unlock] at i = 1 and [Unlock, Unlock, Lock, Lock] at i = 3.
    /// </summary>
    private void _SortDatas(List<AchievementData> datas)
    {
		int unlockCount = 0;
        for (int i = 0; i < datas.Count; ++i)
        {
            if (datas[i].Status == AchievementData.DataStatus.Unlock)
            {
                if (i == unlockCount)
                {
                    unlockCount++;
                }
                else
                {
                    var data = datas[i];
                    for (int j = i; j > unlockCount; --j)
                    {
                        datas[j] = datas[j - 1];
                    }
                    datas[unlockCount] = data;

                    unlockCount++;
                }
            }
        }
    }

    private void _LoadData()
    {
        if (m_Datas == null) 
        {
            m_Datas = new List<AchievementData>();
        } else
        {
            m_Datas.Clear();
        }

       
        string lines = "";
        {
            // Resources.Load returns null when no text asset exists at this path, and reading
            // .text then throws.
            lines = ((TextAsset) Resources.Load("Data/AchievementData", typeof(TextAsset))).text;
            // Trimming and removing carriage returns lets files with either line ending split
            // cleanly on newlines.
            lines = lines.Trim().Replace("\r", string.Empty);
        }

        string[] datas = lines.Split('\n');
        string[] names = null;
        for (int i = 0; i < datas.Length; ++i)
        {
            // Blank lines and lines starting with # are skipped. The first remaining line is the
            // header of column names, and each later line becomes one AchievementData built from
            // its cells and that header.
            if (string.IsNullOrEmpty(datas[i]) == false && datas[i].IndexOf("#") != 0)
            {
                string[] split = datas[i].Split(',');
                if (names == null)
                {
                    names = split;
                    if (names == null)
                    {
                        break;
                    }
                }
                else
                {
                    AchievementData data = new AchievementData(split, names);
                    m_Datas.Add(data);
                }
            }
        }

        // Must follow the load, since it marks Finish by matching IDs in m_Datas.
        SetFinishAchievement();
    }

    /// <summary>
    /// Marks as Finish each entry whose ID appears in the underscore-separated RewardedAchievement
    /// string; "3_7_12" marks IDs 3, 7 and 12. Pieces that are not integers or match no ID are
    /// skipped, only the first entry with a matching ID is marked, and entries not listed keep
    /// their status.
    /// </summary>
    public void SetFinishAchievement()
    {
        // finishの読み込み
        string finishData = SingletonMonoBehaviour<GameData>.Instance.Data().RewardedAchievement;
        if (!string.IsNullOrEmpty(finishData) )
        {
            string[] articleData = finishData.Split('_');
            if (articleData != null)
            {
                for (int i = 0; i < articleData.Length; i++)
                {
                    int n = 0;
                    if (int.TryParse(articleData[i], out n))
                    {
                        for (int j = 0; j < m_Datas.Count; j++)
                        {
                            if (m_Datas[j].ID == n)
                            {
                                m_Datas[j].Status = AchievementData.DataStatus.Finish;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Joins Application.persistentDataPath and fileName with a forward slash.
    /// </summary>
    private string _GetSavePath(string fileName)
    {
        string filePath = string.Empty;
        filePath = Application.persistentDataPath + "/" + fileName;

        return filePath;
    }

    #endregion

    #region PrivateValue

    /// <summary>
    /// Chooses the listing and counting rules described on Mode.
    /// </summary>
    [SerializeField] private Mode m_Mode;
    /// <summary>
    /// Entries per page for GetDatas and GetMaxPageNum.
    /// </summary>
    [SerializeField] private int m_MaxNumWithPage = 10;

    /// <summary>
    /// Read only by _GetAllData, where it puts Unlock entries first.
    /// </summary>
    [SerializeField] bool m_isAchieveOrder = true;
    /// <summary>
    /// When set, Finish entries are included in counts and listings, after the others.
    /// </summary>
    [SerializeField] bool m_isShowFinishedData = false;

    /// <summary>
    /// Every loaded entry in file order; that order defines the genre runs used by the pickup
    /// modes.
    /// </summary>
    private List<AchievementData> m_Datas;
    /// <summary>
    /// Display order for Mode.All, built by SortDatas.
    /// </summary>
    private List<AchievementData> m_SortDatas;
    #endregion
}

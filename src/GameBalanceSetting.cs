/*
 * Debug panel for one difficulty band. It fills a popup with the TypeIDs of that band's balance
 * units. When the ID label changes, it shows the matching unit's title and writes that TypeID as
 * the band's lock ID in the shared balance manager, or -1 when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using ValrevelSettingTool; //GameBalanceManager


public class GameBalanceSetting : MonoBehaviour 
{
	[SerializeField]
	UILabel m_IDLabel;
	[SerializeField]
	UILabel m_TitleLabel;
	[SerializeField]
	private UIPopupList m_PopupList;
	[SerializeField]
	ValrevelSettingTool.GameBalanceManager.CycleType m_Type;
	
	/// <summary>
	/// TypeID last written to the manager's lock ID. -1 means no lock, and CreateUnitSet only acts
	/// on lock IDs of 0 or more.
	/// </summary>
	int m_iSelectID = -1;

	void Start () 
	{
		List<GameBalanceUnit> list = null;
		if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Easy )
		{
			list = StatusManager.Instance.BalanceManager.EasyUnit;
		}
		else if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Normal )
		{
			list = StatusManager.Instance.BalanceManager.NormalUnits;
		}
		else if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Hard )
		{
			list = StatusManager.Instance.BalanceManager.HardUnits;
		}

		// Only Easy, Normal and Hard have a list, so for any other type the popup keeps the items
		// it already had.
		if( list != null )
		{
			m_PopupList.items.Clear();
			// The leading "-" entry does not parse as an integer, so an ID label showing it makes
			// ValueChange clear the lock.
			m_PopupList.AddItem( "-" );
			for( int i = 0; i < list.Count; ++i )
			{
				m_PopupList.AddItem( list[i].TypeID+string.Empty);
			}
		}

	}
	
	// Update is called once per frame.
	void Update () 
	{
	    
	}

	/// <summary>
	/// 数値が変わった
	/// </summary>
	public void ValueChange()
	{
		int iValue = -1;
		if( int.TryParse( m_IDLabel.text, out iValue ) )
		{
			List<GameBalanceUnit> list = null;
			if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Easy )
			{
				list = StatusManager.Instance.BalanceManager.EasyUnit;
			}
			else if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Normal )
			{
				list = StatusManager.Instance.BalanceManager.NormalUnits;
			}
			else if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Hard )
			{
				list = StatusManager.Instance.BalanceManager.HardUnits;
			}

			// Every non-matching entry resets the selection, but the break on a match stops
			// further resets, so the loop ends on the match or on -1. An empty list leaves the
			// previous selection and title in place.
			for( int i = 0; i < list.Count; ++i )
			{
				if( iValue == list[i].TypeID )
				{
					m_TitleLabel.text = list[i].Title;
					m_iSelectID = iValue;
					break;
				}
				else
				{
					m_iSelectID = -1;
					m_TitleLabel.text = string.Empty;
				}
			}
		}
		else
		{
			m_iSelectID = -1;
			m_TitleLabel.text = string.Empty;
		}
		
		
		// The result is written back even when nothing matched, so a non-matching or non-numeric
		// ID unlocks the band.
		if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Easy )
		{
			StatusManager.Instance.BalanceManager.LockEasyID = m_iSelectID;
		}
		else if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Normal )
		{
			StatusManager.Instance.BalanceManager.LockNormalID = m_iSelectID;
		}
		else if( m_Type == ValrevelSettingTool.GameBalanceManager.CycleType.Hard )
		{
			StatusManager.Instance.BalanceManager.LockHardID = m_iSelectID;
		}
	
	}
}

/*
 * Shows a paged list of achievement records taken from the shared achievement manager, using a
 * pool of row cells cloned from a hidden template under a wrap transform. Start creates the pool
 * and shows page 1. OnEnable sorts and redraws only once that pool exists. The page number
 * buttons, Next and Back move m_iActivePageNum within the manager's page count, and each page
 * change redraws and resets the scroll view. Clicking an unlocked row either opens an alert for
 * "char" rewards, whose finish callback redraws, or redraws at once, and then passes the click on
 * to the owner's callback.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 実績リスト。総覧。
/// AchievementCell とは別物。
/// </summary>
public class AchievementList : MonoBehaviour {
	
	[SerializeField] private GameObject m_BaseCell;
	[SerializeField] private Transform m_WrapObject;
	[SerializeField] private UILabel m_ActivePage;
	[SerializeField] private UILabel m_TotalPage;

	[SerializeField] private ValrevelButton m_NextButton;
	[SerializeField] private ValrevelButton m_BackButton;

	[SerializeField] private UIScrollView m_ScrollView;

	[SerializeField] private GameObject m_NotAchievement;

	[SerializeField] private AchievementAlert m_AlertObject;

	[SerializeField] private AchievementPageButton[] m_PageButtons;

	[SerializeField] private UIScrollBar m_Scrollbar;

	/// <summary>
	/// Pool of row cells in creation order; slot n sits at y = -63*n, and slots beyond the current
	/// page's row count are hidden, not destroyed.
	/// </summary>
	private List<AchievementListCell> m_UseCells;
	/// <summary>
	/// Passed back into GetDatas on every redraw so the manager can refill the same list.
	/// </summary>
	private List<AchievementData> m_BufDatas;
	/// <summary>
	/// One-based page number; the first page button maps to 1.
	/// </summary>
	private int m_iActivePageNum;

	// リストセルをクリックすると呼ばれる.
	private AchievementListCell.SelectCell m_SelectCell;
	public AchievementListCell.SelectCell CallbackSelectCell{ set{ m_SelectCell = value;} get{ return m_SelectCell;}}


	void OnEnable()
	{
		// The pool is still null before Start has run, so the first enable skips the redraw and
		// Start does it instead.
		if(m_UseCells != null)
		{
			StatusManager.Instance.AchievementManager.SortDatas(true);
			ShowDatas(true);

			if(m_ScrollView != null)
			{
				m_ScrollView.ResetPosition();
			}
		}

		m_AlertObject.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {

		if(m_UseCells == null)
		{
			m_UseCells = new List<AchievementListCell>(); 
		}
		
		m_iActivePageNum = 1;

		StatusManager.Instance.AchievementManager.SortDatas(true);
		ShowDatas(true);

		m_ScrollView.ResetPosition();

		// ページ色の更新.
		m_PageButtons[0].ActiveButton(true);

		// スクロールバーのドラック終了のイベントコールバック.
		m_Scrollbar.onDragFinished = OnScrollBarDragEnd;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// リスト項目をクリック.
	public void Achievement_CellClick(AchievementData data, Vector3 pos)
	{
		// Only rows in Unlock status respond; locked and cleared rows ignore clicks.
		if(data != null && data.Status == AchievementData.DataStatus.Unlock)
		{
			// キャラ、コスチュームが解放される場合はアラート表示.
			if(data.RewordType == "char")
			{
				// The callback is set before ShowAlert so that closing the alert reaches
				// OnFinishAlert.
				m_AlertObject.CallbackFinishAlert = OnFinishAlert;
				m_AlertObject.ShowAlert(true, data);
			}
			else
			{
				// Sorting happens here, so ShowDatas(false) skips its own SortDatas call;
				// ShowDatas still calls UpdateAchievement again.
				StatusManager.Instance.AchievementManager.UpdateAchievement();
				StatusManager.Instance.AchievementManager.SortDatas(false);
				ShowDatas(false);

				if(m_SelectCell != null)
				{
					m_SelectCell(data, pos);
				}
			}
		}
		else
		{
		}
	}

	public void OnFinishAlert()
	{
		m_AlertObject.gameObject.SetActive(false);
		ShowDatas(false);

		if(m_SelectCell != null)
		{
			// The owner's callback receives null data and a zero position here, so it must accept
			// null.
			m_SelectCell(null, Vector3.zero);
		}
	}

	// ページ切り替えボタン.
	public void PageButtons_Click(AchievementPageButton button)
	{
		for(int i = 0; i < m_PageButtons.Length; i++)
		{
			if(button == m_PageButtons[i])
			{
				m_PageButtons[i].ActiveButton(true);
				m_iActivePageNum = i + 1;

				ShowDatas(false);
				m_ScrollView.ResetPosition();
			}
			else
			{
				m_PageButtons[i].ActiveButton(false);
			}
		}
	}

	// Nextボタン.
	public void NextButton_Click()
	{
		AchievementManager manager = StatusManager.Instance.AchievementManager;
		int iTotalPage = manager.GetMaxPageNum();

		// Stops at the manager's last page; with 3 pages, clicking Next on page 3 does nothing.
		if(m_iActivePageNum < iTotalPage)
		{
			m_iActivePageNum++;
			ShowDatas(false);
			m_ScrollView.ResetPosition();
		}
	}

	// Backボタン.
	public void BackButton_Click()
	{
		if(m_iActivePageNum > 1)
		{
			m_iActivePageNum--;
			ShowDatas(false);
			m_ScrollView.ResetPosition();
		}
	}

	// スクロールバードラッグ終了時.
	public void OnScrollBarDragEnd()
	{
		// ドラッグストップ判定が厳密すぎるので、ドラッグで置いた位置にボタンを表示できるように.
		BoxCollider col = m_Scrollbar.foregroundWidget.GetComponent<BoxCollider>();
		if(col != null)
		{
			// Widens the scrollbar thumb's collider to 40 units and keeps its height, with zero
			// depth.
			col.size = new Vector3(40.0f, col.size.y, 0.0f); 
		}
	}

	// 実績リストを表示.
	public void ShowDatas(bool update = true)
	{
		if(m_BaseCell != null && m_WrapObject != null)
		{
			int iCnt = 0;
			
			// The template stays inactive; only its clones are shown.
			m_BaseCell.SetActive(false);

			AchievementManager achievementMan = StatusManager.Instance.AchievementManager;
			achievementMan.UpdateAchievement();
			if(update)
			{
				achievementMan.SortDatas(false);
			}

			// The manager returns the rows for the active page only.
			m_BufDatas = achievementMan.GetDatas(m_BufDatas, m_iActivePageNum);
			
			if(m_BufDatas != null && m_BufDatas.Count > 0)
			{
				int iTotalPage = achievementMan.GetMaxPageNum();
				string str = string.Empty;

				// 総ページ数の更新.
				str = iTotalPage + string.Empty;
				// The label text is written only when it has changed.
				if(m_TotalPage.text != str)
				{
					m_TotalPage.text = str;
				}

				// 現在のページ.
				str = m_iActivePageNum + string.Empty;
				if(m_ActivePage.text != str)
				{
					m_ActivePage.text = str;
				}

				// ページの端に来たら移動ボタンを無効にする.
				if(m_iActivePageNum == 1)
				{
					m_BackButton.Enable = false;
				}
				else
				{
					m_BackButton.Enable = true;
				}

				// With a single page, both Back and Next end up disabled.
				if(m_iActivePageNum == iTotalPage)
				{
					m_NextButton.Enable = false;
				}
				else
				{
					m_NextButton.Enable = true;
				}

				m_NotAchievement.SetActive(false);
				for(int i = 0; i < m_BufDatas.Count; i++)
				{
					GameObject objCell = null;
					AchievementListCell cell = null;

					// 使用済みのセルの中にすでにインスタンス化しているものを探す.
					if(iCnt < m_UseCells.Count && m_UseCells[iCnt].Data == m_BufDatas[i])
					{
						objCell = m_UseCells[iCnt].gameObject;
						cell = m_UseCells[iCnt];

						objCell.SetActive(true);
					}
				
					if(objCell == null)
					{
						// Otherwise an existing slot is rebound, or a new clone is made when the
						// pool is too short.
						if(iCnt < m_UseCells.Count)
						{
							objCell = m_UseCells[iCnt].gameObject;
						}
						else
						{
							objCell = Instantiate(m_BaseCell);
							objCell.transform.parent = m_WrapObject;
							objCell.transform.localScale = m_BaseCell.transform.localScale;
							objCell.transform.localRotation = m_BaseCell.transform.localRotation;
							// Rows are spaced 63 units apart; the third clone (iCnt 2) goes to y =
							// -126.
							objCell.transform.localPosition = new Vector3(0.0f, (-63*iCnt), 0.0f);

							cell = objCell.GetComponent<AchievementListCell>();
							m_UseCells.Add(cell);
						}
						
						objCell.SetActive(true);

						if(cell == null)
						{
							cell = objCell.GetComponent<AchievementListCell>();
						}

						if(cell != null)
						{
							cell.Data = m_BufDatas[i];
							cell.ShowData();
							// The click callback is reassigned on every rebind.
							cell.CallbackSelectCell = this.Achievement_CellClick;
						}
					}
					else
					{
						cell.ShowData();
					}
					
					iCnt++;
				}
			}
			else
			{
				// An empty page shows zeros, disables both buttons and shows the "no achievements"
				// object.
				m_TotalPage.text = "0";
				m_ActivePage.text = "0";
				m_NextButton.Enable = false;
				m_BackButton.Enable = false;
				m_NotAchievement.SetActive(true);
			}

			// Hides leftover slots; a pool of 10 cells with a 4-row page hides cells 4 to 9.
			if(iCnt < m_UseCells.Count)
			{
				for(int i = iCnt; i < m_UseCells.Count; i++)
				{
					m_UseCells[i].gameObject.SetActive(false);
				}
			}
		}
	}
}

/*
 * Lists the setting files on the server and loads the one the player picks. OnEnable registers
 * callbacks on the shared GameSettingManager and requests the names. EndLoadFileNames fills the
 * scroll view with one toggle cell per name, and ToggleValueChange tracks the chosen cell and
 * enables the load button. LoadButton_OnClick maps that cell back to its server path and starts
 * the data load. Completion and errors both end in a dialog that returns to the title state.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;

/// <summary>
/// ローディングファイルパネル
/// </summary>
public class LoadingFilePanel : MonoBehaviour
{
	[SerializeField]
	private UILabel m_LoadingLabel;
	[SerializeField]
	private GameObject m_ScrollView;
	[SerializeField]
	private GameObject m_BaseCell;
	[SerializeField]
	private GameObject m_ScrollViewRoot;
	[SerializeField]
	private GameObject m_ScrollViewBG;
	[SerializeField]
	private UIButton m_LoadButton;
	
	/// <summary>
	/// Cells are kept across enables and reused by the index of their entry in the server name
	/// list.
	/// </summary>
	private List<GameObject> m_FileNameLists;
	private UIToggle m_CurrentToggle;
	
	void Awake()
	{
		m_FileNameLists = new List<GameObject>();
		m_BaseCell.SetActive(false);
	}
	
	void OnEnable()
	{
		GameSettingManager manager = StatusManager.Instance.GameSettingManager;
		// Callbacks are set before the request starts, and each assignment replaces whatever
		// callback the manager held.
		manager.LoadFileNamesEnd = EndLoadFileNames;
		manager.LoadError = ErrorGameSettingManager;
		manager.LoadFileNames();
		
		m_LoadingLabel.gameObject.SetActive(true);
		m_ScrollView.SetActive(false);
		
		m_LoadButton.gameObject.SetActive(false);
		m_CurrentToggle = null;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	private void EndLoadFileNames()
	{
		m_LoadingLabel.gameObject.SetActive(false);
		m_ScrollView.SetActive(true);
		
		m_LoadButton.gameObject.SetActive(true);
		// The button is visible but disabled until ToggleValueChange reports a selected cell.
		m_LoadButton.isEnabled = false;
		
		float pos = 300f;
		string[] fileNames = StatusManager.Instance.GameSettingManager.ServerFileNames;
		for (int n = 0; n < fileNames.Length; n++)
		{
			// Empty entries get no cell and do not advance the y position.
			if (string.IsNullOrEmpty(fileNames[n])) continue;
			
			GameObject go = null;
			// Reused cells keep their old position. Only new cells are placed, at y 300, 245, 190
			// and so on, 55 units apart.
			if (n < m_FileNameLists.Count)
			{
				go = m_FileNameLists[n];
			}
			else
			{
				go = (GameObject)Instantiate(m_BaseCell);
				go.transform.parent = m_ScrollViewRoot.transform;
				go.transform.localPosition = new Vector3(0, pos, 0);
				go.transform.localScale = new Vector3(1,1,1);
				go.SetActive(true);
				m_FileNameLists.Add(go);
			}
			
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null)
			{
				// Every toggle is cleared, so no cell starts selected, which matches the disabled
				// load button.
				toggle.value = false;
			}
			for (int i = 0; i < go.transform.childCount; i++)
			{
				Transform child = go.transform.GetChild(i);
				if (child != null
				&&  child.GetComponent<UILabel>() != null)
				{
					UILabel label = child.GetComponent<UILabel>();
					label.text = Path.GetFileName(fileNames[n]);
					// The cell is renamed to the file name. LoadButton_OnClick matches that name
					// back against the file names in the server list, and the first hit wins.
					go.name = label.text;
				}
			}
			pos -= 55f;
		}
	}
	
	private void EndLoadFileDatas()
	{
		m_LoadingLabel.gameObject.SetActive(false);
		
		DialogManager.Instance.SetLabel("OK", "No", "OK");
		string message = "ファイルの読み込みに成功しました。";
		DialogManager.Instance.ShowSubmitDialog(message, resutl =>
		{
			GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
		} );
	}
	
	private void ErrorGameSettingManager(string text)
	{
		m_LoadingLabel.gameObject.SetActive(false);
		m_ScrollView.SetActive(false);
		
		DialogManager.Instance.SetLabel("OK", "No", "OK");
		string message = "エラーが発生しました。";
		DialogManager.Instance.ShowSubmitDialog(message, resutl =>
		{
			GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
		} );
	}
	
	public void BackButton_OnClick()
	{
		GameManager.Instance.SetStatus( GameManager.GameStatus.Title );
	}
	
	public void LoadButton_OnClick()
	{
		string[] fileNames = StatusManager.Instance.GameSettingManager.ServerFileNames;
		
		// Precondition: m_CurrentToggle is set, which holds while the load button is enabled.
		string currentFileName = m_CurrentToggle.name;
		string serverFileName = null;
		for (int n = 0; n < fileNames.Length; n++)
		{
			if (Path.GetFileName(fileNames[n]) == currentFileName)
			{
				serverFileName = fileNames[n];
				break;
			}
		}
		
		// If no server name matches, the panel is left unchanged.
		if (!string.IsNullOrEmpty(serverFileName))
		{
			GameSettingManager manager = StatusManager.Instance.GameSettingManager;
			manager.LoadFileDataEnd = EndLoadFileDatas;
			manager.LoadError = ErrorGameSettingManager;
			manager.LoadFileData(serverFileName);
			
			m_LoadingLabel.gameObject.SetActive(true);
			
			m_LoadButton.isEnabled = false;
			m_ScrollView.SetActive(false);
		}
	}
	
	public void ToggleValueChange(UIToggle toggle)
	{
		if (toggle.value)
		{
			m_CurrentToggle = toggle;
			m_LoadButton.isEnabled = true;
		}
		else
		{
			// Turning off a cell other than the current one leaves the selection and the button as
			// they are.
			if (toggle == m_CurrentToggle)
			{
				m_CurrentToggle = null;
				m_LoadButton.isEnabled = false;
			}
		}
	}
}

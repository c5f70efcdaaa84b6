/*
 * Shows the balance unit for the current play score in a label. The text is rebuilt only when the
 * unit looked up for the score changes.
 */
using UnityEngine;

public class GameBalanceChecker : MonoBehaviour {

    [SerializeField]
    private UILabel m_StatusLabel;

    private ValrevelSettingTool.GameBalanceUnit m_BufUnit = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float score = GameManager.Instance.PlayScore;
        ValrevelSettingTool.GameBalanceUnit unit = StatusManager.Instance.GetUnit( score );
        // Compared by reference, so the label is rewritten only when the lookup returns a
        // different unit object.
        if( m_BufUnit != unit )
        {
            m_BufUnit = unit;
            string addText = string.Empty;
            addText += "ID : " + unit.ID + "\n";
            addText += "TypeID : " + unit.TypeID + "\n";
            addText += "Title : " + unit.Title + "\n";
            // Only Easy, Normal and Hard add a Mode line; any other cycle type leaves it out
            // between the Title and Range lines.
            if( unit.Type == ValrevelSettingTool.GameBalanceManager.CycleType.Easy )
            {
                addText += "Mode : Easy\n";
            }
            if( unit.Type == ValrevelSettingTool.GameBalanceManager.CycleType.Normal )
            {
                addText += "Mode : Normal\n";
            }
            if( unit.Type == ValrevelSettingTool.GameBalanceManager.CycleType.Hard )
            {
                addText += "Mode : Hard\n";
            }
            addText += "Range Low : " + unit.LimitLowRange;
            addText += ", High : " + unit.LimitHighRange;
            m_StatusLabel.text = addText;
        }
    }
}

/*
 * Shows a stored file-name setting on this object's UILabel, checking it every frame and writing
 * the label only when the value is non-empty and has changed.
 */
using UnityEngine;

public class SettingFileName : MonoBehaviour {

    UILabel m_Label;

	// Use this for initialization
	void Start () {

        m_Label = GetComponent<UILabel>();
	
	}

    void Update()
    {
        if(m_Label !=null)
	    {
            string fileName = StatusManager.Instance.GameSettingManager.GetValue("ファイル名", string.Empty) ;

            if (!string.IsNullOrEmpty(fileName))
            {
                if (m_Label.text != fileName)
                {
                    m_Label.text = fileName;
                }
            }

	    }
    }
	



}

/*
 * Each frame, sets this object's UISprite height to m_Target's height, but only when the two
 * differ.
 */
using System;
using UnityEngine;

public class HeightCopy : MonoBehaviour
{
    [SerializeField] 
    private UISprite m_Target;

    [NonSerialized]
    private UISprite m_Base;
	// Use this for initialization
	void Start ()
	{
		m_Base = GetComponent<UISprite>();
	}

    void Update()
    {
        if (m_Base != null && m_Target.height != m_Base.height)
        {
            m_Base.height = m_Target.height;
        }
    }
}

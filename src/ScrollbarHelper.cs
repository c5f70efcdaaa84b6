/*
 * Each frame, copies m_Bar's height onto this object's UISprite, and assigns only when the two
 * differ.
 */
using System;
using UnityEngine;

public class ScrollbarHelper : MonoBehaviour {
    [SerializeField]
    private UISprite m_Bar;

    [NonSerialized]
    private UISprite m_SelfSprite;

	// Use this for initialization
	void Start ()
    {
        m_SelfSprite = GetComponent<UISprite>();
	}

    void Update()
    {
        if (m_Bar.height != m_SelfSprite.height)
        {
            m_SelfSprite.height = m_Bar.height;
        }
    }
}

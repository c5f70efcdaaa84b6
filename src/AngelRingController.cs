/*
 * Shows two ring renderers that grow more opaque as the player keeps climbing, then swaps them for
 * a third renderer once they are built up. A caller passes the current height to UpDateAngelRing
 * on each call. The first call only arms the rings, the next records the starting height and shows
 * them, and later calls measure the climb from that height. Reset runs from Awake and
 * HideAngelRing, hides every ring and restores the starting alpha.
 */
using UnityEngine;

public class AngelRingController : MonoBehaviour {

    [SerializeField]
    MeshRenderer m_BaseRing;

    [SerializeField]
    MeshRenderer m_WrapRing;

    [SerializeField]
    MeshRenderer PerfectRing;

    bool m_HeavenReach = false;

    /// <summary>
    /// Height at which the rings were last shown or brightened. 0 means nothing is recorded yet, so
    /// the next armed call records the height.
    /// </summary>
    float m_DiffCheckHeight = 0.0f;

    const float LEVELUP_THRESHOLD = 60.0f;

    Color DefaultColor;
    Color addAlpha;

    const float LEVELUP_ALPHA_NUM = 5.0f;

    const float MIN_ALPHA_NUM = 5.0f;
    const float MAX_ALPHA_NUM = 0.5f;

    public bool HeavenReach
    {
        get
        {
            return m_HeavenReach;
        }
    }

    public void UpAngelRing()
    {
    }

	// Use this for initialization
	void Awake() {

        DefaultColor = m_BaseRing.material.color;
        addAlpha = new Color(0.0f, 0.0f, 0.0f, 0.02f);
      

        // Both rings restart at the base ring's colour with alpha 0.02, the same amount that each
        // level-up adds.
        DefaultColor = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b,0.02f);
        
        Reset();
	}

    public void HideAngelRing()
    {

        Reset();
    }

    public void Reset()
    {
        m_HeavenReach = false;

        m_DiffCheckHeight = 0;

        m_BaseRing.enabled = false;
        m_WrapRing.enabled = false;

        m_BaseRing.material.color = DefaultColor;
        m_WrapRing.material.color = DefaultColor;



        PerfectRing.enabled = false;
    }

    public void UpDateAngelRing(float height)
    {
        if(PerfectRing.enabled)
        {
            return;
        }

        if (m_HeavenReach)
        {
            if (m_DiffCheckHeight == 0)
            {
                //エンゼルリング出します。渡ったー
                m_DiffCheckHeight = height;

                m_BaseRing.enabled = true;
                m_WrapRing.enabled = true;
            }
            else
            {
                float diffHeight = height - m_DiffCheckHeight;
                //リング回数再計算
                if (LEVELUP_THRESHOLD < diffHeight  )
                {
                    if (m_BaseRing.material.color.a < MAX_ALPHA_NUM)
                    {
                        m_DiffCheckHeight = height;
                        m_BaseRing.material.color += addAlpha;
                        m_WrapRing.material.color += addAlpha;
                    }
                    else
                    {
                        // Once alpha reaches 0.5 the base height stops moving, so a climb of more
                        // than 300 past the last level-up shows the perfect ring.
                        if (diffHeight > (LEVELUP_THRESHOLD*LEVELUP_ALPHA_NUM))
                        {
                            ActivePerfectRing();
                        }
                    }
                }
            }
        }
        else
        {
            //天まで行ったのではー？
            m_HeavenReach = true;

        }
    }

    void ActivePerfectRing()
    {
        m_BaseRing.enabled = false;
        m_WrapRing.enabled = false;
        PerfectRing.enabled = true;
    }

    void Update()
    {
    }

}

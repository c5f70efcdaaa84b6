/*
 * Scales this quad to fill the screen and, when there are at least two textures, swaps the
 * material's main texture to a different random one every m_ChangeInterval seconds.
 */
using UnityEngine;

public class GachaResultBackground : MonoBehaviour
{
    [SerializeField]
    private Texture[] m_Textures;

    [SerializeField]
    private float m_ChangeInterval = 0.5f;

    private Material m_Material;

    private float m_Aspect = 0.0f;

    private float m_fTime = 0.0f;

    private float m_iActiveIndex = 0.0f;

    void Start()
    {
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        
        if(renderer != null )
        {
            m_Material = renderer.material;
        }

        m_fTime = 0;
        m_iActiveIndex = 0;
    }

    void Update()
    {
        // Aspect is height over width. For example, at 1920 by 1080 it is 0.5625, so the quad
        // becomes 2 wide and about 3.56 tall.
        float aspect = (float)Screen.height / (float)Screen.width;
        if(m_Aspect != aspect )
        {
            m_Aspect = aspect;
            transform.localScale = new Vector3( 2.0f, 2.0f/aspect, transform.localScale.z );
        }

        // 画像の切り替え処理はCoinObjectのHandleSpriteUVを参考に
        if(null != m_Textures && 1 < m_Textures.Length)
        {
            m_fTime += Time.deltaTime;
            // Keeping the remainder instead of zeroing carries the overshoot into the next
            // interval.
            if (m_ChangeInterval < m_fTime)
            {
                // 一定時間経ったらランダムに画像を切り替える
                m_fTime = m_fTime % m_ChangeInterval;

                // Draws again until the index differs from the current one; this needs at least
                // two textures, which the check above ensures.
                for (; ; )
                {
                    int tmpRandom = GameManager.Random.Next(0, m_Textures.Length);
                    if (m_iActiveIndex != tmpRandom)
                    {
                        // 前回と画像が被らないようにする
                        m_iActiveIndex = tmpRandom;
                        m_Material.SetTexture("_MainTex", m_Textures[tmpRandom]);
                        break;
                    }
                }
            }
        }
    }

    private void _CreateMesh()
    {
    }

}

/*
 * For each direct child of m_CoinRoot, finds a coin mesh and the object below it used as the
 * diamond, and switches every slot between showing the coin mesh and showing the diamond. Init
 * fills the two arrays once, on the first enable, and InitShowCoin reads every slot.
 */
using UnityEngine;

public class GiftCoinManager : MonoBehaviour
{
    [SerializeField]
    private Transform   m_CoinRoot;
    private MeshRenderer[]  m_CoinMeshes;
    private GameObject[]    m_Diamonds;

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        // Runs only while both arrays are still unset, so later enables reuse the first search.
        if( m_CoinMeshes == null && m_Diamonds == null ) {
            m_CoinMeshes = new MeshRenderer[m_CoinRoot.childCount];
            m_Diamonds = new GameObject[m_CoinRoot.childCount];
            for( int i=0; i<m_CoinRoot.childCount; ++i ) {
                SearchObject( m_CoinRoot.GetChild( i ), i );
            }
        }
    }

    /// <summary>
    /// Depth-first search over active objects; the first child of any object with a MeshRenderer
    /// becomes its diamond. A later match in the same branch overwrites an earlier one, and a
    /// branch with no active match leaves the slot null.
    /// </summary>
    private void SearchObject( Transform tr, int index )
    {
        if( tr.gameObject.activeSelf ) {
            MeshRenderer meshRenderer = tr.GetComponent<MeshRenderer>();
            if( meshRenderer != null ) {
                m_CoinMeshes[index] = meshRenderer;
                m_Diamonds[index] = tr.GetChild( 0 ).gameObject;
            } else if( tr.childCount > 0 ) {
                for( int i=0; i<tr.childCount; ++i ) {
                    SearchObject( tr.GetChild( i ), index );
                }
            }
        }
    }

	// Use this for initialization
	void Start ()
	{
	}

    public void InitShowCoin( Coin.Type type )
    {
        // Gold shows every diamond and hides every coin mesh; any other type does the reverse.
        // Each flag is written only when it differs.
        if( type == Coin.Type.Gold ) {
            for( int i=0; i<m_Diamonds.Length; ++i ) {
                if( !m_Diamonds[i].activeSelf ) {
                    m_Diamonds[i].SetActive( true );
                }
                if( m_CoinMeshes[i].enabled ) {
                    m_CoinMeshes[i].enabled = false;
                }
            }
        } else {
            for( int i=0; i<m_Diamonds.Length; ++i ) {
                if( m_Diamonds[i].activeSelf ) {
                    m_Diamonds[i].SetActive( false );
                }
                if( !m_CoinMeshes[i].enabled ) {
                    m_CoinMeshes[i].enabled = true;
                }
            }
        }
    }
    
    public void InitShowCoin( int copper, int silver, int gold )
    {
    }
    
    private void ShowObject( GameObject obj, bool show )
    {
        // Null objects are ignored, and the active flag is set only when it changes.
        if( obj != null ) {
            if( obj.activeSelf != show ) {
                obj.SetActive( show );
            }
        }
    }

    private void SetFilter( Transform obj, Mesh mesh )
    {
    }

	// Update is called once per frame
	void Update () {
	
	}
}

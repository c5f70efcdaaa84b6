/*
 * Collectible item that carries one of the types B to Y, and swaps its icon mesh to match that
 * type. When picked up it reports its type and position to the game manager, then hands itself to
 * the player.
 */
using UnityEngine;

public class BatchyChager : StageItem
{

    [SerializeField]
    private Mesh[] m_Meshs;

    /// <summary>
    /// Values B to Y are also indices into m_Meshs and into the manager's collected slots. Empty
    /// marks an unfilled slot and leaves the icon unchanged.
    /// </summary>
    public enum Type
    {
        B = 0,
        A,
        T,
        C,
        H,
        Y,
        Empty, 
    };

    [SerializeField]
    private Type m_Type;

    [HideInInspector]
    public Type ChagerType
    {
        set
        {
            // Only a real change rebuilds the icon, so assigning the same type again does nothing.
            if (m_Type != value)
            {
                m_Type = value;
                ChangeType(m_Type);
            }
        }
        get{ return m_Type; }
    }

    private MeshFilter m_IconMesh;

	void Start ()
    {
	}
	
	// Update is called once per frame
	protected override void Update ()
    {
        base.Update();
	}

    // アイテム取得時の処理
    public override void GetItem(PlayerCharacter player)
    {
        GameManager.Instance.BatchyIconAction(m_Type, gameObject.transform.position);
        player.GetBatchyChager(this);
    }

    public void ChangeType(Type type)
    {
        if (type != Type.Empty)
        {
            // The icon child is looked up once, as the first child whose name contains "Logo", and
            // then cached. Without such a child no mesh is ever set.
            if (m_IconMesh == null)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).name.IndexOf("Logo") >= 0)
                    {
                        m_IconMesh = transform.GetChild(i).GetComponent<MeshFilter>();
                        break;
                    }
                }
            }

            if (m_IconMesh != null)
            {
                if (type == Type.B)
                {
                    m_IconMesh.mesh = m_Meshs[0];
                }
                else if (type == Type.A)
                {
                    m_IconMesh.mesh = m_Meshs[1];
                }
                else if (type == Type.T)
                {
                    m_IconMesh.mesh = m_Meshs[2];
                }
                else if (type == Type.C)
                {
                    m_IconMesh.mesh = m_Meshs[3];
                }
                else if (type == Type.H)
                {
                    m_IconMesh.mesh = m_Meshs[4];
                }
                else if (type == Type.Y)
                {
                    m_IconMesh.mesh = m_Meshs[5];
                }
            }
        }
    }
}

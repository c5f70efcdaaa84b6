/*
 * Each frame casts a ray straight down from this object against the stage layer. If the ray hits a
 * scaffold that has a surface, Contact is called when the hit is past the contact distance and
 * Break when it is past the break distance. The check runs when the player has no item event or is
 * in a super jump, and also for a fixed set of character names.
 */
using UnityEngine;

public class ScaffoldChkUpper : MonoBehaviour 
{
    /// <summary>
    /// The ray reaches 5 units. Breaking needs a distance above 3 (above 4 on star ground), so only
    /// hits between those values and 5 break.
    /// </summary>
    private float m_StageRayRange = 5.0f;
    private float m_BreakDistance = 3.0f;

    /// <summary>
    /// With 0, any hit beyond 0 counts as contact, or beyond 1 on star ground.
    /// </summary>
    private float m_ContactDistance = 0f;

    private int m_frameCount = 0;

    private RaycastHit hs;/** 取得したcollider */

    private ScaffoldCollider m_ScaffoldCollider;

    private PlayerCharacter m_PlayerCharacter;

	void Start () 
    {
        hs = new RaycastHit();
        m_PlayerCharacter = GameManager.Instance.Player;
	}
	
	void Update () 
    {
        m_frameCount++;

        if (PlayerCharacter.ItemEvent.Non == m_PlayerCharacter.EventState
            || m_PlayerCharacter.EventState == PlayerCharacter.ItemEvent.SuperJump
            || IsColliderOn())
        {
            bool hit = false;
            
            hit = Physics.Raycast(this.transform.position, Vector3.down, out hs, m_StageRayRange, LayerMasks.Stage);
            if (hit)
            {
                // レイ判定でヒットした足場の壊れる処理を行う
                ScaffoldCollider scaffoldCollider = hs.transform.GetComponent<ScaffoldCollider>();
                // Update returns early when the hit has no ScaffoldCollider or no surface.
                if (null == scaffoldCollider || null == scaffoldCollider.StageScaffold.ScaffoldSurface) return;

                ScaffoldSurface scaffoldSurface = scaffoldCollider.StageScaffold.ScaffoldSurface;

                float addDistance = 0.0f;

                if (StageScaffold.GroundTypes.Star == scaffoldSurface.GroundType)
                {
                    addDistance += 1;
                }

                // 3m離れた足場ならひっくり返す
                if ((m_ContactDistance + addDistance) < hs.distance)
                {
                    scaffoldSurface.Contact(hs.point);
                    if ((m_BreakDistance + addDistance) < hs.distance)
                    {
                        scaffoldSurface.Break(hs.point);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Casts from 8 units above this object, then contacts and breaks the hit surface with no
    /// distance check. It marks the scaffolds at offsets +1 and -1 as pit falls.
    /// </summary>
    void DebugContact()
    {
        bool hit = false;

        Vector3 Position = this.transform.position;

        //二列先
        Position.y = Position.y + 8;

        //Hit処理
        hit = Physics.Raycast(Position, Vector3.down, out hs, 5f, LayerMasks.Stage);
        if (hit)
        {
            // レイ判定でヒットした足場の壊れる処理を行う
            ScaffoldCollider scaffoldCollider = hs.transform.GetComponent<ScaffoldCollider>();
            if (null == scaffoldCollider || null == scaffoldCollider.StageScaffold.ScaffoldSurface) return;

            ScaffoldSurface scaffoldSurface = scaffoldCollider.StageScaffold.ScaffoldSurface;

            scaffoldSurface.Contact(hs.point);
            scaffoldSurface.Break(hs.point);
            StageScaffold StageR = GameManager.Instance.Stage.GetScaffoldAtOffset(scaffoldCollider.StageScaffold, 1);
            StageR.IsPitFall = true;
            StageScaffold StageL = GameManager.Instance.Stage.GetScaffoldAtOffset(scaffoldCollider.StageScaffold, -1);
            StageL.IsPitFall = true;
        }
    }

    /// <summary>
    /// Compares the active param's Name with a fixed list. A null param gives false.
    /// </summary>
    bool IsColliderOn()
    {
        PlayerParam param = StatusManager.Instance.GetActivePlayerParam();
        if (param != null)
        {
            string name = param.Name;
            if (name == "GorioHeroRed" ||
                name == "GorioHeroBlue" ||
                name == "GorioHeroPink" ||
                name == "GorioHeroGreen" ||
                name == "GorioHeroYellow" ||
                name == "GorioGdam" ||
                name == "GorioDra" ||
                name == "GorioKabuki" ||
                name == "GorioOiran")
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Pools the companion characters that follow the player and groups the picked-up ones into three
 * tiers for merging: type One, type Ten, and every other type. Awake creates copies of each prefab
 * ahead of time, and GetNotUsingSubCharacter hands out disabled copies or makes new ones.
 * SubCharacterSetPosition and SubCharacterSetBonusLayout place companions in the stage with a
 * glitter effect. PlayerAddSubCharacter files a picked companion into its tier and sets a flag.
 * Update then calls CheckSubCharacterLevelUp, which merges a full tier and reassigns follow
 * distances. Update also moves or hides companions that fall far below the player.
 */
using UnityEngine;
using System.Collections.Generic;
public class SubCharacterManager : MonoBehaviour
{
	[SerializeField]
	private SubCharacter[]		m_SubCharacterBases = null;
	private List<SubCharacter>	m_SubCharacters		=new List<SubCharacter>();

	[SerializeField]
	private bool		m_UseSubCharacter	=true;

	[SerializeField]
	private float		m_BaseDistance		=0.25f;

    /// <summary>
    /// Sets both the tier size that triggers a merge and the pool sizes created in Awake.
    /// </summary>
    private int         m_LevelUpThreshold	=10;

    private List<SubCharacter>  m_BronzeSubCharacters   =new List<SubCharacter>();
    private List<SubCharacter>  m_SilverSubCharacters   =new List<SubCharacter>();
    private List<SubCharacter>  m_GoldSubCharacters     =new List<SubCharacter>();
    private bool                m_SubCharaSortRequest   =false;

    private EffectManager       m_SmokeEffectManager    =null;
    private EffectManager       m_GlitterEffectManager  =null;
    private Vector3             m_wV3                   =Vector3.zero;

    /// <summary>
    /// The first prefab gets m_LevelUpThreshold copies and every other prefab gets half. With three
    /// prefabs that is 10+5+5 = 20. When m_UseSubCharacter is false the pool stays empty, and
    /// copies are only made on demand.
    /// </summary>
    void Awake()
	{
		if(m_UseSubCharacter == false){
			return;
		}
		for(int i=0;i<m_SubCharacterBases.Length;++i){
			int count=m_LevelUpThreshold/2;
			if(i==0){
				count=m_LevelUpThreshold;
			}
			for(int j=0;j<count;++j){
				SubCharacter sub=Instantiate(m_SubCharacterBases[i]);
				sub.transform.parent=this.transform;
				sub.SubCharacterManager=this;
				m_SubCharacters.Add(sub);
			}
		}
	}

    void Start()
    {
        // These are read in Start, not Awake. SubCharacterSetPosition and SubCharacterLevelUp use
        // them, so those calls must come after Start.
        m_SmokeEffectManager    = GameManager.Instance.Stage.SceneResourceManager.SmokeEffectManager;
        m_GlitterEffectManager  = GameManager.Instance.Stage.SceneResourceManager.GlittereEffectManager;
    }

    void Update()
    {
        CheckLeftBehindCharacters();
        // Layout is recomputed only after a pickup sets the flag, not every frame.
        if (m_SubCharaSortRequest == true) {
            CheckSubCharacterLevelUp();
        }
    }

    private void CheckLeftBehindCharacters()
    {
        // Threshold example: with the player's ground y at 100, companions below y 40 are handled,
        // and active ones are moved to y 70.
        m_wV3 = GameManager.Instance.Player.GroundPos;
        for (int i=0; i<m_SubCharacters.Count; ++i) {
            const float           LEFT_BEHIND     = 60.0f;
            if (m_SubCharacters [i].CharacterBaseObject.transform.position.y < (m_wV3.y - LEFT_BEHIND)) {
                if (m_SubCharacters [i].IsActive == true) {
                    //  ちょこんとでているものを消してしまうと、見た目が気持ち悪いので、一旦プレイヤーの足元に持ってくる。
                    Vector3 restorePos=m_wV3;
                    restorePos.y-=30;
                    m_SubCharacters [i].ExternalPositionMove (restorePos);
                    m_SubCharacters [i].CharacterBaseObject.transform.localPosition=Vector3.zero;
                }else{
                    // Disabling the object returns this companion to the pool for
                    // GetNotUsingSubCharacter.
                    m_SubCharacters [i].gameObject.SetActive (false);
                }
            }
        }
    }

	/// <summary>
	/// Returns the first disabled pooled companion of the type. If there is none, it copies the
	/// last prefab with that Type and adds the copy to the pool. It returns null when no prefab has
	/// the type. Callers in this class use the result without a check, so every type they request
	/// needs a prefab.
	/// </summary>
	public SubCharacter GetNotUsingSubCharacter(SubCharacter.CharacterType type){
        for(int i=0;i<m_SubCharacters.Count;++i){
            if(m_SubCharacters[i].gameObject.activeSelf == false){
                if(m_SubCharacters[i].Type == type){
                    return m_SubCharacters[i];
                }
            }
        }
        //ベースから生成
        SubCharacter baseObj = null;
        for(int i=0;i<m_SubCharacterBases.Length;++i){
            if(m_SubCharacterBases[i].Type == type){
                baseObj = m_SubCharacterBases[i];
            }
        }
        if(null != baseObj){
            //生成
            SubCharacter sub = Instantiate(baseObj);
            sub.transform.parent=this.transform;
            sub.SubCharacterManager = this;
            m_SubCharacters.Add(sub);
            return sub;
        }
        return null;
    }

    public void PlayerAddSubCharacter(SubCharacter sub)
    {
        // This is a temporary distance based only on the bronze count. With two bronze and base
        // 0.25 it is 0.75. CheckSubCharacterLevelUp recomputes every distance on the next Update.
        sub.Distance = (m_BronzeSubCharacters.Count + 1) * m_BaseDistance;

        if(sub.Type == SubCharacter.CharacterType.One)
        {
            m_BronzeSubCharacters.Add(sub);
        }
        else if(sub.Type == SubCharacter.CharacterType.Ten)
        {
            m_SilverSubCharacters.Add(sub);
        }
        else
        {
            m_GoldSubCharacters.Add(sub);
        }
        m_SubCharaSortRequest = true;
    }

    public void CheckSubCharacterLevelUp()
    {
        // When a tier reaches the threshold, its last companion is the one that levels up. Every
        // other entry goes into its merge list, and the whole tier list is then emptied.
        if (m_BronzeSubCharacters.Count >= m_LevelUpThreshold) {
            SubCharacter levelUpChara = m_BronzeSubCharacters [m_BronzeSubCharacters.Count - 1];
            levelUpChara.MargeSubCharacter.Clear ();
            for (int i = 0; i < m_BronzeSubCharacters.Count - 1; ++i) {
                levelUpChara.MargeSubCharacter.Add (m_BronzeSubCharacters [i]);
            }
            m_BronzeSubCharacters.Clear ();
            levelUpChara.LevelUp();
        }
        if(m_SilverSubCharacters.Count >= m_LevelUpThreshold)
        {
            SubCharacter levelUpChara = m_SilverSubCharacters[m_SilverSubCharacters.Count-1];
            levelUpChara.MargeSubCharacter.Clear();
            for (int i=0; i<m_SilverSubCharacters.Count-1; ++i) {
                levelUpChara.MargeSubCharacter.Add(m_SilverSubCharacters[i]);
            }
            m_SilverSubCharacters.Clear();
            levelUpChara.LevelUp();
        }

        // Gold companions are placed nearest, then silver, then bronze, each one m_BaseDistance
        // further back. One gold and two bronze with base 0.25 get 0.25, 0.5 and 0.75.
        int counter = 1;
        for(int i=0;i<m_GoldSubCharacters.Count;++i)
        {
            m_GoldSubCharacters[i].Distance = (counter * m_BaseDistance);
            counter++;
        }
        for(int i=0;i<m_SilverSubCharacters.Count;++i)
        {
            m_SilverSubCharacters[i].Distance = (counter * m_BaseDistance);
            counter++;
        }
        for(int i=0;i<m_BronzeSubCharacters.Count;++i)
        {
            m_BronzeSubCharacters[i].Distance = (counter * m_BaseDistance);
            counter++;
        }
        m_SubCharaSortRequest = false;
    }

    /// <summary>
    /// Only the tier lists are cleared. The pooled objects and their active state stay as they are.
    /// </summary>
    public void PickedSubCharacterClear()
    {
        m_BronzeSubCharacters.Clear();
        m_SilverSubCharacters.Clear ();
        m_GoldSubCharacters.Clear ();
    }

    /// <summary>
    /// Every pooled companion is reset and disabled before the tiers are emptied.
    /// </summary>
    public void Reset()
    {
        for(int i=0;i<m_SubCharacters.Count;++i)
        {
            m_SubCharacters[i].Reset ();
            m_SubCharacters [i].gameObject.SetActive (false);
        }
        PickedSubCharacterClear();
    }

    void ReStart()
    {

    }
    public void SubCharacterSetBonusLayout(Vector3 pos){
		// The layout always uses 15 steps, 5 units apart along the stage. Each step holds two One
		// companions at 2 and 7 units up, 30 in all.
		int cnt = m_LevelUpThreshold*10;
		cnt = 15;

		float dis = 5.0f;
		Vector3 setpos;
		for(int i=0;i<cnt;++i){
			float height=5.0f;
			int max=2;
			for(int j=0;j<max;++j){
				setpos = GameManager.Instance.Stage.GetMovedPosition(pos,dis*i);
				setpos.y+=(height*j)+2;
				SubCharacterSetPosition(setpos,SubCharacter.CharacterType.One);
			}
		}
    }
	public void SubCharacterSetPosition(Vector3 pos,SubCharacter.CharacterType type)
	{
		SubCharacter subcharacter = GetNotUsingSubCharacter(type);
		subcharacter.transform.position = pos;
		subcharacter.transform.gameObject.SetActive(true);
		// The glitter is placed 1 unit above the companion, and the companion keeps a reference to
		// it.
		var glitterEffectController = m_GlitterEffectManager.GetParticle ();
		pos.y += 1;
		glitterEffectController.transform.position = pos;
		glitterEffectController.StartEffect(0.0f);
		subcharacter.GlitterPerticle=glitterEffectController;
	}

    /// <summary>
    /// Spawns a companion of the next type by adding one to the integer value of the type. Nothing
    /// happens when that value is already at the last prefab index. With 3 prefabs, values 0 and 1
    /// move up a tier, while 2 or higher returns at once.
    /// </summary>
    public void SubCharacterLevelUp(SubCharacter.CharacterType type, Vector3 pos)
    {
        var levelUpType = (int)type;
        if(((int)(m_SubCharacterBases.Length-1)) <= levelUpType)
        {
            return;
        }
        levelUpType++;
        m_SmokeEffectManager.PlayEffect(pos,3);
        var subcharacter = GetNotUsingSubCharacter((SubCharacter.CharacterType)levelUpType);
        subcharacter.ActivateTracking(GameManager.Instance.Player, pos);
        PlayerAddSubCharacter(subcharacter);
    }

	public void SetSeVolume(float vol)
	{
		// Clamps the volume to 0..1, so 1.4 becomes 1.0 and -0.2 becomes 0. The volume is set on
		// the prefabs too, not only on the pooled copies.
		if(vol < 0){
			vol=0.0f;
		}else if(vol > 1.0f){
			vol=1.0f;
		}
		for(int i=0;i<m_SubCharacters.Count;++i){
			m_SubCharacters[i].SetSeVolume(vol);
		}
		for(int i=0;i<m_SubCharacterBases.Length;++i){
			m_SubCharacterBases[i].SetSeVolume(vol);
		}
	}
}

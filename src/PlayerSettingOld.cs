/*
 * Builds a character model under a root object from a PlayerParam, then shows or hides its parts
 * and sets their shaders to match that param. SetPlayerParam is the entry point. A different param
 * loads or reuses the model through CreatePlayerObject, which records each material's shader in a
 * table, and then UpdatePlayerParam toggles the parts and applies gray, named or recorded shaders.
 * The Type field decides the layer, the item shader passed to the MaterialChanger, and whether the
 * Animator plays Standby or is switched off. The hip item root and the animation-event routing are
 * set up each time the model is prepared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSettingOld : MonoBehaviour {
    /// <summary>
    /// Display context of the model. Game animates it, Select and NotMove change its layer, and
    /// NotMove also freezes and turns it and forces the diffuse item shader. GachaResult has no
    /// branch of its own.
    /// </summary>
    private enum Type {
        Game,
        Select,
        NotMove,
        GachaResult,
    };

    [SerializeField]
    private GameObject m_PlayerRoot;

    [SerializeField]
    private AnimationManager m_AnimationManager;

    [SerializeField]
    private Type m_Type;

    /// <summary>
    /// The instantiated or reused model. When the model name changes it is replaced and the old one
    /// is destroyed.
    /// </summary>
    private GameObject m_CurrentModel;

    /// <summary>
    /// Maps material name to shader name so SetDefaultShader can restore a material after a gray or
    /// named shader was applied. The first entry wins: a later material with the same name keeps
    /// the earlier shader.
    /// </summary>
    private Hashtable m_DefaultMaterialShaderNames;

    private PlayerParam m_PlayerParam;

    /// <summary>
    /// Setting Param only stores the value. The model is not rebuilt or refreshed until
    /// SetPlayerParam or UpdatePlayerParam runs.
    /// </summary>
    public PlayerParam Param
    {
        get
        {
            return m_PlayerParam;
        }
        set
        {
            m_PlayerParam = value;
        }
    }

    public GameObject CurrentModel
    {
        get
        {
            return m_CurrentModel;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Once a param is set, m_CurrentModel must exist, because it is read here without a null
    /// check.
    /// </summary>
    public void UpdatePlayerParam()
    {
        if (m_PlayerParam == null)
        {
            return;
        }

        MaterialChanger materialchanger = m_CurrentModel.GetComponent<MaterialChanger>();
        if (materialchanger != null)
        {
            // NotMove mode forces "Valrevel/Diffuse" on items; other modes pass an empty shader
            // name.
            if (m_Type == Type.NotMove)
            {
                materialchanger.ChangeItem(m_PlayerParam.ItemRootNames, m_PlayerParam.ItemNames, m_PlayerParam.Reality, m_PlayerParam.IsLock, "Valrevel/Diffuse");
            }
            else
            {
                materialchanger.ChangeItem(m_PlayerParam.ItemRootNames, m_PlayerParam.ItemNames, m_PlayerParam.Reality, m_PlayerParam.IsLock, string.Empty);
            }
        }

        // Only the model's direct children and their direct children are visited. A child whose
        // name is not in the show list is hidden together with all its descendants.
        for (int i = 0; i < m_CurrentModel.transform.childCount; i++)
        {
            Transform Child = m_CurrentModel.transform.GetChild(i);
            if (m_PlayerParam.HaveShowObjectName(Child.name))
            {
                Child.gameObject.SetActive(true);
              
                for (int Count = 0; Count < Child.childCount; Count++)
                {
                    // Grandchildren in the disable list are hidden. Every other grandchild is
                    // shown and gets a shader chosen by lock state and reality.
                    if (m_PlayerParam.HaveDisableObjectName(Child.GetChild(Count).name))
                    {
                        if (Child.GetChild(Count).gameObject.activeSelf == true)
                        {
                            Child.GetChild(Count).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (Child.GetChild(Count).gameObject.activeSelf == false)
                        {
                            Child.GetChild(Count).gameObject.SetActive(true);
                        }
                        // A locked item with reality 0 gets the gray shader with a mid-gray tint.
                        // Any other reality gets the same shader with a black tint, which gives a
                        // silhouette. An unlocked item uses the param's shader name if one is set,
                        // otherwise its recorded shader.
                        if (m_PlayerParam.IsLock == true)
                        {
                            if (m_PlayerParam.Reality == 0)
                            {
                               SetGrayShader(Child.GetChild(Count).gameObject);
                            }
                            else
                            {
                                SetGrayShader(Child.GetChild(Count).gameObject, "Valrevel/GrayScale Diffuse", true);
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(m_PlayerParam.ShaderName))
                            {
                                SetShaderName(Child.GetChild(Count).gameObject, m_PlayerParam.ShaderName);
                            }
                            else
                            {
                                SetDefaultShader(Child.GetChild(Count).gameObject);
                            }
                        }
                    }
                }
            }
            else
            {
                Child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A null param is ignored. A param equal to the current one only refreshes when update is
    /// true, and any other param rebuilds. The Animator setup below runs on every non-null call,
    /// whether or not anything was rebuilt.
    /// </summary>
    public void SetPlayerParam(PlayerParam param, bool update = false)
    {
        if (param != null)
        {
            if (m_PlayerParam != param)
            {
                // The field must be assigned before CreatePlayerObject runs, because that method
                // takes material and item data from m_PlayerParam, not from its argument.
                m_PlayerParam = param;
                CreatePlayerObject(param);
                UpdatePlayerParam();
            }
            else
            {
                if (update == true)
                {
                    UpdatePlayerParam();
                }
            }
            if (m_CurrentModel != null)
            {
                Animator animator = m_CurrentModel.GetComponent<Animator>();
                if (animator != null)
                {
                    // Game runs the animator from Standby and hands it to the AnimationManager.
                    // NotMove disables the animator and turns the model 90 degrees about Y. Other
                    // types leave the animator as it is.
                    if (m_Type == Type.Game)
                    {
                        animator.enabled = true;
                        animator.SetBool("IsWait", false);
                        animator.Play("Standby");

                        if (m_AnimationManager != null)
                        {
                            m_AnimationManager.Animator = animator;
                        }
                    }
                    else if (m_Type == Type.NotMove){
                        animator.enabled = false;
                        m_CurrentModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays Standby for 0.1 seconds, then disables the animator so the model holds that pose.
    /// </summary>
    private IEnumerator ShowStandbyAnime()
    {
        Animator animator = m_CurrentModel.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("IsWait", false);
            animator.Play("Standby");
            yield return new WaitForSeconds(0.1f);
            animator.enabled = false;
        }
        yield return null;
    }

    /// <summary>
    /// Rebuilds only when there is no model or its name differs from param.ModelName. Otherwise it
    /// reapplies material and items to the existing model and adds new materials to the shader
    /// table without clearing it.
    /// </summary>
    private void CreatePlayerObject(PlayerParam param)
    {
        if (m_CurrentModel == null || m_CurrentModel.name != param.ModelName)
        {
            GameObject model = (GameObject)Resources.Load("GorioModel/" + param.ModelName);
            GameObject Character = null;

            if (transform.childCount > 0)
            {
                for (int Count = 0; Count < transform.childCount; Count++)
                {
                    // A child named Gri_Basic that is already under this object is reused instead
                    // of instantiating the prefab. It is then moved under m_PlayerRoot.
                    if (transform.GetChild(Count).name == "Gri_Basic")
                    {
                        Character = transform.GetChild(Count).gameObject;
                        break;
                    }
                }
            }

            if (Character == null)
            {
                Character = (GameObject)Instantiate(model, Vector3.zero, Quaternion.identity);
            }

            // The local transform is reset after reparenting, so the model sits at the root's
            // origin with unit scale and no rotation.
            Character.transform.parent = m_PlayerRoot.transform;
            // The prefab is loaded even when an existing child is reused, because its name is
            // copied onto the character. The model-name comparison above depends on this.
            Character.name = model.name;
            Character.transform.localScale = new Vector3(1f, 1f, 1f);
            Character.transform.localPosition = new Vector3(0f, 0f, 0f);
            Character.transform.localRotation = Quaternion.Euler(Vector3.zero);
            if (m_Type == Type.Select)
            {
                SetLayerToGameObject(Character, LayerMask.NameToLayer("CharacterSelect"));
            }
            else if (m_Type == Type.NotMove)
            {
                SetLayerToGameObject(Character, LayerMask.NameToLayer("UI"));
            }
            

            // The previous model is destroyed only after the new one has been placed.
            if (m_CurrentModel != null)
            {
                Destroy(m_CurrentModel);
            }
            m_CurrentModel = Character;

            MaterialChanger materialchanger = m_CurrentModel.GetComponent<MaterialChanger>();
            if (materialchanger != null)
            {
               materialchanger.ChangeMaterial(m_PlayerParam.MaterialName);
               if (m_Type == Type.NotMove)
               {
                   materialchanger.SetShader("Valrevel/Diffuse");
                   materialchanger.ChangeItem(m_PlayerParam.ItemRootNames, m_PlayerParam.ItemNames, m_PlayerParam.Reality, m_PlayerParam.IsLock, "Valrevel/Diffuse");
               }
               else
               {
                   materialchanger.ChangeItem(m_PlayerParam.ItemRootNames, m_PlayerParam.ItemNames, m_PlayerParam.Reality, m_PlayerParam.IsLock, string.Empty);
               }
            }

            // The table is cleared and rebuilt for the new model before UpdatePlayerParam applies
            // any gray or named shader. It records the shaders as the MaterialChanger calls above
            // left them.
            InitDefaultShaderName();

            SetAnimeClipEventHandler();

            //手に持つアイテムの準備
            SetItemRootHip();
        }
        else
        {
            if (m_CurrentModel != null)
            {
                MaterialChanger materialchanger = m_CurrentModel.GetComponent<MaterialChanger>();
                if (materialchanger != null)
                {
                    materialchanger.ChangeMaterial(m_PlayerParam.MaterialName);

                    if (m_Type == Type.NotMove)
                    {
                        materialchanger.ChangeItem(m_PlayerParam.ItemRootNames, m_PlayerParam.ItemNames, m_PlayerParam.Reality, m_PlayerParam.IsLock, "Valrevel/Diffuse");
                    }
                    else
                    {
                        materialchanger.ChangeItem(m_PlayerParam.ItemRootNames, m_PlayerParam.ItemNames, m_PlayerParam.Reality, m_PlayerParam.IsLock, string.Empty);
                    }
                }

                // For an existing model, entries are only added, so shaders recorded earlier are
                // kept.
                AddDefaultShaderName();

                SetAnimeClipEventHandler();

                //手に持つアイテムの準備
                SetItemRootHip();
            }
        }
    }

    /// <summary>
    /// Applies the layer recursively to the whole hierarchy. For example, Select puts every part on
    /// CharacterSelect.
    /// </summary>
    private void SetLayerToGameObject(GameObject obj, int layer)
    {
        if (obj != null)
        {
            obj.layer = layer;
            if (obj.transform.childCount > 0)
            {
                for (int Count = 0; Count < obj.transform.childCount; Count++)
                {
                    SetLayerToGameObject(obj.transform.GetChild(Count).gameObject, layer);
                }
            }
        }
    }

    /// <summary>
    /// Tints every material of the direct children whose names match the default param's colour
    /// keywords with the current param's colour.
    /// </summary>
    private void SetColor(Transform obj)
    {
        if (obj != null)
        {
            for (int i = 0; i < obj.childCount; ++i)
            {
                Transform child = obj.GetChild(i);

                if (StatusManager.Instance.GorioAsset.DefaultPlayerParam.MatchColorChangeKeyword(child.name))
                {
                    Renderer renderer = child.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        for (int Count = 0; Count < renderer.materials.Length; ++Count)
                        {
                            renderer.materials[Count].color = m_PlayerParam.Color;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans the model's grandchildren, the same depth UpdatePlayerParam changes. It needs the
    /// table to exist, which InitDefaultShaderName ensures. A null shader stops the scan of that
    /// renderer's remaining materials.
    /// </summary>
    private void AddDefaultShaderName()
    {
        if (m_CurrentModel != null)
        {
            for (int Count = 0; Count < m_CurrentModel.transform.childCount; Count++)
            {
                Transform Rend = m_CurrentModel.transform.GetChild(Count);

                for (int Cnt = 0; Cnt < Rend.childCount; Cnt++)
                {
                    Transform obj = Rend.GetChild(Cnt);
                    if (obj == null)
                    {
                        break;
                    }
                    Renderer renderer = obj.GetComponent<Renderer>();
                    if(renderer != null)
                    {
                       for(int i =0; i < renderer.materials.Length;i++)
                       {
                            Shader shader = renderer.materials[i].shader;
                            if (shader == null)
                            {
                                break;
                            }
                            if (!m_DefaultMaterialShaderNames.ContainsKey(renderer.materials[i].name))
                            {
                                m_DefaultMaterialShaderNames.Add(renderer.materials[i].name, shader.name);
                            }
                       }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes sure the table exists and starts empty before anything is recorded.
    /// </summary>
    private void InitDefaultShaderName()
    {
        if (m_DefaultMaterialShaderNames == null)
        {
            m_DefaultMaterialShaderNames = new Hashtable();
        }
        m_DefaultMaterialShaderNames.Clear();
        AddDefaultShaderName();
    }

    /// <summary>
    /// Records the shaders of one object's renderer, with the same first-wins rule.
    /// </summary>
    private void SetDefalutShaderName(GameObject obj)
    {
        if (obj != null)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            if (renderer != null)
            {
                for(int i=0; i < renderer.materials.Length; i++)
                {

                    Shader shader = renderer.materials[i].shader;
                    if (shader == null)
                    {
                        break;
                    }
                    if(!m_DefaultMaterialShaderNames.ContainsKey(renderer.materials[i].name))
                    { 
                        m_DefaultMaterialShaderNames.Add(renderer.materials[i].name, shader.name);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Replaces every material's shader with the named one and resets the tint to white, which
    /// undoes gray or silhouette colours.
    /// </summary>
    private void SetShaderName(GameObject obj, string shaderName)
    {
        if (obj != null)
        {
            Renderer renderer = obj.GetComponent<Renderer>();
            if (renderer != null)
            {
                for (int Count = 0; Count < renderer.materials.Length; ++Count)
                {
                    Material material = renderer.materials[Count];
                    if (material != null)
                    {
                        material.shader = Shader.Find(shaderName);
                        material.color = Color.white;
                     }
                 }
            }
        }
    }

    /// <summary>
    /// Materials already using the target shader are skipped, so repeated updates do not reset
    /// their colour. For the rest, _GrayScale is set to 1 and the tint is black for a silhouette or
    /// mid-gray otherwise.
    /// </summary>
    private void SetGrayShader(GameObject obj, string str = "Valrevel/GrayScale Diffuse",bool sihouette = false)
    {
        Renderer renderer = obj.GetComponent<Renderer>();
        if (renderer != null)
        {
            for (int Count = 0; Count < renderer.materials.Length; ++Count)
            {
                Material material = renderer.materials[Count];
                if (material != null)
                {
                    if (material.shader.name != str)
                    {
                        material.shader = Shader.Find(str);
                        material.SetFloat("_GrayScale",1f);
                        if (sihouette == true)
                        {
                            material.color = Color.black;
                        }
                        else
                        {
                            material.color = new Color(0.627451f, 0.627451f, 0.627451f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the recorded shader and a white tint, but only on materials whose current shader
    /// differs from it.
    /// </summary>
    private void SetDefaultShader(GameObject obj)
    {
        Renderer renderer = obj.GetComponent<Renderer>();
        if (renderer != null)
        {
            for (int Count = 0; Count < renderer.materials.Length; ++Count)
            {
                Material material = renderer.materials[Count];
                if (material != null)
                {
                    // Keys were recorded through the same renderer.materials accessor, so the
                    // names match. A material with no entry returns null from the Hashtable.
                    string shaderstr = (string)m_DefaultMaterialShaderNames[material.name];
                    if (shaderstr != material.shader.name)
                    {
                        material.shader = Shader.Find(shaderstr);
                        material.color = Color.white;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 暫定でアニメーションイベント通知キャラクタ
    /// </summary>
    void SetAnimeClipEventHandler()
    {
        // Routes SendEventController events from the model to the player's ReceiveAnimationEvent.
        // With no model or no controller, nothing is routed.
        if (null == m_CurrentModel)
        {
            return;
        }

        SendEventController eventController = m_CurrentModel.GetComponent<SendEventController>();
        if (null != eventController)
        {
            eventController.H_SendAnimeEventHandller = GameManager.Instance.Player.ReceiveAnimationEvent;
        }
    }

    /// <summary>
    /// 手に持つアイテム用のルートオブジェクト
    /// モデルのHipジョイントの下
    /// </summary>
    public GameObject ItemRootHip { get { return m_ItemRootHip; } }
    GameObject m_ItemRootHip; 
    void SetItemRootHip()
    {
        if (null != m_CurrentModel)
        {
            // The item root is looked up by a fixed path under the model. If there is no model or
            // the path is missing, ItemRootHip becomes null.
            Transform hip = m_CurrentModel.transform.FindChild("Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Item:SHRoot");
            if (hip != null)
            {
                m_ItemRootHip = hip.gameObject;
                return;
            }
        }
        m_ItemRootHip = null;
    }
}

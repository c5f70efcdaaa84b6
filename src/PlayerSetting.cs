/*
 * Builds and styles the 3D character model for the PlayerParam it is given. SetPlayerParam is the
 * entry point. For a new param it stores it and has CreatePlayerObject instantiate the prefab
 * under m_PlayerRoot when the model name changed; UpdatePlayerParam then shows or hides child
 * objects and picks shaders by lock state. The serialized Type decides the layer and how the
 * Animator is set up. Material changes go through sharedMaterial, so they reach every renderer
 * sharing that material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerSetting : MonoBehaviour {

	//################################################
	// 変数定義
	//################################################
	/// <summary>
	/// プレイヤーの親オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_PlayerRoot;

	/// <summary>
	/// アニメーション管理スクリプト
	/// </summary>
	[SerializeField]
	private AnimationManager m_AnimationManager;

	/// <summary>
	/// タイプ
	/// </summary>
	private enum Type {
		Game = 0,
		Select,
		NotMove,
        GachaResult,
	};

	/// <summary>
	/// プレイヤーのタイプ
	/// </summary>
	[SerializeField]
	private Type m_Type;
    

	/// <summary>
	/// 現在のプレイヤー
	/// </summary>
	[SerializeField]
	private GameObject m_CurrentModel;

    /// <summary>
    /// プレイヤーパラメーター
    /// </summary>
    private PlayerParam m_PlayerParam;

	/// <summary>
	/// Shader that SetDefaultShader applies to the visible parts of an unlocked character that has
	/// no ShaderName of its own.
	/// </summary>
	[SerializeField]
	private string m_DefaultShaderName = "Valrevel/Diffuse Rim Light";
    
	//################################################
	// プロパティ
	//################################################
	/// <summary>
	/// プレイヤーのパラメーター
	/// </summary>
	public PlayerParam Param { get { return m_PlayerParam; } set {
		m_PlayerParam= value;
	}}

	/// <summary>
	/// 現在のプレイヤーのモデル
	/// </summary>
	public GameObject CurrentModel{get{ return m_CurrentModel; }}

    //***************************************************
	// アイテムを持たせるホルダー
    //***************************************************
    private GameObject m_ItemRootHip;



	//################################################
	// 関数
	//################################################
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdatePlayerParam()
	{
		if (m_PlayerParam == null) {
			return;
		}
        {
            // Item attachments are refreshed on every update, and the lock flag is passed along
            // with them.
            MaterialChangerEx changer = m_CurrentModel.GetComponent<MaterialChangerEx>();
            if (changer != null) {
                changer.ChangeItem(m_PlayerParam.ItemRootNames,m_PlayerParam.ItemNames,m_PlayerParam.Reality,m_PlayerParam.IsLock);
            }
        }
		// Only the model's direct children and their direct children are visited. A top-level
		// child stays active only if it is listed in ShowObjectNames, and inside it each child
		// listed in DisableObjectNames is hidden.
		for (int i = 0; i < m_CurrentModel.transform.childCount; i++) {
			Transform root = m_CurrentModel.transform.GetChild (i);
			if (m_PlayerParam.HaveShowObjectName(root.name)) {
				root.gameObject.SetActive(true);
				for (int j = 0; j < root.childCount; j++) {
					if( m_PlayerParam.HaveDisableObjectName(root.GetChild(j).name) ){
						// 非表示のオブジェクトは非表示制御
						if( root.GetChild(j).gameObject.activeSelf ){
							root.GetChild(j).gameObject.SetActive(false);
						}
					}else{
						// 表示
						if( !root.GetChild(j).gameObject.activeSelf ){
							root.GetChild(j).gameObject.SetActive(true);
						}
						
						// シルエット対応
						if( m_PlayerParam.IsLock ){
                            // Locked characters render in grayscale: rarity 0 stays gray, and any
                            // other rarity is drawn as a black silhouette.
                            if( m_PlayerParam.Reality == 0 ) {
                                SetGrayShader(root.GetChild(j).gameObject, "Valrevel/GrayScale Diffuse");
                            } else {
                                SetGrayShader(root.GetChild(j).gameObject, "Valrevel/GrayScale Diffuse",true);
                            }
						}else if( !string.IsNullOrEmpty(m_PlayerParam.ShaderName) ){
							 // A per-character shader also forces the material color back to
							 // white.
							 SetShaderName(root.GetChild(j).gameObject,m_PlayerParam.ShaderName);
						}else{
							 SetDefaultShader(root.GetChild(j).gameObject);
						}
					}
				}
			}else{
				root.gameObject.SetActive(false);
			}
		}

	}

    /// <summary>
    /// プレイヤーのパラメーターをセットする
    /// </summary>
    /// <param name="param">Parameter.</param>
    /// <param name="update">If set to <c>true</c> update.</param>
    public void SetPlayerParam( PlayerParam param, bool update=false){
        if (param != null) {
	        // Reference comparison: passing the same instance again skips model creation, and only
	        // the update flag forces the visual refresh.
	        if( m_PlayerParam != param ){
		        // Must be assigned before CreatePlayerObject, which reads m_PlayerParam rather
		        // than its argument.
		        m_PlayerParam = param;
		        // プレイヤーオブジェクト生成
		        CreatePlayerObject(param);
		        
		        UpdatePlayerParam();
	        }else{
	            if( update ){
                    UpdatePlayerParam();
                }
	        }
			if( m_CurrentModel != null ){
            //アニメーション適用
                Animator animator = m_CurrentModel.GetComponent<Animator>();
			
                if (animator != null) {
                    // Game plays Standby and hands the Animator to AnimationManager. NotMove
                    // disables it and turns the model 90 degrees around Y. Select and GachaResult
                    // leave it as it is.
                    if (m_Type == Type.Game) {
                        animator.enabled = true;
                        animator.SetBool("IsWait", false);
                        animator.Play("Standby");
						if( m_AnimationManager != null ){
							m_AnimationManager.Animator = animator;
						}
                    }else if (m_Type == Type.NotMove) {
                        animator.enabled = false;
                        m_CurrentModel.transform.localRotation = Quaternion.Euler(new Vector3( 0, 90.0f, 0));
                    }
                }
			}
        }
    }
    /// <summary>
    /// アイドル状態を見せる
    /// </summary>
    /// <returns>The standby anime.</returns>
    IEnumerator ShowStandbyAnime(){
       // Plays Standby, waits 0.1 seconds of scaled time, then disables the Animator so the model
       // holds that pose. Without an Animator it does nothing.
       Animator animator = m_CurrentModel.GetComponent<Animator>();
       if (animator != null) {
                animator.SetBool("IsWait", false);
                animator.Play("Standby");
                yield return new WaitForSeconds(0.1f);
                animator.enabled = false;
       }
       yield return null;
    }

	/// <summary>
	/// Creates the player object.
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void CreatePlayerObject( PlayerParam param )
	{
		// プレイヤーモデルが一致しないかnullならモデルデータを作る
		if (m_CurrentModel == null || m_CurrentModel.name != param.ModelName) {
			// Loaded from Resources under GorioModel, using ModelName as the asset name.
			GameObject loadOriginal = Resources.Load("GorioModel/"+param.ModelName) as GameObject;
			GameObject o = Instantiate (loadOriginal, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			o.transform.parent = m_PlayerRoot.transform;
			// Instantiate appends "(Clone)". Restoring the prefab name lets the name check above
			// match next time and skip reloading.
			o.name = loadOriginal.name;
			o.transform.localScale = new Vector3 (1, 1, 1);
			o.transform.localPosition = new Vector3 (0, 0, 0);
			o.transform.localRotation = Quaternion.Euler (Vector3.zero);

			// Select and NotMove models put every descendant on the CharacterSelect layer.
			if (m_Type == Type.Select || m_Type == Type.NotMove) {
				SetLayerToGameObject (o, LayerMask.NameToLayer ("CharacterSelect"));
			
			} 

			// The old model is destroyed only after the replacement exists, and Destroy takes
			// effect at the end of the frame.
			if (m_CurrentModel != null) {
				// 削除
				UnityEngine.Object.Destroy(m_CurrentModel);
			}

			m_CurrentModel = o;
			MaterialChangerEx changer = m_CurrentModel.GetComponent<MaterialChangerEx> ();
			if (changer != null) {
				changer.ChangeMaterial (m_PlayerParam.MaterialName);
                changer.ChangeItem(m_PlayerParam.ItemRootNames,m_PlayerParam.ItemNames,m_PlayerParam.Reality,m_PlayerParam.IsLock);
				// NotMove replaces the shader after the material change, so that change must come
				// first.
				if( m_Type == Type.NotMove ){
					changer.SetShader("Valrevel/Diffuse");
				}
			}
			SetAnimeClipEventHandler ();
            SetItemRootHip();
		}else{
			// Same model: only the materials, items, event handler and item root are refreshed.
			if (m_CurrentModel != null) {
				MaterialChangerEx changer = m_CurrentModel.GetComponent<MaterialChangerEx> ();
				if (changer != null) {
					changer.ChangeMaterial (m_PlayerParam.MaterialName);
                    changer.ChangeItem(m_PlayerParam.ItemRootNames,m_PlayerParam.ItemNames,m_PlayerParam.Reality,m_PlayerParam.IsLock);
				}
				SetAnimeClipEventHandler ();
                SetItemRootHip();
			}
		}
	}

	/// <summary>
	/// オブジェクトのレイヤーを設定する
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="layer">Layer.</param>
	void SetLayerToGameObject( GameObject obj, int layer ){
		// Recurses over all descendants; a null object is ignored.
		if (obj != null) {
			obj.layer = layer;
			if( obj.transform.childCount > 0 ){
				for (int i = 0; i < obj.transform.childCount; i++) {
					SetLayerToGameObject (obj.transform.GetChild (i).gameObject,layer);
				}
			}
		}
	}

	/// <summary>
	/// PlayerParamをもとに色を変える
	/// </summary>
	/// <param name="obj">Object.</param>
	private void SetColor( Transform obj)
	{
		if (obj != null) {
			for (int i = 0; i < obj.childCount; i++) {
				Transform root = obj.GetChild( i );
                
				// Colors only direct children whose names match a keyword from the default
				// PlayerParam held by StatusManager.
				if (StatusManager.Instance.GorioAsset.DefaultPlayerParam.MatchColorChangeKeyword(root.name)) {
					Renderer renderer = root.GetComponent<Renderer> ();
					if (renderer != null) {
						renderer.sharedMaterial.color = m_PlayerParam.Color;
					}
				}
			}
		}
	}

	/// <summary>
	/// シェーダーを切り替え
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="shaderName">Shader name.</param>
	private void SetShaderName( GameObject obj,string shaderName )
	{
        if (obj != null) {
            Renderer r = obj.GetComponent<Renderer> ();
            if (r != null && r.sharedMaterial != null) {
                r.sharedMaterial.shader = Shader.Find (shaderName);
                r.sharedMaterial.color = Color.white;
            }
        }
	}
    /// <summary>
    /// シェーダーをグレースケールに切り替える
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="str">String.</param>
    private void SetGrayShader(GameObject obj, string str = "Valrevel/GrayScale Diffuse",bool sihouette = false) {
        // Objects whose name contains "Gri_Slaver" keep their material. For the others, _GrayScale
        // is set to 1 on the swapped shader.
        if (obj.name.IndexOf("Gri_Slaver") < 0) {
            Renderer r = obj.GetComponent<Renderer>();
            if (r != null && r.sharedMaterial != null) {
                r.sharedMaterial.shader = Shader.Find(str);
                r.sharedMaterial.SetFloat("_GrayScale", 1);
                if (sihouette == true) {
                    r.sharedMaterial.color = Color.black;
                } else {
                    r.sharedMaterial.color = new Color(0.627451f, 0.627451f, 0.627451f);
                }
            }
        }
    }
    /// <summary>
    /// デフォルトのシェーダーを設定
    /// </summary>
    /// <param name="obj">Object.</param>
    private void SetDefaultShader(GameObject obj) {
        Renderer r = obj.GetComponent<Renderer>();
        // Swaps only when the shader differs, so repeated updates do not reset the color of a
        // material already on the default shader.
        if (r != null && r.sharedMaterial != null && m_DefaultShaderName != r.sharedMaterial.shader.name) {
            r.sharedMaterial.shader = Shader.Find(m_DefaultShaderName);
            r.sharedMaterial.color = Color.white;
        }
    }
    /// <summary>
    /// アニメーションイベントハンドラを設定する
    /// </summary>
    private void SetAnimeClipEventHandler()
	{
		if( null == m_CurrentModel ){
			return;
		}
		SendEventController pController = m_CurrentModel.GetComponent<SendEventController>();
		if( null != pController ){
			// Routes the model's animation events to the game's Player. This reads
			// GameManager.Instance.Player, so the Player must exist whenever a model is created or
			// reused.
			pController.H_SendAnimeEventHandller = GameManager.Instance.Player.ReceiveAnimationEvent;
		}
	}
    /// <summary>
    /// アイテムを持たせるルートオブジェクトを返す
    /// </summary>
    public GameObject ItemRootHip{
        get{ return m_ItemRootHip; }
    }

    /// <summary>
    /// アイテムを持たせるためのヒップオブジェクトを設定する
    /// </summary>
    private void SetItemRootHip(){
        if( null != m_CurrentModel ){
            // Looks up the hip holder by this fixed hierarchy path; if the model lacks that path,
            // ItemRootHip becomes null.
            Transform hip = m_CurrentModel.transform.FindChild("Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Item:SHRoot");
            if (hip != null) {
                m_ItemRootHip = hip.gameObject;
                return;
            }
        }
        m_ItemRootHip = null; 
    }
}

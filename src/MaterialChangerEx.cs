/*
 * Does the same item and shader switching as the material-based changer, but ChangeMaterial swaps
 * only the main texture, and every shader, tint or texture change is written to
 * Renderer.sharedMaterial. sharedMaterial is the material asset that all renderers using it hold
 * in common, so a change made here shows on every one of them, and only the first material slot of
 * each renderer is touched. ChangeItem pairs root and item names by index and hides every child of
 * every root first. It then activates or loads each listed item and sets its shader from the lock
 * flag and the reality value.
 */
using UnityEngine;

public class MaterialChangerEx : MonoBehaviour
{
	[SerializeField] Texture[] m_Textures = null;
	[SerializeField] Transform[] m_ItemRoots = null;
	[SerializeField] Color m_GrayColor = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);

	/// <summary>
	/// Exposes the configured item roots so that other code reaches the same transforms this
	/// component hides and shows.
	/// </summary>
	public Transform[] ItemRoots {
		get {
			return this.m_ItemRoots;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Applies the first texture whose name equals name; with no match every material stays
	/// unchanged.
	/// </summary>
	public void ChangeMaterial (string name)
	{
		if (m_Textures != null && 0 < m_Textures.Length) {
			for (int i = 0; i < m_Textures.Length; i++) {
				if (m_Textures [i].name == name) {
					this._ChangeMaterial (this.gameObject, m_Textures [i]);
					break;
				}
			}
		}
	}

	public void ChangeItem (string[] rootNames, string[] itemNames, int reality, bool isLock = false)
	{
		for (int i = 0; i < m_ItemRoots.Length; i++) {
			for (int j = 0; j < m_ItemRoots[i].childCount; j++) {
				Transform item = m_ItemRoots [i].GetChild (j);
				item.gameObject.SetActive (false);
			}
		}

		for (int i = 0; i < rootNames.Length; i++) {
			this._ChangeItem (rootNames [i], itemNames [i], reality, isLock);
		}
	}

	private void _ChangeItem (string rootName, string itemName, int reality, bool isLock = false)
	{
		if (!string.IsNullOrEmpty (rootName) && !string.IsNullOrEmpty (itemName)) {
			bool isFind = false;
			Transform itemRoot = null;
			if (m_ItemRoots != null) {
				GameObject itemObj = null;
				for (int i = 0; i < m_ItemRoots.Length; i++) {
					if (m_ItemRoots [i].name == rootName) {
						itemRoot = m_ItemRoots [i];
					}

					for (int j = 0; j < m_ItemRoots[i].childCount; j++) {
						Transform item = m_ItemRoots [i].GetChild (j);
						if (m_ItemRoots [i].name == rootName
						    && item.name == itemName) {
							item.gameObject.SetActive (true);
							itemObj = item.gameObject;
							isFind = true;
						}
					}
				}

				if (!isFind && itemRoot != null) {
					GameObject system = Resources.Load ("Item/" + itemName) as GameObject;
					if (system != null) {
						itemObj = Instantiate (system, Vector3.zero, Quaternion.identity) as GameObject;
						itemObj.name = itemName;
						itemObj.transform.parent = itemRoot;
						itemObj.layer = itemRoot.gameObject.layer;
						itemObj.transform.localScale = new Vector3 (1, 1, 1);
						if (itemName == "Afro") {
							itemObj.transform.localPosition = new Vector3 (0, 0.12f, 0);
						} else {
							itemObj.transform.localPosition = new Vector3 (0, 0, 0);
						}
						itemObj.transform.localRotation = Quaternion.Euler (Vector3.zero);
					}
				}

				if (itemObj != null) {
					// No shader name can be passed here: unlocked items get the double-sided
					// rim-light shader when named "Mant" and the plain rim-light shader otherwise.
					if (isLock) {
						if (reality == 0) {
							this._SetShader (itemObj, "Valrevel/GrayScale Diffuse");
						} else {
							this._SetShader (itemObj, "Valrevel/GrayScale Diffuse", true);
						}
					} else {
						if (itemObj.name == "Mant") {
							this._SetShader (itemObj, "Valrevel/Diffuse Both Sides Rim Light");
						} else {
							this._SetShader (itemObj, "Valrevel/Diffuse Rim Light");
						}
					}
				}
			}
		}
	}

	public void SetShader (string name)
	{
		this._SetShader (this.gameObject, name);
	}

	void _SetShader (GameObject obj, string str = "Valrevel/GrayScale Diffuse", bool sihouette = false)
	{
		if (obj.name.IndexOf ("Gri_Slaver") < 0) {
			Renderer renderer = obj.GetComponent<Renderer> ();
			if (renderer != null) {
				// The shader is assigned on every call, even when it is already in use, and the
				// tint below is always rewritten, so the same color rules hold whatever the
				// previous shader was.
				renderer.sharedMaterial.shader = Shader.Find (str);

				if (str == "Valrevel/GrayScale Diffuse") {
					renderer.sharedMaterial.SetFloat ("_GrayScale", 1);
					//白くするとき と 影になるとき
					if (!sihouette) {
						if (renderer.sharedMaterial.color != m_GrayColor) {
							renderer.sharedMaterial.color = m_GrayColor;
						}
					} else {
						if (renderer.sharedMaterial.color != Color.black) {
							renderer.sharedMaterial.color = Color.black;
						}
					}
				} else {
					if (renderer.sharedMaterial.color != Color.white) {
						renderer.sharedMaterial.color = Color.white;
					}
				}
			}

			if (obj.transform.childCount > 0) {
				for (int i = 0; i < obj.transform.childCount; i++) {
					this._SetShader (obj.transform.GetChild (i).gameObject, str, sihouette);
				}
			}
		}
	}

	void _ChangeMaterial (GameObject go, Texture tex)
	{
		if (go != null && go.name.IndexOf ("Item") < 0 && go.name.IndexOf ("Gri_Slaver") < 0) {
			Renderer renderer = go.GetComponent<Renderer> ();
			if (renderer != null) {
				// "_MainTex" is Unity's main texture property. It is set on the shared material,
				// and objects whose names contain "Item" or "Gri_Slaver" end the walk for their
				// whole subtree.
				renderer.sharedMaterial.SetTexture ("_MainTex", tex);
			}

			if (go.transform.childCount > 0) {
				for (int i = 0; i < go.transform.childCount; i++) {
					this._ChangeMaterial (go.transform.GetChild (i).gameObject, tex);
				}
			}
		}
	}
}

/*
 * Swaps the looks of a character hierarchy in three ways: it puts one named material on every
 * renderer below this object, it changes the shader and tint of a subtree, and it shows a chosen
 * set of items under named root transforms. ChangeItem first hides every child of every item root.
 * For each root and item name pair it then activates a matching child, or loads and parents a
 * prefab, and picks a shader for that item from the lock flag, the reality value, the item name
 * and an optional shader name. Both recursive walks stop at any object whose name contains
 * "Gri_Slaver", and the material walk also stops at names containing "Item", so attached items
 * keep their own materials.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour
{
    [SerializeField] Material[] m_Materials = null;
    [SerializeField] Transform[] m_ItemRoots = null;
    /// <summary>
    /// Tint for locked items shown in gray scale; 80/255 is about 0.31 on each of red, green and
    /// blue.
    /// </summary>
    [SerializeField] Color m_GrayColor = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Looks up the material by its asset name, and the first match wins; an unknown name or an
    /// empty list leaves everything unchanged.
    /// </summary>
    public void ChangeMaterial(string name)
    {
        Material mat = null;
        if (m_Materials != null && 0 < m_Materials.Length)
        {
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i].name == name)
                {
                    mat = m_Materials[i];
                    break;
                }
            }
        }

        if (mat != null)
        {
            _ChangeMaterial(this.gameObject, mat);
        }
    }

    /// <summary>
    /// rootNames and itemNames are read in pairs by index, so itemNames must be at least as long as
    /// rootNames. Every child of every item root is deactivated first, so after the call only the
    /// listed items are visible, and empty arrays hide all items.
    /// </summary>
    public void ChangeItem(string[] rootNames, string[] itemNames, int reality, bool isLock = false, string shaderName = "")
    {
        for (int i = 0; i < m_ItemRoots.Length; i++)
        {
            for (int j = 0; j < m_ItemRoots[i].childCount; j++)
            {
                Transform item = m_ItemRoots[i].GetChild(j);
                item.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < rootNames.Length; i++)
        {
            _ChangeItem(rootNames[i], itemNames[i], reality, isLock, shaderName);
        }
    }

    /// <summary>
    /// Empty root or item names are skipped. If several roots share rootName, itemRoot ends up as
    /// the last of them, and every child of a matching root whose name equals itemName is
    /// activated, with itemObj holding the last one.
    /// </summary>
    private void _ChangeItem(string rootName, string itemName, int reality, bool isLock = false, string shaderName = "")
    {
        if (!string.IsNullOrEmpty(rootName) && !string.IsNullOrEmpty(itemName))
        {
            bool isFind = false;
            Transform itemRoot = null;
			
            if (m_ItemRoots != null)
            {
                GameObject itemObj = null;

                for (int i = 0; i < m_ItemRoots.Length; i++)
                {
                    if (m_ItemRoots[i].name == rootName)
                    {
                        itemRoot = m_ItemRoots[i];
                    }

                    for (int j = 0; j < m_ItemRoots[i].childCount; j++)
                    {
                        Transform item = m_ItemRoots[i].GetChild(j);
                        if (m_ItemRoots[i].name == rootName
                            && item.name == itemName)
                        {
                            item.gameObject.SetActive(true);
                            itemObj = item.gameObject;
                            isFind = true;
                        }
                    }
                }

                // The prefab at the Resources path "Item/" plus the item name is loaded only when
                // no existing child matched; if no root has that name or the prefab does not
                // exist, nothing is shown.
                if (!isFind && itemRoot != null)
                {
                    GameObject system = Resources.Load("Item/" + itemName) as GameObject;
                    if (system != null)
                    {
                        itemObj = Instantiate(system, Vector3.zero, Quaternion.identity) as GameObject;
                        // Instantiate gives the copy a "(Clone)" suffix, so renaming it to the
                        // item name lets later calls find it as an existing child instead of
                        // loading it again.
                        itemObj.name = itemName;
                        itemObj.transform.parent = itemRoot;
                        itemObj.layer = itemRoot.gameObject.layer;
                        itemObj.transform.localScale = new Vector3(1, 1, 1);
						
                        // Every loaded item sits at its root's origin with no rotation and unit
                        // scale, except "Afro", which is raised 0.12 on the local Y axis.
                        if (itemName == "Afro")
                        {
                            itemObj.transform.localPosition = new Vector3(0, 0.12f, 0);
                        }
                        else
                        {
                            itemObj.transform.localPosition = new Vector3(0, 0, 0);
                        }
                        itemObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }

                if (itemObj != null)
                {
                    // Locked items get the gray-scale shader, tinted m_GrayColor when reality is 0
                    // and black as a silhouette for any other value. Unlocked "Mant" always gets
                    // the double-sided rim-light shader and ignores shaderName; other unlocked
                    // items use shaderName when given, and the plain rim-light shader otherwise.
                    if (isLock)
                    {
                        if (reality == 0)
                        {
                            _SetShader(itemObj, "Valrevel/GrayScale Diffuse");
                        }
                        else
                        {
                            _SetShader(itemObj, "Valrevel/GrayScale Diffuse", true);
                        }
                    }
                    else
                    {
                        if (itemObj.name == "Mant")
                        {
                            _SetShader(itemObj, "Valrevel/Diffuse Both Sides Rim Light");
                        }
                        else if (!string.IsNullOrEmpty(shaderName))
                        {
                            _SetShader(itemObj, shaderName);
                        }
                        else
                        {
                            _SetShader(itemObj, "Valrevel/Diffuse Rim Light");
                        }
                    }
                }
            }
        }
    }

    public void SetShader(string name)
    {
        _SetShader(this.gameObject, name);
    }

    /// <summary>
    /// Walks obj and all its descendants depth first, and skips any object whose name contains
    /// "Gri_Slaver" together with everything below it. Renderer.materials gives per-renderer
    /// material instances, so the changes stay on this renderer and do not reach the shared
    /// material assets.
    /// </summary>
    void _SetShader(GameObject obj, string str = "Valrevel/GrayScale Diffuse", bool sihouette = false)
    {
        if (obj.name.IndexOf("Gri_Slaver") < 0)
        {
            Renderer renderer = obj.GetComponent<Renderer>();

            if (renderer != null)
            {
                for (int i = 0; i < renderer.materials.Length; i++)
                {
                    Material mat = renderer.materials[i];
                    if (mat != null)
                    {
                        // A material that already uses the target shader is left as it is, color
                        // included, so the tint rules below apply only when the shader actually
                        // changes.
                        if (mat.shader.name != str)
                        {
                            mat.shader = Shader.Find(str);

                            // The gray-scale shader gets its _GrayScale float set to 1 and a tint
                            // of black for silhouettes or m_GrayColor otherwise; any other shader
                            // resets the tint to white.
                            if (str == "Valrevel/GrayScale Diffuse")
                            {
                                mat.SetFloat("_GrayScale", 1);

                                if (sihouette)
                                {
                                    if (mat.color != Color.black)
                                    {
                                        mat.color = Color.black;
                                    }
                                }
                                else
                                {
                                    if (mat.color != m_GrayColor)
                                    {
                                        mat.color = m_GrayColor;
                                    }
                                }
                            }
                            else
                            {
                                if (mat.color != Color.white)
                                {
                                    mat.color = Color.white;
                                }
                            }
                        }
                    }
                }
            }

            if (obj.transform.childCount > 0)
            {
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    _SetShader(obj.transform.GetChild(i).gameObject, str, sihouette);
                }
            }
        }
    }
	
    /// <summary>
    /// Assigns m to every renderer in the subtree. An object whose name contains "Item" or
    /// "Gri_Slaver" ends the walk, so neither it nor anything below it is changed.
    /// </summary>
    void _ChangeMaterial(GameObject go, Material m)
    {
        if (go != null && go.name.IndexOf("Item") < 0 && go.name.IndexOf("Gri_Slaver") < 0)
        {
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.material = m;
            }

            if (go.transform.childCount > 0)
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    _ChangeMaterial(go.transform.GetChild(i).gameObject, m);
                }
            }
        }
    }
}

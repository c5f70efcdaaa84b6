/*
 * Builds the character catalogue and the store's item list from XML. Init fills a fixed table that
 * maps character IDs to store product IDs and loads default settings through DefaultPlayerParam.
 * It then reads the CharacterSelect XML resource into PlayerParam entries and sorts them by
 * DisplayID. LoadXML also writes static values shared on PlayerParam: the level cap, the
 * experience tables and the max correction limits. The IStoreAssets methods expose only lifetime
 * goods built from loaded characters that have a product ID, and return empty arrays for
 * currencies, packs and categories. The other public methods use the table and list that Init
 * creates, so Init has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;
using Soomla.Store;

public class GorioAsset : IStoreAssets {

    /// <summary>
    /// Keys are boxed int character IDs and values are product ID strings.
    /// GetPlayerParamWithStoreID casts every key back to int, so only int keys may be added.
    /// </summary>
    private Hashtable               m_PurchaseIDs   = null;
    private List<PlayerParam>       m_PlayerParams  = null;
    private DefaultPlayerParam      m_DefalutPlayerParam = null;
    public DefaultPlayerParam DefaultPlayerParam
    {
        get {
            return m_DefalutPlayerParam;
        }
    }
    public List<PlayerParam> PlayerParams
    {
        get {
            return m_PlayerParams;
        }
    }
    /// <summary>
    /// Object names shown by every character. _GetCharacterData copies them into each PlayerParam
    /// before that character's own Show entries.
    /// </summary>
    private string[] m_DefaultSets          = null;
    /// <summary>
    /// IDs of characters the player already has. A match in UnlockParam sets Unlock on that
    /// character.
    /// </summary>
    private int[]               m_UseIds    = null;
    /// <summary>
    /// Stored level per character ID. When an ID is present here, its value replaces Corrected.
    /// </summary>
    private Dictionary<int, int> m_levels   = null;
    
    /// <summary>
    /// Each call makes a new Hashtable, so calling Init again does not hit Hashtable.Add's
    /// duplicate-key exception. Only IDs 4 to 52 get a product. For any other ID, GetStoreID
    /// returns string.Empty and GetGoods skips the character.
    /// </summary>
    void InitPurchaseIDs(){
        m_PurchaseIDs = new Hashtable ();
        m_PurchaseIDs.Add (4, "net.renrolix.goriojump.goriocamo");
        m_PurchaseIDs.Add (5, "net.renrolix.goriojump.goriocow");
        m_PurchaseIDs.Add (6, "net.renrolix.goriojump.goriopanda");
        m_PurchaseIDs.Add (7, "net.renrolix.goriojump.goriopanther");
        m_PurchaseIDs.Add (8, "net.renrolix.goriojump.goriodotblue");
        m_PurchaseIDs.Add (9, "net.renrolix.goriojump.goriogira");
        m_PurchaseIDs.Add (10, "net.renrolix.goriojump.goriojersey");
        m_PurchaseIDs.Add (11, "net.renrolix.goriojump.goriotiger");
        m_PurchaseIDs.Add (12, "net.renrolix.goriojump.goriobaske");
        m_PurchaseIDs.Add (13, "net.renrolix.goriojump.goriocheckered");
        m_PurchaseIDs.Add (14, "net.renrolix.goriojump.goriozebra");
        m_PurchaseIDs.Add (15, "net.renrolix.goriojump.goriocat");
        m_PurchaseIDs.Add (16, "net.renrolix.goriojump.goriosnake");
        m_PurchaseIDs.Add (17, "net.renrolix.goriojump.goriotshirtwhite");
        m_PurchaseIDs.Add (18, "net.renrolix.goriojump.goriodra");
        m_PurchaseIDs.Add (19, "net.renrolix.goriojump.gorioherored");
        m_PurchaseIDs.Add (20, "net.renrolix.goriojump.gorioswim");
        m_PurchaseIDs.Add (21, "net.renrolix.goriojump.goriof1");
        m_PurchaseIDs.Add (22, "net.renrolix.goriojump.goriosanta");
        m_PurchaseIDs.Add (23, "net.renrolix.goriojump.goriosamurai");
        m_PurchaseIDs.Add (24, "net.renrolix.goriojump.gorioblazer");
        m_PurchaseIDs.Add (25, "net.renrolix.goriojump.goriosumo");
        m_PurchaseIDs.Add (26, "net.renrolix.goriojump.goriobikini");
        m_PurchaseIDs.Add (27, "net.renrolix.goriojump.goriodharma");
        m_PurchaseIDs.Add (28, "net.renrolix.goriojump.gorioflagjpn");
        m_PurchaseIDs.Add (29, "net.renrolix.goriojump.gorioiron");
        m_PurchaseIDs.Add (30, "net.renrolix.goriojump.goriorock");
        m_PurchaseIDs.Add (31, "net.renrolix.goriojump.goriostar");
        m_PurchaseIDs.Add (32, "net.renrolix.goriojump.goriotrumpc");
        m_PurchaseIDs.Add (33, "net.renrolix.goriojump.goriotrumps");
        m_PurchaseIDs.Add (34, "net.renrolix.goriojump.goriotrumph");
        m_PurchaseIDs.Add (35, "net.renrolix.goriojump.goriotrumpd");
        m_PurchaseIDs.Add (36, "net.renrolix.goriojump.gorioskull");
        m_PurchaseIDs.Add (37, "net.renrolix.goriojump.goriodeath");
        m_PurchaseIDs.Add (38, "net.renrolix.goriojump.gorioheroblue");
        m_PurchaseIDs.Add (39, "net.renrolix.goriojump.gorioherogreen");
        m_PurchaseIDs.Add (40, "net.renrolix.goriojump.gorioheropink");
        m_PurchaseIDs.Add (41, "net.renrolix.goriojump.gorioheroyellow");
        m_PurchaseIDs.Add (42, "net.renrolix.goriojump.goriobaseball");
        m_PurchaseIDs.Add (43, "net.renrolix.goriojump.goriokabuki");
        m_PurchaseIDs.Add (44, "net.renrolix.goriojump.gorioninja");
        m_PurchaseIDs.Add (45, "net.renrolix.goriojump.gorionurse");
        m_PurchaseIDs.Add (46, "net.renrolix.goriojump.gorioplan");
        m_PurchaseIDs.Add (47, "net.renrolix.goriojump.goriosoccer");
        m_PurchaseIDs.Add (48, "net.renrolix.goriojump.goriotrain");
        m_PurchaseIDs.Add (49, "net.renrolix.goriojump.goriozombie");
        m_PurchaseIDs.Add (50, "net.renrolix.goriojump.goriogdam");
        m_PurchaseIDs.Add (51, "net.renrolix.goriojump.goriooiran");
        m_PurchaseIDs.Add (52, "net.renrolix.goriojump.gorioikemen");
    }

    
    public void		Init(string defaultSettingFile,int[] useIds,Dictionary<int,int> levels)
	{		
        // The fields are set before LoadXML runs, because _GetCharacterData reads m_UseIds,
        // m_levels and m_DefaultSets while building each character.
        InitPurchaseIDs();

        m_DefalutPlayerParam = new DefaultPlayerParam ();
        m_DefalutPlayerParam.InitDefalutPlayerParam (defaultSettingFile);
        string[] shows = m_DefalutPlayerParam.DefaultShowObjectNames ();
        m_PlayerParams =new List<PlayerParam>();
        m_DefaultSets = shows;
        m_UseIds = useIds;
        m_levels = levels;

		XmlDocument xmlDoc = null;
		xmlDoc = new XmlDocument ();
        // The resource must exist. A null asset makes the next line throw, and nothing here
        // catches it.
        TextAsset textAsset = (TextAsset)Resources.Load("Data/CharacterSelect", typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);
        LoadXML (xmlDoc);
        // Only Init sorts. A reload through LoadXMLText leaves the list in XML order.
        Sort ();
    }

    /// <summary>
    /// Sorts ascending by DisplayID with an exchange sort. For each slot i, any later entry with a
    /// smaller DisplayID is swapped in. Example [3,1,2]: i=0 swaps with j=1 giving [1,3,2], and i=1
    /// swaps with j=2 giving [1,2,3]. Swaps can reorder equal DisplayIDs: [2a,2b,1] ends as
    /// [1,2b,2a].
    /// </summary>
    private void Sort()
    {
        for (int i = 0; i < m_PlayerParams.Count - 1; ++i) {
            for (int j = i+1; j < m_PlayerParams.Count; ++j) {
                if (m_PlayerParams [i].DisplayID > m_PlayerParams [j].DisplayID) {
                    PlayerParam p = m_PlayerParams [i];
                    m_PlayerParams [i] = m_PlayerParams [j];
                    m_PlayerParams [j] = p;
                }
            }
        }
    }



	/// <summary>
	/// Any exception from parsing the text is swallowed and returned as false. Well-formed text
	/// returns whatever LoadXML returns.
	/// </summary>
	public bool	LoadXMLText(string text)
	{	
		try{
			XmlDocument xmlDoc = null;
			xmlDoc = new XmlDocument ();
			xmlDoc.LoadXml (text);
            return LoadXML (xmlDoc);
        }catch{
		}
		return false;
	}

    /// <summary>
    /// Clears the list first, so each load replaces the characters instead of adding to them.
    /// Direct children of the root are matched by element name, and unknown names are ignored. An
    /// exception ends the loop, keeps the characters read so far, and is only logged. The method
    /// still returns true, so true means a document was given, not that it was fully read.
    /// </summary>
    public bool LoadXML(XmlDocument xmlDoc)
    {
        if (xmlDoc == null) {
            return false;
        }
        try {
            m_PlayerParams.Clear ();
            foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
                switch (node.Name) {
                case "MaxCorrected":
                    // The object is created once and then reused. A later document that leaves out
                    // a field keeps the earlier value for it.
                    if (PlayerParam.sMaxCorrected == null) {
                        PlayerParam.sMaxCorrected = new PlayerLevelParam ();
                    }
                    foreach (XmlNode child in node.ChildNodes) {
                        switch (child.Name) {
                        case "SubChar":
                            // Each field falls back to its default when the text is not an
                            // integer. For example, "abc" under SubChar gives 5.
                            PlayerParam.sMaxCorrected.SubCharIncidence = _ParseInt (child.InnerText, 5);
                            break;
                        case "Batchy":
                            PlayerParam.sMaxCorrected.BatchyIncidence = _ParseInt (child.InnerText, 20);
                            break;
                        case "Banana":
                            PlayerParam.sMaxCorrected.BananaIncidence = _ParseInt (child.InnerText, 20);
                            break;
                        case "HangTime":
                            PlayerParam.sMaxCorrected.Hangtime = _ParseFloat (child.InnerText, 5.0f);
                            break;
                        case "Invincible":
                            PlayerParam.sMaxCorrected.InvincibleTime = _ParseInt (child.InnerText, 5);
                            break;
                        }
                    }
                    break;
                case "MaxLevel":
                    PlayerParam.sMaxLevel = _ParseInt (node.InnerText, 10);
                    break;
                case "Graw":
                    // Both lists are emptied, so a new Graw element replaces the whole table. Each
                    // child adds one experience value (default 1). A coin value is added only when
                    // that child has the attribute, so the two lists line up index for index only
                    // if every child has it.
                    if (PlayerParam.sExperiences == null) {
                        PlayerParam.sExperiences = new List<int> ();
                    } else {
                        PlayerParam.sExperiences.Clear ();
                    }
                    if (PlayerParam.sCoinExperiences == null) {
                        PlayerParam.sCoinExperiences = new List<int> ();
                    } else {
                        PlayerParam.sCoinExperiences.Clear ();
                    }
                    foreach (XmlNode child in node.ChildNodes) {
                        PlayerParam.sExperiences.Add (_ParseInt (child.InnerText, 1));
                        XmlNode coin = child.Attributes.GetNamedItem ("coin");
                        if (coin != null) {
                            PlayerParam.sCoinExperiences.Add (_ParseInt (coin.Value, 0));
                        }
                    }
                    break;
                case "Gorio":
                    // Characters marked non-public come back as null and are left out of the list.
                    PlayerParam param = _GetCharacterData (node, m_UseIds, m_levels, m_DefaultSets);
                    if (param != null) {
                        m_PlayerParams.Add (param);
                    }
                    break;
                }
            }
        } catch {
            Debug.Log ("catch");
        }
        return true;
    }

    /// <summary>
    /// Builds one PlayerParam from a Gorio element. The id attribute is read outside the local try.
    /// If it is missing, the exception goes up to LoadXML's catch and ends the whole load there.
    /// When the display attribute is missing, DisplayID keeps whatever value PlayerParam starts
    /// with.
    /// </summary>
    private PlayerParam _GetCharacterData(XmlNode node, int[] useIds, Dictionary<int, int> levels, string[] defaultSet)
    {
        bool isPublic = true;
        PlayerParam param = new PlayerParam ();
        param.ID = _ParseInt (node.Attributes.GetNamedItem ("id").Value, -1);
        XmlNode display = node.Attributes.GetNamedItem ("display");
        if (display != null) {
            param.DisplayID = _ParseInt (display.Value, 0);
        }
        if (defaultSet != null) {
            foreach (string name in defaultSet) {
                param.AddShowObjectNames (name);
            }
        }
        try {
            foreach (XmlNode child in node.ChildNodes) {
                switch (child.Name) {
                case "Name":
                    param.Name = child.InnerText;
                    break;
                case "isPublic":
                    // The boolean fields match the exact text "True", so "true" or "TRUE" reads as
                    // false.
                    isPublic = child.InnerText == "True";
                    break;
                case "ModelName":
                    param.ModelName = child.InnerText;
                    break;
                case "Rarity":
                    param.Reality = _ParseInt (child.InnerText, 0);
                    break;
                case "isLock":
                    param.IsLock = child.InnerText == "True";
                    break;
                case "Color":
                    param.SetColorFromString (child.InnerText);
                    break;
                case "NotPurchase":
                    param.NotPurchase = child.InnerText == "True";
                    break;
                case "Material":
                    param.MaterialName = child.InnerText;
                    break;
                case "Description":
                    param.Description = child.InnerText;
                    break;
                case "Anim":
                    param.SetAnimationType (child.InnerText);
                    break;
                case "Price":
                    param.Price = _ParseFloat (child.InnerText, 0.0f);
                    break;
                case "ShaderName":
                    param.ShaderName = child.InnerText;
                    break;
                case "Show":
                    param.AddShowObjectNames (child.InnerText);
                    break;
                case "Item":
                    param.SetItemName (child.InnerText);
                    break;
                case "Disable":
                    param.SetDisableObjectNames (child.InnerText);
                    break;
                // A later Level element replaces all three objects, which drops any stats read
                // earlier. Each stat child holds three values separated by underscores: level 1,
                // max level and growth. "10_70_2" gives 10, 70 and 2. A part that is not an
                // integer falls back to 10, 70 or 2. Fewer than three parts throws, and the catch
                // below then stops reading the rest of this character.
                case "Level":
                    param.Level1Param = new PlayerLevelParam ();
                    param.LevelMaxParam = new PlayerLevelParam ();
                    param.GrawType = new PlayerLevelParam ();
                    foreach (XmlNode levelNode in child.ChildNodes) {
                        string[] values = levelNode.InnerText.Split ('_');
                        switch (levelNode.Name) {
                        case "SubChar":
                            param.Level1Param.SubCharIncidence = _ParseInt (values [0], 10);
                            param.LevelMaxParam.SubCharIncidence = _ParseInt (values [1], 70);
                            param.GrawType.SubCharIncidence = _ParseInt (values [2], 2);
                            break;
                        case "Batchy":
                            param.Level1Param.BatchyIncidence = _ParseInt (values [0], 10);
                            param.LevelMaxParam.BatchyIncidence = _ParseInt (values [1], 70);
                            param.GrawType.BatchyIncidence = _ParseInt (values [2], 2);
                            break;
                        case "Banana":
                            param.Level1Param.BananaIncidence = _ParseInt (values [0], 10);
                            param.LevelMaxParam.BananaIncidence = _ParseInt (values [1], 70);
                            param.GrawType.BananaIncidence = _ParseInt (values [2], 2);
                            break;
                        case "HangTime":
                            param.Level1Param.Hangtime = _ParseInt (values [0], 10);
                            param.LevelMaxParam.Hangtime = _ParseInt (values [1], 70);
                            param.GrawType.Hangtime = _ParseInt (values [2], 2);
                            break;
                        case "Invincible":
                            param.Level1Param.InvincibleTime = _ParseInt (values [0], 10);
                            param.LevelMaxParam.InvincibleTime = _ParseInt (values [1], 70);
                            param.GrawType.InvincibleTime = _ParseInt (values [2], 2);
                            break;
                        }
                    }
                    break;
                }
            }
        } catch {
            Debug.Log ("catch");
        }
        // This only ever sets Unlock to true. A fresh PlayerParam keeps its initial value when the
        // ID is not owned.
        if (UnlockParam (param, useIds)) {
            param.Unlock = true;
        }
        // A stored level takes priority. Otherwise an unlocked character (IsLock false) gets 0,
        // while a locked one keeps PlayerParam's initial Corrected.
        if (levels != null && levels.ContainsKey (param.ID)) {
            param.Corrected = levels [param.ID];
        } else if (!param.IsLock) {
            param.Corrected = 0;
        }
        return isPublic ? param : null;
    }

	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads the same on every device locale.
	/// AllowThousands also accepts "1,000.5". Null or bad text returns def.
	/// </summary>
	private float _ParseFloat(string text,float def)
	{
		float f=0;
		if(float.TryParse(text,System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands,System.Globalization.CultureInfo.InvariantCulture,out f)){
			return f;
		}
		return def;
	}
	/// <summary>
	/// Uses the current culture and integer style. Null, empty, decimal text such as "2.5" and
	/// out-of-range values all return def.
	/// </summary>
	private int _ParseInt(string text,int def)
	{
		int i=0;
		if(int.TryParse(text,out i)){
			return i;
		}
		return def;
	}
    // キャラ用
    private bool UnlockParam(PlayerParam param, int[] haveCharacterIDs)
    {
        // Linear search through the owned IDs. The array must not be null, because Length is read
        // every time.
        for (int i = 0; i < haveCharacterIDs.Length; ++i) {
            if (haveCharacterIDs [i] == param.ID) {
                return true;
            }
        }
        return false;
    }

    public string GetStoreID(int id)
    {
        // Unknown IDs give an empty string, not null.
        if (m_PurchaseIDs.ContainsKey (id)) {
            return m_PurchaseIDs [id] as string;
        }
        return string.Empty;
    }

    /// <summary>
    /// Reverse lookup. It finds the table key whose product string matches, then scans the list for
    /// a character with that ID. Returns null when the product ID is unknown or its character was
    /// not loaded, for example because it is non-public.
    /// </summary>
    public PlayerParam GetPlayerParamWithStoreID(string storeId)
    {
        var iter = m_PurchaseIDs.Keys.GetEnumerator();
        while(iter.MoveNext())
        {
            int key = (int)iter.Current;
            if (m_PurchaseIDs [key]  as string == storeId) {
                for (int i = 0; i < m_PlayerParams.Count; ++i) {
                    if (m_PlayerParams [i].ID == key) {
                        return m_PlayerParams [i];
                    }
                }
            }
        }
        return null;
    }


    /// <summary>
    /// StoreAssets のバージョンを返却します.
    /// </summary>
    /// <returns>StoreAssets のバージョン</returns>
    public int GetVersion(){
        return 0;
    }

    /// <summary>
    /// このアプリケーションで扱われる VirtualCurrency の定義を返却します.
    /// </summary>
    /// <returns>VirtualCurrency の配列</returns>
    public VirtualCurrency[] GetCurrencies(){
        return new VirtualCurrency[0];
    }

    /// <summary>
    /// このアプリケーションで扱われる VirtualGood の定義を返却します.
    /// </summary>
    /// <returns>VirtualGood の配列</returns>
    public VirtualGood[] GetGoods(){

        // index counts only the slots that get filled. Goods follow the sorted list order, and
        // each one is priced with the character's Price.
        int index = 0;

        VirtualGood[] goods = null;
        if (m_PlayerParams != null) {
             // The array length is the product table's count. Product IDs with no loaded character
             // leave null slots at the end.
             goods =new VirtualGood[m_PurchaseIDs.Count];           
            for (int i = 0; i < m_PlayerParams.Count; ++i) {
                if (m_PurchaseIDs.ContainsKey (m_PlayerParams [i].ID)) {
                    string id = m_PurchaseIDs [m_PlayerParams [i].ID] as string;
                    if (id != null) {
                        goods[index] = new LifetimeVG(                            
                            m_PlayerParams [i].Name,// Name of the Virtual Item
                            m_PlayerParams [i].Description,
                            id,
                            new Soomla.Store.PurchaseWithMarket (id, m_PlayerParams [i].Price)
                        );
                        index++;
                    }
                }
            }
            return goods;
        }
        // Null is returned only when the character list has not been created yet.
        return null;
    }

    /// <summary>
    /// このアプリケーションで扱われる VirtualCurrencyPack の定義を返却します.
    /// </summary>
    /// <returns>VirtualCurrencyPack の配列</returns>
    public VirtualCurrencyPack[] GetCurrencyPacks(){
        return new VirtualCurrencyPack[0];
    }

    /// <summary>
    /// このアプリケーションで扱われる VirtualCategory の定義を返却します.
    /// </summary>
    /// <returns>VirtualCategory の配列</returns>
    public VirtualCategory[] GetCategories(){
        return new VirtualCategory[0];
    }
}

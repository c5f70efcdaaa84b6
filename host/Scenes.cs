// The start's scenes: the objects of the start scene, the data scene ("Managers"), the version check scene and
// the game scene, built with the game's own components and registered with the engine stand-in by the names
// that the game loads them by; the prefabs that it loads from Resources; and the few values it can't run without.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Both the scene registration and SceneLoader.m_LoadScenes use this one constant, so the name
    /// the loader asks for always matches the name registered.
    /// </summary>
    public const string GameScene = "GameScene";
    static bool s_Registered;

    public static void Register()
    {
        // Register runs its body once: Start calls it on every start, and later calls return here
        // instead of running every setup and adding every prefab and requirement a second time.
        if (s_Registered) return;
        s_Registered = true;
        // Layer names go by index. Scaffold looks up "Stage" by name, so these must be set before
        // any StageScaffold fixup runs.
        LayerMask.names[5] = "UI";
        LayerMask.names[8] = "Stage";
        LayerMask.names[9] = "Rocks";
        LayerMask.names[10] = "CharacterSelect";

        // The list is one string split on single spaces, so no entry may contain a space, and a
        // doubled space would add an empty name.
        foreach (string p in ("StageSet.m_ScaffoldBase .m_BaseParticleSoil .m_BaseParticleGrass .m_BaseParticleRock .m_BaseParticleIce "
            + ".m_BaseParticleStar UIScrollViewPaging.m_PageingLabel EffectManager.m_BaseParticle BonusInkoManager.m_InkoBase .m_StageSetBases "
            + "Stage.m_FriendsFlagBase Stage.m_CoinBase Stage.m_BananaBase Stage.m_JumpShoseBase Stage.m_ItemBoxBase .m_BaseCoin .m_CoinBase BatchyChagerManager.m_BatchyChagerBases "
            + "GachaEventPanel.m_ShinyEffectBase CharacterSelectPage.m_BaseCharacter .m_BounceStoneBases .m_AlwaysBounceStoneBases").Split(' '))
            SceneBuilder.Prefabs.Add(p);
        Require("ValrevelButton", typeof(UIButton));
        Require("CoinButton", typeof(UIButton), typeof(ValrevelButton));
        Require("UILabelAnimation", typeof(UILabel));
        Require("FadeSprite", typeof(UISprite));
        Require("BloomEffect", typeof(Camera));
        Require("CoinAnimBehaviour FloorTrap FollowCamera", typeof(Animator));
        Require("EffectController", typeof(ParticleSystem));
        Require("PlayerCharacter", typeof(AnimationManager), typeof(PlayerSetting), typeof(PenaltyTrigger));
        Require("RollingStoneSnag BounceStoneSnag BounceStoneSnag2", typeof(SphereCollider));
        SceneBuilder.SharedTypes.Add("PenaltyTrigger");
        SceneBuilder.Extra["GamePanel.m_TouchGetsureObject"] = new[] { typeof(GameTouchGesture) };
        Child("PausePanel", "TouchGesture", typeof(TitleTouchGesture));
        SceneBuilder.Extra["GameOverPanel.m_ResultObject"] = new[] { typeof(UIPanel) };
        // The player's own colliders (stones and spears; items and other characters), and the other characters' touch colliders.
        Child("PlayerCharacter", "CharacterBaseObject/PlayerCollider", typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerCollider));
        Child("PlayerCharacter", "CharacterBaseObject/GetItemCollider", typeof(SphereCollider), typeof(Rigidbody), typeof(PlayerGetItemCollider));
        // One fixup is stored under both keys. GetComponent<Collider> finds whichever collider the
        // Child calls above gave each object: a BoxCollider for PlayerCollider and a
        // SphereCollider for PlayerGetItemCollider.
        SceneBuilder.Fixups["PlayerCollider"] = SceneBuilder.Fixups["PlayerGetItemCollider"] = c =>
        {
            c.GetComponent<Collider>().isTrigger = true;
            c.GetComponent<Rigidbody>().isKinematic = true;
        };
        // Each of the three characters gets the same pair of extra components on its
        // m_CharacterBaseObject.
        foreach (string character in new[] { "SubCharacter", "BonusCharacter", "ChaserCharacter2" })
            SceneBuilder.Extra[character + ".m_CharacterBaseObject"] = new[] { typeof(BoxCollider), typeof(SubCharacterCollider) };
        Require("PlayerGetItemCollider", typeof(SphereCollider));
        Require("PowerUpEffect", typeof(FlashingEffect), typeof(ScaleChangeEffect));
        Require("ThrowStone", typeof(Rigidbody));
        Require("Stage", typeof(BatchyChagerManager));

        // The child takes its name from ReActionController's own constant, so the controller's
        // lookup by that name finds it.
        Child("ReActionController", ReActionController.ROLLOVER_CHECK_COLLIDER_NAME, typeof(BoxCollider), typeof(RollOverRockChkCollider));
        // The five digit sprites are named "1" to "5". The atlas built below holds ten sprites,
        // "0" to "9", each 32 by 48.
        for (int i = 1; i <= 5; i++) Child("NumberLabel", i.ToString(), typeof(UISprite));
        SceneBuilder.Fixups["NumberLabel"] = c =>
        {
            var atlas = c.gameObject.AddComponent<UIAtlas>();
            for (int i = 0; i < 10; i++) atlas.spriteList.Add(new UISpriteData { name = i.ToString(), width = 32, height = 48 });
            SceneBuilder.Set(c, "m_Atlas", atlas);
            // Passing true includes inactive digits, so every child sprite shares the one atlas
            // whether or not it is shown.
            foreach (UISprite digit in c.GetComponentsInChildren<UISprite>(true)) digit.atlas = atlas;
        };
        // Array sizes follow the enums' lengths, so arrays indexed by an enum value have one slot
        // per value. For example, SetupRun names each m_SEList source by casting its index to
        // SEType.
        SceneBuilder.Counts["SkyManager.m_SkyObjects"] = Enum.GetValues(typeof(SkyManager.Kind)).Length;
        SceneBuilder.Counts["AudioSEManager.m_SEList"] = Enum.GetValues(typeof(AudioSEManager.SEType)).Length;
        SceneBuilder.Values["Stage.m_InsideRadius"] = InsideRadius;
        SceneBuilder.Values["Stage.m_OutsideRadius"] = OutsideRadius;
        SceneBuilder.Fixups["StageScaffold"] = c => Scaffold((StageScaffold)c);
        // The generator array is wrapped in a Func<object> factory rather than stored as a
        // finished array.
        SceneBuilder.Values["SnagManager.m_Generators"] = (Func<object>)(() => new SnagGenerator[] { SceneBuilder.Shared<RollingStoneGenerator>() });

        // Each screen's own setup (Setup... in the other parts of this class).
        foreach (var setup in typeof(Scenes).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Where(m => m.Name.StartsWith("Setup")))
            setup.Invoke(null, null);

        // These are the scenes the start scene's SceneLoader is given to load.
        SceneBuilder.Values["SceneLoader.m_LoadScenes"] = new[] { "DataLoadScene", GameScene };

        // Each scene's objects are built inside a lambda when the engine loads that scene, not
        // during Register.
        EngineLoop.RegisterScene("Start", () => SceneBuilder.Finish(SceneBuilder.Root("SceneLoader", typeof(SceneLoader), typeof(RMCHelper))));
        EngineLoop.RegisterScene("DataLoadScene", () => SceneBuilder.Finish(SceneBuilder.Root("Managers",
            typeof(StatusManager), typeof(StoreManager), typeof(BpAdsenceManager), typeof(BpAnalyticsManager),
            typeof(LocalizedManager), typeof(LocaleNotificationManager)), SceneBuilder.Root("PlayData", typeof(GameData))));
        EngineLoop.RegisterScene("CheckVersion", () => SceneBuilder.Finish(SceneBuilder.Root("CheckVersion", typeof(CheckVersionLoader))));
        EngineLoop.RegisterScene(GameScene, () => SceneBuilder.Finish(
            SceneBuilder.Root("GameManager", typeof(GameManager), typeof(UIManager)),
            SceneBuilder.Root("DialogManager", typeof(DialogManager))));

        // Only the assets below are built while EngineLoop.CreatingAssets is set. The scene
        // lambdas above run later, after it has been cleared.
        EngineLoop.CreatingAssets = true;
        // PlayData is built here as the "Data/PlayData" asset, and separately again inside
        // DataLoadScene.
        GameObject playData = SceneBuilder.Root("PlayData", typeof(GameData));
        SceneBuilder.Finish(playData);
        EngineLoop.RegisterAsset("Data/PlayData", playData);
        foreach (string model in new[] { "Gorio01", "Gorio02", "Gorio03" }) EngineLoop.RegisterAsset("GorioModel/" + model, Model(model));
        // Each of the eight items is a bare object with only a MeshRenderer, registered as "Item/"
        // plus its name.
        foreach (string item in "Cap Afro Cape LeafHat Backpack Scythe Topknot Shades".Split(' '))
        {
            var itemObject = new GameObject(item);
            SceneBuilder.Add(itemObject, typeof(MeshRenderer));
            EngineLoop.RegisterAsset("Item/" + item, itemObject);
        }
        EngineLoop.CreatingAssets = false;
    }

    /// <summary>
    /// The ring is 3 units wide with its middle at radius 5.5. Scaffold and the chaser's start in
    /// SetupRun both use these values.
    /// </summary>
    const float InsideRadius = 4f, OutsideRadius = 7f;

    /// <summary>A step of the stage: its floor is a box on the Stage layer over its arc of the ring, its top at the step's base plus its Height,
    /// where the next step's base stands (StageSet stacks the steps by Height).</summary>
    static void Scaffold(StageScaffold scaffold)
    {
        var floor = (BoxCollider)Field(scaffold, "m_FloorCollider");
        floor.gameObject.layer = LayerMask.NameToLayer("Stage");
        // Both names come from Stage's constants, so Stage finds the floor and the pitfall
        // collider by name.
        floor.name = Stage.FLOOR_COLLIDER_NAME;
        ((Component)Field(scaffold, "m_PitFallCollider")).name = Stage.PITFALL_COLLIDER_NAME;
        SceneBuilder.Add(floor.gameObject, typeof(ScaffoldCollider));
        // Worked example with Angle 30: half is 15° and middle is 5.5. The floor's centre then
        // sits at x = 5.5·cos15° ≈ 5.31 and z = 5.5·sin15° ≈ 1.42, at y = Height.
        float half = scaffold.Angle / 2f, middle = (InsideRadius + OutsideRadius) / 2f;
        floor.transform.localPosition = new Vector3(middle * Mathf.Cos(half * Mathf.Deg2Rad), scaffold.Height, middle * Mathf.Sin(half * Mathf.Deg2Rad));
        // Turning half degrees about the down axis points the box's local x out along the radius
        // through its middle, and its local z along the arc.
        floor.transform.localRotation = Quaternion.AngleAxis(half, Vector3.down);
        // With a height of 1, a centre at -0.5 puts the box's top exactly at Height.
        floor.center = new Vector3(0f, -0.5f, 0f);
        // x spans the ring's width of 3. z is 10% longer than the chord of the outer edge,
        // 2·7·sin(half). For Angle 30 that chord is ≈ 3.62, so z ≈ 3.99.
        floor.size = new Vector3(OutsideRadius - InsideRadius, 1f, 2.2f * OutsideRadius * Mathf.Sin(half * Mathf.Deg2Rad));
    }

    static void Child(string type, string path, params Type[] components)
    {
        Dictionary<string, Type[]> children;
        // Each type has its own path dictionary. Repeating a path for the same type replaces its
        // component list instead of adding to it.
        if (!SceneBuilder.Children.TryGetValue(type, out children)) SceneBuilder.Children[type] = children = new Dictionary<string, Type[]>();
        children[path] = components;
    }

    /// <summary>
    /// This is the shared bone chain down to the top of the spine. The hand chain and the head and
    /// face item roots all hang below it.
    /// </summary>
    const string Spine = "Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Gri_R:Gri_SH_Spine01J/Gri_R:Gri_SH_Spine02J/Gri_R:Gri_SH_Spine03J/Gri_R:Gri_SH_SpineTopJ";

    /// <summary>A character model: a blank placeholder with the child names that the code looks for.</summary>
    static GameObject Model(string name)
    {
        GameObject go = SceneBuilder.Root(name, typeof(Animator), typeof(MaterialChangerEx), typeof(MaterialChanger), typeof(SendEventController));
        foreach (string mesh in new[] { "Gri_R:Gri_Eye_L_G", "Gri_R:Gri_Eye_R_G", "Gri_R:Gri_Body_G" })
            SceneBuilder.Add(SceneBuilder.Path(go.transform, PlayerCharacter.PLAYER_NORMAL_MESH_ROOT + "/" + mesh), typeof(SkinnedMeshRenderer));
        SceneBuilder.Path(go.transform, Spine + "/Gri_R:Gri_SH_rClavicleJ/Gri_R:Gri_SH_rShoulderJ/Gri_R:Gri_SH_rElbowJ/Gri_R:Gri_SH_rWristJ/Gri_R:Gri_SH_rPalmJ");
        // Both material changers receive this same array, in this order: head, the root's item
        // point, face.
        var roots = new[] { SceneBuilder.Path(go.transform, Spine + "/Item:HeadRoot").transform, SceneBuilder.Path(go.transform, "Gri_R:Gri_MainC/Gri_R:Gri_SH_ROOTJ/Item:SHRoot").transform,
            SceneBuilder.Path(go.transform, Spine + "/Item:FaceRoot").transform };
        SceneBuilder.Set(go.GetComponent<MaterialChangerEx>(), "m_ItemRoots", roots);
        SceneBuilder.Set(go.GetComponent<MaterialChanger>(), "m_ItemRoots", roots);
        // The model is finished before it is returned, so it is complete when it is registered as
        // an asset.
        SceneBuilder.Finish(go);
        return go;
    }

    /// <summary>
    /// Each space-separated type name gets the whole component list. A later Require for the same
    /// name replaces the earlier list rather than merging with it.
    /// </summary>
    static void Require(string types, params Type[] components) { foreach (string t in types.Split(' ')) SceneBuilder.Requires[t] = components; }

    /// <summary>Starts the game as the device does: the start scene, whose SceneLoader loads the rest.</summary>
    public static void Start(string dataFolder)
    {
        // The data folder is set before registration and before any scene is loaded.
        Application.dataRoot = dataFolder;
        Register();
        EngineLoop.LoadScene("Start", false);
    }
}

// The run: the items that the player picks up carry their collider; the Batchy icon UI's five checks with their
// meshes; the bonus character flies; the player's penalty has no chasers of its own; Stage starts before the other
// scripts (its pool is filled before GameManager resets the stage); the chaser's start and collider; the floor
// traps on their step, allowed on every look of a step; the number labels show the numbers that the code sets; the
// music's sources under AudioManager, by the names it plays them by, all looped but the GameOver jingle; the sound
// effects' sources under AudioSEManager, named after their AudioSEManager.SEType (Coin, Jump, UITap...); the super
// jump's model with its Animator; the tutorial's English caption images. The spear stands on its own step only.
using UnityEngine;

public static partial class Scenes
{
    static void SetupRun()
    {
        Require("Coin Banana JumpShose ManyCoin BatchyIconController BatchyChager", typeof(SphereCollider));
        SceneBuilder.Counts["BatchyIconUICharger.m_Toggles"] = 5;
        SceneBuilder.Values["BonusCharacter.m_CanFly"] = true;
        Child("BatchyIconToggle", "OnObject/ON", typeof(Animator), typeof(MeshRenderer));
        Child("BatchyIconToggle", "OnObject/ON/Particle", typeof(ParticleSystem));
        Child("BatchyIconToggle", "OffObject/Mesh", typeof(MeshRenderer));
        SceneBuilder.Counts["PenaltyTrigger.m_Chasers"] = 0;
        EngineLoop.ScriptOrder["Stage"] = -1;
        // The chaser starts on the ring at the foot of the stage; it catches with its own collider, on its body and as
        // long as a step, while it dashes.
        SceneBuilder.Extra["ChaserManager.m_Collider"] = new[] { typeof(SubCharacterCollider) };
        Chain("ChaserManager", c =>
        {
            c.transform.position = new Vector3((InsideRadius + OutsideRadius) / 2f, 1f, 0f);
            var body = (BoxCollider)Field(c, "m_Collider");
            body.transform.SetParent(((Character)c).CharacterBaseObject.transform, false);
            body.size = new Vector3(2f, 2f, 4f);
        });
        SceneBuilder.Values["Variation.canFloorTrap"] = true;
        Chain("StageScaffold", c =>
        {
            foreach (FloorTrap trap in (FloorTrap[])Field(c, "m_FloorTrap"))
            {
                trap.transform.SetParent(((Component)Field(c, "m_FloorCollider")).transform, false);
                // The spear stands on its own step, lower than the next step's floor, so only a player on this step touches it.
                var spear = (BoxCollider)Field(trap, "m_SpearCollider");
                spear.center = new Vector3(0f, 0.2f, 0f);
                spear.size = new Vector3(1f, 0.4f, 1f);
            }
        });
        SceneBuilder.Values["NumberLabel.m_AutoCreate"] = false;
        // The tutorial's captions, its text and its English images (ShowEnglishData 0 to 2, each drawn in its own panel), lie on
        // the "Background" that the telop shows and hides.
        SceneBuilder.Counts["TutorialTelop.m_EnglishDatas"] = 3;
        SceneBuilder.Extra["TutorialTelop.m_EnglishDatas"] = new[] { typeof(UIPanel) };
        Chain("TutorialTelop", c =>
        {
            Transform background = SceneBuilder.Path(c.transform, "Background").transform;
            foreach (GameObject image in (GameObject[])Field(c, "m_EnglishDatas")) image.transform.SetParent(background, false);
            ((Component)Field(c, "m_Infomation")).transform.SetParent(background, false);
            ((Component)Field(c, "m_IconLabel")).transform.SetParent(background, false);
        });
        foreach (string music in "Title Game Banana SJShose GameOver GameResult".Split(' ')) Child("AudioManager", music, typeof(AudioSource));
        // Each track's clip is a blank placeholder of 3 s; the game stops the music that loops itself, and waits for the GameOver jingle to end.
        Chain("AudioManager", c =>
        {
            foreach (AudioSource music in c.GetComponentsInChildren<AudioSource>(true))
            {
                music.clip = new AudioClip { name = music.name, length = 3f };
                music.loop = music.name != "GameOver";
            }
        });
        Chain("AudioSEManager", c =>
        {
            var sounds = (AudioSource[])Field(c, "m_SEList");
            for (int i = 0; i < sounds.Length; i++) sounds[i].name = ((AudioSEManager.SEType)i).ToString();
        });
        SceneBuilder.Extra["PlayerCharacter.m_SuperJumpModel"] = new[] { typeof(Animator) };
    }
}

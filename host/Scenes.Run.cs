// The run: the items that the player picks up carry their collider; the Batchy icon UI's six letter checks with
// their meshes; the player's penalty has no chasers of its own; Stage starts before the other scripts (its pool
// is filled before GameManager resets the stage); the chaser's start and collider; the floor traps on their step,
// allowed on every look of a step; the number labels show the numbers that the code sets; the music's sources
// under AudioManager, by the names it plays them by; the super jump's model with its Animator.
using UnityEngine;

public static partial class Scenes
{
    static void SetupRun()
    {
        Require("Coin Banana JumpShose ManyCoin BatchyIconController BatchyChager", typeof(SphereCollider));
        SceneBuilder.Counts["BatchyIconUICharger.m_Toggles"] = 6;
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
            foreach (FloorTrap trap in (FloorTrap[])Field(c, "m_FloorTrap")) trap.transform.SetParent(((Component)Field(c, "m_FloorCollider")).transform, false);
        });
        SceneBuilder.Values["NumberLabel.m_AutoCreate"] = false;
        foreach (string music in "Title Game Banana SJShose GameOver GameResult".Split(' ')) Child("AudioManager", music, typeof(AudioSource));
        SceneBuilder.Extra["PlayerCharacter.m_SuperJumpModel"] = new[] { typeof(Animator) };
    }
}

// The player's reactions: under the player's ReActionController, trigger boxes that see a stone, a spear or a
// banana near the player (each with a kinematic Rigidbody, as a trigger that moves with the player has), and the
// two scaffold checks before and behind the feet that sweep down for the step's floor. ScaffoldChkUpper sits at
// the player's feet and casts down to the step below. Boxes are in the player's space: z forward along the ring.
using System;
using UnityEngine;

public static partial class Scenes
{
    static readonly (string name, Type type, Vector3 center, Vector3 size)[] s_Sensors =
    {
        ("ReActionCollider", typeof(ReActionCollider), new Vector3(0f, 0.5f, 1f), new Vector3(2f, 2f, 1f)),
        ("RollingStoneReActionCollider", typeof(RollingStoneReActionCollider), new Vector3(0f, 0.5f, 0f), new Vector3(3f, 2f, 4f)),
        ("FallStoneReActionColliderF", typeof(FallStoneReActionCollider), new Vector3(0f, 2f, 1f), new Vector3(2f, 4f, 2f)),
        ("FallStoneReActionColliderR", typeof(FallStoneReActionCollider), new Vector3(0f, 2f, -1f), new Vector3(2f, 4f, 2f)),
        ("SpearTrapReActionCollider", typeof(SpearTrapReActionCollider), new Vector3(0f, 0.5f, 0f), new Vector3(2f, 2f, 4f)),
        ("LookCollider", typeof(LookCollider), new Vector3(0f, 3f, 4f), new Vector3(4f, 6f, 8f)),
        ("ScaffoldReActionColliderF", null, new Vector3(0f, 0f, 0.5f), Vector3.one),
        ("ScaffoldReActionColliderR", null, new Vector3(0f, 0f, -0.5f), Vector3.one),
    };

    static void SetupReaction()
    {
        foreach (var s in s_Sensors)
            if (s.type != null) Child("ReActionController", s.name, typeof(BoxCollider), typeof(Rigidbody), s.type);
        Require("ScaffoldReActionCollider", typeof(BoxCollider));
        Chain("ReActionController", c =>
        {
            foreach (var s in s_Sensors)
            {
                Transform sensor = c.transform.Find(s.name);
                var box = sensor.GetComponent<BoxCollider>();
                box.center = s.center;
                box.size = s.size;
                box.isTrigger = true;
                sensor.GetComponent<Rigidbody>().isKinematic = true;
            }
            SceneBuilder.Set(c.transform.Find("FallStoneReActionColliderR").GetComponent<FallStoneReActionCollider>(), "m_Side", ReActionController.Side.Rear);
        });
        Child("PlayerCharacter", "ScaffoldChkUpper", typeof(ScaffoldChkUpper));
    }
}

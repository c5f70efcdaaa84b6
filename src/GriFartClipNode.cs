/*
 * Plays the player's fart sound whenever the animator enters the attached state.
 */
using UnityEngine;

public class GriFartClipNode : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.Instance.Player.ActFartSE.Play();
    }
}

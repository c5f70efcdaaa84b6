using UnityEngine;

/// <summary>
/// Tells the owning GiftPanel when an animation state finishes its first full play-through.
/// </summary>
public class GiftAnimeStatus : StateMachineBehaviour
{
    private float m_fUpdateTime ;
    private bool m_isCallback;
    
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if( stateInfo.IsName( "Take 001" ) ) {
        }
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	}

	// OnStateMachineEnter is called when entering a statemachine via its Entry Node
	override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
	
	}

	// OnStateMachineExit is called when exiting a statemachine via its Exit Node
	override public void OnStateMachineExit(Animator animator, int stateMachinePathHash) {
	
	}

	// OnStateMove is called right after Animator.OnAnimatorMove(). Code that processes and affects root motion should implement this
	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	
	}
	
	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        float t = stateInfo.normalizedTime;

        // A drop in normalizedTime means the state restarted, so the callback may fire once again.
        if( m_fUpdateTime > t ) {
            m_isCallback = false;
        }
        m_fUpdateTime = t;
        // Fires once the state passes its end. A non-looping state may stay past 1.0, and the flag
        // stops repeated calls.
        if( m_fUpdateTime > 1.0f && !m_isCallback ) {
            m_isCallback = true;
            if( animator.transform.parent != null ) {
                GiftPanel panel = SearchGiftPanelFromParent( animator.transform );
                if( panel != null ) {
                    panel.FinishAnime( stateInfo );
                }
            }
        }
    }

    /// <summary>
    /// Walks up from the given transform, checking it too, and returns the first GiftPanel found,
    /// or null at the root.
    /// </summary>
    private GiftPanel SearchGiftPanelFromParent( Transform parent )
    {
        if( parent != null ) {
            if( parent.GetComponent<GiftPanel>() ) {
                return parent.GetComponent<GiftPanel>();
            } else {
                return SearchGiftPanelFromParent( parent.parent );
            }
        }
        return null;
    }

	// OnStateIK is called right after Animator.OnAnimatorIK(). Code that sets up animation IK (inverse kinematics) should implement this.
	override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	
	}
}

/*
 * Clears the projectile flag on the animator's InBattleMovementAnimations when an animator state
 * exits.
 */
using UnityEngine;

public class ManualEndTurn : StateMachineBehaviour {

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        animator.GetComponent<InBattleMovementAnimations>().projectileExists = false;
	}
}

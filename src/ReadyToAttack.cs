/*
 * On entering its animator state, sends a ready-to-attack event to the battle manager's state
 * machine and marks the animated entity idle.
 */
using UnityEngine;


public class ReadyToAttack : StateMachineBehaviour {
	InBattleMovementAnimations battleMovAnimScript;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		battleMovAnimScript = animator.GetComponent<InBattleMovementAnimations>();
		battleMovAnimScript.initScript.battleManagerFSM.Fsm.Event("READY TO ATTACK");
		battleMovAnimScript.idle = true;
	}

}

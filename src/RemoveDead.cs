/*
 * Sets the Dead animator bool back to false whenever this state is entered.
 */
using UnityEngine;

public class RemoveDead : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("Dead", false);
		
	}
}

/*
 * Snaps the animated object's local position to a fixed point each time this state is entered.
 */
using UnityEngine;

public class StateEntry : StateMachineBehaviour {

    Vector3 pos = new Vector3(2.87f, -0.97f, -0.25f);

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        animator.transform.localPosition = pos;
	}
}

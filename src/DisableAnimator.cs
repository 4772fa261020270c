using UnityEngine;

public class DisableAnimator : StateMachineBehaviour {

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		// The animator stays off after this until something enables it again.
		animator.enabled = false;
	}

}

using UnityEngine;

public class CloseEyes : StateMachineBehaviour {
	
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		// Calls Close(1) on Parpados each time this state is entered.
		animator.GetComponent<Parpados> ().Close (1);
	}
}

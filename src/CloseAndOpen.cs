using UnityEngine;

public class CloseAndOpen : StateMachineBehaviour {

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		// The animator's object must carry a Parpados component.
		animator.GetComponent<Parpados> ().EyesDamage ();
	}

}

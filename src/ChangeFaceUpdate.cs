using UnityEngine;

/// <summary>
/// Shifts the face texture on the child tagged with the armor tag; only the first matching child is
/// changed.
/// </summary>
public class ChangeFaceUpdate : StateMachineBehaviour
{
	float faceIndex;
	string tag;
	bool stop;
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		stop = false;
		tag = animator.GetComponent<InBattleMovementAnimations> ().initScript.armorTag;
		faceIndex = 0;
		for (int i = 0; i < animator.transform.childCount; i++) {
			if (animator.transform.GetChild (i).tag == tag) {
				animator.transform.GetChild (i).GetComponent<Renderer> ().materials [0].SetTextureOffset ("_BaseTex", new Vector2 (0, faceIndex));
				break;
			}
		}
	}

	// OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		// While the state runs and Weak is at least 0.75, the offset is reapplied every frame;
		// stop is cleared again on enter.
		if (!stop && animator.GetFloat("Weak") >= 0.75){
			faceIndex = 0.20f;
			for (int i = 0; i < animator.transform.childCount; i++) {
				if (animator.transform.GetChild (i).tag == tag) {
					animator.transform.GetChild (i).GetComponent<Renderer> ().materials [0].SetTextureOffset ("_BaseTex", new Vector2 (0, faceIndex));
					break;
				}
			}
		}
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		stop = true;
	}
}

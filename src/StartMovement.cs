/*
 * On entering its animator state, tells the entity's movement script which move to run for the
 * chosen destination. Initial-to-close sends 0 and close-to-initial sends 1, both skipped when
 * dragon is set; middle-to-close sends 2 for any entity. The other destinations do nothing.
 */
using UnityEngine;

public class StartMovement : StateMachineBehaviour {
	InBattleMovementAnimations battleMovAnimScript;

	public enum Destination
	{
		FromInitialToClose,
		FromCloseToInitial,
		FromMiddleToClose,
		FromMiddleToInitial,
		FromCloseToMiddle
	};
	public Destination destination;
	public bool dragon;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		battleMovAnimScript = animator.GetComponent<InBattleMovementAnimations>();
		switch(destination)
		{
		case Destination.FromInitialToClose:
			if(!dragon)
			{
				battleMovAnimScript.MoveEntity(0);
			}
			break;
		case Destination.FromCloseToInitial:
			if(!dragon)
			{
				battleMovAnimScript.MoveEntity(1);
			}
			break;
		case Destination.FromMiddleToClose:
			battleMovAnimScript.MoveEntity(2);
			break;
		case Destination.FromMiddleToInitial:
			break;
		case Destination.FromCloseToMiddle:
			break;
		default:
			break;
		}
		
	}
}

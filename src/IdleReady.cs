/*
 * Animator state behaviour that marks the InBattleMovementAnimations component on the animated
 * object as idle while this state runs. It sets idle to true on entering and false on leaving.
 */
using UnityEngine;

public class IdleReady : StateMachineBehaviour {
    InBattleMovementAnimations battleMovAnimScript;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        battleMovAnimScript = animator.GetComponent<InBattleMovementAnimations>();
        battleMovAnimScript.idle = true;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        battleMovAnimScript = animator.GetComponent<InBattleMovementAnimations>();
        battleMovAnimScript.idle = false;
    }
}

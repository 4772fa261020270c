/*
 * When its animator state is exited, this state behaviour sends "ANTISPAM END" to the battle
 * manager FSM.
 */
using UnityEngine;

public class AntiSpamEnd : StateMachineBehaviour
{
    private InBattleMovementAnimations battleMovAnimScript;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        battleMovAnimScript = animator.GetComponent<InBattleMovementAnimations>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Relies on OnStateEnter having run first to fill battleMovAnimScript.
        battleMovAnimScript.initScript.battleManagerFSM.Fsm.Event("ANTISPAM END");
    }
}

/*
 * Runs on entering an attack animation state: it counts one attack as applied, and when the
 * Animator's AttacksCount runs out it ends the attack and sends READY to the battle manager FSM.
 */
using UnityEngine;

public class AttackDone : StateMachineBehaviour
{
    InBattleMovementAnimations battleMovAnimScript;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        battleMovAnimScript = animator.GetComponent<InBattleMovementAnimations>();
        battleMovAnimScript.initScript.applySkillAttack++;
        int attacksCount = animator.GetInteger("AttacksCount");
        attacksCount--;
        battleMovAnimScript.initScript.applySkillTimes--;
        animator.SetInteger("AttacksCount", attacksCount);
        animator.SetInteger("Destination", -1);
        // With AttacksCount 3, READY is sent on the third entry.
        if (attacksCount == 0)
        {
            animator.SetBool("Attack", false);
            animator.SetInteger("Skill", -1);
            battleMovAnimScript.initScript.battleManagerFSM.Fsm.Event("READY");
        }
    }
}

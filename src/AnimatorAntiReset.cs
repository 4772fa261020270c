/*
 * Keeps an Animator's layer-0 state and bool parameters across a disable and re-enable. Awake and
 * OnDisable record the current state and every parameter's bool value by index, and OnEnable
 * replays the saved state and writes the bools back.
 */
using UnityEngine;

public class AnimatorAntiReset : MonoBehaviour 
{
    private Animator animator;
    public int parameters;
    public bool[] boolParams;
    public AnimatorStateInfo animatorInfo;

    void Awake()
    {
        animator = GetComponent<Animator>();
        parameters = animator.parameterCount;
        boolParams = new bool[parameters];
        
        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
        for(int i = 0; i < parameters; i++)
        {
            // boolParams[i] pairs with animator.parameters[i], so index order links the stored
            // values to their names.
            boolParams[i] = animator.GetBool(animator.parameters[i].name);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < parameters; i++)
        {
            boolParams[i] = animator.GetBool(animator.parameters[i].name);
        }
        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
    }

    void OnEnable()
    {
        // Jumps back to the state recorded at the last disable, or in Awake, before the bools are
        // restored.
        animator.Play(animatorInfo.fullPathHash, 0, 255f);
        for (int i = 0; i < parameters; i++)
        {
            animator.SetBool(animator.parameters[i].name, boolParams[i]);
        }
    }
}

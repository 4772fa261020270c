/*
 * On entering an animator state, picks a face by setting the vertical offset of _BaseTex on the
 * first child whose tag matches the battle's armor tag. Offsets step by 0.2 per expression.
 */
using UnityEngine;

public class ChangeFace : StateMachineBehaviour
{
    public Faces face;
    float faceIndex = 0;
    string tag;

    public enum Faces {

	Happy = 0,
	Angry = 1,
	Sad = 2,
	Damage = 3,
	Normal = 4
}

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        tag = animator.GetComponent<InBattleMovementAnimations>().initScript.armorTag;

        switch (face) {

        case Faces.Happy: {

                // Happy uses the Normal offset, 0.2, when the Weak parameter is at least 0.75.
                if (animator.GetFloat("Weak") >= 0.75f)
                {
                    faceIndex = 0.2f;
                }
                else {

                    faceIndex = 0;
                }

                break;
        }

        case Faces.Angry: {

                faceIndex = 0.8f;

		break;
		}
		case Faces.Sad: {

				faceIndex = 0.6f;

		break;
		}
		case Faces.Damage: {

				faceIndex = 0.4f;

		break;
		}
		case Faces.Normal: {

				faceIndex = 0.2f;

		break;
		}
     	}

        for (int a = 0; a < animator.transform.childCount;a++) {

			
			if (animator.transform.GetChild(a).tag == tag) {

                // Only the first material changes, and the loop stops at the first matching child.
                animator.transform.GetChild(a).GetComponent<Renderer>().materials[0].SetTextureOffset("_BaseTex", new Vector2(0, faceIndex));
                break;
			}
	   }
   }
}

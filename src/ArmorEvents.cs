/*
 * Drives an armor object's entry into combat. Start hides the shadow and places the object at
 * initPos. Jump runs ToCombatPos, which slides the object to combatPos, widens its projector
 * shadow partway through, then turns it 90 degrees about Y while the Animator's "Turn" bool is
 * held true.
 */
using UnityEngine;
using System.Collections;

public class ArmorEvents : MonoBehaviour 
{
    public Vector3 combatPos, initPos;
    public GameObject shadow;
    public Projector sPro;
    private Transform aT;

    void Awake()
    {
        aT = transform;
        sPro = shadow.GetComponent<Projector>();
    }

    void Start()
    {
        shadow.active = false;
        sPro.fieldOfView = 10f;
        transform.localPosition = initPos;
    }

    public void Jump()
    {
        StartCoroutine(ToCombatPos());
    }

    private IEnumerator ToCombatPos()
    {
        // This local hides the field of the same name: the slide starts from wherever the object
        // is now.
        Vector3 initPos = aT.localPosition;
        Vector3 initRot = aT.localEulerAngles;
        Vector3 combatRot = new Vector3(initRot.x, initRot.y + 90, initRot.z);
        bool done = false;

        float i = 0f;
        while (i<1)
        {
            i += Time.deltaTime * 2f;
            aT.localPosition = Vector3.Lerp(initPos, combatPos, i);
            // At speed 2 this passes 0.4 after about 0.2 seconds; the done flag lets ShadowLerp
            // start only once.
            if (i>0.4f && done==false)
            {
                shadow.active = true;
                StartCoroutine(ShadowLerp());
                done = true;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().SetBool("Turn", true);
        i = 0f;
        while(i<1)
        {
            i += Time.deltaTime * 2f;
            aT.localEulerAngles = Vector3.Lerp(initRot, combatRot, i);
            yield return null;
        }
        GetComponent<Animator>().SetBool("Turn", false);
    }

    private IEnumerator ShadowLerp()
    {
        float initShadow = 10f;
        float endShadow = 20f;
        float i = 0f;
        while (i < 1)
        {
            i += Time.deltaTime * 3;
            sPro.fieldOfView = Mathf.Lerp(initShadow, endShadow, i);
            yield return null;
        }
    }
}

/*
 * On enable, wobbles the local Z rotation through four quick eases: up to 5 degrees, back, down to
 * -5, and back. It then repeats until stopJitter is set.
 */
using UnityEngine;
using System.Collections;

public class SimpleJitter : MonoBehaviour {

	Transform aT;
	public bool stopJitter;

	void Awake () 
	{
		aT = transform;
	}
	
	void OnEnable()
	{
        StartCoroutine(Jitter());
	}

	IEnumerator Jitter()
	{
		// The flag is checked only when a cycle begins, so setting it lets the current wobble
		// finish and then ends the loop.
		if(!stopJitter)
		{
			float initRotZ = aT.localEulerAngles.z;
			float endRotZ = 5;
			// Each leg ends once elapsed time * 15 reaches 1, which is about 1/15 s, so a full
			// wobble takes about 0.27 s.
			float speed = 15;

            float i = 0.0f;
			while(i < 1.0f) 
			{
				i += Time.deltaTime * speed;
                aT.localEulerAngles = new Vector3(aT.localEulerAngles.x,aT.localEulerAngles.y,Mathf.Lerp(initRotZ, endRotZ, i));
				yield return 0;
			}

			i = 0.0f;

			while(i < 1.0f) 
			{
				i += Time.deltaTime * speed;
                aT.localEulerAngles = new Vector3(aT.localEulerAngles.x,aT.localEulerAngles.y,Mathf.Lerp(endRotZ, initRotZ, i));
				yield return 0;
			}

			i = 0.0f;

			while(i < 1.0f) 
			{
				i += Time.deltaTime * speed;
                aT.localEulerAngles = new Vector3(aT.localEulerAngles.x,aT.localEulerAngles.y,Mathf.Lerp(initRotZ, -endRotZ, i));
				yield return 0;
			}

			i = 0.0f;

			while(i < 1.0f) 
			{
				i += Time.deltaTime * speed;
                aT.localEulerAngles = new Vector3(aT.localEulerAngles.x,aT.localEulerAngles.y,Mathf.Lerp(-endRotZ, initRotZ, i));
				yield return 0;
			}
			// The next cycle runs as a fresh coroutine, and this one ends; initRotZ is read again
			// at that point.
			StartCoroutine(Jitter());
		}
	}
}

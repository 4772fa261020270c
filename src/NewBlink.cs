/*
 * Moves the object's local Y up by moveY and back again, and keeps doing so. Each half runs at 3
 * per second, so it takes about a third of a second. The cycle loops by starting a new coroutine
 * at its end.
 */
using UnityEngine;
using System.Collections;

public class NewBlink : MonoBehaviour {

	#region Variables
	Transform aT;

	public float moveY;
	public float initPosY;
	#endregion Variables

	private void Awake () {
		aT = transform;
		// The rest height is read once in Awake, so every cycle returns to this height instead of
		// drifting.
		initPosY = aT.localPosition.y;
	}
	
	private void OnEnable () {
		StartCoroutine(Idle());
	}

	IEnumerator Idle() {
		float i = 0;

		while (i < 1) {
			i += Time.deltaTime * 3f;
			aT.localPosition = new Vector3(aT.localPosition.x, Mathf.Lerp(initPosY, initPosY + moveY, i), aT.localPosition.z);
			yield return 0;
		}

		i = 0;

		while (i < 1) {
			i += Time.deltaTime * 3f;
			aT.localPosition = new Vector3(aT.localPosition.x, Mathf.Lerp(initPosY + moveY, initPosY, i), aT.localPosition.z);
			yield return 0;
		}

		// This starts a fresh coroutine instead of looping inside this one.
		StartCoroutine(Idle());
	}
}

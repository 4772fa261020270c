/*
 * Animates blend shape 0 on the parpados object's SkinnedMeshRenderer between 0 and 100 to close
 * and open the eyes, and shows that object only while it is in use. IdleBlink loops with random
 * gaps. CloseEyes and EyesDamage set stopIdle, which cuts the idle blink short and holds it. The
 * flag is cleared again by OpenEyes or by the end of EyesDamage.
 */
using UnityEngine;
using System.Collections;

public class Parpados : MonoBehaviour {

	#region Variables
	public GameObject parpados;
	public bool stopIdle;
	SkinnedMeshRenderer sM;
	#endregion Variables

	private void Awake () {
		sM = parpados.GetComponent<SkinnedMeshRenderer>();
	}
	
	private void OnEnable () {
		StartCoroutine(IdleBlink(0));
	}

	/// <summary>
	/// Closing runs at 8 per second, about 0.125 s, and opening runs at 6 per second, about 0.17 s.
	/// A delay of 0 skips the wait.
	/// </summary>
	public IEnumerator IdleBlink (float delay) {
		if (delay != 0)
			yield return new WaitForSeconds(delay);

		parpados.active = true;

		float i = 0;

		while (!stopIdle && i < 1) {
			i += Time.deltaTime * 8f;
			sM.SetBlendShapeWeight (0, Mathf.Lerp(0f, 100f, i));

			yield return 0;
		}

		i = 0;

		while (!stopIdle && i < 1) {
			i += Time.deltaTime * 6f;
			sM.SetBlendShapeWeight (0, Mathf.Lerp(100f, 0f, i));

			yield return 0;
		}

		// Parks here while another effect owns the eyes. The idle cycle resumes from this point
		// once stopIdle is cleared.
		while (stopIdle) {
			yield return 0;
		}

		parpados.active = false;

		// Each idle cycle is a new coroutine that starts after a random delay of 1.5 to 4 s.
		StartCoroutine(IdleBlink(Random.Range(1.5f, 4f)));
	}

	public void Close (float speed) {
		StartCoroutine(CloseEyes(0, speed));
	}

	public void EyesDamage () {
		StartCoroutine(EyesDamage(.5f));
	}

	/// <summary>
	/// Leaves the eyes shut and parpados visible. Only OpenEyes reopens them and releases stopIdle.
	/// For example, a speed of 2 closes the eyes in about half a second.
	/// </summary>
	public IEnumerator CloseEyes (float delay, float speed) {
		stopIdle = true;

		if (delay != 0)
			yield return new WaitForSeconds(delay);

		parpados.active = true;

		float i = 0;

		while (i < 1) {
			i += Time.deltaTime * speed;
			sM.SetBlendShapeWeight (0, Mathf.Lerp(0f, 100f, i));

			yield return 0;
		}
	}

	/// <summary>
	/// The delay is how long the eyes stay shut between closing and reopening.
	/// </summary>
	public IEnumerator EyesDamage (float delay) {
		stopIdle = true;

		parpados.active = true;

		float i = 0;

		while (i < 1) {
			i += Time.deltaTime * 8f;
			sM.SetBlendShapeWeight (0, Mathf.Lerp(0f, 100f, i));

			yield return 0;
		}

		if (delay != 0)
			yield return new WaitForSeconds(delay);

		i = 0;

		while (i < 1) {
			i += Time.deltaTime * 6f;
			sM.SetBlendShapeWeight (0, Mathf.Lerp(100f, 0f, i));

			yield return 0;
		}

		parpados.active = false;
		stopIdle = false;
	}

	/// <summary>
	/// Does not show parpados itself; it expects CloseEyes to have made it visible.
	/// </summary>
	public IEnumerator OpenEyes (float delay) {
		if (delay != 0)
			yield return new WaitForSeconds(delay);

		float i = 0;

		while (i < 1) {
			i += Time.deltaTime * 6f;
			sM.SetBlendShapeWeight (0, Mathf.Lerp(100f, 0f, i));

			yield return 0;
		}

		parpados.active = false;
		stopIdle = false;
	}
}

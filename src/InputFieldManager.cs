/*
 * Applies an inspector-set caret width to the TMP input field on the same object when it starts.
 */
using UnityEngine;
using TMPro;

public class InputFieldManager : MonoBehaviour {

	public int caretWidth;

	private TMP_InputField input;
	/// <summary>
	/// The field is fetched in Awake so that Start can use it.
	/// </summary>
	private void Awake(){
		input = gameObject.GetComponent<TMP_InputField>();
	}
	private void Start () {
		input.caretWidth = caretWidth;
	}
}

/*
 * Holds strings indexed by language number, plus the text components they fill.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[System.Serializable]
public class MainMenuLanguageStrings {
	public string name;
	public List<string> locale;
	public List<TMP_Text> textComponent;
}

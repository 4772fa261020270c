using UnityEngine;
using TMPro;

public class ScreenScaler : MonoBehaviour
{
	//Mostra la larghezza e l'altezza dello schermo nel testo

	TMP_Text tmp;
	public float screenW;
	public float screenH;

	// Use this for initialization
	void Start()
	{
		tmp = GetComponent<TMP_Text>();
	}

	// Update is called once per frame
	void Update()
	{
		screenW = Screen.width;
		screenH = Screen.height;
		// Rebuilds the string every frame, which makes garbage.
		tmp.text = ( "Width: " + screenW + " - " + "Height: " + screenH );
	}
}

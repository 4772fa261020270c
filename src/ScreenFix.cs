using UnityEngine;

//Questo script fa il fixing dello schermo dei device che sono 4:3 e sopra
//Centrando il gioco dentro. Messoessere in camera.

public class ScreenFix : MonoBehaviour 
{

	Camera camera;
	public float aspectRatio;

	
	// Use this for initialization
	void Start () 
	{
		camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Set every frame so Unity cannot reset it on a resize; a zero value is not allowed.
		camera.aspect = aspectRatio;
	}
}

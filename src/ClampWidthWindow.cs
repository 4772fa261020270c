using UnityEngine;


/// <summary>
/// Each frame keeps this window no wider than target; the height is left alone.
/// </summary>
public class ClampWidthWindow : MonoBehaviour 
{
	
	//Questo oggetto serve per il sizing della box dialogo con textMeshPro
	GameObject thisGameObject;
	public GameObject target;
	public float offSetX;
	public float offSetY;
	RectTransform targetRect;
	RectTransform thisRect;
	Vector2 targetXY = new Vector2(0, 0);
	Vector2 thisXY = new Vector2(0, 0);
	
	void Awake() 
	{
		//prende due rect: target il rect in prefab che contiene il message text
		//thisRect la finestra che contiene soggetto e messaggio
		thisGameObject = gameObject;
		thisRect = thisGameObject.GetComponent<RectTransform> ();
		// target must be set in the Inspector before Awake.
		targetRect = target.GetComponent<RectTransform>();
	}
	
	void Update () {
		
		//Limita la width della finestra alla width del target
		targetXY = targetRect.sizeDelta;
		thisXY = thisRect.sizeDelta;
		// A negative width is clamped to zero.
		thisXY.x = Mathf.Clamp(thisXY.x, 0, targetXY.x);
		thisRect.sizeDelta = thisXY;
	} 
	
} //close parenthesis of class

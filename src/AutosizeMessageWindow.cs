using UnityEngine;

using TMPro;

//Questo è uno dei componenti chiave su cui lavorare.
//Regola la finestra che contiene uno o due oggetti di testo (soggetto e messaggio)
//Questo script dovrebbe adeguare la dimensione della finestra a quella massima consentita
//Con limiti ai punti 50 pixel a sinistra e a destra
//e 150 a sopra e sotto.
public class AutosizeMessageWindow : MonoBehaviour 
{ 
	//puoi aggiungere offset nelle variabili X e Y qui se vuoi un messaggio più largo di quello
	//immesso di default. Partiranno di base per (0,0)
	public Vector2 offSetXY = new Vector2( 0, 0 );

	//queste sono variabili che stai cambiando qui per adattare i tuoi nuovi window message.
	//Dovresti predisporle come i tuoi messaggi di default.
	private float optimalScale = 0.2962963f;
	private float lineHeight = 75f; //Mantieni a 75
	public float safeZoneLimitsX  = 480; //Mantieni a 480
	public float safeZoneLimitsY = 320; // And this one to 320 like the default

	//Scala di partenza, presa dal prefab in Start
	public float startingScale;

	//Queste cose puoi cambiarle come ti pare
	public Vector3 NPCscreenPoint = new Vector3 ( 0f, 0f, 0f ); //This is the position the message box will appear from, which in the past (first version of the game)
																//Is the position of the NPC Speaking. Can be whatever you want.
	private Vector3 thisPosition = new Vector3 ( 0f, 0f, 0f ); //Tells the position to lerp the message box the first time speaks>
	private Vector3 thisSize = new Vector3 ( 0f, 0f, 0f ); // same of above but for the scale
	private float lerpTime = 0.2f;

	//Queste lascerei come sono così setti di base in maniera ottimale
	public float messageWidth; //larghezza del message box da Text Mesh Pro
	public float speakerWidth; // larghezza del message box da Text Mesh Pro
	public float thisPositionX; //useful to check message box points, used in the screen giving it a window safezone message and speacker won't get out the screen, <<<<!!!! It may work only in same scale as prefab !!!!>>>>
	public float thisPositionY; //As above
	private float thisSizeWidth;
	private float lastLength;

	//Questi per far partire tutto di default
	private GameObject MessageGO;
	private GameObject SpeakerGO;

	private RectTransform targetRect;
	private RectTransform thisRect;

	private TextMeshProUGUI MessageGOtextMeshPro;
	private TextMeshProUGUI SpeakerGOtextMeshPro;

	//Queste liberissimi di farti quel che ti pare
	public bool deleteBox;
	private float currentLerpTime;
	private float perc;

	void Awake () 
	{
		//Mantieni solo questo.
		thisRect = GetComponent<RectTransform> ();

		//Vecchie cose di default. Per adattare e giocare con i messaggi nella finestra messaggio stessa.
		MessageGO = transform.Find("Message").gameObject;
		MessageGOtextMeshPro = MessageGO.GetComponent<TextMeshProUGUI> ();
		if ( tag == "SpeakerMessage" )
		{
			SpeakerGO = transform.Find("Speaker").gameObject;
			SpeakerGOtextMeshPro = SpeakerGO.GetComponent<TextMeshProUGUI> ();
		}

		targetRect = MessageGO.GetComponent<RectTransform> ();

	}
		

	/// <summary>
	/// Measures both texts, sizes the box, keeps it in the safe zone, then shrinks it onto
	/// NPCscreenPoint for the grow-in animation.
	/// </summary>
	void Start () 
	{

		//All'inizio setto la scala d base al prefab di questo oggetto, in questo caso corrisponderebbe a halfLine e non opzinale (0.2962962 di default)
		startingScale = thisRect.localScale.x;

		//Qui trovo i valori per mantenere la finestra in una safe zone, se uso questa scala base
		safeZoneLimitsX = 480/startingScale;
		safeZoneLimitsY = 320/startingScale;

		//Controllo punti di partenza o comunque dove piazzo la finestra messaggio
		thisPositionX = (transform.localPosition.x)*2 / startingScale; //è il valore che ha trovato in Unity nella finestra al suo punto x
		thisPositionY = (transform.localPosition.y)*2 / startingScale; //stessa cosa ma in Y

		//Qui trattengo le larghezze di "Speaking" e del "Message" messo nella windows
		messageWidth = MessageGOtextMeshPro.GetPreferredValues (MessageGOtextMeshPro.text).x; //il preferred valore ritorna Vector2*
		// Without a Speaker child speakerWidth stays zero, so the message branch below always
		// runs.
		if ( tag == "SpeakerMessage" )
		{
			speakerWidth = SpeakerGOtextMeshPro.GetPreferredValues (SpeakerGOtextMeshPro.text).x;
		}		
			
		//Ora cambio la larghezza della finestra al massimo che posso concedere in basso
		//continuando a centrare il testo
		if ( messageWidth >= speakerWidth ) 
		{
			// Width is picked from half, two thirds or four fifths of the limit; with a limit of
			// 960 that is 480, 640 or 768.
			if ( messageWidth < safeZoneLimitsX / 2 ) 
			{   
				thisSizeWidth = (safeZoneLimitsX / 2);
			}
			else if ( messageWidth < safeZoneLimitsX / 1.5f ) 
			{   
				thisSizeWidth = (safeZoneLimitsX / 1.5f);
			}
			else 
			{   
				thisSizeWidth = (safeZoneLimitsX / 1.25f);
			}
			// A short message keeps its own width and only the height comes from wrapping at the
			// chosen width.
			if ( messageWidth < thisSizeWidth ) 
			{
				thisRect.sizeDelta = new Vector2 (messageWidth + offSetXY.x, MessageGOtextMeshPro.GetPreferredValues (MessageGOtextMeshPro.text, thisSizeWidth, 0).y + offSetXY.y);
			} 
			else 
			{   
				thisRect.sizeDelta = new Vector2 (thisSizeWidth, MessageGOtextMeshPro.GetPreferredValues (MessageGOtextMeshPro.text, thisSizeWidth, 0).y + offSetXY.y);
			}
			}
		else 
		{
			// When the speaker name is wider, the box takes that width and the height of the
			// unwrapped message.
			thisRect.sizeDelta = new Vector2 (speakerWidth + offSetXY.x, MessageGOtextMeshPro.GetPreferredValues(MessageGOtextMeshPro.text).y + offSetXY.y); //stesso ma per Speaker
		}

		// Must run before the position is saved, so the animation ends at the corrected spot.
		AdjustMessageBoxLimits (); //Qui adeguo i messaggi sullo schermo alla visione sicura

		//Qui salvo per trasformare poi con Lerp la finestra che compare con effetto nel gioco
		thisPosition = transform.localPosition;
		// The final scale is saved before the 0.25 shrink, so the grow-in ends at full size.
		thisSize = transform.localScale;
		//Lo metto piccola e nella posizione sopra il comunicante
		transform.localPosition = NPCscreenPoint;
		transform.localScale = transform.localScale * 0.25f;
			
	} //close Start block

	void Update () 
	{
		//Anima di default la finestra apparente
		if ( deleteBox == false ) {
			// Once perc reaches 1 the timer resets and the box stays put.
			if ( perc != 1) 
			{
				currentLerpTime += Time.deltaTime;
				if (currentLerpTime > lerpTime) { 
					currentLerpTime = lerpTime;
				}

				// perc runs from 0 to 1 over lerpTime, 0.2 seconds, and the clamp above stops it
				// passing 1.
				perc = currentLerpTime / lerpTime;
				transform.localScale = Vector3.Lerp (thisSize *0.25f, thisSize, perc);
				transform.localPosition = Vector3.Lerp (NPCscreenPoint, thisPosition, perc);
			} 
			else 
			{
				currentLerpTime = 0;
			}

		}

		//Anima di default la finestra messaggio quando chiamata a sparire (posso cambiare)
		if ( deleteBox == true ) 
		{
			// currentLerpTime is not reset before closing, so after a finished grow-in perc is 1
			// on the first frame.
			currentLerpTime += Time.deltaTime;
			if ( currentLerpTime > lerpTime ) 
			{  
				currentLerpTime = lerpTime;
			}
			perc = currentLerpTime / lerpTime;
			// Lerps from the current scale each frame, so the box shrinks over several frames.
			transform.localScale = Vector3.Lerp ( transform.localScale, transform.localScale * 0.25f, perc );
			// With perc doubled the position reaches NPCscreenPoint halfway through the time.
			transform.localPosition = Vector3.Lerp ( thisPosition, NPCscreenPoint, perc*2 ); //perc al doppio della velocità per fare sparire prima il messaggio

			// The object is destroyed only once perc is exactly 1, which the clamp makes happen.
			if ( perc == 1 ) 
			{
				Destroy (transform.gameObject);
			}
		}

	} //close Update block

	//Ecco qui come viene gestita la finestra, mettendosi al limite di visualizzazione se troppo grande
	void AdjustMessageBoxLimits () 
	{
				//Se eccedo in destra
				if ( thisPositionX + thisRect.sizeDelta.x > safeZoneLimitsX ) 
				{
					// Moves one local unit per pass, so a far overflow takes many passes; each
					// pass recomputes the position.
					while ( thisPositionX + thisRect.sizeDelta.x > safeZoneLimitsX ) 
					{
						transform.localPosition = new Vector3 ( transform.localPosition.x - 1.0f, transform.localPosition.y, transform.localPosition.z );
						thisPositionX = ( transform.localPosition.x * 2 ) / startingScale;
					}
				}

				//Se eccedo a sinistra
				if ( thisPositionX - thisRect.sizeDelta.x < -safeZoneLimitsX ) 
				{						
					while ( thisPositionX - thisRect.sizeDelta.x < -safeZoneLimitsX ) 
					{
						transform.localPosition = new Vector3 ( transform.localPosition.x + 1.0f, transform.localPosition.y, transform.localPosition.z );
						thisPositionX = ( transform.localPosition.x * 2 ) / startingScale;
					}
				}

				//Se eccedo sopra
				if ( thisPositionY + thisRect.sizeDelta.y > safeZoneLimitsY ) 
				{
					while ( thisPositionY + thisRect.sizeDelta.y > safeZoneLimitsY ) 
					{
						transform.localPosition = new Vector3 ( transform.localPosition.x, transform.localPosition.y - 1.0f, transform.localPosition.z );
						thisPositionY = ( transform.localPosition.y * 2 ) / startingScale;
					}
				}

				//Se eccedo sotto
				if ( thisPositionY - thisRect.sizeDelta.y < -safeZoneLimitsY ) 
				{						
					while ( thisPositionY - thisRect.sizeDelta.y < -safeZoneLimitsY ) 
					{
						transform.localPosition = new Vector3 ( transform.localPosition.x, transform.localPosition.y + 1.0f, transform.localPosition.z );
						thisPositionY = ( transform.localPosition.y * 2 ) / startingScale;
					}
				};

	} //close Adjustment block


} //close Autosize

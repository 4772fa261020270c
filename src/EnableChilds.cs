using UnityEngine;


//Questo serve a attivare e disattivare tutti i bottoni di navigazione, tutti in una volta
//da una variabile settata manualmente
public class EnableChilds : MonoBehaviour 
{

	public bool childsEnabled;
	
		
	// Update is called once per frame
	void Update () 
	{
		// Runs every frame, so children turned on elsewhere are hidden again while this is false.
		if ( !childsEnabled ) {
			for ( int i = 0; i < transform.childCount; ++i )
			{
				transform.GetChild ( i ).gameObject.active = false;
			}
		}
		else {
			for ( int i = 0; i < transform.childCount; ++i )
			{
				transform.GetChild ( i ).gameObject.active = true;
			}
		}
	}
}

using UnityEngine;

using System.Collections.Generic;

public class EditorPathScript : MonoBehaviour 
{

	Transform[] pathArray;
	public List<Transform> pathObj = new List<Transform>();
	public Color rayColor = Color.white; //colore di disegno in editor
	public int firstPoi;//variabili per il destro sinistro di "Step" checking poi in player
	public int lastPoi;
	public bool firstDiscovered;
	public bool lastDiscovered;
	public int[] allowedDirections;
	public float dirMax;
	public float dirMin;



		/// <summary>
		/// Runs only in the editor; the list is refilled each draw.
		/// </summary>
		void OnDrawGizmos ()
	{
		Gizmos.color = rayColor;
		// GetComponentsInChildren also returns this transform, which the loop skips.
		pathArray = GetComponentsInChildren<Transform> ();
		pathObj.Clear (); //Svuoto il getComponents per essere sicuro di non ripetermi nella Pool
		
		//Escludo il Genitore che sto usando come ancor per il parent localPosition agogico
		foreach ( Transform path in pathArray ) 
		{
			if ( path != transform )
			{
				pathObj.Add ( path ); //lista del pathObj dove ho tutti i points da considerare
			}
		}
		
		//Dopodiché li disegno e li colllego tra di loro con il line render
			for ( int i = 0; i < pathObj.Count; ++i )
		{
			Vector3 position = pathObj[i].position;
			Gizmos.DrawWireSphere(position, 0.1f);
			if ( i > 0 )
			{
				Vector3 previous = pathObj[i-1].position;
				Gizmos.DrawLine(previous, position);
			} //gli mette i raggi
		}

	}

}

/*
 * Holds direction entries and a discovered flag for other components to read. It has no behaviour
 * of its own.
 */
using UnityEngine;

public class POIManager : MonoBehaviour {

	#region Variables
	public POIDirections[] poiDirections;

	public bool discovered;
	#endregion Variables
}

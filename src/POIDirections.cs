/*
 * A serializable entry that pairs a path with a starting waypoint index and a list of integer
 * directions, so it can be edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class POIDirections
{
	public EditorPathScript path;
	public int startingWaypoint;
	public List<int> directions;
}

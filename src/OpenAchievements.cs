/*
 * Forwards UI button presses to the GooglePlayLogging component on the object tagged Database,
 * which Awake looks up once.
 */
using UnityEngine;

public class OpenAchievements : MonoBehaviour {

	#region Variables
	GooglePlayLogging gPL;
	#endregion Variables

	private void Awake () {
		gPL = GameObject.FindWithTag("Database").GetComponent<GooglePlayLogging>();
	}

	public void ShowAchievements () {
		gPL.ShowAchievements();
	}

	public void ShowLeaderboard () {
		gPL.ShowLeaderboard();
	}
}

using UnityEngine;


/// <summary>
/// Logs to the console while an object tagged Player stays inside this trigger.
/// </summary>
public class ActionButtonTrigger : MonoBehaviour 
{ 
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Fires every physics step while the colliders overlap, so the log repeats each step.
	/// </summary>
	void OnTriggerStay ( Collider other ) 
	{ 
		if ( other.gameObject.tag == "Player" ) 
		{ 
			Debug.Log("IN");
		} 
	} 
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

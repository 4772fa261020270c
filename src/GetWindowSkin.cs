/*
 * Has a private GameDatabase field and an empty Awake, so it does nothing.
 */
using UnityEngine;


public class GetWindowSkin : MonoBehaviour 
{
	private GameDatabase databaseScript;

	void Awake()
	{

	}

} //close parenthesis

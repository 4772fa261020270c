/*
 * Reports a tap on a menu option to the GameDatabase: RefreshMobile sets the clicked flag and
 * records this object's sibling index as menuIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOptionSelected : MonoBehaviour {
    private GameObject Database;
    private GameDatabase databaseScript;
    private string option = string.Empty;

	void Awake(){
		Database = GameObject.FindWithTag("Database");
		databaseScript = Database.GetComponent<GameDatabase>();
		option = GetComponent<Text>().text;
	}

	void OnEnable(){
		Refresh();
	}

	public void Refresh(){
	}

	public void RefreshMobile(){
		databaseScript.clicked = true;
		databaseScript.menuIndex = transform.GetSiblingIndex();
	}
}

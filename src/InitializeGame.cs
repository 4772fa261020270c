/*
 * Loads the MainMenu scene as soon as this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitializeGame : MonoBehaviour {

	private void Start(){
		SceneManager.LoadScene("MainMenu");
	}
}

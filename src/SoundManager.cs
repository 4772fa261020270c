using UnityEngine;

//Il sound manager unico del gioco: Loader lo istanzia solo se instance è ancora null
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	void Awake()
	{
		//Il primo diventa quello unico e resta tra le scene, un eventuale doppione si distrugge
		if ( instance == null ) {
			instance = this;
			DontDestroyOnLoad ( gameObject );
		} else if ( instance != this ) {
			Destroy ( gameObject );
		}
	}
}

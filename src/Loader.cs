using UnityEngine;


//Questo è nella scene Script ovvero dove avviamo lo SfxeCamera
public class Loader : MonoBehaviour
{ 
	public GameObject soundManager;

	void Awake()
	{
		//se trova un sound manager lo "istanzia" e attiva
		if( soundManager )
		{
			//Lo istanzia solo se non ne esiste già uno
			if ( SoundManager.instance == null ) { 
				Instantiate ( soundManager );
			}
		}
	} //close awake block

}

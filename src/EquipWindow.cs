using UnityEngine;

public class EquipWindow : MonoBehaviour {
	public void UpdateStats(){
	}
}

using TMPro;
using UnityEngine;

public class EquipWindow : MonoBehaviour {

    //*Ventana de equipo: muestra la vida, el ataque y la proteccion del jugador con el equipo puesto

    /// <summary>
    /// Called after every weapon or armour swap. Each of children 0 to 2 (HP, attack,
    /// protection) holds its value text at child 1.
    /// </summary>
    public void UpdateStats() {
        GameDatabase db = Camera.main.GetComponent<InitializeBattleSelect>().dB;
        GameCharacters player = db.gameCharacters[1];
        transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>().text = (player.baseHp + player.gearHp).ToString();
        transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = db.weapons[player.equippedWeapon].physicalAttack.ToString();
        transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>().text = db.armors[player.equippedArmor].physicalArmor.ToString();
    }
}

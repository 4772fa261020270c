/*
 * Forwards weapon and armor button clicks to the WeaponAndArmor component on the EquipRoot-tagged
 * object.
 */
using UnityEngine;

public class GearClick : MonoBehaviour
{
    WeaponAndArmor wAS;
    
    void Start()
    {
        wAS = GameObject.FindWithTag("EquipRoot").GetComponent<WeaponAndArmor>();
    }

    public void OnWeaponClick()
    {
        wAS.OpenWeaponsWindow();
    }

    public void OnArmorClick( )
    {
        wAS.OpenArmorsWindow();
    }

    
    
}

using UnityEngine;
using UnityEngine.UI;

public class WeaponShopButton : MonoBehaviour
{
    public ArenaCombatControl arenaCombatControl;
    public int weaponNumber;
    public Text wepName;
    public Text description;
    public Text cost;

    // Start is called before the first frame update
    void Start()
    {
        setButton();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void setButton()
    {
        // weaponNumber must index into arenaCombatControl.weapons. The labels are read once in
        // Start.
        string weaponCost = arenaCombatControl.weapons[weaponNumber].cost.ToString();
        wepName.text = arenaCombatControl.weapons[weaponNumber].weaponName;
        description.text = arenaCombatControl.weapons[weaponNumber].weaponDescription;
        cost.text = weaponCost;
    }
    public void OnClick()
    {
        // Only changes the selection. The next attack takes its cooldown from the new entry.
        arenaCombatControl.currentWeapon = weaponNumber; //current weapon is set to the weapon number
    
    }
}

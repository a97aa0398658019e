using UnityEngine;

/// <summary>
/// Handles damage and death for any fighter. Damage rolls come from this component's own weapons
/// array.
/// </summary>
public class Collisions : MonoBehaviour
{
    //Set up this class for every individual weapon
	public WeaponStats[] weapons;
	public int currentWeapon;

    float hitpoints = 10f;

    // Update is called once per frame
    void Update()
    {
        if (hitpoints <= 0)
        {
            Death();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Compare Tag
        if (this.tag == "Weapon")
        {
            // Objects tagged Weapon take no damage. Any other trigger entry deals damage.
            return;
        }
        // Integer Random.Range excludes the max, so a 1 to 5 weapon deals 1 to 4.
        hitpoints -= Random.Range(weapons[currentWeapon].damageMin,weapons[currentWeapon].damageMax);
    }

    void Death()
    {
        // Player death reloads mainScene1. Anything else is destroyed.
        if (this.tag == "Player")
        {
            //If player dies, load the mainscene
            UnityEngine.SceneManagement.SceneManager.LoadScene("mainScene1");
        }
        else
        {
			//Destroy the monster
            Destroy(gameObject);
        }
    }

}

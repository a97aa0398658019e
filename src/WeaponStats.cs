using UnityEngine;

/// <summary>
/// An asset. Its fields are shared by every script that references the same instance.
/// </summary>
[System.Serializable]
public class WeaponStats : ScriptableObject
{
    //for all weapons
    public string weaponName; //Weapon name
    public int cost; //weapon cost
    public string weaponDescription; //Weapon Description

    public float attackSpeed; //The attack speed of the weapon
    public int damageMin; //minimum damage
    /// <summary>
    /// Rolled with integer Random.Range, which excludes this value.
    /// </summary>
    public int damageMax; // maximum damage
}

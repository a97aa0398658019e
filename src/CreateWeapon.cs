/*
 * Adds an editor menu command that makes a new WeaponStats asset at a fixed path, saves assets and
 * selects the new asset in the Project window.
 */
using UnityEngine;
using UnityEditor;

public class CreateWeapon
{    
    //Creates the weapon as an Asset script
    [MenuItem("Assets/Create/New Weapon")]
    public static void MakeWeapon()
    {
        WeaponStats asset = ScriptableObject.CreateInstance<WeaponStats>();

        AssetDatabase.CreateAsset(asset, "Assets/NewWeapon.asset");
        AssetDatabase.SaveAssets();

        EditorUtility.FocusProjectWindow();

        Selection.activeObject = asset;
    }
}

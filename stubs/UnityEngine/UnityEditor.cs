// A plain stand-in for the Unity editor, not Unity itself: only what src/CreateWeapon.cs calls.
// Assets are kept in memory under their paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem(string itemName) : Attribute
    {
        public string menuItem => itemName;
    }

    public static class AssetDatabase
    {
        static readonly Dictionary<string, Object> assets = new();

        // A second asset at the same path replaces the first; the asset is named after the file.
        public static void CreateAsset(Object asset, string path)
        {
            asset.name = Path.GetFileNameWithoutExtension(path);
            assets[path] = asset;
        }

        public static string GetAssetPath(Object asset) => assets.FirstOrDefault(a => a.Value == asset).Key ?? "";
        public static void SaveAssets() { }
    }

    public static class EditorUtility
    {
        public static void FocusProjectWindow() { }
    }

    public static class Selection
    {
        public static Object activeObject;
    }
}

/*
 * Stores each unlocked skin in PlayerPrefs as "Skin_" plus its id set to 1, and filters the
 * configured skins by that flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public static InventoryManager instance;
    public SkinParameter Parameters;

    void Awake()
    {
        instance = this;
    }

    public List<SkinParameter.Skin> GetSkinList()
    {
        return Parameters.Skins;
    }

    // The first skin of the list is owned from the start.
    public List<SkinParameter.Skin> GetPlayerSkinList()
    {
        // On an empty list the predicate never runs, so Skins[0] is never read.
        return Parameters.Skins.FindAll(s => s == Parameters.Skins[0] || PlayerPrefs.GetInt("Skin_" + s.id, 0) == 1);
    }

    public void UnlockSkin(int id)
    {
        PlayerPrefs.SetInt("Skin_" + id, 1);
    }
}

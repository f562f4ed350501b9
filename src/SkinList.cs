/*
 * Shows a lock on each skin the player doesn't own, on Start and on each UpdateList call.
 */
using UnityEngine;

public class SkinList : MonoBehaviour
{
    // One lock per skin, in the inventory's list order.
    public GameObject[] Locks;

    void Start()
    {
        UpdateList();
    }

    public void UpdateList()
    {
        var skins = InventoryManager.instance.GetSkinList();
        var owned = InventoryManager.instance.GetPlayerSkinList();
        for (int i = 0; i < Locks.Length && i < skins.Count; i++)
        {
            // Contains compares Skin references, which match because both lists come from
            // Parameters.Skins.
            Locks[i].SetActive(!owned.Contains(skins[i]));
        }
    }
}

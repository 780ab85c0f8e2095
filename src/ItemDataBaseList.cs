using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All the items of the game. The inventories load it from Resources/ItemDatabase.
/// </summary>
public class ItemDataBaseList : ScriptableObject
{
    public List<Item> itemList = new List<Item>();

    /// <summary>
    /// Returns null when no item has that id.
    /// </summary>
    public Item GetItemByID(int id)
    {
        foreach (Item item in itemList)
        {
            if (item.itemID == id)
            {
                return item;
            }
        }
        return null;
    }
}

using UnityEngine;

/// <summary>
/// One kind of item from the database; a copy of it, with its stack size, sits in a slot.
/// </summary>
[System.Serializable]
public class Item
{
    public int itemID;
    public string itemName;
    public string itemDesc;
    public Sprite itemIcon;
    public int maxStack;
    // The stack size.
    public int itemValue;

    public Item GetCopy()
    {
        return (Item)MemberwiseClone();
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A grid of slots (the children of SlotContainer). An item is a child object of its slot with
/// ItemOnObject, DragItem, an Image for its icon and a Text child for its stack size.
/// </summary>
public class Inventory : MonoBehaviour
{
    public GameObject SlotContainer;
    public int width;
    public int height;
    public int slotSize;
    // The items now in the slots, in slot order.
    public List<Item> ItemsInInventory = new List<Item>();

    // Saves its contents under its own keys whenever its list is updated.
    public bool SaveThisInv;
    // The shop's sell inventory: a drop into it reprices the sale.
    public bool SellItemInv;
    // The equipment: SaveIntory writes the equipment keys (with an E).
    public bool EquipmentInv;
    public int SellItemID;
    public int SellItemCount;

    private ItemDataBaseList _itemDataBase;

    public void Start()
    {
        updateItemList();
    }

    // Loaded on first use: an inventory on a hidden panel can be filled before it wakes.
    private ItemDataBaseList ItemDataBase
    {
        get
        {
            if (_itemDataBase == null)
            {
                _itemDataBase = Resources.Load<ItemDataBaseList>("ItemDatabase");
            }
            return _itemDataBase;
        }
    }

    private int SlotCount
    {
        get { return SlotContainer.transform.childCount; }
    }

    // The item in slot i, or null when the slot is empty.
    private ItemOnObject ItemIn(int i)
    {
        return SlotContainer.transform.GetChild(i).gameObject.GetComponentInChildren<ItemOnObject>(true);
    }

    /// <summary>
    /// Puts the item into the first empty slot; with no empty slot nothing is added.
    /// </summary>
    public void addItemToInventory(int id, int value)
    {
        for (int i = 0; i < SlotCount; i++)
        {
            if (ItemIn(i) == null)
            {
                addItemToInventoryLoad(i, id, value);
                return;
            }
        }
    }

    public void addItemToInventoryLoad(int slot, int id, int value)
    {
        Item dbItem = ItemDataBase.GetItemByID(id);
        if (dbItem == null)
        {
            return;
        }
        Item item = dbItem.GetCopy();
        item.itemValue = value;

        GameObject itemObj = new GameObject(item.itemName);
        itemObj.AddComponent<Image>().sprite = item.itemIcon;
        itemObj.AddComponent<ItemOnObject>().item = item;
        itemObj.AddComponent<DragItem>();
        GameObject textObj = new GameObject("Text");
        textObj.AddComponent<Text>();
        textObj.transform.SetParent(itemObj.transform, false);
        itemObj.transform.SetParent(SlotContainer.transform.GetChild(slot), false);
        // The item is the slot's first child, under the slot's own cover: the shop reads it as child 0.
        itemObj.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Adds value to the first stack of that id. Returns false when there is none.
    /// </summary>
    public bool checkIfItemAllreadyExist(int id, int value)
    {
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj != null && itemObj.item.itemID == id)
            {
                itemObj.item.itemValue += value;
                stackableSettings();
                return true;
            }
        }
        return false;
    }

    public void updateItemList()
    {
        ItemsInInventory.Clear();
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj != null)
            {
                ItemsInInventory.Add(itemObj.item);
            }
        }
        if (SaveThisInv)
        {
            SaveThisIntory();
        }
    }

    public void stackableSettings()
    {
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj != null)
            {
                itemObj.gameObject.GetComponentInChildren<Text>(true).text = itemObj.item.itemValue.ToString();
            }
        }
    }

    public void updateIconSize()
    {
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj != null)
            {
                itemObj.GetComponent<RectTransform>().sizeDelta = new Vector2(slotSize, slotSize);
            }
        }
    }

    public void deleteAllItems()
    {
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj != null)
            {
                RemoveItem(itemObj);
            }
        }
        ItemsInInventory.Clear();
    }

    // Destroy waits for the end of the frame, so the item leaves its slot now: a slot is free at once.
    private void RemoveItem(ItemOnObject itemObj)
    {
        itemObj.transform.SetParent(null);
        Destroy(itemObj.gameObject);
    }

    public int HowManyItems(int id)
    {
        int count = 0;
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj != null && itemObj.item.itemID == id)
            {
                count += itemObj.item.itemValue;
            }
        }
        return count;
    }

    /// <summary>
    /// Takes count units of that id, slot by slot; a stack that runs out leaves its slot.
    /// </summary>
    public void DeleteThisItem(int id, int count)
    {
        for (int i = 0; i < SlotCount && count > 0; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            if (itemObj == null || itemObj.item.itemID != id)
            {
                continue;
            }
            int taken = count < itemObj.item.itemValue ? count : itemObj.item.itemValue;
            itemObj.item.itemValue -= taken;
            count -= taken;
            if (itemObj.item.itemValue == 0)
            {
                RemoveItem(itemObj);
            }
        }
        stackableSettings();
        updateItemList();
    }

    /// <summary>
    /// Writes the keys LoadManager reads: the player's inventory, or the equipment's (with an E).
    /// </summary>
    public void SaveIntory()
    {
        string equip = EquipmentInv ? "E" : string.Empty;
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            PlayerPrefs.SetInt("SeveItemNumber" + equip + i, i);
            PlayerPrefs.SetInt("SeveItemID" + equip + i, itemObj != null ? itemObj.item.itemID : 0);
            PlayerPrefs.SetInt("SeveItemValue" + equip + i, itemObj != null ? itemObj.item.itemValue : 0);
        }
    }

    /// <summary>
    /// Saves each slot under keys of this inventory's own, made from its object's name.
    /// </summary>
    public void SaveThisIntory()
    {
        for (int i = 0; i < SlotCount; i++)
        {
            ItemOnObject itemObj = ItemIn(i);
            PlayerPrefs.SetInt(name + "ItemID" + i, itemObj != null ? itemObj.item.itemID : 0);
            PlayerPrefs.SetInt(name + "ItemValue" + i, itemObj != null ? itemObj.item.itemValue : 0);
        }
    }

    public void LoadThisInventory()
    {
        deleteAllItems();
        for (int i = 0; i < SlotCount; i++)
        {
            int id = PlayerPrefs.GetInt(name + "ItemID" + i);
            if (id != 0)
            {
                addItemToInventoryLoad(i, id, PlayerPrefs.GetInt(name + "ItemValue" + i));
            }
        }
        stackableSettings();
        updateIconSize();
        updateItemList();
    }

    /// <summary>
    /// The sell inventory holds one item: its id and units, or 0 when it is empty.
    /// </summary>
    public void SellItemInfo()
    {
        SellItemID = 0;
        SellItemCount = 0;
        if (ItemsInInventory.Count > 0)
        {
            SellItemID = ItemsInInventory[0].itemID;
            SellItemCount = ItemsInInventory[0].itemValue;
        }
    }
}

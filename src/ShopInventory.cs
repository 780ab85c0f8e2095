/*
 * Shows a fixed list of items for sale and sells one at a time for money. ShopOpen puts one of
 * each listed item into a display inventory and turns each slot into a shop slot that holds its
 * cost and id. Clicking a slot in ShopSlotsBuy copies those values into Cost and IdItemAdd, and
 * BuyButton then sells that item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ShopInventory : MonoBehaviour {

    [SerializeField]
    private AudioSource _sound;
    [SerializeField]
    private AudioSource _soundBuy;
    [SerializeField]
    private AudioSource _soundNoBuy;

    public byte Cost;
    public byte IdItemAdd;

    [SerializeField]
    private Inventory PanelInventoryBuy;
    public Text[] CostSlot;
    public GameObject[] Slot;
    /// <summary>
    /// Matches costItem, Slot and CostSlot by index, and an id of 0 marks an empty entry.
    /// </summary>
    public byte[] idItem;
    public byte[] costItem;

    public Text _infoItem;

	public void ShopOpen () {

        RefreshBuy();

        for (byte i = 0; i < idItem.Length; i++)
        {
            if (idItem[i] != 0)
            {
                bool itemAlready = PanelInventoryBuy.checkIfItemAllreadyExist(idItem[i], 1);
                if (itemAlready == true)
                {
                }
                else if (PanelInventoryBuy.ItemsInInventory.Count < PanelInventoryBuy.width * PanelInventoryBuy.height)
                {
                    // Reached only when the item is not present yet and the grid, width times
                    // height, has a free place.
                    PanelInventoryBuy.addItemToInventory(idItem[i], 1);
                    PanelInventoryBuy.updateItemList();
                    PanelInventoryBuy.stackableSettings();
                    PanelInventoryBuy.updateIconSize();
                }

                Slot[i].GetComponentInChildren<DragItem>().enabled = false;
                Slot[i].GetComponent<ShopSlotsBuy>().enabled = true;

                Image[] imageItem = Slot[i].GetComponentsInChildren<Image>();

                for(int ii = 0; ii < imageItem.Length; ii++)
                {
                    // Child images stop taking clicks so the slot's own image gets them and
                    // ShopSlotsBuy handles them.
                    imageItem[ii].raycastTarget = false;
                }

                Slot[i].GetComponent<Image>().raycastTarget = true;

                CostSlot[i].gameObject.SetActive(true);
                CostSlot[i].text = string.Empty + costItem[i];
                Slot[i].GetComponent<ShopSlotsBuy>().Cost = costItem[i];
                Slot[i].GetComponent<ShopSlotsBuy>().IdItemAdd = idItem[i];

            }
        }
	}

    public void RefreshGold()
    {

    }

    public void CloseShop()
    {
        PanelInventoryBuy.deleteAllItems();
        for (byte i = 0; i < CostSlot.Length; i++)
        {
            CostSlot[i].gameObject.SetActive(false);
        }
    }

    public void BuyButton()
    {
        // IdItemAdd is 0 until a slot is picked, so Buy does nothing before a choice.
        if(IdItemAdd != 0 && SingletonInventory.Instance.MoneyController.GetMoney() >= Cost)
        {
            int had = SingletonInventory.Instance.PlayerInventory.HowManyItems(IdItemAdd);
            SingletonInventory.Instance.AddItem(IdItemAdd, 1);
            // A full bag takes no new item, and then nothing is paid.
            if (SingletonInventory.Instance.PlayerInventory.HowManyItems(IdItemAdd) > had)
            {
                SingletonInventory.Instance.MoneyController.MinusMoney(Cost);
                SingletonInventory.Instance.MoneyController.RefreshTextMoney();
            }
        }
        else
        {
        }
    }

    public void RefreshBuy()
    {
        // Clears the pick, so each opening of the shop needs a new slot click before Buy works.
        IdItemAdd = 0;
        _infoItem.text = string.Empty;
    }
}

/*
 * Prices and sells the contents of a sell inventory. A refresh updates the inventory's item list
 * and sell info, picks a per-unit cost from the sell item ID and shows cost times count. Selling
 * pays that total into the shared money controller, then empties and saves the inventory. Other
 * code reaches this object through the static Instance, which is set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSellInventory : MonoBehaviour
{
    public static ShopSellInventory Instance;
    [SerializeField] private AudioSource _soundSell;
    [SerializeField] public Inventory ItemsInInventory;
    public int Cost;
    public Text AllCost;
    public Text PlayerGold;

    void Start()
    {
        Instance = this;
        RefreshSell2();
    }

    public void RefreshSell()
    {
        // Recomputes after 0.2 seconds instead of at once.
        StartCoroutine(Pause());
    }

    private IEnumerator Pause()
    {
        yield return new WaitForSeconds(0.2f);
        RefreshSell2();
    }

    private void RefreshSell2()
    {
        
        ItemInfo();
        // IDs without a case, such as 20 to 32, cost 1 per unit.
        switch (ItemsInInventory.SellItemID)
        {
            case 1:
                Cost = 1;
                break;
            case 2:
                Cost = 3;
                break;
            case 3:
                Cost = 6;
                break;
            case 4:
                Cost = 9;
                break;
            case 5:
                Cost = 12;
                break;
            case 6:
                Cost = 14;
                break;
            case 7:
                Cost = 17;
                break;
            case 8:
                Cost = 20;
                break;
            case 9:
                Cost = 23;
                break;
            case 10:
                Cost = 24;
                break;
            case 11:
                Cost = 26;
                break;
            case 12:
                Cost = 27;
                break;
            case 13:
                Cost = 30;
                break;
            case 14:
                Cost = 32;
                break;
            case 15:
                Cost = 34;
                break;
            case 16:
                Cost = 36;
                break;
            case 17:
                Cost = 38;
                break;
            case 18:
                Cost = 41;
                break;
            case 19:
                Cost = 43;
                break;
            case 33:
                Cost = 2;
                break;
            case 34:
                Cost = 3;
                break;
            case 35:
                Cost = 4;
                break;
            case 36:
                Cost = 5;
                break;
            case 37:
                Cost = 10;
                break;
            case 38:
                Cost = 11;
                break;
            default:
                Cost = 1;
                break;

        }
        // For ID 5 with 4 items the text shows 48, which is 12 times 4.
        AllCost.text = string.Empty + Cost * ItemsInInventory.SellItemCount;
    }

    public void ItemInfo()
    {
        ItemsInInventory.updateItemList();
        ItemsInInventory.SellItemInfo();
    }

    public void bottomSell()
    {
        // Uses Cost from the last refresh, so the price reflects the inventory as it was at that
        // refresh.
        if (ItemsInInventory.SellItemCount != 0)
        {
            _soundSell.Play();
            // The total is cast to ushort, so it must stay at or below 65535 to be added in full.
            SingletonInventory.Instance.MoneyController.AddMoney((ushort)(Cost * ItemsInInventory.SellItemCount));
            SingletonInventory.Instance.MoneyController.RefreshTextMoney();
            // Items are removed and the emptied inventory saved before the shown price is reset to
            // zero.
            ItemsInInventory.deleteAllItems();
            ItemsInInventory.SaveThisIntory();
            Cost = 0;
            AllCost.text = "0";
        }
    }
}

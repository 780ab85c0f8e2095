using UnityEngine;
using UnityEngine.UI;

public class ShopSlotsBuy : MonoBehaviour {

    [SerializeField]
    private ShopInventory _shopInventory;

    public byte Cost;
    public byte IdItemAdd;

    [SerializeField]
    private Text _infoItem;

    public void BuyButton()
    {
        // A slot without an item (it still has its cover) has nothing to describe or sell.
        if (GetComponentInChildren<ItemOnObject>() != null)
        {
            Debug.Log("111");
            _shopInventory._infoItem.text = gameObject.transform.GetChild(0).GetComponent<ItemOnObject>().item.itemName + " - " + gameObject.transform.GetChild(0).GetComponent<ItemOnObject>().item.itemDesc;
            // Copies this slot's price and item into the shop, so the shop's BuyButton buys it.
            _shopInventory.Cost = Cost;
            _shopInventory.IdItemAdd = IdItemAdd;
        }
    }
}

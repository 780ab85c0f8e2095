/*
 * Exercises the inventory UI in the Village scene: dragging items between the slots of the player
 * bag, equipment, storage, shop and sell panels, keeping them across a reload, buying from
 * ShopInventory, selling through ShopSellInventory, and removing from stacks with DeleteThisItem.
 * Each test starts from a loaded Village. The helpers find an Inventory by object name, its slots
 * as children of SlotContainer, and the ItemOnObject and SlotCover inside a slot. Drop plays the
 * three drag callbacks by hand with one PointerEventData whose pointerEnter is the drop target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class InventoryTests : EngineTest
{
    public InventoryTests()
    {
        LoadScene("Village");
    }

    /// <summary>
    /// Reloads without registering assets again and runs one frame so that saved items are back in
    /// their slots.
    /// </summary>
    private static void Village()
    {
        SceneManager.LoadScene("Village");
        EngineHost.RunFrames(1);
    }

    private static Inventory Inv(string name) => GameObject.Find(name).GetComponent<Inventory>();
    /// <summary>
    /// The slot index is the child order under SlotContainer.
    /// </summary>
    private static Transform Slot(string inv, int i) => Inv(inv).SlotContainer.transform.GetChild(i);
    /// <summary>
    /// Returns null for an empty slot.
    /// </summary>
    private static ItemOnObject ItemAt(string inv, int i) => Slot(inv, i).GetComponentInChildren<ItemOnObject>();
    private static SlotCover Cover(string inv, int i) => Slot(inv, i).GetComponentInChildren<SlotCover>();
    private static SingletonInventory Bag => SingletonInventory.Instance;
    private static string Shown(string text) => GameObject.Find(text).GetComponent<Text>().text;

    // As the event system drags: the item follows the pointer and lets it through to the slot below.
    private static void Drop(string from, int i, GameObject target)
    {
        var drag = ItemAt(from, i).GetComponent<DragItem>();
        // During the drag the item moves to the pointer's position. It stops catching raycasts
        // until the drag ends.
        var data = new PointerEventData { pointerEnter = target, position = new Vector2(7, 9) };
        drag.OnBeginDrag(data);
        drag.OnDrag(data);
        Assert.False(drag.GetComponent<Image>().raycastTarget);
        Assert.Equal(new Vector3(7, 9, 0), drag.transform.position);
        drag.OnEndDrag(data);
        Assert.True(drag.GetComponent<Image>().raycastTarget);
    }

    private static void Drop(string from, int i, string to, int j) => Drop(from, i, Slot(to, j).gameObject);

    private static void AssertItem(string inv, int slot, int id, int value)
    {
        Item item = ItemAt(inv, slot).item;
        Assert.Equal((id, value), (item.itemID, item.itemValue));
    }

    [Fact]
    public void DropsMoveAndSwapItemsAndANewVillageStartKeepsThem()
    {
        Bag.AddItem(1, 3);
        Bag.AddItem(2, 1);
        // Item 1 (3 units) moves from slot 0 to empty slot 5. Item 2 then goes from slot 1 into
        // CharacterSystem, and item 1 into storage slot 2.
        Drop("PlayerInventory", 0, "PlayerInventory", 5);
        Drop("PlayerInventory", 1, "CharacterSystem", 0);
        Drop("PlayerInventory", 5, "StorageChest", 2);
        Bag.AddItem(3, 7);
        // Dropping onto the cover of occupied storage slot 2 swaps the two items: item 3 goes into
        // storage and item 1 returns to player slot 0.
        Drop("PlayerInventory", 0, Cover("StorageChest", 2).gameObject);

        Assert.Equal(new[] { 1 }, Inv("PlayerInventory").ItemsInInventory.ConvertAll(i => i.itemID));
        Assert.Equal(new[] { 2 }, Inv("CharacterSystem").ItemsInInventory.ConvertAll(i => i.itemID));
        Assert.Equal(new[] { 3 }, Inv("StorageChest").ItemsInInventory.ConvertAll(i => i.itemID));

        // After a reload, each item is back in the same slot with its count.
        Village();
        AssertItem("PlayerInventory", 0, 1, 3);
        AssertItem("CharacterSystem", 0, 2, 1);
        AssertItem("StorageChest", 2, 3, 7);
        Assert.Single(Inv("PlayerInventory").ItemsInInventory);
        Assert.Single(Inv("StorageChest").ItemsInInventory);

        // The cover follows slotSize: 50 by default, then 64 one frame after the change.
        var cover = Cover("StorageChest", 2).GetComponent<RectTransform>();
        Assert.Equal(new Vector2(50, 50), cover.sizeDelta);
        Inv("StorageChest").slotSize = 64;
        EngineHost.RunFrames(1);
        Assert.Equal(new Vector2(64, 64), cover.sizeDelta);
    }

    [Fact]
    public void ShopShowsItsItemsAndBuysOneWithEnoughGold()
    {
        var shop = Object.FindObjectOfType<ShopInventory>();
        var open = (GameObject[])Get(Bag, "_panelInventoryOpen");
        var equipment = GameObject.Find("EquipmentPanel");
        Bag.MoneyController.AddMoney(24);
        // Opening the shop shows both panels, hides the equipment panel and disables the first
        // panel's image.
        Bag.OpenShopInventory();
        Assert.True(open[0].activeSelf && open[1].activeSelf && !equipment.activeSelf);
        Assert.False(open[0].GetComponent<Image>().enabled);

        // ShopOpen fills slots 0 and 1 with items 1 and 2, priced 5 and 12. Slot 2 stays empty and
        // its price is hidden.
        shop.ShopOpen();
        AssertItem("ShopInventory", 0, 1, 1);
        AssertItem("ShopInventory", 1, 2, 1);
        Assert.Null(ItemAt("ShopInventory", 2));
        Assert.Equal(new[] { "5", "12" }, new[] { shop.CostSlot[0].text, shop.CostSlot[1].text });
        Assert.False(shop.CostSlot[2].gameObject.activeSelf);
        // Shop items can't be dragged or hit by raycasts. The slot's image and ShopSlotsBuy take
        // the click instead.
        Assert.False(ItemAt("ShopInventory", 1).GetComponent<DragItem>().enabled);
        Assert.False(ItemAt("ShopInventory", 1).GetComponent<Image>().raycastTarget);
        Assert.True(Slot("ShopInventory", 1).GetComponent<Image>().raycastTarget && Slot("ShopInventory", 1).GetComponent<ShopSlotsBuy>().enabled);

        // Buying with empty slot 2 selected changes nothing, and the gold stays at 24.
        Slot("ShopInventory", 2).GetComponent<ShopSlotsBuy>().BuyButton();
        shop.BuyButton();
        Assert.Equal(24, Bag.MoneyController.GetMoney());
        // Item 2 costs 12, so three buy attempts with 24 gold get two units and leave 0. The third
        // attempt buys nothing.
        Slot("ShopInventory", 1).GetComponent<ShopSlotsBuy>().BuyButton();
        Assert.Equal("Iron ore - Ore to sell", Shown("ShopInfo"));
        shop.BuyButton();
        shop.BuyButton();
        shop.BuyButton();
        Assert.Equal(0, Bag.MoneyController.GetMoney());
        Assert.Equal("0", Shown("MoneyText"));
        Assert.Equal(2, Bag.PlayerInventory.HowManyItems(2));
        // Both bought units go into one stack.
        Assert.Single(Bag.PlayerInventory.ItemsInInventory);
        // A full bag takes no new item, and then nothing is paid.
        Bag.MoneyController.AddMoney(5);
        for (int i = 1; i < Bag.PlayerInventory.width; i++) Bag.PlayerInventory.addItemToInventoryLoad(i, 2, 1);
        Bag.PlayerInventory.updateItemList();
        Slot("ShopInventory", 0).GetComponent<ShopSlotsBuy>().BuyButton();
        shop.BuyButton();
        // The gold stays at 5 and no item 1 arrives.
        Assert.Equal((5, 0), (Bag.MoneyController.GetMoney(), Bag.PlayerInventory.HowManyItems(1)));

        // Closing the shop empties it and hides its prices. Closing the panels restores the
        // equipment panel and the image.
        shop.CloseShop();
        Assert.Empty(Inv("ShopInventory").ItemsInInventory);
        Assert.Null(ItemAt("ShopInventory", 0));
        Assert.False(shop.CostSlot[0].gameObject.activeSelf);
        Bag.CloseShopInventory();
        Assert.True(!open[0].activeSelf && equipment.activeSelf && open[0].GetComponent<Image>().enabled);
    }

    [Fact]
    public void SellInventoryPricesOreAfterAPauseAndSellsIt()
    {
        var sell = Object.FindObjectOfType<ShopSellInventory>();
        // Selling from an empty panel pays nothing.
        sell.bottomSell();
        Assert.Equal(0, Bag.MoneyController.GetMoney());

        Bag.AddItem(5, 4);
        Drop("PlayerInventory", 0, "SellInventory", 0);
        // The price shows 0 for nine frames and appears on the tenth. Four units of item 5 come to
        // 48, which is 12 each.
        EngineHost.RunFrames(9);
        Assert.Equal("0", Shown("SellCost"));
        EngineHost.RunFrames(1);
        Assert.Equal("48", Shown("SellCost"));

        sell.bottomSell();
        Assert.Equal(48, Bag.MoneyController.GetMoney());
        Assert.Null(ItemAt("SellInventory", 0));
        // The sale writes 0 under SellInventoryItemID0 and resets the price text to 0.
        Assert.True(PlayerPrefs.HasKey("SellInventoryItemID0"));
        Assert.Equal(0, PlayerPrefs.GetInt("SellInventoryItemID0"));
        Assert.Equal("0", Shown("SellCost"));

        // An id missing from the price table sells at 1 a unit.
        Resources.Load<ItemDataBaseList>("ItemDatabase").itemList.Add(new Item { itemID = 20, itemName = "Gem" });
        // Three units at 1 each are priced at 3.
        Bag.AddItem(20, 3);
        Drop("PlayerInventory", 0, "SellInventory", 0);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal("3", Shown("SellCost"));

        // A stack left unsold is still for sale at the next start.
        Village();
        // The stack of 3 left unsold sells after the reload, taking the gold from 48 to 51.
        EngineHost.RunSeconds(0.2f);
        Object.FindObjectOfType<ShopSellInventory>().bottomSell();
        Assert.Equal(51, Bag.MoneyController.GetMoney());
    }

    [Fact]
    public void DeleteThisItemTakesFromStacksInSlotOrder()
    {
        Inventory inv = Bag.PlayerInventory;
        // Stacks of item 1 hold 3 units in slot 0 and 4 in slot 2, which makes 7.
        inv.addItemToInventoryLoad(0, 1, 3);
        inv.addItemToInventoryLoad(1, 2, 1);
        inv.addItemToInventoryLoad(2, 1, 4);
        Assert.Equal(7, inv.HowManyItems(1));
        Assert.Equal(0, inv.HowManyItems(3));

        // Deleting 5 empties slot 0 (3 units) and takes 2 from slot 2, whose label then shows 2.
        inv.DeleteThisItem(1, 5);
        Assert.Null(ItemAt("PlayerInventory", 0));
        AssertItem("PlayerInventory", 2, 1, 2);
        Assert.Equal("2", ItemAt("PlayerInventory", 2).GetComponentInChildren<Text>().text);
        // The emptied stack leaves the list, so item 2 now comes before the rest of item 1.
        Assert.Equal(new[] { 2, 1 }, inv.ItemsInInventory.ConvertAll(i => i.itemID));
        Assert.Equal(2, inv.HowManyItems(1));
    }

    [Fact]
    public void ADropOntoItsOwnSlotOrNoSlotPutsTheItemBack()
    {
        Bag.AddItem(1, 2);
        Transform item = ItemAt("PlayerInventory", 0).transform;
        // The targets are the item itself, its own slot's cover, an object that is not a slot, and
        // no object at all.
        foreach (var target in new[] { item.gameObject, Cover("PlayerInventory", 0).gameObject, GameObject.Find("ShopInfo"), null })
        {
            // Starting from an offset makes a put-back visible as a reset to local zero in slot 0.
            item.localPosition = new Vector3(30, 5, 0);
            Drop("PlayerInventory", 0, target);
            Assert.Equal(Slot("PlayerInventory", 0), item.parent);
            Assert.Equal(Vector3.zero, item.localPosition);
        }
        // None of the four drops created or lost an item.
        Assert.Single(Bag.PlayerInventory.ItemsInInventory);
    }
}

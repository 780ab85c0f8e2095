/*
 * A scene-wide access point, set in Awake, for the inventory and money controller. AddItem plays a
 * loot sound and first checks the inventory for an existing item. If none matches, it adds the
 * item only when a grid cell is free. The inventory is saved in every case. The shop methods swap
 * two panel groups and toggle the Image on the first open panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingletonInventory : MonoBehaviour
{
    public static SingletonInventory Instance;
    public Inventory PlayerInventory;
    public MoneyController MoneyController;

    public Transform _panelInventory;
    public Transform _panelInventoryPosition;
    [SerializeField] private AudioSource _giveLoot;
    [SerializeField] private GameObject[] _panelInventoryOpen;
    [SerializeField] private GameObject[] _panelInventoryClose;
    [SerializeField] private GameObject[] _panelInventoryClose2;

    private void Awake()
    {
        Instance = this;
    }

    public void AddItem(int idItem, int countItem = 1)
    {
        _giveLoot.Play();

        // Проверяем, существует ли уже такой предмет в инвентаре
        bool itemExists = PlayerInventory.checkIfItemAllreadyExist(idItem, countItem);

        // A true result from the check skips the add branch below.
        if (itemExists)
        {
        }
        else if (PlayerInventory.ItemsInInventory.Count < PlayerInventory.width * PlayerInventory.height)
        {
            PlayerInventory.addItemToInventory(idItem, countItem);
            PlayerInventory.updateItemList();
            PlayerInventory.stackableSettings();
            PlayerInventory.updateIconSize();
        }

        PlayerInventory.SaveIntory();
    }

    public void OpenShopInventory()
    {
        foreach (var item in _panelInventoryClose)
        {
            if(item.activeSelf)
                item.SetActive(false);
        }
        foreach (var item in _panelInventoryClose2)
        {
            if (item.activeSelf)
                item.SetActive(false);
        }

        // Disabling only the Image component keeps this panel's object and children active while
        // hiding its background.
        _panelInventoryOpen[0].GetComponent<Image>().enabled = false;

        foreach (var item in _panelInventoryOpen)
        {
            if (!item.activeSelf)
                item.SetActive(true);
        }
    }

    public void CloseShopInventory()
    {
        // Closing deactivates every open panel and re-shows only element 1, so the group needs at
        // least two entries. The second close group is not re-enabled.
        foreach (var item in _panelInventoryOpen)
        {
            item.SetActive(false);
        }
        foreach (var item in _panelInventoryClose)
        {
            item.SetActive(true);
        }
        _panelInventoryOpen[1].SetActive(true);
        _panelInventoryOpen[0].GetComponent<Image>().enabled = true;
    }
}

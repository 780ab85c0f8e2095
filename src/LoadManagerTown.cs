using UnityEngine;

public class LoadManagerTown : MonoBehaviour {

    [SerializeField]
    private WordsOpenController _wordsOpenController;

    [SerializeField]
    private MinesShowController _minesShowController;
    [SerializeField]
    private Inventory _inventorySell;
    [SerializeField]
    private Inventory _inventoryChest;

    [SerializeField]
    private GameObject _hideButtonTown;

    [SerializeField]
    private LoadLevelBuildVillage _loadLevelBuildVillage;
    [SerializeField]
    private BuildNPC _buildNPC;
    [SerializeField]
    private UpdateNPC _updateNPC;
    [SerializeField]
    private QuestManagerVillage _questManagerVillage;

    /// <summary>
    /// Order matters: LoadLevelVillage sets the level that LoadBuild loops over. FindObjectOfType
    /// needs one TownHideObj in the scene, or the call throws.
    /// </summary>
    void Start () {
        LoadMine();
        // These flags are assigned before LoadThisInventory runs, so the load sees them. Both
        // inventories save on every drop, so a stack left for sale is kept.
        _inventorySell.SellItemInv = true;
        _inventorySell.SaveThisInv = true;
        _inventoryChest.SaveThisInv = true;
        _inventorySell.LoadThisInventory();
        _inventoryChest.LoadThisInventory();
        // The loaded stack is priced again, so Sell pays for it.
        FindObjectOfType<ShopSellInventory>().RefreshSell();
        _wordsOpenController.Load();
        FindObjectOfType<TownHideObj>().HideObj();
        _loadLevelBuildVillage.LoadLevelVillage();
        _buildNPC.LoadBuild();
        _updateNPC.LoadUpdate();
        _questManagerVillage.LoadQuests();
	}

    void LoadMine()
    {
        byte lastShownMine = 0;
        for (int i = 0; i < _minesShowController._minePanelMine.Length; i++)
        {
            if (PlayerPrefs.GetInt("Mine" + i) == 1)
            {
                lastShownMine++;
                _minesShowController.LoadMine(i);
            }
        }

        // Shows the unlocked mines plus the next two indexes. With one mine unlocked,
        // lastShownMine is 3 and mines 4 onward are hidden.
        lastShownMine += 2;

        for (int i = 0; i < _minesShowController._minePanelMine.Length; i++)
        {
            if (i > lastShownMine && _minesShowController._minePanelMine[i] != null)
            {
                _minesShowController.HideMine(i);
            }
        }

        if (_hideButtonTown != null)
        {
            _hideButtonTown.SetActive(false);
        }
    }

}

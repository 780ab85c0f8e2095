/*
 * Restores saved game state from PlayerPrefs at scene start, in a fixed order. Awake activates a
 * helper object and loads money. Start rebuilds the player and equipment inventories from per-slot
 * keys and loads two more inventories, enabling their saving only afterwards. It then restores
 * health, skills, unlocked mines, reward timers and click damage. Finally it moves legacy ore
 * counts into the singleton inventory and switches the helper object off again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadManager : MonoBehaviour
{
    [SerializeField] private SingletonInventory _singletonInventory;
    [SerializeField] private PlayerHealth _playerHealth;
    [SerializeField] private RewardAdd _rewardAdd;
    [SerializeField] private OreAttackIdle _oreAttackIdle;
    [SerializeField] private Inventory _playerInventory;
    [SerializeField] private Inventory _characterSystem;
    [SerializeField] private Inventory _playerInventoryInfo;
    [SerializeField] private Inventory _playerInventoryUse;
    [SerializeField] private MoneyController _moneyController;
    [SerializeField] private MinesShowUIController _minesShowUIController;
    [SerializeField] private SkillsController _skillsController;
    [SerializeField] private GameObject _josticBugFix;
    [SerializeField] private Text _textBetaTest;

    void Awake()
    {
        // The object stays active from here until the last step of Start, so it spans the whole
        // load.
        _josticBugFix.SetActive(true);
        _moneyController.LoadMoney();
    }

    void Start()
    {

        LoadInventory();
        LoadPlayerEquip();
        _playerInventory.Start();
        _playerInventoryInfo.LoadThisInventory();
        _playerInventoryUse.LoadThisInventory();
        // Saving is switched on only after both inventories have finished loading from their own
        // data.
        _playerInventoryInfo.SaveThisInv = true;
        _playerInventoryUse.SaveThisInv = true;
        _playerHealth.StartHP();
        _skillsController.LoadSkills();
        LoadMine();
        _rewardAdd.LoadTime();
        _rewardAdd.TimeOff();
        _rewardAdd.CheckDate();
        _oreAttackIdle.RefreshClickDamage();
        LoadOldInventory();
        _josticBugFix.SetActive(false);
        _textBetaTest.text = "Beta test version " + Application.version;
    }
    private void LoadMine()
    {
        // A level object is shown only when its key holds exactly 1; a missing key reads as 0 and
        // hides it.
        for (int i = 0; i < _minesShowUIController._levelsobj.Length; i++)
        {
            if (PlayerPrefs.GetInt("Mine" + i) == 1)
            {
                _minesShowUIController._levelsobj[i].SetActive(true);
            }
            else
            {
                _minesShowUIController._levelsobj[i].SetActive(false);
            }
        }
        _minesShowUIController.LoadMines();
    }

    void LoadInventory()
    {
        _playerInventory.deleteAllItems();
        // One set of three keys per slot child, indexed by slot position; slots whose stored ID is
        // 0, the value of a key never written, or 99 are left empty.
        for (int i = 0; i < _playerInventory.SlotContainer.transform.childCount; i++)
        {
            int ItemNumber = PlayerPrefs.GetInt("SeveItemNumber" + i);
            int ItemID = PlayerPrefs.GetInt("SeveItemID" + i);
            int ItemValue = PlayerPrefs.GetInt("SeveItemValue" + i);
            if (ItemID != 99 && ItemID != 0)
            {
                _playerInventory.addItemToInventoryLoad(ItemNumber, ItemID, ItemValue);
            }
        }
        _playerInventory.stackableSettings();
        _playerInventory.updateIconSize();
    }

    private void LoadPlayerEquip()
    {
        _characterSystem.deleteAllItems();
        // Same scheme as LoadInventory, with an E added to each key name before the slot index.
        for (int i = 0; i < _characterSystem.SlotContainer.transform.childCount; i++)
        {
            int ItemNumber = PlayerPrefs.GetInt("SeveItemNumberE" + i);
            int ItemID = PlayerPrefs.GetInt("SeveItemIDE" + i);
            int ItemValue = PlayerPrefs.GetInt("SeveItemValueE" + i);
            if (ItemID != 99 && ItemID != 0)
            {
                _characterSystem.addItemToInventoryLoad(ItemNumber, ItemID, ItemValue);
            }
        }
        _characterSystem.stackableSettings();
        _characterSystem.updateIconSize();
    }

    public void LoadOldInventory()
    {
        // Moves up to 17 legacy ore counts: key AllOre0 holding 5 becomes item 1 with amount 5,
        // and the key is deleted so later starts skip it.
        for (int i = 0; i < 17; i++)
        {
            if (PlayerPrefs.GetInt("AllOre" + i) != 0)
            {
                _singletonInventory.AddItem(i + 1, PlayerPrefs.GetInt("AllOre" + i));
                PlayerPrefs.DeleteKey("AllOre" + i);
            }
        }
    }
}

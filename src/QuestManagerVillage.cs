/*
 * Leads the player through the village quests in order, keeping one index in PlayerPrefs. Each
 * quest asks for a count of one item. Handing it in removes those items, pays gold and moves on to
 * the next quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestManagerVillage : MonoBehaviour {

    [SerializeField]
    private QuestTypeVillage _quests;
    [SerializeField]
    private InfoMessageQuest _infoMessageQuest;

    public byte _curentQuest;

    [SerializeField]
    private Image _imageNeedLoot;
    [SerializeField]
    private Text _needLoot;
    [SerializeField]
    private Text _QuestName;

    public GameObject _objButton;

    public void ClickButton()
    {
        // Needs _curentQuest to be a valid index; Refresh hides the button once every quest is
        // done. The player inventory is saved right after the items are removed.
        if(SingletonInventory.Instance.PlayerInventory.HowManyItems(_quests.Quest[_curentQuest].NeedID) >= _quests.Quest[_curentQuest].NeedCount)
        {
            Inventory inv = SingletonInventory.Instance.PlayerInventory;
            inv.DeleteThisItem(_quests.Quest[_curentQuest].NeedID, _quests.Quest[_curentQuest].NeedCount);
            inv.SaveIntory();
            MoneyController.Instance.AddMoney(_quests.Quest[_curentQuest].RevardGoldCount);
            _infoMessageQuest.OpenInfoAddTitle("Reward","Gold + " + _quests.Quest[_curentQuest].RevardGoldCount);
            _curentQuest++;
            PlayerPrefs.SetInt("VillageQuest",_curentQuest);
            Refresh();
        }
    }

    public void LoadQuests()
    {
        // Only the index is restored; the panel is filled when Refresh runs.
        _curentQuest = (byte)PlayerPrefs.GetInt("VillageQuest");
    }

    public void Refresh()
    {
        if (_quests.Quest.Length > _curentQuest)
        {
            _imageNeedLoot.sprite = _quests.Quest[_curentQuest].ImageNeedLoot;
            _needLoot.text = SingletonInventory.Instance.PlayerInventory.HowManyItems(_quests.Quest[_curentQuest].NeedID) + " / " + _quests.Quest[_curentQuest].NeedCount;
            // Shown from one, so index 0 reads Quest 1.
            _QuestName.text = "Quest " + (_curentQuest+1) ;
        }
        else
        {
            _objButton.SetActive(false);
        }
    }
}

/*
 * Runs a chain of delivery quests read in order from a QuestTupe. The current quest index is
 * stored in PlayerPrefs and restored by LoadQuests. Refresh then shows the current quest's images
 * and item progress, or hides the quest button once every quest is done. ClickButton checks the
 * inventory, removes the required items and pays gold and reputation, then shows the reward,
 * advances and saves the index, and refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuestManager : MonoBehaviour
{
    [SerializeField]
    private InfoMessageQuest _infoMessageQuest;
    [SerializeField]
    private QuestTupe _quests;
    [SerializeField]
    private Image _imageNeedLoot;
    [SerializeField]
    private Image _imageMoob;

    [SerializeField]
    private Text _needLoot;
    [SerializeField]
    private Text _QuestName;
    public byte _curentQuest;
    public GameObject _objButton;

    public void ClickButton()
    {
        if (SingletonInventory.Instance.PlayerInventory.HowManyItems(_quests.Quest[_curentQuest].NeedID) >= _quests.Quest[_curentQuest].NeedCount)
        {
            Inventory inventory = SingletonInventory.Instance.PlayerInventory;
            inventory.DeleteThisItem(_quests.Quest[_curentQuest].NeedID, _quests.Quest[_curentQuest].NeedCount);
            inventory.SaveIntory();
            MoneyController.Instance.AddMoney(_quests.Quest[_curentQuest].RevardGoldCount);
            MinesShowUIController.Instance.AddMineQuest(_quests.RevardReputationID, _quests.Quest[_curentQuest].RevardReputation);

            _infoMessageQuest.OpenInfoAddTitle("Reward", "Gold + " + _quests.Quest[_curentQuest].RevardGoldCount + "\n" +
                "Reputation + " + _quests.Quest[_curentQuest].RevardReputation);
            _curentQuest++;
            // The key concatenates to "MapQuest00"; LoadQuests reads the same key, so the two must
            // change together.
            PlayerPrefs.SetInt("MapQuest" + 0 + 0, _curentQuest);
            Refresh();
        }
    }

    public void LoadQuests()
    {
        // GetInt returns 0 when the key is missing, so a new save starts at the first quest.
        _curentQuest = (byte)PlayerPrefs.GetInt("MapQuest" + 0 + 0);
        Refresh();
    }

    private void Refresh()
    {
        if(_quests.Quest.Length > _curentQuest)
        {
            _imageNeedLoot.sprite = _quests.Quest[_curentQuest].ImageNeedLoot;
            _imageMoob.sprite = _quests.Quest[_curentQuest].ImageMoob;

            _needLoot.text = SingletonInventory.Instance.PlayerInventory.HowManyItems(_quests.Quest[_curentQuest].NeedID) + " / " + _quests.Quest[_curentQuest].NeedCount;
            _QuestName.text = "Quest " + (_curentQuest +1);
        }
        else
        {
            _objButton.SetActive(false);
        }
    }
}

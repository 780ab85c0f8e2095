/*
 * Swaps the quest panel with the button that opens it, and loads quest state at scene start and
 * again on each open, so the progress text reflects current inventory.
 */
using UnityEngine;

public class Word0Controller : MonoBehaviour
{
    [SerializeField]
    private GameObject Button;
    [SerializeField]
    private GameObject _panelQuest;

    [SerializeField]
    private QuestManager _questManager;
    public void Start()
    {
        _questManager.LoadQuests();
    }
    public void NPCQuestOpen()
    {
        _questManager.LoadQuests();
        _panelQuest.SetActive(true);
        Button.SetActive(false);
    }

    public void NPCQuestClose()
    {
        _panelQuest.SetActive(false);
        Button.SetActive(true);
    }
}

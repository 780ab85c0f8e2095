using UnityEngine;

/// <summary>
/// Opens and closes the dialog panels of the town's NPCs, indexed by NPC id.
/// </summary>
public class NPCController : MonoBehaviour
{
    [SerializeField] private GameObject[] _panelsNPC;

    public void TownNPC(int id)
    {
        // Only one dialog is open at a time.
        ButtonClose();
        _panelsNPC[id].SetActive(true);
    }

    public void ButtonClose()
    {
        foreach (GameObject panel in _panelsNPC)
        {
            panel.SetActive(false);
        }
    }
}

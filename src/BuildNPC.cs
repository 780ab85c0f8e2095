/*
 * Sells NPC build slots for money, grouped into one row per village level. Each slot's bought
 * state lives in its Open flag and in a PlayerPrefs key, and it decides whether the slot shows its
 * buy button or its NPC object. LoadBuild restores this state from PlayerPrefs. BuildButton buys
 * one slot. RefreshLvlButtonOpenNPC redraws the slots from the flags held in memory, covering only
 * rows below the level held by LoadLevelBuildVillage.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildNPC : MonoBehaviour {

    [System.Serializable]
    public class PanelLevelBuild
    {
        public PanelBuildings[] Open;
    }

    [System.Serializable]
    public class PanelBuildings
    {
        public bool Open;
        public ushort Cost;
        public GameObject HideThisButton;
        public GameObject ShowObjNPC;
    }

    [System.Serializable]
    public class CostUpdate
    {
        public byte ID;
        public byte Cost;
    }

    [SerializeField]
    private LoadLevelBuildVillage _loadLevelBuildVillage;

    [SerializeField]
    private UpdateNPC _updateNPC;

    [SerializeField]
    private AudioSource _sound;

    public PanelLevelBuild[] _panelLevelBuild;


    /// <summary>
    /// Buys slot id2 of row id only when money covers its Cost: it charges the cost, saves the
    /// purchase, swaps the button for the NPC object and marks the slot Open. With too little money
    /// nothing changes.
    /// </summary>
    public void BuildButton(byte id, byte id2)
    {
        if(SingletonInventory.Instance.MoneyController.GetMoney() >= _panelLevelBuild[id].Open[id2].Cost)
        {
            _sound.Play();
            SingletonInventory.Instance.MoneyController.MinusMoney(_panelLevelBuild[id].Open[id2].Cost);
            // Both indexes go into the key, so row 1, slot 3 is saved as BuildNPC1_3, the same
            // pattern LoadBuild reads.
            PlayerPrefs.SetInt("BuildNPC" + id + "_" + id2, 1);
            _panelLevelBuild[id].Open[id2].HideThisButton.SetActive(false);
            _panelLevelBuild[id].Open[id2].ShowObjNPC.SetActive(true);
            _panelLevelBuild[id].Open[id2].Open = true;
            _updateNPC.ShowLvlNPC();
        }
        else
        {
            
        }
    }

    public void RefreshLvlButtonOpenNPC()
    {
        // Rows open with the village level: at level 2, rows 0 and 1 are shown, and rows past the
        // array end are skipped. Slots not bought show their button, and their NPC object is left
        // as it is.
        for (int i = 0; i < _loadLevelBuildVillage._level; i++)
        {
            if(i < _panelLevelBuild.Length)
            for (int i2 = 0; i2 < _panelLevelBuild[i].Open.Length; i2++)
            {
                if(_panelLevelBuild[i] != null)
                {
                        if (_panelLevelBuild[i].Open[i2].Open)
                        {
                            _panelLevelBuild[i].Open[i2].HideThisButton.SetActive(false);
                            _panelLevelBuild[i].Open[i2].ShowObjNPC.SetActive(true);
                        }
                        else
                        {
                            _panelLevelBuild[i].Open[i2].HideThisButton.SetActive(true);
                        }
                }
            }
        }
    }

    public void LoadBuild()
    {
        // This reads _level, so the village level must be loaded first. A missing key reads as 0,
        // which counts as not bought.
        for (int i = 0; i < _loadLevelBuildVillage._level; i++)
        {
            if (i < _panelLevelBuild.Length)
                for (int i2 = 0; i2 < _panelLevelBuild[i].Open.Length; i2++)
                {
                    if (PlayerPrefs.GetInt("BuildNPC" + i + "_" + i2) == 1)
                    {
                        _panelLevelBuild[i].Open[i2].Open = true;
                        _panelLevelBuild[i].Open[i2].HideThisButton.SetActive(false);
                        _panelLevelBuild[i].Open[i2].ShowObjNPC.SetActive(true);
                    }
                    else
                    {
                        _panelLevelBuild[i].Open[i2].HideThisButton.SetActive(true);
                    }
                }
        }
    }
}

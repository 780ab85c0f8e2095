/*
 * Handles paid level-ups for NPCs grouped by village level: _NPC[i].LevelNPC[j] pairs with slot j
 * of build panel i, and only slots whose Open flag is set are touched. LoadUpdate restores each
 * open slot's level from PlayerPrefs. UpdateLvl spends gold to raise one level and saves it.
 * ShowLvlNPC redraws the buttons, showing the cost while the level is below MaxLevel and hiding
 * the button at the cap.
 */
using UnityEngine.UI;
using UnityEngine;

public class UpdateNPC : MonoBehaviour
{
    [SerializeField]
    private LoadLevelBuildVillage _loadLevelBuildVillage;
    [SerializeField]
    private BuildNPC _buildNPC;
    public NPC[] _NPC;
    [SerializeField]
    private AudioSource _sound;
    [System.Serializable]
    public class NPCLevel
    {
        public GameObject ButtonObjNPC;
        public Text TextCostBotton;
        public byte Cost;
        public byte Level;
        public byte MaxLevel;
    }
    [System.Serializable]
    public class NPC
    {
        public NPCLevel[] LevelNPC;
    }

    public void ShowLvlNPC()
    {
        // The loaded village level and the number of build panels both limit the groups, so a
        // level beyond the panel count is skipped instead of indexed.
        for (int i = 0; i < _loadLevelBuildVillage._level; i++)
        {
            if (i < _buildNPC._panelLevelBuild.Length)
            {
                for (int j = 0; j < _buildNPC._panelLevelBuild[i].Open.Length; j++)
                {
                    if (_buildNPC._panelLevelBuild[i].Open[j].Open == true)
                    {
                        if (_NPC[i].LevelNPC[j].Level < _NPC[i].LevelNPC[j].MaxLevel)
                        {
                            _NPC[i].LevelNPC[j].ButtonObjNPC.SetActive(true);
                            _NPC[i].LevelNPC[j].TextCostBotton.text = _NPC[i].LevelNPC[j].Cost + " gold";
                        }
                        else
                        {
                            _NPC[i].LevelNPC[j].ButtonObjNPC.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void UpdateLvl(int id, int id2)
    {
        // Nothing happens when the player has less gold than Cost; on success the level is saved
        // under a key such as "UpdateNPC1_2" for id 1 and id2 2, which LoadUpdate reads back.
        if (SingletonInventory.Instance.MoneyController.GetMoney() >= _NPC[id].LevelNPC[id2].Cost)
        {
            SingletonInventory.Instance.MoneyController.MinusMoney(_NPC[id].LevelNPC[id2].Cost);
            _NPC[id].LevelNPC[id2].Level++;
            PlayerPrefs.SetInt("UpdateNPC" + id + "_" + id2, _NPC[id].LevelNPC[id2].Level);
            _NPC[id].LevelNPC[id2].TextCostBotton.text = _NPC[id].LevelNPC[id2].Cost + " gold";
            ShowLvlNPC();
            _sound.Play();
        }
    }
    public void LoadUpdate()
    {
        for (int i = 0; i < _loadLevelBuildVillage._level; i++)
        {
            if (i < _buildNPC._panelLevelBuild.Length)
            {
                for (int j = 0; j < _buildNPC._panelLevelBuild[i].Open.Length; j++)
                {
                    if (_buildNPC._panelLevelBuild[i].Open[j].Open == true)
                    {
                        // A missing key reads as 0, so an NPC that was never upgraded starts at
                        // level 0.
                        _NPC[i].LevelNPC[j].Level = (byte)PlayerPrefs.GetInt("UpdateNPC" + i + "_" + j);
                        if (_NPC[i].LevelNPC[j].Level < _NPC[i].LevelNPC[j].MaxLevel)
                        {
                            _NPC[i].LevelNPC[j].TextCostBotton.text = _NPC[i].LevelNPC[j].Cost + " gold";
                            _NPC[i].LevelNPC[j].ButtonObjNPC.SetActive(true);
                        }
                        else
                        {   
                            _NPC[i].LevelNPC[j].ButtonObjNPC.SetActive(false);
                        }

                    }
                }
            }
        }

    }

    public void UpdateLevelNPC(int npcNumber)
    {
    }
}

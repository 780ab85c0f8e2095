/*
 * On scene start, moves the player to the spawn point and activates it if needed, then assigns
 * each child of this object an ore for the current level and sets the floor sprite. Each child
 * draws a number in the level's _rangeResp and takes the first Ores entry whose range contains it.
 * That entry's OreID sets both the material from LoadMaterialThisLvl and the loot id on the
 * child's Ore component.
 */
using UnityEngine;

public class MapGenerationStart : MonoBehaviour
{
    [SerializeField] private MinesLevelDB _minesLevelDB;
    [SerializeField] private SpriteRenderer _flotImage;
    private Transform Player;
    [SerializeField] private Transform PlayerResp;
    private LoadMaterialThisLvl _loadMaterialThisLvl;

    private void Start()
    {
        // The instance is cached first because both steps below read from it.
        _loadMaterialThisLvl = LoadMaterialThisLvl.Instance;
        StartResp();
        LoadFloor();
    }

    private void StartResp()
    {
        if(Player == null)
        {
            Player = GameController.Instance.GetPlayerPosition();
        }
        Player.position = PlayerResp.position;
        if(!Player.gameObject.activeSelf)
        {
            Player.gameObject.SetActive(true);
        }

        Levels _level = _minesLevelDB.MinesOre[GameControllerStatic.CurLevel];
        for (byte i = 0; i < gameObject.transform.childCount; i++)
        {

            // Int Random.Range excludes its max, so a range of 0 to 100 draws 0 to 99; a draw that
            // no Ores range covers leaves that child unchanged.
            int random = Random.Range((int)_level._rangeResp.Min, (int)_level._rangeResp.Max);
            for(byte j = 0; j < _level.Ores.Length; j++)
            {
                // Entries are checked in order with inclusive bounds, so overlapping ranges go to
                // the earlier entry.
                if (random >= _level.Ores[j]._rangeResp.Min && random <= _level.Ores[j]._rangeResp.Max)
                {
                    if (_level.Ores[j].OreID.Length == 1)
                    {
                        gameObject.transform.GetChild(i).GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[_level.Ores[j].OreID[0]];
                        gameObject.transform.GetChild(i).GetComponent<Ore>()._idOreLoot = _level.Ores[j].OreID[0];
                        break;
                    }
                    // With several ids, one is chosen uniformly.
                    byte random2 = _level.Ores[j].OreID[Random.Range(0,_level.Ores[j].OreID.Length)];
                    gameObject.transform.GetChild(i).GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[random2];
                    gameObject.transform.GetChild(i).GetComponent<Ore>()._idOreLoot = random2;
                    break;
                }
            }
        }
    }

    private void LoadFloor()
    {
        _flotImage.sprite = _loadMaterialThisLvl.LevelFloorImage;
    }
}

/*
 * Assigns each child ore block a random ore for the current level and sets the floor sprite.
 * Materials come from the shared array in LoadMaterialThisLvl. Each child rolls a number in the
 * level's range and takes the first ore whose range contains it.
 */
using UnityEngine;

public class MapGeneration : MonoBehaviour
{
    [SerializeField] private MinesLevelDB _minesLevelDB;
    [SerializeField] private SpriteRenderer _flotImage;
    private bool _resp = false;
    private LoadMaterialThisLvl _loadMaterialThisLvl;
    void Start()
    {
        // The flag lets the spawn run once per instance.
        if (!_resp)
        {
            _loadMaterialThisLvl = LoadMaterialThisLvl.Instance;
            _resp = true;
            StartResp();
            LoadFloor();
        }
        
    }
    void StartResp()
    {
        Levels _level = _minesLevelDB.MinesOre[GameControllerStatic.CurLevel];
        for (byte i = 0; i < gameObject.transform.childCount; i++)
        {
            // Integer Random.Range excludes Max: with a range of 0 to 100 the roll is 0 to 99,
            // while ore ranges are checked inclusively.
            int roll = Random.Range((int)_level._rangeResp.Min, (int)_level._rangeResp.Max);
            // Hidden children are shown again before getting a new ore.
            if (!gameObject.transform.GetChild(i).gameObject.activeSelf)
            {
                gameObject.transform.GetChild(i).gameObject.SetActive(true);
            }
            // If no ore range holds the roll, the child keeps its earlier material and loot ID.
            for (byte ii = 0; ii < _level.Ores.Length; ii++)
            {
                if (roll >= _level.Ores[ii]._rangeResp.Min && roll <= _level.Ores[ii]._rangeResp.Max)
                {
                    if (_level.Ores[ii].OreID.Length == 1)
                    {
                        gameObject.transform.GetChild(i).GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[_level.Ores[ii].OreID[0]];
                        gameObject.transform.GetChild(i).GetComponent<Ore>()._idOreLoot = _level.Ores[ii].OreID[0];
                        break;
                    }
                    else
                    {
                        byte Chance = _level.Ores[ii].OreID[Random.Range(0, _level.Ores[ii].OreID.Length)];
                        gameObject.transform.GetChild(i).GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[Chance];
                        gameObject.transform.GetChild(i).GetComponent<Ore>()._idOreLoot = Chance;
                        break;
                    }
                }
            }

        }

    }
    void LoadFloor()
    {
        _flotImage.sprite = _loadMaterialThisLvl.LevelFloorImage;
    }
}

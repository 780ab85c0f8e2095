/*
 * Gives each child ore block a random ore for the current level and sets the floor sprite, like
 * MapGeneration but without reactivating hidden children or guarding against a second run.
 */
using UnityEngine;

public class MapGenerationMob : MonoBehaviour {
    [SerializeField] private MinesLevelDB _minesLevelDB;
    [SerializeField] private SpriteRenderer _flotImage;
    private LoadMaterialThisLvl _loadMaterialThisLvl;
    void Start() {
        _loadMaterialThisLvl = LoadMaterialThisLvl.Instance;
        StartResp();
        LoadFloor();
    }

    void StartResp() {
        Levels _level = _minesLevelDB.MinesOre[GameControllerStatic.CurLevel];
        for (byte i = 0; i < gameObject.transform.childCount; i++) {
            // The roll runs from Min up to Max minus one; the first ore whose inclusive range
            // holds it wins, so a roll of 70 picks an ore spanning 61 to 99.
            int roll = Random.Range((int)_level._rangeResp.Min, (int)_level._rangeResp.Max);
            for (byte ii = 0; ii < _level.Ores.Length; ii++) {
                if (roll >= _level.Ores[ii]._rangeResp.Min && roll <= _level.Ores[ii]._rangeResp.Max) {
                    if (_level.Ores[ii].OreID.Length == 1) {
                        gameObject.transform.GetChild(i).GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[_level.Ores[ii].OreID[0]];
                        gameObject.transform.GetChild(i).GetComponent<Ore>()._idOreLoot = _level.Ores[ii].OreID[0];
                        break;
                    }
                    else {
                        // Multi-ID ores pick one of their IDs with equal chance, and MaterialDB
                        // must already hold its material.
                        byte Chance = _level.Ores[ii].OreID[Random.Range(0, _level.Ores[ii].OreID.Length)];
                        gameObject.transform.GetChild(i).GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[Chance];
                        gameObject.transform.GetChild(i).GetComponent<Ore>()._idOreLoot = Chance;
                        break;
                    }
                }
            }

        }

    }

    void LoadFloor() {
        _flotImage.sprite = _loadMaterialThisLvl.LevelFloorImage;
    }
}

/*
 * Loads the current level's ore materials from Resources into MaterialDB, indexed by ore ID, plus
 * the level's floor sprite; the map generators read both through the static Instance.
 */
using UnityEngine;

public class LoadMaterialThisLvl : MonoBehaviour
{
  public static LoadMaterialThisLvl Instance;
    public Material[] MaterialDB;
  [SerializeField] private MinesLevelDB _minesLevelDB;

  public Sprite LevelFloorImage;

    public void Awake()
    {
      Instance = this;
    }

    public void LoadMaterial()
    {
      Levels _level = _minesLevelDB.MinesOre[GameControllerStatic.CurLevel];
      for (byte i = 0; i < _level.Ores.Length; i++)
      {
        if (_level.Ores[i].OreID.Length==1)
        {
          // MaterialDB must be longer than every ore ID; single-ID entries are always reloaded,
          // while multi-ID ones only fill empty slots.
          MaterialDB[_level.Ores[i].OreID[0]] = Resources.Load<Material>("OreMaterials/" + _level.Ores[i].OreID[0]);
        }
        else
        {
          for (int ii = 0; ii < _level.Ores[i].OreID.Length; ii++)
          {
            if (MaterialDB[_level.Ores[i].OreID[ii]]==null)
            {
              MaterialDB[_level.Ores[i].OreID[ii]] = Resources.Load<Material>("OreMaterials/" + _level.Ores[i].OreID[ii]);
            }
          }
        }
      }
      
      LevelFloorImage = Resources.Load<Sprite>("Floor/"+GameControllerStatic.CurLevel);
    }

}

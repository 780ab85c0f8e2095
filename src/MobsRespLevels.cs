using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists what GameControllerEarth may spawn in the current level: the entries of that level whose
/// needed mine level is reached.
/// </summary>
public class MobsRespLevels : MonoBehaviour
{
    public enum RespType { Mob, Rare, Dungeon, Boss, Herb }

    [System.Serializable]
    public class RespObj
    {
        public GameObject Prefab;
        public RespType Type;
        // The mine level from which this prefab spawns.
        public byte NeedLevel;
    }

    [System.Serializable]
    public class RespLevel
    {
        public RespObj[] Objs;
    }

    public static MobsRespLevels Instance;

    public List<GameObject> MobsLevel = new List<GameObject>();
    public List<GameObject> RaresLevel = new List<GameObject>();
    public List<GameObject> DungeonsLevel = new List<GameObject>();
    public List<GameObject> BossLevel = new List<GameObject>();
    public List<GameObject> HerbsLevel = new List<GameObject>();

    // Indexed by GameControllerStatic.CurLevel.
    [SerializeField] private RespLevel[] _levels;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadMobs()
    {
        MobsLevel.Clear();
        RaresLevel.Clear();
        DungeonsLevel.Clear();
        BossLevel.Clear();
        HerbsLevel.Clear();

        byte mineLevel = MinesShowUIController.Instance.GetMinesLvl(GameControllerStatic.CurLevel);
        foreach (RespObj obj in _levels[GameControllerStatic.CurLevel].Objs)
        {
            if (obj.NeedLevel <= mineLevel)
            {
                GetList(obj.Type).Add(obj.Prefab);
            }
        }
    }

    /// <summary>
    /// Called when the mine levels up, so newly reached entries start to spawn.
    /// </summary>
    public void RefreshMobs()
    {
        LoadMobs();
    }

    private List<GameObject> GetList(RespType type)
    {
        switch (type)
        {
            case RespType.Rare:
                return RaresLevel;
            case RespType.Dungeon:
                return DungeonsLevel;
            case RespType.Boss:
                return BossLevel;
            case RespType.Herb:
                return HerbsLevel;
            default:
                return MobsLevel;
        }
    }
}

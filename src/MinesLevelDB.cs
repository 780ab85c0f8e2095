using UnityEngine;

/// <summary>
/// What the mines spawn, one entry per level (indexed by GameControllerStatic.CurLevel).
/// </summary>
public class MinesLevelDB : ScriptableObject
{
    public Levels[] MinesOre;
}

/// <summary>
/// One level: each block rolls a number in _rangeResp, and the first ore whose range holds it is
/// placed.
/// </summary>
[System.Serializable]
public class Levels
{
    public RangeResp _rangeResp;
    public OreResp[] Ores;
}

/// <summary>
/// An ore entry: one of OreID is picked when the roll falls in _rangeResp (both ends included).
/// </summary>
[System.Serializable]
public class OreResp
{
    public byte[] OreID;
    public RangeResp _rangeResp;
}

[System.Serializable]
public struct RangeResp
{
    public float Min;
    public float Max;
}

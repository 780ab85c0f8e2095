/*
 * Holds the ordered village quests that QuestManagerVillage steps through by index.
 */
using UnityEngine;

public class QuestTypeVillage : MonoBehaviour {

    [System.Serializable]
    public class Quests
    {
        public byte NeedID;
        public byte NeedCount;
        public ushort RevardGoldCount;
        public Sprite ImageNeedLoot;
    }

    public Quests[] Quest;
}

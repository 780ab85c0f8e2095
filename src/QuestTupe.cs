/*
 * Holds the ordered quest list and the reputation ID that every quest reward credits; QuestManager
 * indexes Quest by its current quest number.
 */
using UnityEngine;

public class QuestTupe : MonoBehaviour
{
    public Quests[] Quest;

    public byte RevardReputationID;

    [System.Serializable]
    public class Quests
    {
        public byte NeedID;
        public byte NeedCount;
        public byte RevardGoldCount;
        public byte RevardReputation;
        public Sprite ImageNeedLoot;
        public Sprite ImageMoob;
    }
}

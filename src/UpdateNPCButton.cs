/*
 * Forwards a click to UpdateLvl with _updateLvl as the NPC group index and _updateId as the entry
 * index.
 */
using UnityEngine;

public class UpdateNPCButton : MonoBehaviour
{
    [SerializeField]
    private byte _updateLvl;
    [SerializeField]
    private byte _updateId;
    [SerializeField]
    private UpdateNPC _updateNPC;
    public void ClickButton()
    {
        _updateNPC.UpdateLvl(_updateLvl, _updateId);
    }
}

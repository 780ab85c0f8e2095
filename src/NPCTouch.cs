/*
 * Trigger zone for one NPC: a player entering asks the controller to open that NPC by id, and
 * leaving calls its close.
 */
using UnityEngine;

public class NPCTouch : MonoBehaviour
{
    public NPCController _nPCController;
    public byte _idNpc = 0;
    private void OnTriggerEnter(Collider collision)
    {
        // Substring match, so any tag containing Player counts.
        if (collision.gameObject.tag.Contains("Player"))
        {
            _nPCController.TownNPC(_idNpc);
        }


    }
    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag.Contains("Player"))
        {
            _nPCController.ButtonClose();
        }

    }
   
}

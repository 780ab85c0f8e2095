/*
 * Ore pickup: a Player-tagged collider entering the trigger adds one unit of the set ore id to the
 * inventory.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
    [SerializeField]
    private byte OreNumber;

    public void SetIdOre(byte id)
    {
        OreNumber = id;
    }

    private void OnTriggerEnter(Collider collision)
    {
       
        if (collision.gameObject.tag == "Player")
        {
            SingletonInventory.Instance.AddItem(OreNumber, 1);
            gameObject.SetActive(false);
        }

    }

}

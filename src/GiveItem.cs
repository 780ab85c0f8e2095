/*
 * Adds one _itemID item to the inventory and removes this pickup on Player contact.
 */
using UnityEngine;

public class GiveItem : MonoBehaviour
{
    public byte _itemID;
  void OnTriggerEnter(Collider other)
  {
    if(other.gameObject.tag == "Player"){       
     SingletonInventory.Instance.AddItem(_itemID, 1);
     Destroy(gameObject);
    }
  }
}

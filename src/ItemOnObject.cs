using UnityEngine;

/// <summary>
/// Holds the item that this object shows in its slot.
/// </summary>
public class ItemOnObject : MonoBehaviour
{
    public Item item;
}

/*
 * Holds a public SpriteRenderer reference for showing an item's image.
 */
using UnityEngine;

public class ItemPrefabShowImage : MonoBehaviour
{
   public SpriteRenderer ItemImage;
}

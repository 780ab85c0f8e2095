using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drags its item with the pointer and drops it into the slot under the pointer, swapping with
/// the item already there.
/// </summary>
public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // The item's image lets the pointer through while dragged, so the drop sees the slot below.
    public void OnBeginDrag(PointerEventData data)
    {
        GetComponent<Image>().raycastTarget = false;
    }

    public void OnDrag(PointerEventData data)
    {
        transform.position = data.position;
    }

    public void OnEndDrag(PointerEventData data)
    {
        // The shop turns dragging off for the items it sells.
        if (!enabled)
        {
            return;
        }
        GetComponent<Image>().raycastTarget = true;

        Transform oldSlot = transform.parent;
        Transform newSlot = FindSlot(data.pointerEnter);
        // A drop outside any other slot puts the item back in its own.
        if (newSlot == null || newSlot == oldSlot)
        {
            transform.localPosition = Vector3.zero;
            return;
        }

        ItemOnObject other = newSlot.gameObject.GetComponentInChildren<ItemOnObject>(true);
        if (other != null)
        {
            MoveTo(other.transform, oldSlot);
        }
        MoveTo(transform, newSlot);

        Inventory oldInv = InventoryAbove(oldSlot);
        Inventory newInv = InventoryAbove(newSlot);
        Refresh(oldInv);
        if (newInv != oldInv)
        {
            Refresh(newInv);
        }
    }

    private static void MoveTo(Transform item, Transform slot)
    {
        item.SetParent(slot, false);
        item.SetAsFirstSibling();
        item.localPosition = Vector3.zero;
    }

    // Updates the list (SaveThisInv ones save there), saves the player's and the equipment's
    // inventories and reprices the sell inventory.
    private static void Refresh(Inventory inv)
    {
        inv.updateItemList();
        if (inv.EquipmentInv || (SingletonInventory.Instance != null && inv == SingletonInventory.Instance.PlayerInventory))
        {
            inv.SaveIntory();
        }
        if (inv.SellItemInv && ShopSellInventory.Instance != null)
        {
            ShopSellInventory.Instance.RefreshSell();
        }
    }

    // The slot holding the target: its ancestor (or itself) that is a child of an inventory's
    // SlotContainer.
    private static Transform FindSlot(GameObject target)
    {
        if (target == null)
        {
            return null;
        }
        Inventory inv = InventoryAbove(target.transform);
        if (inv == null)
        {
            return null;
        }
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            if (t.parent == inv.SlotContainer.transform)
            {
                return t;
            }
        }
        return null;
    }

    private static Inventory InventoryAbove(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            Inventory inv = t.GetComponent<Inventory>();
            if (inv != null)
            {
                return inv;
            }
        }
        return null;
    }
}

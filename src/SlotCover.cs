using UnityEngine;

public class SlotCover : MonoBehaviour {
    Inventory inv;
    RectTransform rT;

    void Start() {
        // Assumes the Inventory sits exactly four levels above this slot cover in the hierarchy.
        inv = transform.parent.parent.parent.parent.GetComponent<Inventory>();
        rT = GetComponent<RectTransform>();
    }

    void Update() {
        //Resize the slot cover to match the slot size.
        rT.sizeDelta = new Vector3(inv.slotSize, inv.slotSize);
    }
}

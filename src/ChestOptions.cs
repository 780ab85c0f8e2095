/*
 * A selectable chest entry. Clicking it toggles its highlight. Selecting it also clears the other
 * highlights, shows the info panel and copies its name, class and ID into the shared CheastMenu,
 * so the use button acts on this chest.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChestOptions : MonoBehaviour
{
    public Image SpriteCheast;
    public byte CheastClass; 
    public byte CheastID;
    public GameObject SpriteTarget;
    public string NameCheast;
    public CheastMenu CheastMenu;

    public void ClickButton()
    {
        // The highlight's active state serves as the selected flag, so a second click deselects
        // the entry.
        if (!SpriteTarget.activeSelf)
        {
            CheastMenu.CheastInventory_.HideAllTarget();
            CheastMenu.CheastInventory_.ShowInfo();
            SpriteTarget.SetActive(true);
            CheastMenu._CheastItem.text = NameCheast.ToString();
            CheastMenu.CheastClass = CheastClass;
            CheastMenu.CheastID = CheastID;
        }
        else
        {
            SpriteTarget.SetActive(false);
            CheastMenu.CheastInventory_.HideInfo2();
        }
    }

    public void HideTarget()
    {
        SpriteTarget.SetActive(false);
    }

    public void DelCheast()
    {
        Destroy(gameObject);
    }
}

/*
 * Shows or hides its own GameObject. Closing also resets the panel by deactivating every object in
 * Obj and reactivating every ore text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheastInfo : MonoBehaviour
{
    public Image[] ImageOre;
    public Text[] TextOre;

    public GameObject[] Obj;

    public void OpenCheast()
    {
        gameObject.SetActive(true);
    }

    public void CloseCheast()
    {
        gameObject.SetActive(false);
        Refresh();
    }

    public void Refresh()
    {
        foreach (var i in Obj)
        {
            i.SetActive(false);
        }

        foreach (var j in TextOre)
        {
            j.gameObject.SetActive(true);
        }
    }
    
}

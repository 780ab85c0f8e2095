/*
 * Deactivates each object in a serialized list when HideObj is called.
 */
using UnityEngine;

public class TownHideObj : MonoBehaviour {

    [SerializeField]
    private GameObject[] _hideObj;


	public void HideObj()
    {
        foreach(GameObject obj in _hideObj)
        {
            obj.SetActive(false);
        }
    }
}

/*
 * Passes a click to BuildNPC.BuildButton with this button's serialized row index and slot index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateBuildButton : MonoBehaviour {

    [SerializeField]
    private byte _updateLvl;
    [SerializeField]
    private byte _updateId;

    [SerializeField]
    private BuildNPC _buildNPC;

    public void ClickButton()
    {
        _buildNPC.BuildButton(_updateLvl, _updateId);
    }

}

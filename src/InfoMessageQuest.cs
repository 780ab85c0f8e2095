/*
 * Shows a message panel with a title and body text, or hides it; each open call writes both texts
 * before activating the panel, so no earlier message's text remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoMessageQuest : MonoBehaviour
{
    [SerializeField]
    private AudioSource _sound;
    [SerializeField]
    private GameObject _panelObj;
    [SerializeField]
    private Text _infoText;
    [SerializeField]
    private Text _titleText;



    public void OpenInfo(string text)
    {
        _titleText.text = "Info";
        _infoText.text = text;
        _panelObj.SetActive(true);
    }
    public void OpenInfoAddTitle(string textTitle, string text)
    {
        _titleText.text = textTitle;
        _infoText.text = text;
        _panelObj.SetActive(true);
    }
    /// <summary>
    /// Only hides the panel; the texts stay until the next open call overwrites them.
    /// </summary>
    public void CloseInfo()
    {
        _panelObj.SetActive(false);
    }
}

/*
 * Shows a message panel with a title and body text, and hides it on CloseInfo. OpenInfo sets the
 * title to "Info".
 */
using UnityEngine;
using UnityEngine.UI;


public class InfoMessage : MonoBehaviour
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
        // Replaces any title left behind by OpenInfoAddTitle.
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

    public void CloseInfo()
    {
        _panelObj.SetActive(false);
    }
}

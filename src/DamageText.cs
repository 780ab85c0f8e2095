using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows floating texts over targets, taken in turn from a small pool of Text objects.
/// </summary>
public class DamageText : MonoBehaviour
{
    [SerializeField] private Text[] _texts;
    [SerializeField] private Transform _player;
    private byte _textNumber;

    public void MobTextNumber(int damage, Transform target)
    {
        ShowText(damage.ToString(), target.position);
    }

    public void TextDend(string text, Transform target)
    {
        ShowText(text, target.position);
    }

    // Every caller passes false for the flag; nothing else is known of it.
    public void OreTextNumber(int damage, bool flag)
    {
        ShowText(damage.ToString(), _player.position);
    }

    private void ShowText(string text, Vector3 worldPosition)
    {
        // Advances first and wraps to 0 past the end of the pool, like MinesShowUIController.
        _textNumber++;
        if (_textNumber >= _texts.Length)
        {
            _textNumber = 0;
        }
        Text textObj = _texts[_textNumber];
        textObj.text = text;
        textObj.transform.position = Camera.main.WorldToScreenPoint(worldPosition);
        // Switched off first so a reused text starts its animation again.
        textObj.gameObject.SetActive(false);
        textObj.gameObject.SetActive(true);
    }
}

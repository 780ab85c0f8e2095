/*
 * One mine entry in the town's mine list, linked to the next entry. It moves from hidden, to shown
 * but locked, to open. Loced shows it with an unlock button, and Click opens it once the mine for
 * _IDNeedTypeOre reaches level 1 and saves that to PlayerPrefs. A click on an open entry sets the
 * current level and teleports. Opening an entry calls Loced on the next one, so unlocking walks
 * down the chain one entry at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinePanelMine : MonoBehaviour
{
    [SerializeField] private byte _idItem;
    [SerializeField] private byte _openMineLocation;
    [SerializeField] private byte _IDNeedTypeOre;
    [SerializeField] private bool _loced;
    [SerializeField] private bool _open;
    [SerializeField] private GameObject _imageLock;
    [SerializeField] private GameObject _button;
    [SerializeField] private GameObject _openMine;
    [SerializeField] private MinePanelMine NextLevel;
    [SerializeField] private Text _needoreText;
    [SerializeField] private AudioSource _sound;
    [SerializeField] private ButtonManagerTown _buttonManagerTown;
    [SerializeField] private GameObject _panelTeleport;

    private bool _bugFix;

    public void RefreshOpen()
    {
        if (_loced && !_open)
        {
            // Shows unlock progress as the current level over the fixed requirement of 1, for
            // example "0/1".
            _needoreText.text = MinesShowUIController.Instance.GetMinesLvl(_IDNeedTypeOre) + "/" + 1;
        }
    }

    public void Click()
    {
        if (_loced)
        {
            // An open entry acts as a travel button.
            if(_open)
            {
                GameControllerStatic.CurLevel = _openMineLocation;
                _buttonManagerTown.Teleport();
                return;
            }
            if (!_open && MinesShowUIController.Instance.GetMinesLvl(_IDNeedTypeOre) >= 1)
            {
                _button.SetActive(false);
                _openMine.SetActive(true);
                // Saved under "Mine" plus _idItem with the value 1.
                PlayerPrefs.SetInt("Mine"+_idItem, 1);
                if (NextLevel!= null)
                {
                    NextLevel.Loced();
                }
                _open = true;
            }
        }
    }

    /// <summary>
    /// Makes this entry visible and unlockable, and also activates the next entry's object without
    /// changing its own button or lock state.
    /// </summary>
    public void Loced()
    {
        if (NextLevel != null)
        {
            NextLevel.gameObject.SetActive(true);
        }
        gameObject.SetActive(true);
        _loced = true;
        _imageLock.SetActive(false);
        _button.SetActive(true);
        _openMine.SetActive(false);
        RefreshOpen();
    }

    /// <summary>
    /// Restores an already opened entry without checking the requirement or writing PlayerPrefs,
    /// and, like Click, makes the next entry unlockable.
    /// </summary>
    public void LoadLevel()
    {
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        _button.SetActive(false);
        _openMine.SetActive(true);
        if (NextLevel != null)
        {
            NextLevel.Loced();
        }
        _open = true;
    }

    /// <summary>
    /// Hides the entry and returns it to closed; _loced is left as it is.
    /// </summary>
    public void ResetLevel()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        _button.SetActive(true);
        _openMine.SetActive(false);
        _open = false;
    }

    public void HideLevel()
    {
        gameObject.SetActive(false);
    }
}

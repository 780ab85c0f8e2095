/*
 * Forwards refresh, load, reset and hide calls to the mine panel entries, the last three by index
 * into _minePanelMine.
 */
using UnityEngine;

public class MinesShowController : MonoBehaviour
{
    public MinePanelMine[] _minePanelMine;
    [SerializeField] private GameController _gameController;

    public void RefreshMine()
    {
        foreach(var mine in _minePanelMine)
        {
            mine.RefreshOpen();
        }
    }

    /// <summary>
    /// number must be a valid index into _minePanelMine.
    /// </summary>
    public void LoadMine(int number)
    {
        _minePanelMine[number].LoadLevel();
    }

    public void ResetMine(int number)
    {
        _minePanelMine[number].ResetLevel();
    }

    public void HideMine(int number)
    {
        _minePanelMine[number].HideLevel();
    }
}

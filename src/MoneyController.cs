/*
 * Keeps the gold in memory and writes it back on every AddMoney or MinusMoney; it reads
 * PlayerPrefs only in LoadMoney, so the count starts at 0 until that runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's gold, saved in PlayerPrefs under "Money" at each change.
/// </summary>
public class MoneyController : MonoBehaviour
{
    public static MoneyController Instance;

    [SerializeField] private Text _textMoney;
    private int _money;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadMoney()
    {
        _money = PlayerPrefs.GetInt("Money");
        RefreshTextMoney();
    }

    public int GetMoney()
    {
        return _money;
    }

    public void AddMoney(int count)
    {
        _money += count;
        PlayerPrefs.SetInt("Money", _money);
        RefreshTextMoney();
    }

    public void MinusMoney(int count)
    {
        // With 100 gold, MinusMoney(30) gives 70, saved at once.
        AddMoney(-count);
    }

    public void RefreshTextMoney()
    {
        _textMoney.text = _money.ToString();
    }
}

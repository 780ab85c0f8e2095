/*
 * Keeps a level and a score per mine, shows them in texts and sliders, and stores them in
 * PlayerPrefs under "MinesLevel" and "MinesScores" plus the mine index. AddMine adds points to the
 * mine chosen by LoadMines from the current level or by AddMineQuest. When the score reaches the
 * maximum, the level rises, the score resets, and a level-up effect plays, followed two seconds
 * later by a panel. Each addition also shows its amount in a reused popup over the player, and
 * Awake sets Instance so other scripts can reach it.
 */
using UnityEngine;
using UnityEngine.UI;


public class MinesShowUIController : MonoBehaviour
{
    //Singleton
    public static MinesShowUIController Instance;

    [SerializeField] private byte[] _levelsMines;
    [SerializeField] private ushort[] _scoresMines;
    [SerializeField] private Text[] _levelsMinesText;
    [SerializeField] private Slider[] _levelsMinesSliders;
    public GameObject[] _levelsobj;
    [SerializeField] private ushort[] _scoresMinesMax;

    [SerializeField] private Text[] _textNumberText;
    [SerializeField] private GameObject[] _textNumber;
    private byte numberMine;
    private byte textNumber;
    [SerializeField] private Transform _player;
    [SerializeField] private GameObject _panelLvlUp;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Each array must hold at least _levelsobj.Length items; unsaved keys read as 0, so a fresh
    /// mine starts at level 0 needing 30 points.
    /// </summary>
    public void LoadMines()
    {
        for (int i = 0; i < _levelsobj.Length; i++)
        {
            _levelsMines[i] = (byte)PlayerPrefs.GetInt("MinesLevel"+ i);
            _scoresMinesMax[i] = GetLevelMines(_levelsMines[i]);
            _scoresMines[i] = (ushort)PlayerPrefs.GetInt("MinesScores" + i);
        }
        numberMine = GameControllerStatic.CurLevel;
    }

    public void RefreshMine()
    {
        for (int i = 0; i < _levelsobj.Length; i++)
        {
            _levelsMinesText[i].text = _levelsMines[i].ToString();
            _scoresMinesMax[i] = GetLevelMines(_levelsMines[i]);
            _levelsMinesSliders[i].maxValue = _scoresMinesMax[i];
            _levelsMinesSliders[i].value = _scoresMines[i];
        }
    }

    public void AddMine(byte count = 1)
    {
        // Adds count points, the number the popup shows.
        _scoresMines[numberMine] += count;
        MobTextNumber(count);
        // At level 0 (max 30) with 25 points, adding 10 gives 35, so the level becomes 1, the
        // score 0 and the new max 60; the 5 extra points are not carried over.
        if (_scoresMines[numberMine] >= _scoresMinesMax[numberMine])
        {
            _levelsMines[numberMine]++;
            _scoresMines[numberMine] = 0;
            PlayerPrefs.SetInt("MinesLevel" + numberMine, _levelsMines[numberMine]);
            _scoresMinesMax[numberMine] = GetLevelMines(_levelsMines[numberMine]);
            _levelsMinesText[numberMine].text = _levelsMines[numberMine].ToString();
            _levelsMinesSliders[numberMine].maxValue = _scoresMinesMax[numberMine];
            if(MobsRespLevels.Instance != null)
            {
                MobsRespLevels.Instance.RefreshMobs();
            }
            SingletonPlayerLvlUp.Instance.ShowEffectLvlUp();
            StartCoroutine(PausePanel());
        }
        // The score is saved on every call, after any level-up.
        PlayerPrefs.SetInt("MinesScores" + numberMine, _scoresMines[numberMine]);
        _levelsMinesSliders[numberMine].value = _scoresMines[numberMine];
    }

    /// <summary>
    /// The delay lets the level-up effect play before the panel opens.
    /// </summary>
    private System.Collections.IEnumerator PausePanel()
    {
        yield return new WaitForSeconds(2.0f);
        _panelLvlUp.SetActive(true);
    }

    public void AddMineQuest(byte idDung, byte count)
    {
        numberMine = idDung;
        AddMine(count);
    }

    /// <summary>
    /// The maximum score grows by 30 per level: level 0 needs 30 and level 2 needs 90.
    /// </summary>
    public ushort GetLevelMines(byte number)
    {
        return (ushort)(number * 30 + 30);
    }

    /// <summary>
    /// Cycles through the popup objects: the index advances before use and wraps to 0 when it
    /// reaches the array length, then the chosen popup is placed at the player's screen position
    /// and activated.
    /// </summary>
    public void MobTextNumber(byte number)
    {
        textNumber++;
        if (_textNumber.Length > textNumber)
        {
            _textNumberText[textNumber].text = number.ToString();
        }
        else
        {
            textNumber = 0;
            _textNumberText[textNumber].text = number.ToString();
        }
        _textNumber[textNumber].transform.position = Camera.main.WorldToScreenPoint(_player.position);
        _textNumber[textNumber].SetActive(true);
    }

    /// <summary>
    /// Returns the level of the mine at number; MinePanelMine uses it for its unlock check.
    /// </summary>
    public byte GetMinesLvl(byte number)
    {
        return _levelsMines[number];
    }
}

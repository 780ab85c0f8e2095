/*
 * Tracks the village level and its progress score, both saved in PlayerPrefs, and fills the score
 * with gold the player gives. Reaching the score a level needs raises the level, opens rooms up to
 * it and has BuildNPC redraw its rows. A second slider picks how much gold to give, capped by both
 * the gold owned and the score still needed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelBuildVillage : MonoBehaviour {

    [SerializeField]
    private BuildNPC _buildNPC;

    public byte _level;
    private ushort _levelScore;
    private ushort _levelScoreMax;

    [System.Serializable]
    public class OpenLevelRoom
    {
        public GameObject HideObj;
        public GameObject ShowObj;
    }

    [SerializeField]
    private OpenLevelRoom[] _levelsOpenRoom;

    [SerializeField]
    private Slider _levelSlider;
    [SerializeField]
    private Slider _levelSliderSetGold;

    [SerializeField]
    private Text _textSetGold;
    [SerializeField]
    private Text _textPlayerGold;

    [SerializeField]
    private Text _levelText;

    [SerializeField]
    private AudioSource _sound;


    public void LoadLevelVillage()
    {
        // PlayerPrefs returns 0 for a missing key, so a new game starts at level 0 with score 0
        // and needs 50 points.
        _level = (byte)PlayerPrefs.GetInt("LevelVillage");
        _levelScore = (ushort)PlayerPrefs.GetInt("LevelVillageScore");

        _levelScoreMax = GetMaxScore(_level);

        _levelSlider.maxValue = _levelScoreMax;
        _levelSlider.value = _levelScore;
        RefreshSlider();
        OpenLevelRoomStart();
        _levelText.text = "Level " + _level;
    }

    ushort GetMaxScore(byte level)
    {
        // Level 0 needs 50, level 1 needs 100 and level 4 needs 250.
        return (ushort) (level * 50 + 50);
    }

    public void AddScoreLevel(ushort count)
    {
        // Each call gains at most one level, and the score restarts at 0, so points past the
        // threshold are not carried over. SetGold stays within the threshold because RefreshSlider
        // caps the slider.
        _levelScore += count;

        if (_levelScore >= _levelScoreMax)
        {
            _level++;
            _levelScore = 0;
            PlayerPrefs.SetInt("LevelVillage", _level);
            _levelScoreMax = GetMaxScore(_level);
            _levelSlider.maxValue = _levelScoreMax;
            OpenLevelRoomStart();
            _buildNPC.RefreshLvlButtonOpenNPC();
            _levelText.text = "Level " + _level;
        }

        _levelSlider.value = _levelScore;
        PlayerPrefs.SetInt("LevelVillageScore", _levelScore);
        _sound.Play();
    }

    void OpenLevelRoomStart()
    {
        // Opens rooms 0 to _level minus 1, and leaves alone any room whose hide object is already
        // inactive.
        for(int i = 0; i < _level; i++)
        {
            if (i < _levelsOpenRoom.Length)
            {
                if(_levelsOpenRoom[i].HideObj.activeSelf == true)
                {
                    _levelsOpenRoom[i].HideObj.SetActive(false);
                    _levelsOpenRoom[i].ShowObj.SetActive(true);
                }
            }
        }
    }

    public void RefreshSlider()
    {
        // Example: level 2 needs 150. With score 100 and 80 gold the cap is 50, and with 30 gold
        // it is 30.
        if (GetMaxScore(_level) - _levelScore <= SingletonInventory.Instance.MoneyController.GetMoney())
            _levelSliderSetGold.maxValue = GetMaxScore(_level) - _levelScore;
        else
            _levelSliderSetGold.maxValue = SingletonInventory.Instance.MoneyController.GetMoney();

        _levelSliderSetGold.value = 0;
        _textPlayerGold.text = _levelSliderSetGold.maxValue.ToString();
        _textSetGold.text = "0";
    }

    public void SetSlider()
    {
        _textPlayerGold.text = (_levelSliderSetGold.maxValue - _levelSliderSetGold.value).ToString();
        _textSetGold.text = _levelSliderSetGold.value.ToString();
    }

    public void SetGold()
    {
        // Score is added before gold is taken. RefreshSlider then recomputes the cap from the new
        // level and money and sets the slider back to 0.
        if (_levelSliderSetGold.value != 0)
        {
            AddScoreLevel((ushort)_levelSliderSetGold.value);
            SingletonInventory.Instance.MoneyController.MinusMoney((ushort)_levelSliderSetGold.value);
            RefreshSlider();
        }
    }

}

/*
 * Runs two ad-backed rewards. For the damage bonus, DamageBonus shows a rewarded ad or a localized
 * failure message. A finished ad calls ReclamaYesGetRevard, which sets BonusDamage to 1, swaps the
 * chest images, disables the button and starts TimeStart; that coroutine counts TimeLost down
 * every 1.1 seconds until TimeOff removes the bonus. For the daily reward, LoadTime reads the last
 * claim time, CheckDate opens the reward once 12 hours have passed, and DailyReward shows the ad
 * with the daily flag and saves the time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardAdd : MonoBehaviour
{
    public static RewardAdd Instance;
    
    [SerializeField] private AudioSource _sound;

    [SerializeField] private CheastMenu _cheastMenu;

    [SerializeField] private InfoMessage _infoMessage;

    public bool ruletkaStart;

    public Text TimeA;

    /// <summary>
    /// 255 ticks of 1.1 seconds keep the damage bonus for about 280 seconds.
    /// </summary>
    [SerializeField] private const byte TimeConst = 255;
    private byte TimeLost;


    [SerializeField] private GameObject ShestOpen; 
    [SerializeField] private GameObject ShestClose;

    [SerializeField] private Button _buttonObj;

    [SerializeField] private GameObject CheastSignal;
    [SerializeField] private GameObject CheastPanel;

    [SerializeField] private GameObject _imageDamage;
    [SerializeField] private GameObject _imagePresent;

    [SerializeField] private OreAttackIdle _oreAttackIdle;

    public DateTime _cyrDate;

    public DateTime _laterSaveDate;

    public int asd;

    public bool DailyRewardBool;

    public DateTime _laterSaveDate2;

    [SerializeField] private GameObject Chest2Open;
    [SerializeField] private GameObject Chest2Close;
    
    
    private void Awake()
    {
        Instance = this;
    }

    public void StartTimeRewardChest()
    {
        TimeOff();
    }


    public System.Collections.IEnumerator TimeStart()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.1f);
            if (ShestOpen.activeSelf)
            {
                TimeA.text = TimeLost.ToString();
                
            }
        // The countdown pauses while ruletkaStart is true, which TimeOff sets.
        if (ruletkaStart == false)
        {
                
        TimeLost--;
        // TimeLost is a byte, so this is true only once it reaches 0.
        if (TimeLost <= 0)
        {
        TimeOff();
        }
      
        }
        
        }
    }

    public void TimeOff()
    {
        // Stopping by name matches the StartCoroutine("TimeStart") call in ReclamaYesGetRevard.
        StopCoroutine("TimeStart");
        ShestClose.SetActive(true);
        ShestOpen.SetActive(false);
        _buttonObj.enabled = true;
        if (CheastPanel.activeSelf == false)
        {
            CheastSignal.SetActive(true);
        }
        ruletkaStart = true;
        
        StopDamageBonus();
    }

    public void StartDamageBonus()
    {
        _imageDamage.SetActive(true);
        _imagePresent.SetActive(false);
        _oreAttackIdle.BonusDamage = 1;
        _oreAttackIdle.RefreshClickDamage();
    }
    public void StopDamageBonus()
    {
        _imageDamage.SetActive(false);
        _imagePresent.SetActive(true);
        _oreAttackIdle.BonusDamage = 0;
        _oreAttackIdle.RefreshClickDamage();
    }

    public void DamageBonus()
    {
        Debug.Log("111");
        
       
        if (ADSInitialize.Instance.ASDIsLoaded())
        {
            ADSInitialize.Instance.ShowVideo();

        }
        else
        {
            ReclamaNo();
        }
    }

    public void ReclamaYesGetRevard()
    {
        StartDamageBonus();
        ShestClose.SetActive(false);
        ShestOpen.SetActive(true);
        // Reset before the coroutine starts, so each new countdown begins from the full 255.
        TimeLost = TimeConst;
        ruletkaStart = false;
        _buttonObj.enabled = false;
        StartCoroutine("TimeStart");
    }

    public void ReclamaNo()
    {
        string languageDevice = Application.systemLanguage.ToString();
        // Compares the SystemLanguage enum name; every other language gets the English text.
        if (languageDevice == "Russian")
        {
            _infoMessage.OpenInfo("Не удалось загрузить видео");
        }
        else
        {
            _infoMessage.OpenInfo("Can't load video");
        }
    }

    public void CloseCheastPanel()
    {
        if (CheastSignal.activeSelf)
        {
            CheastSignal.SetActive(false);
        }
    }
    
    public void DailyReward()
    {
        if (DailyRewardBool)
        {
            if (ADSInitialize.Instance.ASDIsLoaded())
            {
                ADSInitialize.Instance.ShowVideo(true);
                Debug.Log("001");
                // Runs when the ad starts, so the 12-hour wait begins whether or not the ad
                // finishes; it saves _cyrDate, which CheckDate must have set first.
                SaveTime();
            }
            else
            {
                ReclamaNo();
            }
            
        }
        
        
    }

    /// <summary>
    /// Now is kept to the hour, so the saved time and the 12-hour wait are whole hours.
    /// </summary>
    public void CheckDate()
    {
        _cyrDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);


        // E.g. a claim saved at 09:00 reopens at 21:00 the same day; the <= test opens it exactly
        // at that hour.
        _laterSaveDate2 = _laterSaveDate.AddHours(12);
        
        if (_laterSaveDate2 <= _cyrDate)
        {
            DailyRewardBool = true;
            Chest2Open.SetActive(false);
            Chest2Close.SetActive(true);
        }
        else
        {
            DailyRewardBool = false;
            Chest2Open.SetActive(true);
            Chest2Close.SetActive(false);
        }
        
    }
    public void SaveTime()
    {
        
        // Written in the current culture's format, which Convert.ToDateTime in LoadTime parses
        // back.
        PlayerPrefs.SetString("Time", _cyrDate.ToString());
        _laterSaveDate = _cyrDate;
        CheckDate();
    }

    public void LoadTime()
    {
        string loadDate = PlayerPrefs.GetString("Time");
        if (loadDate.Length != 0)
        {
            _laterSaveDate = Convert.ToDateTime(loadDate);
        }
        else
        {
             // With no save, a fixed past time makes the first CheckDate open the reward.
             _laterSaveDate = new DateTime(2019, 1, 1, 1, 0, 0);
        }
        
    }

    public void DailyRewardGet()
    {
        // Reached from ADSInitialize after a finished daily-reward ad.
        _cheastMenu.OpenCheas(0);
    }
    
}

/*
 * Wraps Unity Monetization's rewarded video placement. Start initializes the SDK with the fixed
 * game id and test flag. ASDIsLoaded reports whether the placement is ready, and ShowVideo shows
 * it. The flag given to ShowVideo is kept in a field so the finish callback can pick between the
 * daily reward and the regular reward on RewardAdd's singleton.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class ADSInitialize : MonoBehaviour
{
    public static ADSInitialize Instance;
    private bool testMode = false;
    private bool _damageOrDayli;
    string gameId = "YOUR_GAME_ID";
    string videoAd = "rewardedVideo";

    /// <summary>
    /// Keeps a single ads object across scene loads; a duplicate destroys its own GameObject and
    /// leaves the first one as the instance.
    /// </summary>
    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        Instance = this;
    }

    private void Start()
    {
        ADSInicialize();
    }
    public void ADSInicialize()
    {
        Monetization.Initialize(gameId, testMode);
    }
    

    public bool ASDIsLoaded()
    {
        if (Monetization.IsReady(videoAd))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowVideo(bool damageOrDayli = false)
    {
        // Kept in a field because the callback only receives the result; a second ShowVideo before
        // the first ad ends changes which reward is granted.
        _damageOrDayli = damageOrDayli;
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(videoAd) as ShowAdPlacementContent;
        
        // The as-cast gives null when the content is missing or of another type, and then nothing
        // is shown and no reward follows.
        if (ad != null)
        {
            ad.Show(AdFinished);
        }
    }

    void AdFinished(ShowResult result)
    {
        // Skipped and Failed results grant nothing.
        if (result == ShowResult.Finished)
        {
            if (_damageOrDayli)
            {
                RewardAdd.Instance.DailyRewardGet();
            }
            else
            {
                RewardAdd.Instance.ReclamaYesGetRevard();
            }
        }
    }
    
}

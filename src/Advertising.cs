#define ADS_ON
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Heyzap;

using System;

public class Advertising : Singleton<Advertising>
{
    public int adsInAppFrequency = 4;
    int toAdsCount = 0;
    int adsIndex = 0;
    int rewardAdsIndex = 0;
    bool rewardShowing = false;

    public abstract class AdsUnit
    {
        protected AdsShowCallback callbackFct;

        public abstract void Init();

        public abstract bool IsReady();
        public abstract bool IsReadyReward();

        public void ShowRewardAds(AdsShowCallback callback)
        {
            callbackFct = callback;
            ShowRewardAdsInternal();
        }

        public abstract void ShowAds();
        public abstract void ShowRewardAdsInternal();
    }

    public class UnityAds : AdsUnit
    {
        public override void Init()
        {
#if UNITY_ADS
            DebugConsole.Log("Init UnityAds" , "error");
#endif
        }
        public override bool IsReady()
        {
#if UNITY_ADS
            bool ready = UnityEngine.Advertisements.Advertisement.IsReady("startLevelZone");
            DebugConsole.Log(string.Format("UnityAds IsReady {0}", ready), "error");
            return ready;
#endif
            return false;
        }
        public override bool IsReadyReward()
        {
#if UNITY_ADS
            bool ready = UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideoZone");
            DebugConsole.Log(string.Format("UnityAds IsReadyReward {0}", ready), "error");
            return ready;
#endif
            return false;
        }

        public override void ShowAds()
        {
#if UNITY_ADS
            UnityEngine.Advertisements.Advertisement.Show("startLevelZone");
#endif
        }

        public override void ShowRewardAdsInternal()
        {
#if UNITY_ADS
            DebugConsole.Log("SHOW UNITY REWARD ADS" , "error");
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = HandleShowResult;
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", options);
#endif
        }

#if UNITY_ADS
        void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
        {
            switch (result)
            {
                case UnityEngine.Advertisements.ShowResult.Finished:
                    callbackFct(AdsShowResult.Finished);
                    break;
                case UnityEngine.Advertisements.ShowResult.Skipped:
                    callbackFct(AdsShowResult.Skipped);
                    break;
                case UnityEngine.Advertisements.ShowResult.Failed:
                    callbackFct(AdsShowResult.Failed);
                    break;
            }
        }
#endif
    }

    public class HZapAds : AdsUnit
    {
        public override void Init()
        {
#if UNITY_ADS
            DebugConsole.Log("Init HeyzapAds" , "error");
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID" , 0 );
            HZIncentivizedAd.Fetch();

            HZIncentivizedAd.SetDisplayListener((string adState, string adTag) =>
            {
                Debug.Log(string.Format("HZapAds listener adState='{0}', adTag='{1}'", adState, adTag));

                if(adState.Equals("incentivized_result_complete"))
                {
                    callbackFct(AdsShowResult.Finished);
                }
                else if(adState.Equals("incentivized_result_incomplete"))
                {
                    callbackFct(AdsShowResult.Skipped);
                }
            });
#endif
        }
        public override bool IsReady()
        {
#if UNITY_ADS
            bool ready = HZVideoAd.IsAvailable();
            DebugConsole.Log(string.Format("HeyzapAds IsReady {0}", ready), "error");
            return ready;
#endif
            return false;
        }

        public override bool IsReadyReward()
        {
#if UNITY_ADS
            bool ready = HZIncentivizedAd.IsAvailable();
            DebugConsole.Log(string.Format("HeyzapAds IsReady {0}", ready), "error");
            return ready;
#endif
            return false;
        }

        public override void ShowAds()
        {
#if UNITY_ADS
            HZVideoAd.Show();
#endif
        }

        public override void ShowRewardAdsInternal()
        {
#if UNITY_ADS
            HZIncentivizedAd.Show();
            HZIncentivizedAd.Fetch();
#endif
        }
    }

    List<AdsUnit> AdsUnits = new List<AdsUnit>();

    public new void Awake()
    {
        
    }

    public void InitAds()
    {
        DebugConsole.Log("InitAds" , "error");

#if ADS_ON
        AdsUnits.Add(new UnityAds());
        AdsUnits.Add(new HZapAds());
        foreach(AdsUnit unit in AdsUnits)
        {
            unit.Init();
        }
#endif
        Game.Instance.LogEvent("Start game", "count - " + UserPref.Instance.playCount, "", 0);
    }

    public delegate void AdsShowCallback(AdsShowResult result);
    public enum AdsShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public bool ShowRewaredAds(AdsShowCallback callback)
    {
        if (rewardShowing)
        {
            return true;
        }

        StartCoroutine(ShowResults());

        List<AdsUnit> rewardReadyUnits = new List<AdsUnit>();
        foreach(AdsUnit unit in AdsUnits)
        {
            if(unit.IsReadyReward())
            {
                rewardReadyUnits.Add(unit);
            }
        }

        DebugConsole.Log("ShowRewaredAds. ready - " + rewardReadyUnits.Count);
        if(rewardReadyUnits.Count == 0)
        {
            return false;
        }

        int index = rewardAdsIndex % rewardReadyUnits.Count;
        rewardAdsIndex++;

        AdsUnit unitToShow = rewardReadyUnits[index];
        unitToShow.ShowRewardAds(callback);

        return true;
    }

    IEnumerator ShowResults()
    {
        rewardShowing = true;
        yield return new WaitForSeconds(2);
         rewardShowing = false;
    }

    public void ShowAds()
    {
        bool unlocked = Game.Instance.IsUnlocked();
        bool adsOn = Game.Instance.debugAlwaysShowAds || !unlocked;

        if(!adsOn)
        {
            return;
        }

        toAdsCount++;

#if ADS_ON
        if(toAdsCount >= adsInAppFrequency || Game.Instance.debugAlwaysShowAds)
        {
            List<AdsUnit> readyUnits = new List<AdsUnit>();
            foreach (AdsUnit unit in AdsUnits)
            {
                if (unit.IsReady())
                {
                    readyUnits.Add(unit);
                }
            }

            DebugConsole.Log("ShowRewaredAds. ready - " + readyUnits.Count);
            if (readyUnits.Count == 0)
            {
                return;
            }

            int index = adsIndex % readyUnits.Count;
            adsIndex++;

            AdsUnit unitToShow = readyUnits[index];
            unitToShow.ShowAds();

            toAdsCount = 0;

        }
#endif

    }
}

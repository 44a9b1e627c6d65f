/*
 * Keeps one persistent ad controller across scene loads. Awake starts the Appodeal SDK with the
 * app key for two ad types, discards any duplicate controller object, and publishes the survivor
 * through Instance. showAds displays ad type 1 only when it is loaded and PaidVersion is false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdsControl : MonoBehaviour
{
    public bool PaidVersion = false;
    private static AdsControl _instance;
    private string appKey = "YOUR_APPODEAL_APP_KEY";

    protected AdsControl()
    {
    }

    public static AdsControl Instance
    {
        get { return _instance; }
    }


    // Use this for initialization
    void Awake()
    {
        Appodeal.initialize(appKey, 2);
        Appodeal.initialize(appKey, 1);

        // FindObjectsOfType counts this object too, so more than one means an earlier controller
        // already exists, and the newcomer destroys itself before touching _instance.
        if (FindObjectsOfType(typeof(AdsControl)).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;

        MakeNewAdmobAd();

        DontDestroyOnLoad(gameObject);
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MakeNewAdmobAd();
    }
    void MakeNewAdmobAd()
    {
        
    }

    public void showAds()
    {
        Debug.Log("Show ads"); 
        if (Appodeal.isLoaded(1) && PaidVersion == false)
        {
            Appodeal.show(1);
        }
    }
    public void cacheAds()
    {
    }

    void FixedUpdate()
    {
    }

    public bool GetRewardAvailable()
    {
        return false;
    }
    public void ShowRewardVideo()
    {
        
    }
}

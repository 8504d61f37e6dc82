// Stand-in for the AppLovin SDK: one preloaded interstitial and one rewarded ad; events go to the listener object.
using UnityEngine;

public static class AppLovin
{
    public static bool fills = true;
    private static string listener;
    private static bool inter, rewarded;

    private static void Send(params string[] events)
    {
        foreach (string ev in events)
        {
            if (listener != null)
            {
                GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev);
            }
        }
    }

    /// <summary>
    /// Empty here, while the real AppLovin SDK initializes its native ad services on this call.
    /// </summary>
    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;

    public static void PreloadInterstitial()
    {
        inter = fills;
        Send(fills ? "LOADEDINTER" : "LOADINTERFAILED");
    }

    public static void LoadRewardedInterstitial()
    {
        rewarded = fills;
        Send(fills ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
    }

    public static bool HasPreloadedInterstitial() => inter;

    public static bool IsIncentInterstitialReady() => rewarded;

    public static void ShowInterstitial()
    {
        if (inter)
        {
            inter = false;
            Debug.Log("AppLovin: interstitial shown");
            Send("DISPLAYEDINTER", "HIDDENINTER");
        }
    }

    public static void ShowRewardedInterstitial()
    {
        if (rewarded)
        {
            rewarded = false;
            Debug.Log("AppLovin: rewarded video shown");
            Send("DISPLAYEDREWARDED", "REWARDAPPROVEDINFO", "HIDDENREWARDED");
        }
    }
}

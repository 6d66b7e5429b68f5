// Stand-in for the phone platform's ads and browser: prints what the phone would show.
using UnityEngine;

public class HelperForPlatform
{
    public static void InterstitialAd() { Debug.Log("HelperForPlatform: interstitial ad shown"); }
    public static void MoreGameAd() { Debug.Log("HelperForPlatform: more-games ad shown"); }
    public static void OpenUrl(string url) { Debug.Log("HelperForPlatform: browser opens " + url); }
}

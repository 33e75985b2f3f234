// Stand-ins for the plug-ins, which are not rebuilt: Unity Ads (UnityEngine.Advertisements),
// Chartboost (ChartboostSDK), Google Mobile Ads' sample scene script GoogleMobileAdsDemoScript and
// Edy's Vehicle Physics' chase camera (EVP.VehicleCameraController, a plain script).
// Each prints what it shows and counts it; Unity Ads is ready only when the host says so, and a
// video reports the result that the host set.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool Ready;
        public static ShowResult Result = ShowResult.Finished;
        public static int Shown;

        public static bool IsReady() => Ready;
        public static bool IsReady(string placementId) => Ready;
        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions options)
        {
            Shown++;
            Debug.Log("Unity Ads: " + placementId + (options == null ? "" : ", " + Result));
            options?.resultCallback?.Invoke(Result);
        }
    }
}

namespace ChartboostSDK
{
    public enum CBLocation { GameScreen }

    public static class Chartboost
    {
        public static int Shown;
        public static void cacheInterstitial(CBLocation location) { }

        public static void showInterstitial(CBLocation location)
        {
            Shown++;
            Debug.Log("Chartboost: interstitial at " + location);
        }
    }
}

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour { }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static int Shown;

    public void ShowInterstitial()
    {
        Shown++;
        Debug.Log("Google Mobile Ads: interstitial");
    }
}

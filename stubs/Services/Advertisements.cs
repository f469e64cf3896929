// Stand-in for the Unity Ads service: supported everywhere, ready once initialized, and a shown
// ad ends with showResult (Finished unless a test sets it). No ad is fetched or shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool allowPrecache;
        public static ShowResult showResult = ShowResult.Finished;

        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool isReady() { return isInitialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("Ad shown");
            if (options != null && options.resultCallback != null) options.resultCallback(showResult);
        }
    }
}

// Stand-in for the Unity Ads package: no real ads, a shown ad reports NextResult at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Tests may set this to make the next shown ads skip or fail.
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placement)
        {
            return isInitialized;
        }

        public static void Show(string placement, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placement + " -> " + NextResult);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(NextResult);
            }
        }
    }
}

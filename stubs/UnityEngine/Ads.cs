// Stand-in for the Unity Ads service (UnityEngine.Monetization). It is not that service: no ad can
// be had on this machine, so IsReady is false unless a test's own call makes an ad available.
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public class PlacementContent
    {
        internal string PlacementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        /// <summary>Shows the ad, if one is there, to its end; then it is used up.</summary>
        public void Show(ShowAdFinishCallback callback)
        {
            bool ready = Monetization.IsReady(PlacementId);
            Monetization.Available.Remove(PlacementId);
            callback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }

    public static class Monetization
    {
        internal static readonly HashSet<string> Available = new HashSet<string>();
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized && Available.Contains(placementId);
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent { PlacementId = placementId };

        /// <summary>For the tests only: one ad becomes available for the placement.</summary>
        internal static void MakeAdAvailable(string placementId) => Available.Add(placementId);
    }
}

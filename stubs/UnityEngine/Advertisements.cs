/*
 * Stands in for Unity Ads. There is no ad network here: no video is ever ready, so the habitats
 * that a rewarded video unlocks stay locked. Only test code sets testResult, which makes a video
 * ready and reports that result when it is shown.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static ShowResult? testResult;

        public static bool IsReady(string placementId) => testResult != null;

        public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback(testResult ?? ShowResult.Failed);
    }
}

// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is here, so no placement is
// ready unless a test marks it with SetReady; Show then reports the result the test set.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static Dictionary<string, ShowResult> m_Ready = new Dictionary<string, ShowResult>();

        /// <summary>
        /// Starts with no placement ready.
        /// </summary>
        public static void Initialize(string gameId)
        {
            m_Ready.Clear();
        }

        public static bool IsReady(string placementId)
        {
            return m_Ready.ContainsKey(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(m_Ready[placementId]);
        }

        /// <summary>
        /// For tests only: marks the placement ready, to end with the given result.
        /// </summary>
        public static void SetReady(string placementId, ShowResult result)
        {
            m_Ready[placementId] = result;
        }
    }
}

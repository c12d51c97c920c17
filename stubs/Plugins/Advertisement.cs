// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is here, so no placement is
// ready unless a test marks it with SetReady; Show then reports the result the test set, on the
// next frame, once the ad would have played.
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
            ShowResult result = m_Ready[placementId];
            GameObject player = new GameObject("[Ad]");
            player.hideFlags = HideFlags.HideInHierarchy;
            player.AddComponent<AdPlayer>().m_Finish = () => options.resultCallback(result);
        }

        /// <summary>
        /// For tests only: marks the placement ready, to end with the given result.
        /// </summary>
        public static void SetReady(string placementId, ShowResult result)
        {
            m_Ready[placementId] = result;
        }
    }

    /// <summary>
    /// The ad being played: it reports its result on its first frame and goes.
    /// </summary>
    class AdPlayer : MonoBehaviour
    {
        internal Action m_Finish;

        void Update()
        {
            Destroy(gameObject);
            m_Finish();
        }
    }
}

// Stand-in for the ByteDance ad SDK (ByteDanceLib): no ad network is here. It answers as the phone
// SDK does, by a message to the scene object "GameManager": the splash closes at once, every ad
// fails to load (a line says so) and none can be shown.
using System;
using UnityEngine;

namespace ByteDanceLib
{
    public static class ByteDanceManager
    {
        public static void Init(string appId)
        {
        }

        public static void LoadSplash(string codeId)
        {
            Send("OnByteDanceSplashClose", codeId);
        }

        public static void LoadRewardVideo(string codeId, int orientation)
        {
            Send("OnByteDanceRewardVideoLoadFailed", "LoadRewardVideo", codeId);
        }

        public static void LoadInterVideo(string codeId, int orientation)
        {
            Send("OnByteDanceInterVideoLoadFailed", "LoadInterVideo", codeId);
        }

        public static void LoadBanner(string codeId, int width, int height)
        {
            Send("OnByteDanceBannerLoadFailed", "LoadBanner", codeId);
        }

        public static void ShowBanner(string codeId)
        {
            Console.WriteLine("[ByteDance] ShowBanner " + codeId);
        }

        public static void HideBanner(string codeId)
        {
            Console.WriteLine("[ByteDance] HideBanner " + codeId);
        }

        public static bool ShowInter(string codeId)
        {
            return false;
        }

        public static bool ShowReward(string codeId)
        {
            return false;
        }

        /// <summary>
        /// Writes a line for the load, then reports its failure.
        /// </summary>
        static void Send(string message, string load, string codeId)
        {
            Console.WriteLine("[ByteDance] " + load + " " + codeId + ": no ad to load");
            Send(message, codeId);
        }

        static void Send(string message, string codeId)
        {
            GameObject.Find("GameManager").SendMessage(message, codeId);
        }
    }
}

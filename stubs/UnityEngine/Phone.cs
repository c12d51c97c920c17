// Stand-in for the Unity engine (UnityEngine): the phone. Screen, pointer and network are set by
// the host through Engine; what cannot be shown is printed as one line.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static float dpi => 440;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;

        /// <summary>True during the frame after Engine.ReleasePointer, for button 0.</summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
    }

    public static class Application
    {
        public static NetworkReachability internetReachability =>
            Engine.networkReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else one under the user's data folder; it is created.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Engine.Print("[OpenURL] " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Print("[Vibrate]");
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank 1x1 PNG (as Unity writes PNG data) at persistentDataPath/fileName.</summary>
        public static void CaptureScreenshot(string fileName)
        {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
            Engine.Print("[Screenshot] " + path);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("[Debug] " + (message ?? "Null"));
    }
}

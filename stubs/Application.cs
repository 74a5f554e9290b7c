// Stand-in for the engine's Application, SystemInfo, Time, Debug and Social services: plain values
// of this machine, a log the host can read, and the achievement ids reported. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { English, Russian, Ukrainian, Belarusian, Unknown }
    public enum NetworkReachability { NotReachable }

    public static class Application
    {
        // The host or the environment variable PERSISTENT_DATA_PATH sets the save folder.
        public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "game-persistent-data");

        public static RuntimePlatform platform
        {
            get
            {
                // Only desktop player values come back here; the engine also reports editor and
                // mobile platforms.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "be": return SystemLanguage.Belarusian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        /// <summary>
        /// Always true here; the engine gives false when the app was altered after its build.
        /// </summary>
        public static bool genuine { get { return true; } }
        // There is no network here.
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static void Quit() { EngineHost.Quit(); }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceVersion = "Null Device (no graphics)";
        public static int graphicsMemorySize = 0;
        public static int graphicsShaderLevel = 30;
    }

    public static class Time
    {
        /// <summary>
        /// A settable field fixed at 0.02 here; in the engine it is read-only and measured each
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Debug
    {
        public static bool isDebugBuild;

        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Social
    {
        public static readonly List<string> reported = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported.Add(achievementID);
            Debug.Log("Social progress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            if (callback != null) callback(true);
        }
    }
}

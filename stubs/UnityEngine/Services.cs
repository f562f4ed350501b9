// Stand-in for the Unity engine's services (not here): PlayerPrefs kept in a text file named by
// GAME_PREFS (default: game-prefs.txt in the temporary folder), Application.platform from
// GAME_PLATFORM and internetReachability from GAME_NETWORK ("none": unreachable), scene loading
// through the start's builder, a social platform with no signed-in user, and the purchasing enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _path;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Path.GetTempPath(), "game-prefs.txt");
                if (path != _path)
                {
                    _path = path;
                    _values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }

                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value.Replace('\t', ' ').Replace('\n', ' ');
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(_path, _values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform => Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform value) ? value : RuntimePlatform.LinuxPlayer;

        public static NetworkReachability internetReachability => Environment.GetEnvironmentVariable("GAME_NETWORK") == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback(localUser.authenticated);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The player on the social platform: never signed in here.
    /// </summary>
    public class LocalUser
    {
        public bool authenticated => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys the scene and has the start's builder make it again (there is one scene).
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.Load();
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown
    }
}

// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active platform is Unity's
// local one until another (Google Play Games) activates itself. Sign-in succeeds with a local user; scores and
// achievement progress are written to the log and acknowledged once signed in; the leaderboard and achievements
// screens are logged.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>A platform kept on this device, signed in as the local player.</summary>
    public class Local : ISocialPlatform
    {
        sealed class LocalUser : ILocalUser
        {
            readonly string platform;
            public LocalUser(string platform) { this.platform = platform; }
            public string userName { get { return "Local Player"; } }
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log(platform + ": signed in as " + userName);
                callback?.Invoke(true);
            }
        }

        readonly LocalUser user;
        readonly string platformName;

        public Local() : this("Social") { }
        protected Local(string platformName) { this.platformName = platformName; user = new LocalUser(platformName); }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The score is only logged and never kept here, while Unity's Local platform adds a
            // reported score to its matching in-memory leaderboard.
            Debug.Log(platformName + ": score " + score + " reported to " + board + (user.authenticated ? string.Empty : " (not signed in, refused)"));
            callback?.Invoke(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log(platformName + ": achievement " + achievementID + " at " + progress + "%" + (user.authenticated ? string.Empty : " (not signed in, refused)"));
            callback?.Invoke(user.authenticated);
        }

        public void ShowAchievementsUI() { Debug.Log(platformName + ": achievements shown"); }
        public void ShowLeaderboardUI() { Debug.Log(platformName + ": leaderboards shown"); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

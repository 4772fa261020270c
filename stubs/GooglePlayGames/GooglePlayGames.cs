// Stand-in for the Google Play Games plug-in and Unity's Social API: a sign-in service that stays
// signed out until a test's own call signs in (SignInStandIn.AllowSignIn); reports and UI calls are
// recorded, nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }

    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();
        public class Builder
        {
            bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { EnableSavedGames = savedGames }; }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    /// <summary>What the stand-in service was asked to do; a test reads it and may allow a sign-in.</summary>
    public static class SignInStandIn
    {
        /// <summary>Set only by a test's own call: the next Authenticate succeeds.</summary>
        public static bool AllowSignIn;
        public static readonly List<string> Calls = new List<string>();
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static void Reset()
        {
            AllowSignIn = false; Calls.Clear(); Progress.Clear(); Scores.Clear();
            PlayGamesLocalUser.signedIn = false; PlayGamesPlatform.instance = null; PlayGamesPlatform.activated = false;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        internal static bool signedIn;
        public bool authenticated { get { return signedIn; } }
        public string userName { get { return signedIn ? "Player" : ""; } }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        internal static PlayGamesPlatform instance;
        internal static bool activated;
        public PlayGamesClientConfiguration Configuration { get; private set; }
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform { Configuration = PlayGamesClientConfiguration.DefaultConfiguration }); } }
        public static bool Activated { get { return activated; } }
        public static void InitializeInstance(PlayGamesClientConfiguration config) { instance = new PlayGamesPlatform { Configuration = config }; }
        public static PlayGamesPlatform Activate() { activated = true; UnityEngine.Social.Active = Instance; return Instance; }

        public ILocalUser localUser { get { return user; } }
        public void Authenticate(Action<bool> callback, bool silent)
        {
            SignInStandIn.Calls.Add("Authenticate");
            // Sign-in succeeds only when AllowSignIn is set, and the callback runs before
            // Authenticate returns; the real plug-in signs in through the Play Games service and
            // answers later.
            PlayGamesLocalUser.signedIn = SignInStandIn.AllowSignIn;
            callback?.Invoke(PlayGamesLocalUser.signedIn);
        }
        public void SignOut() { SignInStandIn.Calls.Add("SignOut"); PlayGamesLocalUser.signedIn = false; }
        public void ShowLeaderboardUI(string id) { SignInStandIn.Calls.Add("ShowLeaderboardUI:" + id); }
        public void ShowAchievementsUI() { SignInStandIn.Calls.Add("ShowAchievementsUI"); }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            SignInStandIn.Calls.Add("ReportScore:" + board);
            // A score is kept only while signed in, and the callback gets false otherwise.
            if (user.authenticated) SignInStandIn.Scores[board] = score;
            callback?.Invoke(user.authenticated);
        }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            SignInStandIn.Calls.Add("ReportProgress:" + achievementID);
            if (user.authenticated) SignInStandIn.Progress[achievementID] = progress;
            callback?.Invoke(user.authenticated);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } string userName { get; } }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The active platform; Google Play's Activate sets it.</summary>
        public static SocialPlatforms.ISocialPlatform Active;
        /// <summary>
        /// While Active is null this falls back to the Google Play user, unlike Unity, whose
        /// default platform gives a local user.
        /// </summary>
        public static SocialPlatforms.ILocalUser localUser { get { return Active != null ? Active.localUser : GooglePlayGames.PlayGamesPlatform.Instance.localUser; } }
    }
}

/*
 * Connects the game to Google Play Games Services. Start registers a client configuration with
 * saved games enabled and activates the platform before any sign-in or UI call. When the local
 * user is authenticated, the Show methods first push the current score and achievement unlocks,
 * read from the GameDatabase and BetweenScenes components on the same GameObject, and then open
 * the platform's own UI. Otherwise they start a sign-in. Awake fetches those two components, so
 * both must be attached for the report helpers to work.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayLogging : MonoBehaviour {
    GameDatabase dB;
    BetweenScenes bS;
    #region DECLARARANDO CALLBACKS

    static System.Action<bool> logInOutCallback;
    static System.Action<bool> leaderboardCallback;
    static System.Action<bool> achivementsCallback;
    static System.Action<bool> haltCallback;
    static System.Action<bool> overHundredCallback;
    static System.Action<bool> newGameCallback;
    static System.Action<bool> superComboCallback;
    static System.Action<bool> armamentPisterCallback;
    static System.Action<bool> rankUpCallback;

    #endregion

    void Awake()
    {
        dB = GetComponent<GameDatabase>();
        bS = GetComponent<BetweenScenes>();
    }

    void Start()
    {
        // The configuration is registered before Activate so that the activated platform uses it.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void LoginGooglePlay()
    {
        // Sign-in is requested only when no user is authenticated, and its result goes to
        // SignInCallback.
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
    }

    public void SignInCallback(bool success)
    {
        if (success)
        {

        }
    }

    public void ShowLeaderboard()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            LoadLeaderboard();
            // The score is reported before the leaderboard UI opens so the displayed board can
            // include it.
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID_1");
        }
        else
        {
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
            LoadLeaderboard();
        }
    }

        /// <summary>
        /// Reports the value at index 6 of rankScore, scaled by 1000, only when it exceeds 20. For
        /// example, 25 is sent as 25000, while 20 sends nothing. The completion callback ignores
        /// the result.
        /// </summary>
        void LoadLeaderboard()
        {
            if (bS.rankScore[6] > 20)
                PlayGamesPlatform.Instance.ReportScore(bS.rankScore[6] * 1000, "YOUR_LEADERBOARD_ID_2",
                (bool success) => { });
        }

    public void ShowAchievements()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        { 
            LoadAchievements();
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
    }

        /// <summary>
        /// Each check unlocks one achievement by reporting 100 percent progress, gated on a game
        /// condition and on the local user being authenticated. All conditions are re-checked and
        /// reported on every call.
        /// </summary>
        void LoadAchievements()
        {
            if (bS.noNewGame && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0f,
                (bool success) => { });
            }

            if (dB.superCombo && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0f,
                (bool success) => { });
            }

            if (dB.over500 && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0f,
                (bool success) => { });
            }

            // Requires index 4 of receivedRanks to equal exactly 4.
            if (bS.receivedRanks[4] == 4 && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0f,
                (bool success) => { });
            }

            if (dB.cards == dB.maxCards && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0f,
                (bool success) => { });
            }

            // Both sell lists must be empty.
            if (bS.weaponsToSell.Count == 0 && bS.armorsToSell.Count == 0 && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0f,
                (bool success) => { });
            }

            if(bS.rankScore[6] > 0 && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0f,
                (bool success) => { });
            }

            // Each rank entry of zero or above adds its value plus one.
            int rankUps = 0;
            for(int i =0; i < bS.receivedRanks.Count; i++)
            {
                if(bS.receivedRanks[i] > -1)
                    rankUps += bS.receivedRanks[i] + 1;
            }
            // For example, entries 4, -1 and 2 add 5, 0 and 3 for a total of 8. The achievement
            // needs a total of exactly 35.
            if (rankUps == 35 && Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_8", 100.0f,
                (bool success) => { });
            }

        }
}

/*
 * Checks the main menu's Google Play button and the achievements and leaderboard buttons against
 * SignInStandIn. SignInStandIn records every call, achievement progress and leaderboard scores,
 * and allows sign-in only when AllowSignIn is set. OpenMenu loads the menu, steps an extra frame
 * and adds a fresh OpenAchievements to a new object. Label reads the button's text, which reflects
 * the sign-in state and language.
 */
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using Xunit;

public class GooglePlayTests : GameTest
{
    MainMenuManager menu;
    OpenAchievements buttons;

    /// <summary>The main menu with its Database, and the achievements/leaderboard buttons' component.</summary>
    void OpenMenu()
    {
        Load("MainMenu");
        Host.Step();
        menu = Camera.main.GetComponent<MainMenuManager>();
        // The buttons' component is added to a new object instead of being looked up in the scene.
        buttons = new GameObject("Google Play Buttons").AddComponent<OpenAchievements>();
    }

    string Label { get { return menu.googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text; } }

    [Fact]
    public void SignInFromTheMenuThenShowAchievementsAndTheLeaderboard()
    {
        OpenMenu();
        // Loading the menu activates PlayGamesPlatform as Social.Active, with saved games enabled.
        Assert.True(PlayGamesPlatform.Activated);
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.True(PlayGamesPlatform.Instance.Configuration.EnableSavedGames);
        Assert.Equal("Google Play", Label);

        SignInStandIn.AllowSignIn = true;
        menu.LoginGooglePlay();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("Logged in", Label);

        menu.bS.noNewGame = true;                                           // a milestone met
        // With noNewGame set, the achievements press reports exactly one achievement before
        // opening the screen.
        buttons.ShowAchievements();
        Assert.Equal("ShowAchievementsUI", SignInStandIn.Calls.Last());
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_1" }, SignInStandIn.Progress.Keys);
        // A rankScore[6] of 20 reports no score. At 21 the press reports 21000 to the second
        // leaderboard, so 21 is scaled by 1000.
        menu.bS.rankScore[6] = 20;
        buttons.ShowLeaderboard();
        Assert.DoesNotContain(SignInStandIn.Calls, c => c.StartsWith("ReportScore"));
        Assert.Equal("ShowLeaderboardUI:YOUR_LEADERBOARD_ID_1", SignInStandIn.Calls.Last());
        menu.bS.rankScore[6] = 21;
        buttons.ShowLeaderboard();
        Assert.Equal(21000, SignInStandIn.Scores["YOUR_LEADERBOARD_ID_2"]);

        // After SetLanguage(0), CheckGooglePlay relabels the button in that language; a second
        // login press while signed in signs out and restores the label.
        menu.SetLanguage(0);
        menu.CheckGooglePlay();
        Assert.Equal("Conectado", Label);
        menu.LoginGooglePlay();
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("Google Play", Label);
    }

    [Fact]
    public void SignedOutButtonsOnlyAskToSignInAndReportNothing()
    {
        OpenMenu();
        menu.LoginGooglePlay();
        Assert.Equal("Google Play", Label);
        menu.bS.rankScore[6] = 25;
        buttons.ShowAchievements();
        buttons.ShowLeaderboard();
        // Signed out, the login press and each of the two buttons try Authenticate once. The
        // leaderboard press still issues ReportScore, but no score is stored.
        Assert.Equal(new[] { "Authenticate", "Authenticate", "Authenticate", "ReportScore:YOUR_LEADERBOARD_ID_2" }, SignInStandIn.Calls);
        Assert.Empty(SignInStandIn.Scores);
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void AchievementsButtonSignsInButOpensTheScreenOnTheNextPress()
    {
        OpenMenu();
        SignInStandIn.AllowSignIn = true;
        // The first press only signs in; the screen opens on the next press.
        buttons.ShowAchievements();
        Assert.True(Social.localUser.authenticated);
        Assert.DoesNotContain("ShowAchievementsUI", SignInStandIn.Calls);
        buttons.ShowAchievements();
        Assert.Equal("ShowAchievementsUI", SignInStandIn.Calls.Last());
    }
}

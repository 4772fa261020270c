/*
 * Drives the credits scene frame by frame through Host in two ways. From the main menu, it checks
 * the music fading in, the roll climbing to endPos, the music fading out and the return to the
 * menu. From a Database flagged backToSelect, it checks the Spanish title and that the flag is
 * cleared once it leads to BattleSelect. The Credits property searches the scene again on each
 * read.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreditsTests : GameTest
{
    static CreditsManager Credits { get { return Object.FindObjectOfType<CreditsManager>(); } }

    [Fact]
    public void MenuCreditsRollFadeTheMusicAndReturnToTheMenu()
    {
        Load("MainMenu");
        MainMenuManager menu = Camera.main.GetComponent<MainMenuManager>();
        // The Credits press waits until the menu's black screen has gone inactive.
        StepUntil(() => !menu.blackScreenGO.activeSelf);
        GameDatabase dB = menu.bS.GetComponent<GameDatabase>();
        menu.Credits();
        StepUntil(() => Host.ActiveScene == "Credits");
        // One more frame lets the newly loaded scene's objects run before they are read.
        Host.Step();
        CreditsManager credits = Credits;
        Transform roll = credits.transform.GetChild(0);
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        // The Database carried over from the menu is still the one found by its tag after the
        // load.
        Assert.Same(dB.gameObject, GameObject.FindWithTag("Database"));
        Assert.Equal("Thanks for playing!", roll.GetChild(4).GetComponent<TMP_Text>().text);
        Assert.True(music.enabled && music.isPlaying);
        Assert.True(music.volume < 0.1f);

        // About a second in, the black screen is gone; five seconds in, the volume has reached 1
        // and the roll sits between 0 and endPos.y.
        Host.StepSeconds(1.1f);
        Assert.False(credits.blackScreenGO.activeSelf);
        Host.StepSeconds(4f);
        Assert.Equal(1f, music.volume);
        Assert.True(roll.localPosition.y > 0f && roll.localPosition.y < credits.endPos.y);

        StepUntil(() => roll.localPosition == credits.endPos);
        // The fade-out starts only once the roll stops: two seconds later the volume is between
        // 0.4 and 0.6 and the scene is still Credits.
        Assert.Equal(1f, music.volume, 2);
        Host.StepSeconds(2f);
        Assert.True(music.volume < 0.6f && music.volume > 0.4f);
        Assert.Equal("Credits", Host.ActiveScene);
        StepUntil(() => credits.blackScreenGO.activeSelf);
        Assert.Equal(0f, music.volume);
        StepUntil(() => Host.ActiveScene == "MainMenu");
        // The captured manager is destroyed with its scene, so Unity's bool conversion reads
        // false.
        Assert.False(credits);
    }

    [Fact]
    public void CreditsAfterTheLastStageGoBackToBattleSelectOnceInSpanish()
    {
        // An empty BattleSelect scene is registered if missing, so the credits' closing load has a
        // target.
        if (!Host.HasScene("BattleSelect")) Host.RegisterScene("BattleSelect", () => { });
        GameObject database = Object.Instantiate(DatabasePrefab.Asset);
        Object.DontDestroyOnLoad(database);
        GameDatabase dB = database.GetComponent<GameDatabase>();
        // Language 0 is the one whose title the assertion below expects as "Créditos".
        dB.systemOptions.language = 0;
        dB.backToSelect = true;
        Load("Credits");
        Host.Step();
        Assert.Equal("Créditos", Credits.transform.GetChild(0).GetChild(0).GetComponent<TMP_Text>().text);
        Assert.True(Credits.backToBattleSelect);
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        // The flag is cleared after one use, and the Database itself survives because of
        // DontDestroyOnLoad.
        Assert.False(dB.backToSelect);
        Assert.True(database);
    }
}

using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    static MainMenuManager Menu { get { return Camera.main.GetComponent<MainMenuManager>(); } }

    [Fact]
    public void MenuOpensWithAFreshDatabaseKeepingTheOldMuteFlags()
    {
        GameObject old = Object.Instantiate(DatabasePrefab.Asset);
        Object.DontDestroyOnLoad(old);
        old.GetComponent<BetweenScenes>().bgmMuted = true;
        Application.systemLanguage = SystemLanguage.Spanish;
        Load("MainMenu");
        MainMenuManager menu = Menu;
        Host.Step();
        GameObject database = GameObject.FindWithTag("Database");
        Assert.False(old);
        Assert.Same(menu.bS.gameObject, database);
        Assert.True(menu.bS.bgmMuted);
        Assert.False(menu.bS.seMuted);
        DatabasePrefab.BGMmixer.GetFloat("musicVolume", out float music);
        Assert.Equal(-80f, music);
        Assert.Equal(0, database.GetComponent<GameDatabase>().systemOptions.language);
        Assert.Equal("Jugar", menu.translatables[0].textComponent[0].text);
        Assert.Equal(3, menu.bS.saveSlot.Count);
        Assert.All(menu.bS.saveSlot, s => Assert.False(s.noNewGame));
        StepUntil(() => !menu.blackScreenGO.activeSelf);
        Assert.True(menu.alphaColor == menu.blackScreenGO.GetComponent<Image>().color);
        Assert.Equal("Google Play", menu.googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text);
    }
}

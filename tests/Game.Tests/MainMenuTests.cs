/*
 * Drives the main menu only through its public handlers, then checks windows, slot cards, sounds,
 * mixer levels and which scene loads next. MenuTest registers the three scenes the menu can load
 * as builders that create nothing, so a test can step until Host reports one active and then read
 * the Database object that crosses the switch. PlayAndSave fills a slot by walking the real
 * new-game path and saving from BetweenScenes. A later OpenMenu therefore reads that slot back
 * from the save file. Tests call PlayAndSave first, because each call reopens the menu itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu tests: the scenes the menu leads to are empty here; slots are filled through the game's own new-game and save path.</summary>
public abstract class MenuTest : GameTest
{
    protected MenuTest()
    {
        // Every derived test starts with Battle, BattleSelect and Credits registered, each
        // building nothing, so a scene switch leaves only the Database object to inspect.
        foreach (string scene in new[] { "Battle", "BattleSelect", "Credits" }) Host.RegisterScene(scene, () => { });
    }

    /// <summary>
    /// Both lookups run again on every read. The menu replaces a Database it finds (see the first
    /// test), so a stored reference could point at a destroyed object.
    /// </summary>
    protected static MainMenuManager Menu { get { return Camera.main.GetComponent<MainMenuManager>(); } }
    protected static BetweenScenes Database { get { return GameObject.FindWithTag("Database").GetComponent<BetweenScenes>(); } }

    /// <summary>Opens the menu and steps until the Database has started and the slots are loaded.</summary>
    protected static MainMenuManager OpenMenu()
    {
        Load("MainMenu");
        Host.Step();
        return Menu;
    }

    /// <summary>
    /// Child 4 of the name window must hold the input field; reordering that window's children
    /// breaks every test that types a name.
    /// </summary>
    protected static TMP_InputField NameField(MainMenuManager menu) { return menu.nameWindow.transform.GetChild(4).GetComponent<TMP_InputField>(); }

    /// <summary>A new game in the slot as a player starts it (language, name, Ok), then the gains and the save the hub makes on arrival.</summary>
    protected static BetweenScenes PlayAndSave(int slot, string name, int language = 1, int gold = 0, int level = 1, List<int> ranks = null)
    {
        MainMenuManager menu = OpenMenu();
        // The language is set before the slot is chosen, so the saved slot keeps it. For example,
        // language 0 shows "Nv." on the card and language 1 shows "Lv.".
        menu.SetLanguage(language);
        menu.NewName(slot);
        // The text is written straight into the field, and OkName then checks its length (a
        // one-letter name is refused in the new-game test).
        NameField(menu).text = name;
        menu.OkName();
        // OkName only starts a fade, so the scene switch happens after some steps.
        StepUntil(() => Host.ActiveScene == "Battle");
        BetweenScenes bS = Database;
        GameDatabase dB = bS.GetComponent<GameDatabase>();
        // The gains are written into the live GameDatabase before saving, so the card reads them
        // back. For example, gold 120 and level 3 appear as "120" and "Nv. 3".
        dB.gold = gold;
        dB.gameCharacters[1].level = level;
        if (ranks != null) bS.receivedRanks = ranks;
        // Without noNewGame the slot still counts as empty: the menu would offer a name window
        // again instead of continuing to BattleSelect.
        bS.noNewGame = true;
        bS.Save(bS.slot);
        return bS;
    }

    protected static bool Playing(AudioClip clip)
    {
        // Only audio sources under the main camera are searched, and a clip counts only while its
        // source is playing.
        return Camera.main.GetComponentsInChildren<AudioSource>().Any(a => a.clip == clip && a.isPlaying);
    }
}

public class MainMenuTests : MenuTest
{
    [Fact]
    public void MenuOpensWithAFreshDatabaseKeepingTheOldMuteFlags()
    {
        // An older Database survives loads with BGM muted, and the system language is Spanish
        // while no save file exists yet.
        GameObject old = Object.Instantiate(DatabasePrefab.Asset);
        Object.DontDestroyOnLoad(old);
        old.GetComponent<BetweenScenes>().bgmMuted = true;
        Application.systemLanguage = SystemLanguage.Spanish;
        Load("MainMenu");
        MainMenuManager menu = Menu;
        Host.Step();
        GameObject database = GameObject.FindWithTag("Database");
        // Unity's bool conversion on a destroyed object gives false, so this proves the menu
        // destroyed the old Database.
        Assert.False(old);
        Assert.Same(menu.bS.gameObject, database);
        // The mute flags pass from the destroyed object to the fresh one: BGM stays muted and SE
        // stays on.
        Assert.True(menu.bS.bgmMuted);
        Assert.False(menu.bS.seMuted);
        DatabasePrefab.BGMmixer.GetFloat("musicVolume", out float music);
        // A muted mixer sits at -80 dB.
        Assert.Equal(-80f, music);
        // With no save file, the Spanish system language selects index 0, the same index whose
        // level label reads "Nv." in the slots test.
        Assert.Equal(0, database.GetComponent<GameDatabase>().systemOptions.language);
        Assert.Equal("Jugar", menu.translatables[0].textComponent[0].text);
        Assert.Equal(3, menu.bS.saveSlot.Count);
        Assert.All(menu.bS.saveSlot, s => Assert.False(s.noNewGame));
        StepUntil(() => !menu.blackScreenGO.activeSelf);
        // The fade ends at alphaColor, and then the black screen is switched off.
        Assert.True(menu.alphaColor == menu.blackScreenGO.GetComponent<Image>().color);
        Assert.Equal("Google Play", menu.googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text);
    }

    /// <summary>
    /// Walks slot, then its first child (the filled card), then one text child. In the asserts,
    /// children 1, 2, 3 and 5 are name, level, rank count and gold.
    /// </summary>
    static string Card(MainMenuManager menu, int slot, int child)
    {
        return menu.saveGamesSlot.transform.GetChild(slot).GetChild(0).GetChild(child).GetComponent<TMP_Text>().text;
    }

    [Fact]
    public void SlotsWindowShowsFilledAndEmptySlots()
    {
        // This rank list appears as "6 / 35" on the card, while Bob's slot, saved without ranks,
        // shows "0 / 35".
        PlayAndSave(0, "Ana", language: 0, gold: 120, level: 3, ranks: new List<int> { 2, 0, 1, -1, -2, -2, -2 });
        PlayAndSave(1, "Bob", language: 1, gold: 7, level: 2);
        MainMenuManager menu = OpenMenu();
        menu.OpenSaveGames();
        Transform slots = menu.saveGamesSlot.transform;
        Assert.True(menu.saveGamesSlot.activeSelf);
        Assert.True(menu.clickBlocker.activeSelf);
        // The name comes from the field's text component, which ends with TMP's zero-width space.
        Assert.Equal(new[] { "Ana\u200B", "Nv. 3", "6 / 35", "120" }, new[] { 1, 2, 3, 5 }.Select(c => Card(menu, 0, c)));
        Assert.Equal(new[] { "Bob\u200B", "Lv. 2", "0 / 35", "7" }, new[] { 1, 2, 3, 5 }.Select(c => Card(menu, 1, c)));
        Assert.Same(menu.bS.GetComponent<GameDatabase>().gameCharacters[1].faceImage[0], slots.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite);
        // A filled slot shows its first two children and hides the third. Slot 2 was never saved,
        // so it shows only the third.
        Assert.True(slots.GetChild(1).GetChild(0).gameObject.activeSelf && slots.GetChild(1).GetChild(1).gameObject.activeSelf);
        Assert.False(slots.GetChild(2).GetChild(0).gameObject.activeSelf || slots.GetChild(2).GetChild(1).gameObject.activeSelf);
        Assert.True(slots.GetChild(2).GetChild(2).gameObject.activeSelf);
        Assert.False(slots.GetChild(0).GetChild(2).gameObject.activeSelf);
        menu.BackToMenu();
        Assert.False(menu.saveGamesSlot.activeSelf || menu.clickBlocker.activeSelf);
    }

    [Fact]
    public void NewGameRefusesAShortNameThenTakesAGoodOneAndLoadsTheTutorialBattle()
    {
        MainMenuManager menu = OpenMenu();
        menu.OpenSaveGames();
        // Slot 2 is empty, so NewName opens the name window instead of loading the game.
        menu.NewName(2);
        Assert.True(menu.nameWindow.activeSelf);
        Assert.True(Playing(menu.windowSound));
        // The steps let the window's opening finish, so a field scale above 1 after OkName comes
        // from the refusal.
        Host.Step(30);
        TMP_InputField field = NameField(menu);
        field.text = "A";
        menu.OkName();
        Assert.True(Playing(menu.cancelSound));
        Assert.True(field.transform.localScale.x > 1f);
        Assert.True(menu.nameWindow.activeSelf);
        menu.BackFromNameWindow();
        // Leaving the name window clears the typed text, so the next NewName starts blank.
        Assert.Equal("", field.text);
        Assert.False(menu.nameWindow.activeSelf);

        menu.NewName(2);
        field.text = "Ana";
        menu.OkName();
        Assert.False(menu.nameWindow.activeSelf);
        Assert.True(Playing(menu.startSound));
        GameDatabase dB = menu.bS.GetComponent<GameDatabase>();
        Assert.Equal("Ana\u200B", dB.gameCharacters[1].name);
        // The card is filled with the default gains before the scene changes: level 1, no ranks
        // and no gold.
        Assert.Equal(new[] { "Ana\u200B", "Lv. 1", "0 / 35", "0" }, new[] { 1, 2, 3, 5 }.Select(c => Card(menu, 2, c)));
        Assert.Same(dB.gameCharacters[1].faceImage[0], menu.saveGamesSlot.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite);
        // The black screen comes up first, and the load to Battle follows when the fade ends.
        Assert.True(menu.blackScreenGO.activeSelf);
        StepUntil(() => Host.ActiveScene == "Battle");
        BetweenScenes bS = Database;
        Assert.Equal(2, bS.slot);
        Assert.False(bS.noNewGame);
        Assert.Equal(3, bS.troop); // the tutorial troop
    }

    [Fact]
    public void ContinuingAFilledSlotCopiesItAndLoadsBattleSelect()
    {
        PlayAndSave(1, "Ana", gold: 120, level: 3);
        MainMenuManager menu = OpenMenu();
        menu.OpenSaveGames();
        // A filled slot skips the name window and goes straight to BattleSelect, which carries the
        // slot's saved values.
        menu.NewName(1);
        Assert.False(menu.nameWindow.activeSelf);
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        BetweenScenes bS = Database;
        GameDatabase dB = bS.GetComponent<GameDatabase>();
        Assert.True(bS.noNewGame);
        Assert.Equal(1, bS.slot);
        Assert.Equal(120, dB.gold);
        Assert.Equal("Ana\u200B", dB.gameCharacters[1].name);
        Assert.Equal(3, dB.gameCharacters[1].level);
        // The language comes from the slot (the PlayAndSave default of 1), not from the menu.
        Assert.Equal(1, dB.systemOptions.language);
    }

    [Fact]
    public void DeletingSlotsEmptiesThemAndTheLastOneTakesTheFile()
    {
        PlayAndSave(0, "Ana");
        PlayAndSave(1, "Bob");
        MainMenuManager menu = OpenMenu();
        menu.OpenSaveGames();
        // ConfirmDelete places a copy of the slot card under this preview. Its child 0 is the
        // preview's own, so a count of 1 means the copy is gone.
        Transform preview = menu.confirmDelete.transform.GetChild(0);
        menu.ConfirmDelete(0);
        Assert.True(menu.confirmDelete.activeSelf);
        Assert.Equal("Ana\u200B", preview.GetChild(1).GetChild(1).GetComponent<TMP_Text>().text);
        menu.BackFromConfirmDelete();
        // Unity destroys objects at the end of the frame, so the copy's removal shows only after a
        // step.
        Host.Step();
        Assert.Equal(1, preview.childCount);
        Assert.False(menu.confirmDelete.activeSelf);

        menu.ConfirmDelete(0);
        menu.DeleteSlot();
        Host.Step();
        Assert.False(menu.confirmDelete.activeSelf);
        Assert.Equal(1, preview.childCount);
        // The deleted slot loads as never started, while slot 1 keeps Bob.
        Assert.False(menu.bS.Load(0).noNewGame);
        Assert.Equal("Bob\u200B", menu.bS.Load(1).playerName);
        Assert.True(menu.saveGamesSlot.transform.GetChild(0).GetChild(2).gameObject.activeSelf);

        menu.ConfirmDelete(1);
        menu.DeleteSlot();
        Host.Step();
        // Deleting the last filled slot removes the save file itself instead of leaving an empty
        // one.
        Assert.False(File.Exists(SaveFile));
        Assert.True(menu.saveGamesSlot.transform.GetChild(1).GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void OptionsSetTheLanguageAndMuteTheMixers()
    {
        MainMenuManager menu = OpenMenu();
        menu.OptionsWindow();
        menu.SelectLanguageWindow();
        Assert.True(menu.optionsWindow.activeSelf && menu.selectLanguageWindow.activeSelf);
        menu.SetLanguage(0);
        Assert.Equal(0, menu.bS.GetComponent<GameDatabase>().systemOptions.language);
        // After SetLanguage(0), every translatable text shows its locale 0 string.
        Assert.All(menu.translatables, t => Assert.All(t.textComponent, c => Assert.Equal(t.locale[0], c.text)));
        menu.BackFromSelectLanguage();
        Assert.False(menu.selectLanguageWindow.activeSelf);

        Transform options = menu.optionsWindow.transform;
        menu.MuteBGM();
        menu.MuteSE();
        DatabasePrefab.BGMmixer.GetFloat("musicVolume", out float music);
        DatabasePrefab.SEmixer.GetFloat("sfxVolume", out float sfx);
        // Each mute handler toggles both its mixer (to -80 dB) and its flag on the Database.
        Assert.Equal((-80f, -80f, true, true), (music, sfx, menu.bS.bgmMuted, menu.bS.seMuted));
        // Options child 3 shows its child 0 while muted, and child 4's image swaps between the
        // SoundOff sprites.
        Assert.True(options.GetChild(3).GetChild(0).gameObject.activeSelf);
        Assert.Same(options.GetChild(4).GetComponent<SoundOff>().muteSound, options.GetChild(4).GetComponent<Image>().sprite);
        menu.MuteBGM();
        menu.MuteSE();
        DatabasePrefab.BGMmixer.GetFloat("musicVolume", out music);
        DatabasePrefab.SEmixer.GetFloat("sfxVolume", out sfx);
        // A second call restores 0 dB and clears both flags.
        Assert.Equal((0f, 0f, false, false), (music, sfx, menu.bS.bgmMuted, menu.bS.seMuted));
        Assert.Same(options.GetChild(4).GetComponent<SoundOff>().sound, options.GetChild(4).GetComponent<Image>().sprite);
        menu.BackToMenu();
        Assert.False(menu.optionsWindow.activeSelf);
    }

    [Fact]
    public void EscapeTogglesTheExitWindowUnlessBlocked()
    {
        MainMenuManager menu = OpenMenu();
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        // Escape opens the exit window together with the click blocker, and a second press closes
        // both.
        Assert.True(menu.exitWindow.activeSelf && menu.clickBlocker.activeSelf);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(menu.exitWindow.activeSelf || menu.clickBlocker.activeSelf);
        menu.BlockEsc();
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        // While blocked, Escape is ignored until UnBlockEsc.
        Assert.False(menu.exitWindow.activeSelf);
        menu.UnBlockEsc();
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(menu.exitWindow.activeSelf);
        menu.ExitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CreditsFadeOutAndLoadTheCredits()
    {
        MainMenuManager menu = OpenMenu();
        // Waits for the opening fade to clear, so the fade-out that Credits starts can be seen.
        StepUntil(() => !menu.blackScreenGO.activeSelf);
        menu.Credits();
        Host.Step();
        Assert.True(menu.blackScreenGO.activeSelf);
        // One step later the menu is still active: the Credits load waits for the fade.
        Assert.Equal("MainMenu", Host.ActiveScene);
        StepUntil(() => Host.ActiveScene == "Credits");
    }
}

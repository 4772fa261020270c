/*
 * Tests the battle-select skill editor and the older cards panel by calling their tap handlers in
 * the order a player taps. Pause sits between taps so each pop-in ends. Every test starts from
 * BattleSelectTests.Arrive and edits character 1. Slots reads the skill id held in each equipped
 * slot, so a test can copy the list, change one index and compare. Cards lists the card sprites
 * under a root for comparison with dB.skills images. WinSpecialCards must run before the editor
 * opens, since the offered cards are built from the learned lists when a row is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillCardsTests : GameTest
{
    /// <summary>
    /// Gives the skill id in each equipped slot, in slot order. In these tests index 2 is a top
    /// slot and 5 and 6 are special slots.
    /// </summary>
    static List<int> Slots(GameCharacters hero) { return hero.equippedSkills.Select(s => s.equippedSkill).ToList(); }

    static List<Sprite> Cards(Transform root)
    {
        List<Sprite> cards = new List<Sprite>();
        foreach (Transform card in root) cards.Add(card.GetComponent<Image>().sprite);
        return cards;
    }

    /// <summary>Two special cards won as the battle adds them: 13 fills the placeholder and unlocks slot 6, 12 is appended.</summary>
    static void WinSpecialCards(GameCharacters hero, bool newCard)
    {
        // The chained assignment puts 13 both in slot 6 and in the first learned special entry,
        // keeping the two in step.
        hero.equippedSkills[6].equippedSkill = hero.learnedSpecSkills[0].orgSkillID = 13;
        hero.equippedSkills[6].lockedSkill = false;
        hero.learnedSpecSkills.Add(new LearnedSkills(2, 12, newCard));
    }

    static SkillMenuData Menu(InitializeBattleSelect hub) { return hub.skillMenu.GetComponent<SkillMenuData>(); }

    /// <summary>The time a player takes between taps: the pop-in of what the last tap opened has ended.</summary>
    static void Pause() { Host.StepSeconds(0.2f); }

    /// <summary>Taps the i-th unequipped card of the editor and uses it from its stats window.</summary>
    static GameObject UseCard(InitializeBattleSelect hub, int i)
    {
        // The card is read before the taps, because using it moves it out of the unequipped root.
        GameObject card = hub.unequippedSkillsRoot.transform.GetChild(i).gameObject;
        card.GetComponent<SkillEditorClick>().UnequippedSkillClick();
        Pause();
        Menu(hub).InfoClick();
        Pause();
        hub.skillStatsWindow.GetComponent<SkillsStatsPrefab>().UseSkill();
        Pause();
        return card;
    }

    [Fact]
    public void TheEditorPutsALearnedCardIntoTheChosenSlotAndClosingSaves()
    {
        InitializeBattleSelect hub = BattleSelectTests.Arrive();
        GameDatabase dB = hub.dB;
        GameCharacters hero = dB.gameCharacters[1];
        // The slots are captured before editing, so only the changed index needs setting before
        // each compare.
        List<int> before = Slots(hero);
        hub.OpenSkillEditor(true);
        Pause();
        Assert.True(hub.skillEditorRoot.activeSelf && hub.clickBlock.activeSelf);
        // The 3D player is hidden for as long as the editor is open.
        Assert.False(hub.player3d.activeSelf);
        Assert.Same(dB.skills[4].skillImage, hub.topSkills[1].transform.GetChild(2).GetComponent<Image>().sprite);
        // At arrival only skill 7 is learned and not held by a slot.
        Assert.Equal(new[] { dB.skills[7].skillImage }, Cards(hub.unequippedSkillsRoot.transform));

        // The tapped card rises with the menu (info, use) under it.
        GameObject card = hub.unequippedSkillsRoot.transform.GetChild(0).gameObject;
        card.GetComponent<SkillEditorClick>().UnequippedSkillClick();
        SkillMenuData menu = Menu(hub);
        Assert.True(hub.skillMenu.activeSelf && hub.skillMenu.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(7, menu.skillId);
        Assert.False(menu.equippedSkill);
        // A tapped unequipped card is raised to y 117 so its menu fits under it.
        Assert.Equal(117f, card.transform.localPosition.y);

        Pause();
        menu.InfoClick();
        GameObject stats = hub.skillStatsWindow;
        // Child 5 is shown for a card that can be used, and child 7 only for an equipped card (see
        // the next test).
        Assert.True(stats.activeSelf && stats.transform.GetChild(5).gameObject.activeSelf);
        Assert.False(stats.transform.GetChild(7).gameObject.activeSelf);
        Assert.Equal(dB.skills[7].name[dB.systemOptions.language], BattleSelectTests.Text(stats, 2).text);
        Assert.Equal(dB.skills[7].damage.ToString(), BattleSelectTests.Text(stats, 4, 0, 2).text);

        // Using it puts the card in hand and the top row jitters for the drop.
        Pause();
        stats.GetComponent<SkillsStatsPrefab>().UseSkill();
        Pause();
        Assert.False(stats.activeSelf);
        // Closing the stats window empties its child 4.
        Assert.Equal(0, stats.transform.GetChild(4).childCount);
        Assert.True(hub.usingSkill);
        Assert.Same(hub.skillEditorRoot.transform, card.transform.parent);
        Assert.True(card.GetComponent<SkillEditorClick>().beingUsed);
        Assert.True(hub.topSkills[1].transform.GetChild(0).GetComponent<SimpleJitter>().enabled);
        Assert.False(hub.specSkills[1].activeSelf);
        // The card in hand is moved under the editor root, leaving the unequipped list empty until
        // it is dropped.
        Assert.Equal(0, hub.unequippedSkillsRoot.transform.childCount);

        // With a card in hand, tapping slot 2 puts skill 7 there, destroys the hand card, and
        // offers skill 4, the card slot 2 held, in its place.
        hub.ShowCardMenu(2);
        Pause();
        before[2] = 7;
        Assert.Equal(before, Slots(hero));
        Assert.False(hub.usingSkill || card);
        Assert.Same(dB.skills[7].skillImage, hub.topSkills[0].transform.GetChild(2).GetComponent<Image>().sprite);
        Assert.Same(dB.skills[7].skillImage, hub.topSkills[1].transform.GetChild(2).GetComponent<Image>().sprite);
        Assert.Equal(new[] { dB.skills[4].skillImage }, Cards(hub.unequippedSkillsRoot.transform));

        hub.CloseSkillEditor();
        Assert.False(hub.skillEditorRoot.activeSelf);
        Assert.True(hub.player3d.activeSelf);
        // Closing writes the new layout to slot 0 of the save file.
        Assert.Equal(before, hub.betweenScenes.Load(0).equippedSkills.Select(s => s.equippedSkill).ToList());
    }

    [Fact]
    public void OnlyLearnedCardsOfTheRowThatNoSlotHoldsAreOfferedNewOnesMarked()
    {
        InitializeBattleSelect hub = BattleSelectTests.Arrive();
        GameDatabase dB = hub.dB;
        GameCharacters hero = dB.gameCharacters[1];
        // Skill 10 arrives flagged new and skill 8 does not. The offer lists 8 before 10 although
        // 10 was added first.
        hero.learnedTopSkills.Add(new LearnedSkills(6, 10, true));
        hero.learnedTopSkills.Add(new LearnedSkills(7, 8, false));
        WinSpecialCards(hero, true);
        hero.learnedSpecSkills.Add(new LearnedSkills(3, 4, false));
        hub.OpenSkillEditor(true);
        Transform root = hub.unequippedSkillsRoot.transform;
        Assert.Equal(new[] { dB.skills[7].skillImage, dB.skills[8].skillImage, dB.skills[10].skillImage }, Cards(root));
        // Child 0 of a card is its new badge: shown for skill 10 and hidden for skill 7.
        Assert.True(root.GetChild(2).GetChild(0).gameObject.activeSelf);
        Assert.False(root.GetChild(0).GetChild(0).gameObject.activeSelf);

        // The special row: the cards in slots 5 and 6 are left out, and skill 4, held by a top slot, too.
        hub.ActiveSkillHolder(false);
        Host.Step();
        // Of the special cards only 12 is offered: 13 and 11 sit in slots 5 and 6, and 4 is held
        // by a top slot.
        Assert.Equal(new[] { dB.skills[12].skillImage }, Cards(root));
        // The active row is drawn at full alpha and the other at 0.4.
        Assert.Equal(1f, hub.specSkills[1].GetComponent<Image>().color.a);
        Assert.Equal(0.4f, hub.topSkills[1].GetComponent<Image>().color.a);

        // Viewing the new card clears its flag and its badge.
        root.GetChild(0).GetComponent<SkillEditorClick>().UnequippedSkillClick();
        // Tapping the card clears its flag on the learned entry itself, so the badge stays off on
        // later openings.
        Assert.False(hero.learnedSpecSkills[2].newSkill);
        Assert.False(root.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.False(Menu(hub).offensiveSkill);

        // An equipped card's info shows only the close button.
        hub.ShowCardMenu(5);
        Assert.Equal(11, Menu(hub).skillId);
        Menu(hub).InfoClick();
        Assert.True(hub.skillStatsWindow.transform.GetChild(7).gameObject.activeSelf);
        Assert.False(hub.skillStatsWindow.transform.GetChild(5).gameObject.activeSelf);
    }

    [Fact]
    public void ASpecialCardGoesOnlyIntoTheTappedSlotAndTheOldOneIsOfferedAgain()
    {
        InitializeBattleSelect hub = BattleSelectTests.Arrive();
        GameCharacters hero = hub.dB.gameCharacters[1];
        WinSpecialCards(hero, false);
        List<int> before = Slots(hero);
        hub.OpenSkillEditor(false);
        Pause();
        UseCard(hub, 0);
        // Using a special card starts the jitter on the special slot it can go into.
        Assert.True(hub.specSkills[1].transform.GetChild(1).GetComponent<SimpleJitter>().enabled);
        hub.ShowCardMenu(6);
        before[6] = 12;
        Assert.Equal(before, Slots(hero));
        // A special card placed by hand marks its slot as secondary.
        Assert.True(hero.equippedSkills[6].isSecondarySkill);
        Assert.False(hub.specSkills[1].transform.GetChild(1).GetComponent<SimpleJitter>().enabled);
        Host.Step();
        // Skill 13, which slot 6 held, is offered again after a step.
        Assert.Equal(new[] { hub.dB.skills[13].skillImage }, Cards(hub.unequippedSkillsRoot.transform));
    }

    [Fact]
    public void ACardInHandGoesBackOnCancelAndAFirstCloseOnlyCancelsButSaves()
    {
        InitializeBattleSelect hub = BattleSelectTests.Arrive();
        GameCharacters hero = hub.dB.gameCharacters[1];
        List<int> before = Slots(hero);
        hub.OpenSkillEditor(true);
        Pause();
        GameObject card = UseCard(hub, 0);
        // A top card cannot go into special slot 6: the hand stays full and no slot changes.
        hub.ShowCardMenu(6);
        Assert.True(hub.usingSkill);
        Assert.Equal(before, Slots(hero));
        // Tapping the card in hand again cancels. That card is destroyed and a fresh one appears
        // in the list after a step.
        card.GetComponent<SkillEditorClick>().UnequippedSkillClick();
        Host.Step();
        Assert.False(hub.usingSkill || card);
        Assert.Equal(1, hub.unequippedSkillsRoot.transform.childCount);
        // Cancelling also resets the top slot's scale from the drop jitter.
        Assert.Equal(Vector3.one, hub.topSkills[1].transform.localScale);

        UseCard(hub, 0);
        // With a card in hand, the first close only cancels it but still writes the save file. The
        // second close shuts the editor.
        hub.CloseSkillEditor();
        Assert.False(hub.usingSkill);
        Assert.True(hub.skillEditorRoot.activeSelf);
        Assert.Equal(before, Slots(hero));
        Assert.True(System.IO.File.Exists(SaveFile));
        hub.CloseSkillEditor();
        Assert.False(hub.skillEditorRoot.activeSelf);
    }

    [Fact]
    public void TheOldCardsPanelListsTheUnequippedCardsOfEachType()
    {
        InitializeBattleSelect hub = BattleSelectTests.Arrive();
        GameDatabase dB = hub.dB;
        WinSpecialCards(dB.gameCharacters[1], false);
        // The panel is the parent of the top skill slots, and its parent is the holder it returns
        // to on closing.
        OpenCardsMenu panel = hub.topSkills[0].transform.parent.GetComponent<OpenCardsMenu>();
        Transform holder = panel.transform.parent;
        LoadLearnedSkills learned = panel.transform.GetChild(2).GetComponent<LoadLearnedSkills>();
        Transform content = learned.cardRoot.transform;

        panel.SkillsClick(true);
        Assert.True(panel.open && panel.topSkills && learned.gameObject.activeSelf);
        // Opening lifts the panel one level up, out of its holder.
        Assert.Same(holder.parent, panel.transform.parent);
        Assert.Equal(new[] { dB.skills[7].skillImage }, Cards(content));
        Assert.True(panel.topSkillsGO.transform.GetChild(0).GetComponent<Image>().raycastTarget);
        // Only the active type's button accepts raycasts.
        Assert.False(panel.specSkillsGO.transform.GetChild(0).GetComponent<Image>().raycastTarget);

        panel.SkillsClick(false);
        Host.Step();
        Assert.False(panel.topSkills);
        Assert.Equal(new[] { dB.skills[12].skillImage }, Cards(content));
        // In the special row, child 1 of the learned list sits at y -19.
        Assert.Equal(-19f, panel.transform.GetChild(2).GetChild(1).localPosition.y);

        // While a card waits to be equipped the type buttons are ignored.
        panel.equipPossible = true;
        panel.SkillsClick(true);
        Assert.False(panel.topSkills);

        panel.CloseCardsWindow();
        Host.Step();
        Assert.False(panel.open || learned.gameObject.activeSelf);
        // Closing puts the panel back in its holder at sibling index 1 and empties the card list.
        Assert.Same(holder, panel.transform.parent);
        Assert.Equal(1, panel.transform.GetSiblingIndex());
        Assert.Equal(0, content.childCount);
        Assert.False(panel.topSkillsGO.transform.GetChild(0).GetComponent<Image>().raycastTarget);
    }
}

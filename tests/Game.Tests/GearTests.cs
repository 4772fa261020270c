/*
 * Exercises the hub's equip panel (0) and shop panel (2). It covers swapping gear from the weapon
 * and armour lists, the gear stats window's rows, colours and icons, buying with enough, too
 * little and exactly enough gold, the "new" marks and the shop achievement. Hub builds on
 * BattleSelectTests' Database and Enter, brought in by the static using, then Slide opens a panel
 * and waits 0.6 seconds for it to arrive. OpenList clicks a slot's name and steps a frame so the
 * list's buttons exist. Rows, Stats, Stock and Window read the hierarchy by fixed child indexes,
 * so they break if those layouts change.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleSelectTests;

public class GearTests : GameTest
{
    /// <summary>
    /// Expected value colours: green and red mark a stat that compares better or worse than the
    /// worn item; white is expected for the worn weapon's own row and for the shop's protection
    /// row.
    /// </summary>
    static readonly Color Green = new Color(0.25f, 1f, 0.25f, 1f), Red = new Color(1f, 0.1f, 0.1f, 1f), White = Color.white;

    /// <summary>The hub in English over a Database with that gold and owned gear, the equip (0) or shop (2) panel slid in.</summary>
    static InitializeBattleSelect Hub(int panel, int gold, params Equipment[] owned)
    {
        GameDatabase dB = Database().GetComponent<GameDatabase>();
        dB.gold = gold;
        dB.systemOptions.language = 1;
        dB.inventory.equipment.AddRange(owned);
        return Slide(Enter(), panel);
    }

    static InitializeBattleSelect Slide(InitializeBattleSelect hub, int panel)
    {
        hub.OpenPanel(panel);
        Host.StepSeconds(0.6f);
        return hub;
    }

    static Equipment Owned(int id, bool weapon, bool isNew = false)
    {
        return new Equipment(id, 0, 1, weapon ? Equipment.ItemType.Weapon : Equipment.ItemType.Armor, isNew);
    }

    static GameObject Tagged(string tag) { return GameObject.FindWithTag(tag); }

    /// <summary>Clicks the weapon (or armour) slot's name; a frame later the list's buttons have started.</summary>
    static Transform OpenList(InitializeBattleSelect hub, bool weapon)
    {
        // Child 0 of EquipRoot is the weapon slot and child 1 the armour slot; each slot's child 1
        // carries the GearClick.
        GearClick click = Tagged("EquipRoot").transform.GetChild(weapon ? 0 : 1).GetChild(1).GetComponent<GearClick>();
        if (weapon) click.OnWeaponClick(); else click.OnArmorClick();
        Host.Step();
        return hub.gearRoot[weapon ? 0 : 1].transform;
    }

    static string Name(Transform row) { return row.GetChild(1).GetComponent<TMP_Text>().text; }

    /// <summary>The gear stats window's rows as (label, value, colour).</summary>
    static (string, string, Color)[] Rows(InitializeBattleSelect hub)
    {
        // Child 3 of the stats window holds one row per stat shown; each row's child 1 is the
        // label and child 2 the value, whose colour is also read.
        return hub.gearStatsWindow.transform.GetChild(3).Cast<Transform>().Select(r =>
            (Name(r), r.GetChild(2).GetComponent<TMP_Text>().text, r.GetChild(2).GetComponent<TMP_Text>().color)).ToArray();
    }

    /// <summary>The icon of the gear stats window's row.</summary>
    static Sprite Icon(InitializeBattleSelect hub, int row) { return hub.gearStatsWindow.transform.GetChild(3).GetChild(row).GetChild(0).GetChild(0).GetComponent<Image>().sprite; }

    /// <summary>
    /// Each child of the tagged stats object contributes its child 1 text, in hierarchy order, with
    /// HP first as the tests below read it.
    /// </summary>
    static string[] Stats(string tag) { return Tagged(tag).transform.Cast<Transform>().Select(r => r.GetChild(1).GetComponent<TMP_Text>().text).ToArray(); }

    static BuyOption Stock(bool weapon, int row)
    {
        // The row index follows the stock order, so row 0 is the first item still for sale.
        return Tagged(weapon ? "WeaponsToSell" : "ArmorsToSell").transform.GetChild(row).GetComponent<BuyOption>();
    }

    static StatsPrefab Window(InitializeBattleSelect hub) { return hub.gearStatsWindow.GetComponent<StatsPrefab>(); }

    [Fact]
    public void TheEquippedGearIsShownFromTheSaveAndReloaded()
    {
        BetweenScenes bS = Database();
        GameDatabase dB = bS.GetComponent<GameDatabase>();
        // gameCharacters[1] is the character whose gear the hub equips and displays.
        GameCharacters hero = dB.gameCharacters[1];
        hero.equippedWeapon = 3;
        hero.equippedArmor = 2;
        // The tags are set by hand to match ids 3 and 2, as ReloadGear would derive them.
        bS.weaponTag = "Sword3";
        bS.armorTag = "Armor2";
        InitializeBattleSelect hub = Slide(Enter(), 0);
        GameObject gear = Tagged("EquipRoot");
        Assert.Equal(dB.weapons[3].name[0], Text(gear, 0, 1).text);
        Assert.Same(dB.weapons[3].weaponImage, gear.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal(dB.armors[2].name[0], Text(gear, 1, 1).text);
        Assert.Same(dB.armors[2].armorImage, gear.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite);
        // The expected HP adds 5 and 20 to the hero's base.
        string[] shown = { (hero.baseHp + 5 + 20).ToString(), "15", "10" };
        Assert.Equal(shown, Stats("PlayerStats"));
        Assert.Same(hub.equipButtonFace[1], hub.equipButton.GetComponent<Image>().sprite);

        hero.equippedWeapon = 2;
        hero.equippedArmor = 4;
        // ReloadGear rebuilds the tags from the equipped ids (weapon 2 gives "Sword2", armour 4
        // gives "Armor4"). It shows only the model parts that are untagged or carry one of those
        // tags.
        gear.GetComponent<WeaponAndArmor>().ReloadGear();
        Assert.Equal(new[] { "Sword2", "Armor4" }, new[] { bS.weaponTag, bS.armorTag });
        Assert.Equal(dB.weapons[2].name[0], Text(gear, 0, 1).text);
        Assert.Equal(dB.armors[4].name[0], Text(gear, 1, 1).text);
        foreach (Transform part in hub.playerModel.transform)
            Assert.Equal(part.tag == "Untagged" || part.tag == "Sword2" || part.tag == "Armor4", part.gameObject.activeSelf);
        Assert.Equal(new[] { (hero.baseHp + 50).ToString(), "10", "25" }, Stats("PlayerStats"));
        Assert.Same(hub.equipButtonFace[3], hub.equipButton.GetComponent<Image>().sprite);
    }

    [Fact]
    public void EquippingAWeaponFromTheListSwapsItAndSaves()
    {
        // Gold 0, with one owned steel sword flagged as new.
        InitializeBattleSelect hub = Hub(0, 0, Owned(3, true, true));
        GameDatabase dB = hub.dB;
        Transform row = OpenList(hub, true).GetChild(0);
        // Opening the list also raises the change window and the click blocker.
        Assert.True(hub.changeWeapon.activeSelf && hub.clickBlock.activeSelf);
        Assert.Equal("Steel Sword", Name(row));
        // Child 2 of a list row is the "new" mark.
        Assert.True(row.GetChild(2).gameObject.activeSelf);

        // Giving the weapon a protection value adds a row between Attack and HP, with icon
        // statsSprites[2].
        dB.weapons[3].physicalArmor = 4;
        row.GetChild(1).GetComponent<EquipmentButton>().OpenGearStats(true);
        Assert.Equal(new[] { "Steel Sword", "Weapon" }, new[] { Text(hub.gearStatsWindow, 2).text, Text(hub.gearStatsWindow, 1).text });
        Assert.Equal(new[] { ("Attack", "15", Green), ("Physical Protection", "4", Green), ("HP", "5", Green) }, Rows(hub));
        Assert.Same(hub.statsSprites[2], Icon(hub, 1));
        // Child 6 holds the shop's Buy label, so it stays hidden when the window is opened from
        // the equip list.
        Assert.True(hub.gearStatsWindow.transform.GetChild(5).gameObject.activeSelf);
        Assert.False(hub.gearStatsWindow.transform.GetChild(6).gameObject.activeSelf);

        // A frame after EquipItem, the slot and stats have refreshed and every gear window and the
        // blocker have closed.
        Window(hub).EquipItem();
        Host.Step();
        Assert.Equal(3, dB.gameCharacters[1].equippedWeapon);
        Assert.Equal("Steel Sword", Text(Tagged("EquipRoot"), 0, 1).text);
        Assert.Equal(new[] { (dB.gameCharacters[1].baseHp + 15).ToString(), "15", "5" }, Stats("EquipWindow"));
        Assert.False(hub.changeWeapon.activeSelf || hub.gearStatsWindow.activeSelf || hub.clickBlock.activeSelf);
        // The stat rows are removed when the window closes, not only hidden.
        Assert.Equal(0, hub.gearStatsWindow.transform.GetChild(3).childCount);
        SaveSlot saved = hub.betweenScenes.Load(0);
        // The save holds the weapon id then the armour id: steel sword 3 over the default armour
        // 1.
        Assert.Equal(new List<int> { 3, 1 }, saved.gear);
        Assert.Equal("Sword3", saved.weaponTag);
    }

    [Fact]
    public void TheSwappedOutArmorTakesTheSameInventorySlot()
    {
        // Inventory index 0 holds a weapon (id 2) and index 1 an armour (id 3); the armour list
        // shows only the latter.
        InitializeBattleSelect hub = Hub(0, 0, Owned(2, true), Owned(3, false));
        GameDatabase dB = hub.dB;
        Transform list = OpenList(hub, false);
        Assert.Equal(new[] { "Chain Mail" }, list.Cast<Transform>().Select(Name));
        list.GetChild(0).GetChild(1).GetComponent<EquipmentButton>().OpenGearStats(false);
        Window(hub).EquipItem();
        Host.Step();
        Assert.Equal(3, dB.gameCharacters[1].equippedArmor);
        // The cloth tunic taken off lands at index 1, where the chain mail was, with its new mark
        // off; the weapon at index 0 is untouched.
        Equipment old = dB.inventory.equipment[1];
        Assert.Equal((1, Equipment.ItemType.Armor, "Cloth Tunic", false), (old.objectID, old.itemType, old.name, old.newItem));
        Assert.Equal(2, dB.inventory.equipment[0].objectID);
        Assert.True(GameObject.FindWithTag("Armor3").activeSelf);
        Assert.Equal(new[] { (dB.gameCharacters[1].baseHp + 30).ToString(), "5", "18" }, Stats("EquipWindow"));

        // The cloth tunic is now the one listed, and it compares worse than the chain mail worn.
        list = OpenList(hub, false);
        Assert.Equal(new[] { "Cloth Tunic" }, list.Cast<Transform>().Select(Name));
        list.GetChild(0).GetChild(1).GetComponent<EquipmentButton>().OpenGearStats(false);
        Assert.Equal(new[] { ("Protection", "5", Red), ("HP", "10", Red) }, Rows(hub));
    }

    [Fact]
    public void WithNothingElseOwnedTheListShowsTheWornWeaponWithoutAnEquipButton()
    {
        // Only an armour is owned, so the weapon list falls back to the worn wooden sword alone.
        InitializeBattleSelect hub = Hub(0, 0, Owned(2, false));
        Transform list = OpenList(hub, true);
        Assert.Equal(new[] { "Wooden Sword" }, list.Cast<Transform>().Select(Name));
        Transform w = hub.gearStatsWindow.transform;
        // In this case child 8 shows while children 4 and 5 stay hidden, and the change window's
        // first child image is disabled.
        Assert.True(w.gameObject.activeSelf && w.GetChild(8).gameObject.activeSelf);
        Assert.False(w.GetChild(4).gameObject.activeSelf || w.GetChild(5).gameObject.activeSelf);
        Assert.False(hub.changeWeapon.transform.GetChild(0).GetComponent<Image>().enabled);
        Assert.Equal(new[] { ("Attack", "5", White) }, Rows(hub));
        Window(hub).CloseGearWindows();
        Assert.False(hub.changeWeapon.activeSelf || hub.clickBlock.activeSelf);
    }

    [Fact]
    public void BuyingAWeaponTakesTheGoldAddsItAsNewAndSaves()
    {
        // Shop panel with 100 gold and nothing owned.
        InitializeBattleSelect hub = Hub(2, 100);
        GameDatabase dB = hub.dB;
        Assert.Equal(new[] { "Iron Sword", "Steel Sword" }, Tagged("WeaponsToSell").transform.Cast<Transform>().Select(Name));
        // Child 2 of a stock row shows its price, 60 for the first sword.
        Assert.Equal("60", Text(Stock(true, 0).gameObject, 2).text);
        // A nonzero protection on weapon 2 makes a second row appear, with icon statsSprites[2].
        dB.weapons[2].physicalArmor = 3;
        Stock(true, 0).OpenGearStatsShop();
        Assert.Equal("Buy (60)", Text(hub.gearStatsWindow, 6, 0).text);
        Assert.Equal(new[] { ("Attack", "10", Green), ("Physical Protection", "3", White) }, Rows(hub));
        Assert.Same(hub.statsSprites[2], Icon(hub, 1));

        Window(hub).BuyItem();
        // 0.7 seconds covers the purchase's on-screen updates; gold goes 100 − 60 = 40, both in
        // data and on the tagged counter.
        Host.StepSeconds(0.7f);
        Assert.Equal(40, dB.gold);
        Assert.Equal("40", Text(Tagged("Gold"), 0).text);
        Equipment bought = dB.inventory.equipment.Single();
        Assert.Equal((2, Equipment.ItemType.Weapon, true), (bought.objectID, bought.itemType, bought.newItem));
        // The bought id 2 leaves weaponsToSell, leaving only 3, and its stock row is removed.
        Assert.Equal(new List<int> { 3 }, hub.betweenScenes.weaponsToSell);
        Assert.Equal(new[] { "Steel Sword" }, Tagged("WeaponsToSell").transform.Cast<Transform>().Select(Name));
        // A weapon purchase lights newGOs 0 and 3; an armour purchase lights 4, as a later test
        // shows.
        Assert.True(hub.newGOs[0].activeSelf && hub.newGOs[3].activeSelf);
        Assert.False(hub.gearStatsWindow.activeSelf || hub.clickBlock.activeSelf);
        SaveSlot saved = hub.betweenScenes.Load(0);
        Assert.Equal(40, saved.gold);
        Assert.Equal(new List<int> { 3 }, saved.weaponsToSell);
        Assert.Equal(2, saved.inventory.equipment[0].objectID);
        // No shop progress is reported while signed out and stock remains.
        Assert.Empty(SignInStandIn.Progress);
    }

    [Fact]
    public void WithoutEnoughGoldThePurchaseIsRefusedAndExactlyEnoughLeavesZero()
    {
        // 59 gold is below the armour's price of 80 and one short of the sword's 60, which is
        // tried last.
        InitializeBattleSelect hub = Hub(2, 59);
        // An attack value on the armour adds a row at index 2 with icon statsSprites[0].
        hub.dB.armors[2].physicalAttack = 2;
        Stock(false, 0).OpenGearStatsShop();
        Assert.Equal("Buy (80)", Text(hub.gearStatsWindow, 6, 0).text);
        Assert.Same(hub.statsSprites[0], Icon(hub, 2));
        Window(hub).BuyItem();
        Host.Step();
        Assert.Equal(59, hub.dB.gold);
        Assert.Empty(hub.dB.inventory.equipment);
        Assert.Equal(2, hub.betweenScenes.armorsToSell.Count);
        // A refusal plays the cancel clip and scales the header's child 2, which is back to one
        // within 0.2 seconds. Nothing changes: gold, inventory, stock, the still-open window, and
        // no save file.
        Assert.Contains(Camera.main.GetComponentsInChildren<AudioSource>(), s => s.clip == hub.cancelEffect);
        Assert.NotEqual(Vector3.one, hub.header.transform.GetChild(2).localScale);
        Host.StepSeconds(0.2f);
        Assert.Equal(Vector3.one, hub.header.transform.GetChild(2).localScale);
        Assert.True(hub.gearStatsWindow.activeSelf);
        Assert.False(System.IO.File.Exists(SaveFile));

        Window(hub).CloseGearWindows();
        // With exactly 60 gold the sword sells and gold ends at 0, already true without stepping a
        // frame.
        hub.dB.gold = 60;
        Stock(true, 0).OpenGearStatsShop();
        Window(hub).BuyItem();
        Assert.Equal(0, hub.dB.gold);
        Assert.Equal(2, hub.dB.inventory.equipment.Single().objectID);
    }

    [Fact]
    public void BoughtGearIsMarkedNewUntilItsOwnStatsAreOpened()
    {
        // 500 gold covers both purchases.
        InitializeBattleSelect hub = Hub(2, 500);
        Stock(true, 0).OpenGearStatsShop();
        Window(hub).BuyItem();
        Assert.True(hub.newGOs[0].activeSelf && hub.newGOs[3].activeSelf);
        Assert.False(hub.newGOs[4].activeSelf);
        Stock(false, 0).OpenGearStatsShop();
        Window(hub).BuyItem();
        Assert.True(hub.newGOs[4].activeSelf);
        // Switching to the shop and back to equip before the armour list is opened.
        Slide(hub, 2);
        Slide(hub, 0);

        // The leather armour shares its id with the iron sword bought first: only the armour's mark goes.
        Transform row = OpenList(hub, false).GetChild(0);
        Assert.Equal("Leather Armor", Name(row));
        Assert.True(row.GetChild(2).gameObject.activeSelf);
        row.GetChild(1).GetComponent<EquipmentButton>().OpenGearStats(false);
        // Opening an item's own stats clears only that entry's mark: index 1 (armour) goes false
        // while index 0 (weapon) stays true, with marks 0 and 3 lit and 4 off.
        Assert.Equal(new[] { true, false }, hub.dB.inventory.equipment.Select(e => e.newItem));
        Assert.True(hub.newGOs[0].activeSelf && hub.newGOs[3].activeSelf);
        Assert.False(hub.newGOs[4].activeSelf);
        Window(hub).CloseGearWindows();
        Tagged("EquipRoot").GetComponent<WeaponAndArmor>().CloseArmorsWindow();
        // After the list is closed and reopened, the armour row no longer shows its mark.
        Assert.False(OpenList(hub, false).GetChild(0).GetChild(2).gameObject.activeSelf);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void BuyingTheLastItemReportsTheShopAchievementOnlyWhenSignedIn(bool signIn, bool lastIsWeapon)
    {
        InitializeBattleSelect hub = Hub(2, 500);
        if (signIn)
        {
            // The options window's achievements button performs the sign-in, which succeeds only
            // because AllowSignIn is set first.
            hub.OpenOptions();
            SignInStandIn.AllowSignIn = true;
            hub.optionsWindow.transform.GetChild(5).GetComponent<OpenAchievements>().ShowAchievements();
            Assert.True(Social.localUser.authenticated);
        }
        // One list is emptied and the other loses its second entry, so exactly one item is left
        // for sale, at row 0.
        BetweenScenes bS = hub.betweenScenes;
        (lastIsWeapon ? bS.armorsToSell : bS.weaponsToSell).Clear();
        (lastIsWeapon ? bS.weaponsToSell : bS.armorsToSell).RemoveAt(1);
        Stock(lastIsWeapon, 0).OpenGearStatsShop();
        Window(hub).BuyItem();
        Assert.Empty(lastIsWeapon ? bS.weaponsToSell : bS.armorsToSell);
        // Once a list is empty, child 2 of its parent is shown.
        Assert.True(Tagged(lastIsWeapon ? "WeaponsToSell" : "ArmorsToSell").transform.parent.GetChild(2).gameObject.activeSelf);
        // Full progress, 100.0, is reported only when signed in; signed out, nothing is recorded.
        if (signIn) Assert.Equal(100.0, SignInStandIn.Progress["ACHIEVEMENT_ID_PLACEHOLDER"]);
        else Assert.Empty(SignInStandIn.Progress);
    }
}

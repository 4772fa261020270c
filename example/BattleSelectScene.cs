using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using B = global::Build;

/// <summary>
/// The BattleSelect scene (the hub): the camera with InitializeBattleSelect, the Equip, Battle and Shop
/// panels, the windows, the stage display, the tutorial box and the skill editor, with the tags, child
/// order and inspector values the hub's scripts read. The Database comes from the main menu.
/// </summary>
public static class BattleSelectScene
{
    const float PanelWidth = 1920f;

    public static void Build()
    {
        GameDatabase data = DatabasePrefab.Asset.GetComponent<GameDatabase>();

        GameObject cam = B.Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<SoundEffect>().se = MainMenuScene.SoundEffectPrefab();
        InitializeBattleSelect hub = cam.AddComponent<InitializeBattleSelect>();

        Transform canvas = B.UI("Canvas", null).transform;
        canvas.gameObject.tag = "Root";
        canvas.gameObject.AddComponent<Canvas>();

        GameObject statRow = StatRowPrefab();
        GameObject statsWindow = GearStatsWindow(canvas, statRow);
        hub.gearStatsWindow = statsWindow;
        hub.statsSprites = Sprites("stat", 12);

        // Equip panel, one panel width to the left of the battle panel.
        hub.EquipMenu = B.UI("Equip Panel", canvas);
        hub.EquipMenu.transform.localPosition = new Vector3(-PanelWidth, 0, 0);
        Transform equip = hub.EquipMenu.transform;
        GameObject gear = B.UI("Gear", equip);
        gear.tag = "EquipRoot";
        WeaponAndArmor wAndA = gear.AddComponent<WeaponAndArmor>();
        GameObject weaponSlot = GearSlot("Weapon", gear.transform);
        GameObject armorSlot = GearSlot("Armor", gear.transform);
        StatRows(B.UI("Player Stats", equip).transform).gameObject.tag = "PlayerStats";
        GameObject equipWindow = StatRows(B.UI("Equip Window", equip).transform).gameObject;
        equipWindow.tag = "EquipWindow";
        equipWindow.AddComponent<EquipWindow>();

        // Battle panel: the stage, its title with five stars, the arrows and the cards preview.
        hub.BattleMenu = B.UI("Battle Panel", canvas);
        Transform battle = hub.BattleMenu.transform;
        hub.BattleBack = B.Image("Battle Back", battle).gameObject;
        TMP_Text title = B.Text("Stage Title", battle);
        hub.titleText = title.gameObject;
        Transform stars = B.UI("Stars", title.transform).transform;
        for (int i = 0; i < 5; i++)
        {
            Image star = B.Image("Star " + i, stars);
            Image lit = B.Image("Lit", star.transform, active: false);
            lit.color = new Color(1f, 0.85f, 0.2f, 1f);
            lit.gameObject.AddComponent<Animator>().enabled = false;
        }
        hub.leftButton = B.Image("Left Arrow", battle).gameObject;
        hub.leftButton.transform.localPosition = new Vector3(-800, 0, 0);
        hub.rightButton = B.Image("Right Arrow", battle).gameObject;
        hub.rightButton.transform.localPosition = new Vector3(800, 0, 0);
        hub.leaderboard = B.Image("Leaderboard", battle, false).gameObject;
        GameObject newTop = Badge("New Top", battle), newSpec = Badge("New Special", battle);
        CardsMenu(hub, B.UI("Cards", battle).transform, newTop, newSpec);

        // Shop panel, one panel width to the right.
        hub.ShopMenu = B.UI("Shop Panel", canvas);
        hub.ShopMenu.transform.localPosition = new Vector3(PanelWidth, 0, 0);
        WeaponsToSell weaponsToSell = ShopList(hub.ShopMenu.transform, "Weapons", "WeaponsToSell", true).GetComponent<WeaponsToSell>();
        ArmorsToSell armorsToSell = ShopList(hub.ShopMenu.transform, "Armors", "ArmorsToSell", false).GetComponent<ArmorsToSell>();
        weaponsToSell.gearStatsWindow = armorsToSell.gearStatsWindow = statsWindow;

        // Header: name, level with its exp bar, gold (tag "Gold", the amount at child 0).
        hub.header = B.UI("Header", canvas);
        B.Text("Name", hub.header.transform);
        Level(hub.header.transform, false);
        GameObject gold = B.Image("Gold", hub.header.transform).gameObject;
        gold.tag = "Gold";
        B.Text("Amount", gold.transform).gameObject.AddComponent<GetGold>();

        // The buttons that slide the panels, with the face of the equipped armour on the equip one.
        Transform buttons = B.UI("Menu Buttons", canvas).transform;
        hub.equipButton = B.Image("Equip Button", buttons).gameObject;
        hub.equipButton.transform.localPosition = new Vector3(-700, -450, 0);
        TMP_Text equipLabel = B.Text("Label", hub.equipButton.transform);
        GameObject newAny = Badge("New", hub.equipButton.transform);
        hub.battleButton = B.Image("Battle Button", buttons).gameObject;
        hub.battleButton.transform.localPosition = new Vector3(0, -450, 0);
        TMP_Text battleLabel = B.Text("Label", hub.battleButton.transform);
        hub.shopButton = B.Image("Shop Button", buttons).gameObject;
        hub.shopButton.transform.localPosition = new Vector3(700, -450, 0);
        TMP_Text shopLabel = B.Text("Label", hub.shopButton.transform);
        hub.equipButtonFace = Sprites("equip face", data.armors.Count - 1);
        hub.panelDisplaceX = PanelWidth;
        hub.posButtOffset = 100;

        // Gear lists (weapons, armours) opened from the equip panel.
        hub.changeWeapon = wAndA.weaponsWindow = GearList(canvas, "Weapons Window", true);
        hub.changeArmor = wAndA.armorsWindow = GearList(canvas, "Armors Window", false);
        hub.gearRoot = new[] { hub.changeWeapon.transform.GetChild(1).gameObject, hub.changeArmor.transform.GetChild(1).gameObject };

        hub.battleInfoWindow = BattleInfoWindow(canvas);
        TMP_Text optionsTitle;
        hub.optionsWindow = OptionsWindow(canvas, out optionsTitle);
        hub.selectLanguageWindow = B.Image("Select Language", canvas, false).gameObject;
        B.UI("Spanish", hub.selectLanguageWindow.transform);
        B.UI("English", hub.selectLanguageWindow.transform);
        hub.playerStatWindow = B.Image("Player Stat Window", canvas, false).gameObject;
        B.Text("Title", hub.playerStatWindow.transform);
        StatRows(B.UI("Stats", hub.playerStatWindow.transform).transform);
        hub.headerStatusWindow = StatusWindow(canvas);
        hub.exitWindow = B.Image("Exit Window", canvas, false).gameObject;
        B.Text("Question", hub.exitWindow.transform);
        B.UI("Yes", hub.exitWindow.transform);
        B.UI("No", hub.exitWindow.transform);

        // Skill editor and the menu and stats window its cards open.
        SkillEditor(hub, canvas, statRow);
        LoadLearnedSkills learned = hub.topSkills[0].transform.parent.GetChild(2).GetComponent<LoadLearnedSkills>();
        learned.topSkillGO = hub.unequippedSkillPrefab;
        learned.skillStatsWindow = hub.skillStatsWindow;

        // The 3D player: a body and one part per weapon ("Sword" + id) and armour ("Armor" + id).
        hub.player3d = B.Obj("Player 3D");
        GameObject player = B.Obj("Player", hub.player3d.transform, tag: "Player");
        B.Obj("Body", player.transform).AddComponent<MeshRenderer>();
        for (int i = 1; i < data.weapons.Count; i++) B.Obj("Sword " + i, player.transform, tag: "Sword" + i).AddComponent<MeshRenderer>();
        for (int i = 1; i < data.armors.Count; i++) B.Obj("Armor " + i, player.transform, tag: "Armor" + i).AddComponent<MeshRenderer>();
        hub.playerModel = player;

        hub.newGOs = new[] { newAny, newTop, newSpec, weaponSlot.transform.GetChild(2).gameObject, armorSlot.transform.GetChild(2).gameObject,
            hub.specSkills[1].transform.GetChild(1).GetChild(1).gameObject, hub.specSkills[1].transform.GetChild(0).GetChild(1).gameObject };

        // First-visit tutorial: the text box (text, arrow), the layer whose touches call TouchTuto.
        hub.textBox = B.Image("Text Box", canvas, false).gameObject;
        B.Text("Text", hub.textBox.transform);
        B.Image("Arrow", hub.textBox.transform, false).gameObject.AddComponent<TextArrowIdle>();
        hub.tutoClicks = B.UI("Tuto Clicks", canvas, false);
        hub.tutoStrings = new List<InitializeBattleSelect.TutoStrings> {
            Tuto("Stages", "Usa las flechas para elegir un escenario.", "Use the arrows to pick a stage."),
            Tuto("Shop", "En la tienda compras armas y armaduras.", "Buy weapons and armours in the shop."),
            Tuto("Equip", "Aquí cambias tu equipo.", "Change your gear here."),
            Tuto("Battle", "¡Toca el escenario para luchar!", "Touch the stage to fight!"),
        };

        hub.clickBlock = B.Image("Click Blocker", canvas, false).gameObject;
        hub.blackScreen = B.Image("Black Screen", canvas).gameObject;
        hub.blackScreen.GetComponent<Image>().color = Color.black;
        hub.blackColor = Color.black;
        hub.alphaColor = new Color(0, 0, 0, 0);

        hub.translatables = new List<InitializeBattleSelectStrings> {
            Strings("Equip", equipLabel, "Equipo", "Equip"),
            Strings("Battle", battleLabel, "Batalla", "Battle"),
            Strings("Shop", shopLabel, "Tienda", "Shop"),
            Strings("Options", optionsTitle, "Opciones", "Options"),
        };
        hub.cancelEffect = B.Clip("cancel");
        hub.moneySound = B.Clip("money");
        hub.weaponSound = B.Clip("weapon");
        hub.armorSound = B.Clip("armor");
        hub.shuffleSound = B.Clip("shuffle");
        hub.battleSound = B.Clip("battle", 1f);
    }

    /// <summary>A weapon or armour slot of the equip panel: image, name (click opens the list), new badge.</summary>
    static GameObject GearSlot(string name, Transform parent)
    {
        GameObject slot = B.UI(name, parent);
        B.Image("Image", slot.transform);
        B.Text("Name", slot.transform).gameObject.AddComponent<GearClick>();
        Badge("New", slot.transform);
        return slot;
    }

    /// <summary>HP, attack and protection rows, each with its icon at child 0 and its value at child 1.</summary>
    static Transform StatRows(Transform parent)
    {
        foreach (string row in new[] { "HP", "Attack", "Protection" })
        {
            Transform r = B.UI(row, parent).transform;
            B.Image("Icon", r);
            B.Text("Value", r);
        }
        return parent;
    }

    /// <summary>A level: child 0 the exp bar (its fill at child 0), child 1 the "Lv." text, and for the status window child 2 the exp text.</summary>
    static void Level(Transform parent, bool expText)
    {
        Transform level = B.UI("Level", parent).transform;
        Image bar = B.Image("Exp Bar", level);
        B.Image("Fill", bar.transform).type = Image.Type.Filled;
        B.Text("Level", level);
        if (expText) B.Text("Exp", level);
    }

    static GameObject Badge(string name, Transform parent)
    {
        GameObject badge = B.Image(name, parent, false).gameObject;
        B.Text("Label", badge.transform, "New");
        return badge;
    }

    /// <summary>A stat row: child 0 the icon frame with the icon, child 1 the label, child 2 the value.</summary>
    static GameObject StatRowPrefab()
    {
        return Host.BuildAsset(() =>
        {
            GameObject row = B.UI("Stat", null);
            B.Image("Icon", B.Image("Icon Frame", row.transform).transform);
            B.Text("Label", row.transform);
            B.Text("Value", row.transform);
            return row;
        });
    }

    /// <summary>
    /// The gear stats window: 0 image, 1 type, 2 name, 3 stat rows, 4 close, 5 equip, 6 buy (its
    /// label at child 0), 7 description, 8 the "nothing else to equip" note.
    /// </summary>
    static GameObject GearStatsWindow(Transform canvas, GameObject statRow)
    {
        GameObject w = B.Image("Gear Stats", canvas, false).gameObject;
        B.Image("Image", w.transform);
        B.Text("Type", w.transform);
        B.Text("Name", w.transform);
        B.UI("Stats", w.transform);
        B.UI("Close", w.transform);
        B.UI("Equip", w.transform);
        B.Text("Label", B.UI("Buy", w.transform).transform);
        B.Text("Description", w.transform);
        B.Text("Empty", w.transform, "Nothing else to equip", false);
        w.AddComponent<StatsPrefab>().statsPrefab = statRow;
        return w;
    }

    /// <summary>A gear list window: 0 frame, 1 the list, 2 the equip hint, 3 the title.</summary>
    static GameObject GearList(Transform canvas, string name, bool weapon)
    {
        GameObject w = B.Image(name, canvas, false).gameObject;
        B.Image("Frame", w.transform);
        GameObject list = B.UI("List", w.transform);
        B.UI("Hint", w.transform);
        B.Text("Title", w.transform, weapon ? "Weapons" : "Armors");
        GameObject row = Host.BuildAsset(() =>
        {
            GameObject r = B.UI(weapon ? "Weapon" : "Armor", null);
            B.Image("Image", r.transform);
            TMP_Text label = B.Text("Name", r.transform);
            label.gameObject.AddComponent<EquipmentButton>().weapon = weapon;
            B.UI("New", r.transform, false);
            return r;
        });
        if (weapon) list.AddComponent<ChangeWeaponList>().weaponPrefab = row;
        else list.AddComponent<ChangeArmorsList>().armorPrefab = row;
        return w;
    }

    /// <summary>A shop column: 0 title, 1 the stock (tagged), 2 the "sold out" note.</summary>
    static GameObject ShopList(Transform shop, string name, string tag, bool weapon)
    {
        Transform column = B.UI(name, shop).transform;
        B.Text("Title", column, name);
        GameObject list = B.UI("Stock", column);
        list.tag = tag;
        B.Text("Sold Out", column, "Sold out", false);
        GameObject row = Host.BuildAsset(() =>
        {
            GameObject r = B.UI(weapon ? "Weapon" : "Armor", null);
            B.Image("Image", r.transform);
            B.Text("Name", r.transform);
            B.Text("Price", r.transform);
            r.AddComponent<BuyOption>().weapon = weapon;
            return r;
        });
        if (weapon) list.AddComponent<WeaponsToSell>().weaponPrefab = row;
        else list.AddComponent<ArmorsToSell>().armorPrefab = row;
        return list;
    }

    /// <summary>
    /// The battle info window: 0 stage name, 1 five reward rows (0 earned mark, 1 gold, 2 exp, 3 the
    /// object reward, 4 the time limit), 2 the enemy (0 name, 1 HP and armour), 3 best time, 4 fight, 5 close.
    /// </summary>
    static GameObject BattleInfoWindow(Transform canvas)
    {
        GameObject w = B.Image("Battle Info", canvas, false).gameObject;
        B.Text("Stage", w.transform);
        Transform rewards = B.UI("Rewards", w.transform).transform;
        for (int i = 0; i < 5; i++)
        {
            Transform row = B.UI("Reward " + i, rewards).transform;
            B.Image("Earned", row, false);
            foreach (string value in new[] { "Gold", "Exp" })
            {
                Transform v = B.UI(value, row).transform;
                B.Image("Icon", v);
                B.Text("Value", v);
            }
            B.Image("Object", row, false);
            B.Text("Time", row);
        }
        Transform enemy = B.Image("Enemy", w.transform).transform;
        B.Text("Name", enemy);
        Transform enemyStats = B.UI("Stats", enemy).transform;
        B.Text("Value", B.Image("HP", enemyStats).transform);
        B.Text("Value", B.Image("Armor", enemyStats).transform);
        B.Text("Time", B.Image("Best Time", w.transform).transform);
        B.Text("Label", B.Image("Fight", w.transform).transform, "Fight");
        B.Image("Close", w.transform);
        return w;
    }

    /// <summary>The options window: 0 title, 1 language, 2 back to the menu, 3 music (its mute mark at child 0), 4 sound effects (sprites on SoundOff), 5 the achievements and leaderboard buttons.</summary>
    static GameObject OptionsWindow(Transform canvas, out TMP_Text title)
    {
        GameObject w = B.Image("Options Window", canvas, false).gameObject;
        title = B.Text("Title", w.transform);
        B.UI("Language", w.transform);
        B.UI("Main Menu", w.transform);
        B.UI("Muted", B.Image("BGM", w.transform).transform);
        Image se = B.Image("SE", w.transform);
        SoundOff off = se.gameObject.AddComponent<SoundOff>();
        off.sound = B.Sprite("sound");
        off.muteSound = B.Sprite("mute");
        B.UI("Muted", se.transform);
        B.UI("Google Play", w.transform).AddComponent<OpenAchievements>();
        return w;
    }

    /// <summary>
    /// The status window: 0 name, 1 level (bar, level, exp), 2 face, 3 HP/attack/protection rows,
    /// 4 weapon, 5 armour (image, name), 6 gold, 7 stars, 8 cards.
    /// </summary>
    static GameObject StatusWindow(Transform canvas)
    {
        GameObject w = B.Image("Status Window", canvas, false).gameObject;
        B.Text("Name", w.transform);
        Level(w.transform, true);
        B.Image("Face", B.Image("Face Frame", w.transform).transform);
        StatRows(B.UI("Stats", w.transform).transform);
        foreach (string gear in new[] { "Weapon", "Armor" })
        {
            Transform g = B.UI(gear, w.transform).transform;
            B.Image("Image", g);
            B.Text("Name", g);
        }
        B.Text("Amount", B.UI("Gold", w.transform).transform);
        foreach (string count in new[] { "Stars", "Cards" })
        {
            Transform c = B.UI(count, w.transform).transform;
            B.Image("Icon", c);
            B.Text("Value", c);
        }
        return w;
    }

    /// <summary>
    /// The cards preview of the battle panel with the old cards panel around it: the holder's child 1
    /// is the OpenCardsMenu (0 top cards, 1 special cards, 2 the window with LoadLearnedSkills:
    /// 0 frame, 1 type window, 2 single info, 3 the scroll with its content).
    /// </summary>
    static void CardsMenu(InitializeBattleSelect hub, Transform holder, GameObject newTop, GameObject newSpec)
    {
        B.Image("Frame", holder);
        GameObject menuGO = B.Image("Cards Menu", holder).gameObject;
        Transform top = B.UI("Top Skills", menuGO.transform).transform;
        for (int i = 0; i < 5; i++) B.Image("Card " + i, top);
        Transform spec = B.UI("Special Skills", menuGO.transform).transform;
        for (int i = 0; i < 2; i++) B.Image("Lock", B.Image("Card " + (i + 5), spec).transform, false);
        hub.topSkills = new GameObject[] { top.gameObject, null };
        hub.specSkills = new GameObject[] { spec.gameObject, null };

        GameObject window = B.UI("Cards Window", menuGO.transform, false);
        B.Image("Frame", window.transform);
        B.UI("Type Window", window.transform);
        GameObject single = B.Image("Single Info", window.transform, false).gameObject;
        GameObject content = B.UI("Content", B.UI("Scroll", window.transform).transform);
        LoadLearnedSkills lLS = window.AddComponent<LoadLearnedSkills>();
        lLS.unequippedSkills = new List<LearnedSkills>();
        lLS.cardRoot = content;

        OpenCardsMenu menu = menuGO.AddComponent<OpenCardsMenu>();
        menu.newTopSkill = newTop;
        menu.newSpecSkill = newSpec;
        menu.singleInfo = single;
        menu.topSkillsGO = top.gameObject;
        menu.specSkillsGO = spec.gameObject;
        menu.equipWindowRoot = window;
        menu.endScale = Vector3.one;
        menu.endPos = new Vector3(0, 100, 0);
        menu.endWidthHeight = new Vector2(1500, 900);
        menu.endTopSkills = new Vector3(0, 300, 0);
        menu.endSpecSkills = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The skill editor: 0 the top row (five slots), 1 the special row (two slots: lock at child 0,
    /// new badge at child 1), 2 and 3 the row selectors (arrow inside), 4 the unequipped cards panel,
    /// 5 close. Then the skill menu (0 info, 1 use) and the skill stats window (0 image,
    /// 1 description, 2 name, 3 type, 4 stat rows, 5 use, 6 back, 7 close).
    /// </summary>
    static void SkillEditor(InitializeBattleSelect hub, Transform canvas, GameObject statRow)
    {
        GameObject editor = B.Image("Skill Editor", canvas, false).gameObject;
        hub.skillEditorRoot = editor;
        Image top = B.Image("Top Row", editor.transform);
        for (int i = 0; i < 5; i++) EditorSlot("Slot " + i, top.transform);
        Image spec = B.Image("Special Row", editor.transform);
        for (int i = 5; i < 7; i++)
        {
            GameObject slot = EditorSlot("Slot " + i, spec.transform);
            B.Image("Lock", slot.transform, false);
            Badge("New", slot.transform);
        }
        hub.topSkills[1] = top.gameObject;
        hub.specSkills[1] = spec.gameObject;
        hub.skillSelectors = new[] {
            B.Image("Arrow", B.Image("Top Selector", editor.transform).transform).gameObject,
            B.Image("Arrow", B.Image("Special Selector", editor.transform).transform).gameObject };
        hub.selectionArrows = Sprites("selection arrow", 2);
        hub.unequippedSkillsRoot = B.UI("Cards", B.Image("Unequipped", editor.transform).transform);
        hub.unequippedSkillsRoot.AddComponent<SkillEditorDrag>();
        B.Image("Close", editor.transform);
        hub.usePos = new Vector3(0, 150, 0);
        hub.unequippedSkillPrefab = Host.BuildAsset(() =>
        {
            GameObject card = B.Image("Card", null).gameObject;
            B.Image("New", card.transform, false);
            card.AddComponent<SkillEditorClick>();
            card.AddComponent<SimpleJitter>().enabled = false;
            return card;
        });

        hub.skillMenu = B.Image("Skill Menu", canvas, false).gameObject;
        B.UI("Info", hub.skillMenu.transform);
        B.UI("Use", hub.skillMenu.transform);
        hub.skillMenu.AddComponent<SmoothFollow>();
        hub.skillMenu.AddComponent<SkillMenuData>();

        GameObject stats = B.Image("Skill Stats", canvas, false).gameObject;
        B.Image("Image", stats.transform);
        B.Text("Description", stats.transform);
        B.Text("Name", stats.transform);
        B.Text("Type", stats.transform);
        B.UI("Stats", stats.transform);
        B.UI("Use", stats.transform);
        B.UI("Back", stats.transform);
        B.UI("Close", stats.transform);
        stats.AddComponent<SkillsStatsPrefab>().statsPrefab = statRow;
        hub.skillStatsWindow = stats;
    }

    static GameObject EditorSlot(string name, Transform row)
    {
        GameObject slot = B.Image(name, row).gameObject;
        slot.AddComponent<ButtonAnim>();
        slot.AddComponent<SimpleJitter>().enabled = false;
        return slot;
    }

    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] s = new Sprite[count];
        for (int i = 0; i < count; i++) s[i] = B.Sprite(name + " " + i);
        return s;
    }

    static InitializeBattleSelect.TutoStrings Tuto(string name, string spanish, string english)
    {
        return new InitializeBattleSelect.TutoStrings { name = name, tutoStrings = new[] { spanish, english } };
    }

    static InitializeBattleSelectStrings Strings(string name, TMP_Text text, string spanish, string english)
    {
        return new InitializeBattleSelectStrings { name = name, locale = new List<string> { spanish, english }, textComponent = new List<TMP_Text> { text } };
    }
}

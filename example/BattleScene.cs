using System.Collections.Generic;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Battle scene: the loader object (tag "Loader": PlayMakerFSM, GlobalFunctions, BattleLoader)
/// holding every tagged object BattleLoader.Awake looks up, in the child order it reads; the main
/// camera with its music source, sound-effect prefab and shake. The battle's FSM graph is not here:
/// a test plays it. The enemy comes from the troop's enemyDisplay prefab.
/// </summary>
public static class BattleScene
{
    /// <summary>Index of the head among the player model's children (SpecialSkillData flashes child 16).</summary>
    public const int HeadIndex = 16;

    static GameObject buffPrefab, damageTextPrefab, leechPrefab, healPrefab;

    public static void Build()
    {
        GameObject cam = global::Build.Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<SoundEffect>().se = MainMenuScene.SoundEffectPrefab();
        AudioSource music = cam.AddComponent<AudioSource>();
        music.loop = true;
        music.enabled = false;
        cam.AddComponent<CameraShake>().enabled = false;

        // The loader first, so that it wakes before the battlers that read it.
        GameObject root = global::Build.Obj("Battle", tag: "Loader");
        root.AddComponent<PlayMakerFSM>().FsmName = "Battle Manager";
        root.AddComponent<GlobalFunctions>();
        BattleLoader bl = root.AddComponent<BattleLoader>();

        Renders(root.transform);
        Transform ui = global::Build.UI("UI", root.transform).transform;
        ui.tag = "UIRoot";
        ui.gameObject.AddComponent<Canvas>();

        // UI child 0: pause and sound buttons; child 1: the clock (time, rank).
        Transform top = global::Build.UI("Top Bar", ui).transform;
        Transform timer = global::Build.UI("Timer", ui).transform;
        global::Build.Text("Time", timer, "00:00");
        global::Build.Text("Rank", timer);

        bl.pauseSreen = global::Build.Image("Pause Screen", ui, false).gameObject;
        global::Build.Text("Title", bl.pauseSreen.transform, "Game Paused");
        PauseGame pause = global::Build.Image("Pause", top).gameObject.AddComponent<PauseGame>();
        pause.pauseScreen = bl.pauseSreen;
        pause.pauseSprites = new[] { global::Build.Sprite("pause"), global::Build.Sprite("resume") };
        global::Build.UI("Resume", pause.transform, false);
        global::Build.UI("Exit", pause.transform, false);
        global::Build.UI("Sound", pause.transform, false);
        bl.bgm = global::Build.Image("BGM", top).gameObject;
        global::Build.UI("Muted", bl.bgm.transform, false);
        bl.se = global::Build.Image("SE", top).gameObject;
        SoundOff off = bl.se.AddComponent<SoundOff>();
        off.sound = global::Build.Sprite("sound");
        off.muteSound = global::Build.Sprite("mute");
        global::Build.UI("Muted", bl.se.transform, false);

        bl.charLevelText = Side(ui, true).gameObject;
        Side(ui, false);
        BuffRow(ui, "PlayerBuffs");
        BuffRow(ui, "EnemyBuffs");
        global::Build.UI("Player Combat Text", ui).tag = "PlayerCombatText";
        global::Build.UI("Enemy Combat Text", ui).tag = "EnemyCombatText";

        Board(ui);
        Transform turns = global::Build.UI("Turns", ui).transform;
        turns.tag = "Turn";
        global::Build.Children(turns, 2, "Turn");

        // Active at load: Awake finds its text with GetComponentInChildren.
        Image info = global::Build.Image("Info Main", ui);
        info.tag = "InfoMain";
        global::Build.Text("Text", info.transform);
        Combo(ui);
        bl.pairMessage = global::Build.Text("Pair Message", ui).gameObject;
        bl.readyRoot = global::Build.UI("Ready Go", ui);
        global::Build.UI("Ready", bl.readyRoot.transform, false);
        global::Build.UI("Go", bl.readyRoot.transform, false);
        bl.textArrow = global::Build.UI("Text Arrow", ui, false);

        SpecialSkills(ui);
        bl.playerCursor = global::Build.Image("Player Cursor", ui, false).gameObject;
        bl.playerCursor.AddComponent<SpecialSkillData>();
        bl.secondChanceWindow = global::Build.Image("Second Chance", ui, false).gameObject;
        Transform choices = global::Build.UI("Cards", bl.secondChanceWindow.transform).transform;
        for (int i = 0; i < 5; i++) global::Build.Image("Card " + i, choices);
        bl.ssBlock = global::Build.Image("SS Block", ui, false).gameObject;
        bl.ssBlock.AddComponent<CloseSSWindow>().initScript = bl;

        bl.buffWindow = global::Build.Image("Buff Window", ui, false).gameObject;
        global::Build.Text("Name", bl.buffWindow.transform);
        global::Build.Text("Turns", global::Build.Image("Duration", bl.buffWindow.transform).transform);
        global::Build.Text("Power", global::Build.Image("Icon", bl.buffWindow.transform).transform);

        Rewards(ui);
        bl.exitWindow = global::Build.Image("Exit Window", ui, false).gameObject;
        global::Build.Text("Question", bl.exitWindow.transform, "Back to the main menu?");
        global::Build.Text("Label", global::Build.Image("Cancel", bl.exitWindow.transform).transform, "Cancel");
        global::Build.Text("Label", global::Build.Image("Exit", bl.exitWindow.transform).transform, "Exit");
        global::Build.Image("Debug Cheats", ui, false).gameObject.AddComponent<DebugCheats>();

        Image black = global::Build.Image("Black Screen", ui);
        black.tag = "BlackScreen";
        black.color = Color.black;
        InitializeBattle init = black.gameObject.AddComponent<InitializeBattle>();
        init.alphaColor = new Color(0, 0, 0, 0);
        init.blackColor = Color.black;

        // Inspector values.
        bl.loadBattle = true;
        bl.miss = 0;
        bl.combo = new List<int>(); bl.flippedCards = new List<int>(); bl.skillCombo = new List<int>();
        bl.skillAttack = new List<SkillAttack>(); bl.turnTable = new List<int>();
        bl.enemySkillRatings = new List<int>(); bl.possibleSkills = new List<int>(); bl.excludedEnemySkills = new List<int>();
        bl.focusedCards = new List<int>(); bl.repeatedCards = new List<int>(); bl.possibleSkillAttacks = new List<int>();
        bl.battleStartIndex = new List<int>(); bl.battleAtWinIndex = new List<int>(); bl.battleAtLoseIndex = new List<int>();
        bl.battleByEnemyIndex = new List<int>(); bl.battleByPlayerIndex = new List<int>();
        bl.battleBeforeEnemyDiesIndex = new List<int>(); bl.battleBeforePlayerDiesIndex = new List<int>();
        bl.playerBuffs = new List<Buffs>(); bl.enemyBuffs = new List<Buffs>();
        bl.buffPrefab = BuffPrefab();
        bl.damageTextPrefab = DamageTextPrefab();
        bl.leechProjectile = LeechPrefab();
        bl.healParticle = healPrefab ?? (healPrefab = Host.BuildAsset(() => Particle("Heal")));
        bl.dashSound = global::Build.Clip("dash"); bl.discardCardSound = global::Build.Clip("discard");
        bl.volteoSound = global::Build.Clip("flip"); bl.pairSound = global::Build.Clip("pair");
        bl.superComboSound = global::Build.Clip("super combo"); bl.readySound = global::Build.Clip("ready");
        bl.goSound = global::Build.Clip("go"); bl.missSound = global::Build.Clip("miss");
        bl.fanfare = global::Build.Clip("fanfare", 3f);
        bl.tutoStrings = TutoStrings();
    }

    /// <summary>Battleback, then the player battler before the enemy one (the enemy's mover reads the player when it wakes).</summary>
    static void Renders(Transform root)
    {
        Transform renders = global::Build.Obj("Renders", root).transform;
        renders.tag = "RendersRoot";
        global::Build.Obj("Battleback", global::Build.Obj("Background", renders).transform).AddComponent<SpriteRenderer>();

        GameObject pb = global::Build.Obj("Player Battler", renders, tag: "PlayerBattler");
        GameObject pr = global::Build.Obj("Player Render", pb.transform);
        pr.AddComponent<MeshRenderer>();
        PlayerModel(pr.transform);

        GameObject eb = global::Build.Obj("Enemy Battler", renders, tag: "EnemyBattler");
        eb.transform.position = new Vector3(3f, 0f, 0f);
        global::Build.Obj("Enemy Render", eb.transform).AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// The player model: Animator and mover; children: the target, the eyelids, one part per weapon
    /// ("Sword" + index) and armour ("Armor" + index) of the data set, the body, the head at 16.
    /// </summary>
    static void PlayerModel(Transform parent)
    {
        GameObject model = global::Build.Obj("Player Model", parent);
        model.transform.position = new Vector3(-3f, 0f, 0f);
        model.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Player" };
        InBattleMovementAnimations mover = model.AddComponent<InBattleMovementAnimations>();
        mover.player = true;
        Parpados eyes = model.AddComponent<Parpados>();

        global::Build.Obj("Target", model.transform, tag: "Target");
        eyes.parpados = global::Build.Obj("Eyelids", model.transform, false);
        eyes.parpados.AddComponent<SkinnedMeshRenderer>();
        GameDatabase data = DatabasePrefab.Asset.GetComponent<GameDatabase>();
        var parts = new List<GameObject>();
        for (int i = 0; i < (data.weapons?.Count ?? 0); i++) parts.Add(global::Build.Obj("Sword " + i, model.transform, false, "Sword" + i));
        for (int i = 0; i < (data.armors?.Count ?? 0); i++) parts.Add(global::Build.Obj("Armor " + i, model.transform, false, "Armor" + i));
        while (model.transform.childCount < HeadIndex) parts.Add(global::Build.Obj("Body " + model.transform.childCount, model.transform));
        parts.Add(global::Build.Obj("Head", model.transform));
        if (model.transform.childCount > HeadIndex + 1) model.transform.GetChild(model.transform.childCount - 1).SetSiblingIndex(HeadIndex);
        foreach (GameObject p in parts) p.AddComponent<MeshRenderer>();

        mover.caster = global::Build.Obj("Caster", model.transform);
        mover.casterHideable = mover.caster;
        mover.itemCaster = global::Build.Obj("Hand", model.transform);
    }

    /// <summary>
    /// A side's panel (tag PlayerBattle/EnemyBattle: face under child 0.0.0, level and name under
    /// child 1) and its HP bar (tag PlayerHP/EnemyHP: the bar with BarManager, its numbers). Returns the level label.
    /// </summary>
    static TMP_Text Side(Transform ui, bool player)
    {
        string who = player ? "Player" : "Enemy";
        Transform panel = global::Build.UI(who + " Panel", ui).transform;
        panel.tag = player ? "PlayerBattle" : "EnemyBattle";
        global::Build.Image("Face", global::Build.UI("Mask", global::Build.Image("Face Frame", panel).transform).transform);
        Transform plate = global::Build.Image("Name Plate", panel).transform;
        TMP_Text level = global::Build.Text("Level", plate);
        global::Build.Text("Name", plate);

        Image back = global::Build.Image(who + " HP", panel);
        back.tag = player ? "PlayerHP" : "EnemyHP";
        Image bar = global::Build.Image("Bar", back.transform);
        BarManager bm = bar.gameObject.AddComponent<BarManager>();
        bm.bar = bar;
        bm.fullColor = Color.green; bm.lowColor = Color.red;
        bm.damageColor = Color.red; bm.healColor = Color.green;
        global::Build.Text("Numbers", bar.transform);
        return level;
    }

    /// <summary>A buff row (tag PlayerBuffs/EnemyBuffs, BuffCheck): child 0 buffs, child 1 debuffs.</summary>
    static void BuffRow(Transform ui, string tag)
    {
        GameObject row = global::Build.UI(tag, ui);
        row.tag = tag;
        global::Build.UI("Buffs", row.transform);
        global::Build.UI("Debuffs", row.transform);
        row.AddComponent<BuffCheck>();
    }

    /// <summary>
    /// The board (tag Tablero): child 0 three rows of four slots, each slot a focus mark (0) and the
    /// card (1: CardManager; its children the reveal and the second-chance faces); child 2 the board target.
    /// </summary>
    static void Board(Transform ui)
    {
        Transform board = global::Build.UI("Board", ui).transform;
        board.tag = "Tablero";
        Transform grid = global::Build.UI("Grid", board).transform;
        for (int r = 0; r < 3; r++)
        {
            Transform row = global::Build.UI("Row " + r, grid).transform;
            for (int c = 0; c < 4; c++)
            {
                Transform slot = global::Build.UI("Slot " + c, row).transform;
                global::Build.Image("Focus", slot, false);
                Image card = global::Build.Image("Card", slot);
                card.gameObject.AddComponent<CardManager>();
                global::Build.Image("Reveal", card.transform, false);
                global::Build.Image("Change", card.transform, false);
            }
        }
        global::Build.Image("Frame", board);
        global::Build.Image("Board Target", board, false).gameObject.AddComponent<SpecialSkillData>().isBoard = true;
    }

    /// <summary>The combo announce (tag InfoCombo): child 0 holds five slots of twelve cards (critical mark, skill image).</summary>
    static void Combo(Transform ui)
    {
        GameObject combo = global::Build.UI("Info Combo", ui, false);
        combo.tag = "InfoCombo";
        Transform slots = global::Build.UI("Slots", combo.transform).transform;
        for (int s = 0; s < 5; s++)
        {
            Transform slot = global::Build.UI("Slot " + s, slots, false).transform;
            for (int c = 0; c < 12; c++)
            {
                GameObject card = global::Build.UI("Card " + c, slot, false);
                global::Build.Image("Critical", card.transform).enabled = false;
                global::Build.Image("Skill", card.transform);
                card.AddComponent<CardAnnounceManager>();
            }
        }
    }

    /// <summary>The two special skill buttons (tag SpecialSkills): each a selection mark (0) and a cooldown number (1).</summary>
    static void SpecialSkills(Transform ui)
    {
        Transform ss = global::Build.UI("Special Skills", ui).transform;
        ss.tag = "SpecialSkills";
        for (int i = 0; i < 2; i++)
        {
            Image button = global::Build.Image("Special " + i, ss, false);
            global::Build.UI("Selected", button.transform, false);
            global::Build.Text("Cooldown", button.transform, "0", false);
            button.gameObject.AddComponent<TutoHighlight>().enabled = false;
        }
    }

    /// <summary>
    /// The rewards window (tag Rewards): header, gold, EXP, the level panel (bar, level, EXP, level-up),
    /// five stars, five loot images, the loot panel.
    /// </summary>
    static void Rewards(Transform ui)
    {
        Transform rw = global::Build.Image("Rewards", ui, false).transform;
        rw.tag = "Rewards";
        global::Build.Text("Header", rw, "Victory");
        global::Build.Text("Gold", rw, "0");
        global::Build.Text("Exp", rw, "0");
        Transform level = global::Build.UI("Level", rw).transform;
        global::Build.Image("Fill", global::Build.Image("Exp Bar", level).transform);
        global::Build.Text("Level", level);
        global::Build.Text("Exp", level);
        global::Build.Text("Level Up", level, "Level up!", false);
        Transform stars = global::Build.UI("Stars", rw).transform;
        for (int i = 0; i < 5; i++)
        {
            Image star = global::Build.Image("Star", global::Build.Image("Star Slot " + i, stars).transform, false);
            star.gameObject.AddComponent<Animator>().enabled = false;
        }
        Transform loot = global::Build.UI("Loot", rw).transform;
        for (int i = 0; i < 5; i++) global::Build.Image("Loot " + i, loot, false);
        global::Build.Text("Title", global::Build.Image("Loot Panel", rw, false).transform, "Loot");
    }

    /// <summary>The buff icon prefab: image, BuffInfo, the turns left as child 0.</summary>
    static GameObject BuffPrefab()
    {
        return buffPrefab ?? (buffPrefab = Host.BuildAsset(() =>
        {
            Image icon = global::Build.Image("Buff", null);
            icon.gameObject.AddComponent<BuffInfo>();
            global::Build.Text("Turns", icon.transform, "0");
            return icon.gameObject;
        }));
    }

    /// <summary>The damage number prefab: an Image on the root and the critical mark (0), both off until a critical hit; number (1), heal sound.</summary>
    static GameObject DamageTextPrefab()
    {
        return damageTextPrefab ?? (damageTextPrefab = Host.BuildAsset(() =>
        {
            Image root = global::Build.Image("Damage Numbers", null);
            root.enabled = false;
            global::Build.Image("Critical", root.transform).enabled = false;
            global::Build.Text("Number", root.transform);
            root.gameObject.AddComponent<NumbersSound>().healSound = global::Build.Clip("heal");
            return root.gameObject;
        }));
    }

    static GameObject LeechPrefab()
    {
        return leechPrefab ?? (leechPrefab = Host.BuildAsset(() =>
        {
            GameObject go = global::Build.Obj("Leech");
            go.AddComponent<SpriteRenderer>();
            global::Build.Obj("Trail", go.transform).AddComponent<ParticleSystem>();
            return go;
        }));
    }

    /// <summary>A particle effect that goes when it has played (call inside Host.BuildAsset).</summary>
    public static GameObject Particle(string name, float duration = 0.5f)
    {
        GameObject go = global::Build.Obj(name);
        go.tag = "FXAnim";
        go.AddComponent<ParticleSystem>().duration = duration;
        go.AddComponent<ParticleAutodestroy>();
        return go;
    }

    /// <summary>
    /// An enemy model as the troops' enemyDisplay prefabs hold it (call inside Host.BuildAsset): the
    /// Animator and the mover on the root, the target and the caster as children.
    /// </summary>
    public static GameObject EnemyModel(string name)
    {
        GameObject go = global::Build.Obj(name);
        go.AddComponent<Animator>();
        InBattleMovementAnimations mover = go.AddComponent<InBattleMovementAnimations>();
        global::Build.Obj("Target", go.transform, tag: "Target");
        mover.caster = global::Build.Obj("Caster", go.transform);
        mover.casterHideable = mover.caster;
        mover.itemCaster = mover.caster;
        go.AddComponent<CustomSoundPlay>().sound = global::Build.Clip(name + " throw");
        go.AddComponent<CustomSoundPlay>().sound = global::Build.Clip(name + " roar");
        return go;
    }

    /// <summary>The tutorial battle's texts: each shown with an arrow (a touch goes on) or with the step that it starts.</summary>
    static List<BattleLoader.TutoStrings> TutoStrings()
    {
        var steps = new List<BattleLoader.TutoStrings>();
        void Step(string name, string es, string en, bool noArrow = false, string co = "")
        {
            steps.Add(new BattleLoader.TutoStrings { name = name, tutoStrings = new[] { es, en }, noArrow = noArrow, coToActive = co });
        }
        Step("Welcome", "¡Bienvenido a tu primera batalla!", "Welcome to your first battle!");
        Step("First card", "Toca la carta que parpadea.", "Tap the blinking card.", true, "FirstClickCardTutorial");
        Step("Skill card", "Cada carta es una de tus habilidades.", "Each card is one of your skills.");
        Step("Second card", "Ahora toca esta otra carta.", "Now tap this other card.", true, "SecondClickCardTutorial");
        Step("No pair", "No son pareja: atacas con lo que has volteado.", "No pair: you attack with what you turned.", false, "FirstTutoAttack");
        Step("Third card", "Toca esta carta.", "Tap this card.", true, "SecondTutoTurn");
        Step("Remember", "Recuerda dónde estaba la primera.", "Remember where the first one was.");
        Step("Pair", "Encuentra su pareja.", "Find its pair.", true, "SecondTurnLastClick");
        Step("Combo", "¡Pareja! Sigue volteando cartas.", "Pair! Keep turning cards.", false, "StartCombo");
        Step("Enemy", "El enemigo también ataca.", "The enemy attacks too.");
        Step("Weak", "¡Ay!", "Ouch!", true, "SmoothWeak");
        Step("Special", "Estás débil: usa tu habilidad especial.", "You are weak: use your special skill.");
        Step("Special card", "Toca la habilidad especial.", "Tap the special skill.", true, "SpecialSkillTuto");
        Step("Target", "Ahora tócate a ti mismo.", "Now tap yourself.");
        Step("Effect", "¡Mucho mejor!", "Much better!");
        Step("Victory", "¡Ya sabes luchar!", "You know how to fight now!", true, "VictoryTuto");
        return steps;
    }
}

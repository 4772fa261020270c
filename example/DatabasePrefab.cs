using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The Database prefab: GameDatabase with a small made-up data set, BetweenScenes with three save
/// slots and its mixers, GooglePlayLogging; tag "Database". Art is blank placeholders.
///
/// What the scripts index, and what is here for it:
/// - gameCharacters[1] is the player (index 0 is the other character). Armour ids start at 1 and
///   faceImage is read at equippedArmor - 1, so there is one face per armour.
/// - battlebacks 0..6 are the seven stages of the hub; the hub maps stage to troop as
///   0→3, 1→0, 2→4, 3→1, 4→5, 5→6, 6→7. Troop 3 (stage 0) is the tutorial a new game battles.
///   The hub reads enemies[troop], so enemy i is the enemy of troop i (eight of each).
/// - skills are read by id (skills[i].skillID == i) up to 50: 0 none, 1 the locked-slot card,
///   2..10 top skills, 11..19 special skills (18 is second chance: the battle keeps its window
///   only when skill 18 is equipped), 20..49 enemy skills,
///   50 the tutorial potion. Ids with nothing of their own hold a plain filler attack.
/// - states 0..18 follow BattleLoader's BUFF_ constants, and every skill has one affectedStates
///   entry per state, in the same order.
/// - weapons and armours are read by id; entry 0 of each is an unused blank. The player model's
///   parts are tagged "Sword" + weapon id and "Armor" + armour id.
/// - each troop has five rewards and five timeRank entries (one per star).
/// </summary>
public static class DatabasePrefab
{
    static GameObject asset;
    public static readonly AudioMixer BGMmixer = new AudioMixer { name = "BGM" }, SEmixer = new AudioMixer { name = "SE" };

    /// <summary>The prefab asset, made once.</summary>
    public static GameObject Asset { get { return asset ?? (asset = Host.BuildAsset(Create)); } }

    public const int TutorialTroop = 3;

    /// <summary>State names in [Spanish, English], index = stateID = BattleLoader's BUFF_ constant.</summary>
    static readonly string[][] StateNames = {
        new[] { "Muerto", "Dead" },
        new[] { "Aturdido", "Stunned" },
        new[] { "Defensa +", "Defense up" },
        new[] { "Defensa -", "Defense down" },
        new[] { "Defensa mágica +", "Magic defense up" },
        new[] { "Defensa mágica -", "Magic defense down" },
        new[] { "Ataque +", "Attack up" },
        new[] { "Ataque -", "Attack down" },
        new[] { "Magia +", "Magic up" },
        new[] { "Magia -", "Magic down" },
        new[] { "Regeneración", "Regenerating" },
        new[] { "Drenaje", "Draining" },
        new[] { "Crítico", "Critical" },
        new[] { "Segunda oportunidad", "Second chance" },
        new[] { "Congelado", "Frozen" },
        new[] { "Evasión", "Evasive" },
        new[] { "Barrera", "Barrier" },
        new[] { "Barrera mágica", "Magic barrier" },
        new[] { "Revelar cartas", "Card reveal" },
    };

    static GameObject Create()
    {
        GameObject go = new GameObject("Database") { tag = "Database" };
        GameDatabase dB = go.AddComponent<GameDatabase>();
        BetweenScenes bS = go.AddComponent<BetweenScenes>();
        go.AddComponent<GooglePlayLogging>();

        GameObject hitFx = HitEffect(), projectile = Projectile();

        dB.elements = new List<Elements> {
            new Elements(0, new[] { "Físico", "Physical" }),
            new Elements(1, new[] { "Mágico", "Magical" }),
            new Elements(2, new[] { "Hielo", "Ice" }),
        };
        dB.states = new List<States>();
        for (int i = 0; i < StateNames.Length; i++)
            dB.states.Add(new States(i, StateNames[i]) { stateImage = Build.Sprite("State " + i), elements = new List<Elements>() });
        dB.affectedStates = NoStates();

        dB.anims = new List<Animations> {
            Anim(0, "Slash hit", hitFx, new Color(1, 1, 1, 1)),
            Anim(1, "Fire burst", hitFx, new Color(1, 0.4f, 0.1f, 1)),
            Anim(2, "Ice shards", hitFx, new Color(0.5f, 0.8f, 1, 1)),
            Anim(3, "Glow", hitFx, new Color(0.4f, 1, 0.4f, 1)),
        };

        dB.skills = CreateSkills(projectile);

        dB.weapons = new List<Weapons> {
            Weapon(0, "-", "-", 0, 0, 0),
            Weapon(1, "Espada de madera", "Wooden Sword", 5, 0, 0),
            Weapon(2, "Espada de hierro", "Iron Sword", 10, 0, 60),
            Weapon(3, "Espada de acero", "Steel Sword", 15, 5, 150),
            Weapon(4, "Espada rúnica", "Rune Sword", 22, 10, 400),
        };
        dB.armors = new List<Armors> {
            Armor(0, "-", "-", 0, 0, 0),
            Armor(1, "Ropa de tela", "Cloth Tunic", 5, 10, 0),
            Armor(2, "Armadura de cuero", "Leather Armor", 10, 20, 80),
            Armor(3, "Cota de malla", "Chain Mail", 18, 30, 200),
            Armor(4, "Armadura de placas", "Plate Armor", 25, 50, 450),
        };
        dB.inventory = new Inventory { equipment = new List<Equipment>() };

        dB.battlebacks = new List<Battlebacks> {
            Battleback(0, "Prado", "Field"),
            Battleback(1, "Bosque", "Forest"),
            Battleback(2, "Bosque encantado", "Enchanted Forest"),
            Battleback(3, "Desierto", "Desert"),
            Battleback(4, "Cuevas rocosas", "Rocky Caves"),
            Battleback(5, "Ruinas", "Ruins"),
            Battleback(6, "Guarida final", "Final Lair"),
        };

        dB.enemies = new List<Enemies> {
            Enemy(0, "Slime", 120, 10, EnemyModel("Slime"), Rule(0, 20, 1), Rule(1, 22, 5, byTurn: new[] { 0, 3 })),
            Enemy(1, "Scorpion", 220, 25, EnemyModel("Scorpion"), Rule(0, 20, 1), Rule(1, 24, 3, byTurn: new[] { 2, 4 }), Rule(2, 26, 6, byHp: 50, oneTime: true)),
            Enemy(2, "Bandit", 160, 15, EnemyModel("Bandit"), Rule(0, 20, 1), Rule(1, 27, 2, byTurn: new[] { 0, 2 })),
            Enemy(3, "Training Dummy", 400, 0, EnemyModel("Training Dummy"), Rule(0, 20, 1)),
            Enemy(4, "Wisp", 180, 20, EnemyModel("Wisp"), Rule(0, 27, 1), Rule(1, 23, 4, byTurn: new[] { 3, 0 }), Rule(2, 25, 2, byTurn: new[] { 0, 2 })),
            Enemy(5, "Golem", 300, 40, Golem(), Rule(0, 21, 1), Rule(1, 22, 5, byTurn: new[] { 1, 4 })),
            Enemy(6, "Wraith", 260, 30, EnemyModel("Wraith"), Rule(0, 25, 1), Rule(1, 26, 3, byTurn: new[] { 0, 3 }), Rule(2, 23, 6, byHp: 40, oneTime: true)),
            Enemy(7, "Dragon", 400, 45, Dragon(hitFx, projectile), Rule(0, 21, 1), Rule(1, 24, 3, byTurn: new[] { 0, 3 }), Rule(2, 47, 8, byHp: 30, oneTime: true)),
        };

        dB.troops = new List<Troops> {
            Troop(0, "Limo del bosque", "Forest Slime", 1, Reward(3, 8), None, None, Reward(4, 14)),
            Troop(1, "Escorpión", "Scorpion", 3, None, Reward(2, 4), None, Reward(4, 15)),
            Troop(2, "Bandido", "Bandit", 2, None, None, None, None),
            Troop(3, "Muñeco de práctica", "Training Dummy", 0, None, None, None, Reward(4, 12)),
            Troop(4, "Fuego fatuo", "Wisp", 2, None, Reward(1, 4), None, Reward(3, 9)),
            Troop(5, "Gólem", "Golem", 4, None, None, None, Reward(3, 10)),
            Troop(6, "Espectro", "Wraith", 5, None, None, None, Reward(4, 18)),
            Troop(7, "Dragón", "Dragon", 6, None, None, None, Reward(4, 13)),
        };
        dB.troops[TutorialTroop].isTutorial = true;

        dB.gameCharacters = new List<GameCharacters> { Guide(), Hero() };
        dB.gameAnimations = dB.gameCharacters[1].animations;
        dB.systemOptions = new SystemOptions();
        dB.dorsoCarta = Build.Sprite("Card back");
        dB.gold = 0;
        dB.cards = 0;
        // Every skill card a battle can add to the collection (troop 3 only shows its card).
        for (int t = 0; t < dB.troops.Count; t++)
            foreach (Rewards r in dB.troops[t].rewards)
                if (r.objectRewardType >= 3 && t != TutorialTroop) dB.maxCards++;

        // What a new game starts with: the tutorial stage, the starting gear's tags, the shop's
        // stock and no ranks yet (-2: enemy not seen).
        bS.saveSlot = new List<SaveSlot> { new SaveSlot(), new SaveSlot(), new SaveSlot() };
        bS.BGMmixer = BGMmixer;
        bS.SEmixer = SEmixer;
        bS.troop = TutorialTroop;
        bS.battleback = 0;
        bS.weaponTag = "Sword1";
        bS.armorTag = "Armor1";
        bS.weaponsToSell = new List<int> { 2, 3 };
        bS.armorsToSell = new List<int> { 2, 3 };
        bS.receivedRanks = new List<int> { -2, -2, -2, -2, -2, -2, -2 };
        bS.rankScore = new List<int> { 0, 0, 0, 0, 0, 0, 0 };
        return go;
    }

    // ---------------------------------------------------------------- skills

    static List<Skills> CreateSkills(GameObject projectile)
    {
        List<Skills> s = new List<Skills>();
        for (int id = 0; id <= 50; id++) s.Add(Skill(id, "Ataque " + id, "Attack " + id, 8, charAnim: 0, anim: 0));

        s[0] = Skill(0, "Vacío", "Empty", 0);
        s[1] = Skill(1, "Bloqueado", "Locked", 0);

        // Top skills (slots 0-4). characterAnim picks the player's animation set.
        s[2] = Skill(2, "Tajo", "Slash", 10);
        s[3] = Skill(3, "Doble corte", "Double Cut", 14, charAnim: 2);
        s[4] = Skill(4, "Bola de fuego", "Fireball", 12, element: 1, charAnim: 1, anim: 1);
        s[4].ranged = true;
        s[4].projectile = projectile;
        s[5] = Skill(5, "Escarcha", "Frost", 12, element: 2, charAnim: 1, anim: 2);
        s[6] = Skill(6, "Golpe aturdidor", "Stunning Blow", 8, charAnim: 2);
        Add(s[6], 1, 0, 1);
        s[7] = Skill(7, "Quebrar", "Sunder", 8);
        Add(s[7], 3, 25, 2);
        s[8] = Skill(8, "Grito de guerra", "War Cry", 6, anim: 3);
        Add(s[8], 6, 20, 2);
        s[8].buffsBeforeHit = true;
        s[9] = Skill(9, "Drenar", "Drain", 10, element: 1, charAnim: 1, anim: 1);
        Add(s[9], 11, 50, 0);
        s[10] = Skill(10, "Ráfaga", "Flurry", 6, charAnim: 2);

        // Special skills (slots 5-6); BattleLoader acts on the first state each one adds.
        s[11] = Special(11, "Poción roja", "Red Potion", 10, 40, 0, 0, 4);
        s[12] = Special(12, "Concentración", "Focus", 12, 50, 3, 0, 4);
        s[13] = Special(13, "Revelar", "Reveal", 18, 0, 0, 0, 5);
        s[14] = Special(14, "Esquiva", "Sidestep", 15, 0, 0, 1, 4);
        s[15] = Special(15, "Himno de batalla", "Battle Hymn", 6, 0, 30, 3, 5);
        s[16] = Special(16, "Poción azul", "Blue Potion", 10, 30, 10, 3, 5);
        s[17] = Special(17, "Esquiva mayor", "Greater Sidestep", 15, 0, 0, 2, 6);
        s[18] = Special(18, "Segunda oportunidad", "Second Chance", 13, 0, 0, 0, 5);
        s[19] = Special(19, "Furia", "Fury", 6, 0, 50, 2, 6);
        s[11].projectile = s[16].projectile = projectile; // the potion the player throws

        // Enemy skills: characterAnim is the enemy animator's AnimationIndex.
        s[20] = Skill(20, "Mordisco", "Bite", 8);
        s[21] = Skill(21, "Aplastar", "Slam", 14, charAnim: 1);
        s[22] = Skill(22, "Endurecer", "Harden", 0, charAnim: 2, anim: 3);
        Add(s[22], 6, 20, 2);
        s[22].buffsBeforeHit = true;
        s[23] = Skill(23, "Desvanecer", "Vanish", 0, charAnim: 2, anim: 3);
        Add(s[23], 15, 0, 1);
        s[23].buffsBeforeHit = true;
        s[24] = Skill(24, "Embestida", "Bash", 6, charAnim: 1);
        Add(s[24], 1, 0, 2);
        s[25] = Skill(25, "Sanguijuela", "Leech", 8, element: 1, anim: 1);
        Add(s[25], 11, 50, 0);
        s[26] = Skill(26, "Maldición", "Curse", 5, element: 1, anim: 2);
        Add(s[26], 3, 25, 2);
        s[27] = Skill(27, "Escupitajo", "Spit", 9, charAnim: 3, anim: 1);
        s[27].ranged = true;
        s[27].projectile = projectile;
        s[47] = Skill(47, "Frenesí", "Frenzy", 12, charAnim: 1);

        // The tutorial puts this potion in slot 5; BattleLoader sets its damage (the heal).
        s[50] = Special(50, "Poción de práctica", "Training Potion", 10, 0, 0, 0, 1);
        s[50].projectile = projectile; // the potion the hero throws to himself
        return s;
    }

    static Skills Skill(int id, string es, string en, int damage, int element = 0, int charAnim = 0, int anim = 0)
    {
        return new Skills(id, new[] { es, en }, NoStates()) {
            skillOrder = id,
            skillImage = Build.Sprite("Skill " + id),
            damage = damage,
            elementProperty = element,
            characterAnim = charAnim,
            animationGraphicId = anim,
            description = new[] { es + ".", en + "." },
            battleDescription = new[] { es + ".", en + "." },
        };
    }

    static Skills Special(int id, string es, string en, int state, int damage, int power, int duration, int cooldown)
    {
        Skills s = Skill(id, es, en, damage, anim: 3);
        s.isSpecialSkill = true;
        s.cooldown = cooldown;
        Add(s, state, power, duration);
        return s;
    }

    /// <summary>Makes the skill add a state, with the power and duration the state uses.</summary>
    static void Add(Skills s, int state, int power, int duration)
    {
        s.affectedStates[state].stateChange = AffectedStates.ChangeStates.Add;
        s.effectPower = power;
        s.duration = duration;
    }

    /// <summary>One entry per state, in state order, all Nothing.</summary>
    static List<AffectedStates> NoStates()
    {
        List<AffectedStates> list = new List<AffectedStates>();
        for (int i = 0; i < StateNames.Length; i++)
            list.Add(new AffectedStates(i, StateNames[i][1], AffectedStates.ChangeStates.Nothing));
        return list;
    }

    static Animations Anim(int id, string name, GameObject graphic, Color color)
    {
        AnimHits hit = new AnimHits(0, graphic, Vector3.one, Vector3.one, color) { frame = 0.1f, sound = Build.Clip(name + " sound") };
        return new Animations(id, name, new List<AnimationFX> { new AnimationFX(0, color) { frame = 0.1f, duration = 0.2f } }, new List<AnimHits> { hit }, color);
    }

    // ---------------------------------------------------------------- gear and stages

    static Weapons Weapon(int id, string es, string en, int attack, int hp, int price)
    {
        return new Weapons(id, new[] { es, en }) {
            equippable = true, quantity = 1, weaponImage = Build.Sprite("Weapon " + id), price = price,
            physicalAttack = attack, hp = hp, description = new[] { es + ".", en + "." },
        };
    }

    static Armors Armor(int id, string es, string en, int armor, int hp, int price)
    {
        return new Armors(id, new[] { es, en }) {
            quantity = 1, armorImage = Build.Sprite("Armor " + id), price = price,
            physicalArmor = armor, hp = hp, description = new[] { es + ".", en + "." },
        };
    }

    static Battlebacks Battleback(int id, string es, string en)
    {
        return new Battlebacks(id, new[] { es, en }) { battleback = Build.Sprite("Battleback " + id) };
    }

    // ---------------------------------------------------------------- enemies and troops

    static Enemies Enemy(int id, string name, int hp, int armor, GameObject model, params EnemySkills[] rules)
    {
        return new Enemies(id, name, new List<States>(), new List<AnimationSpeed> { new AnimationSpeed("AttackSpeed", 1f) }) {
            enemyImage = Build.Sprite(name), enemyDisplay = model,
            reachDistanceToPlayer = 0.1f, playerReachDistance = 0.1f, dmgNumbersXY = new Vector2(0, 150),
            maxHP = hp, physicalArmor = armor, enemySkills = new List<EnemySkills>(rules),
        };
    }

    /// <summary>
    /// An enemy's skill rule; its id is its place in the enemy's list. byTurn gives turn[0] (that
    /// exact turn) and turn[1] (every that many turns); byHp is a health percentage at or below
    /// which it may be used. Rule 0 of every enemy is always allowed.
    /// </summary>
    static EnemySkills Rule(int index, int skillId, int rating, int[] byTurn = null, int byHp = 0, bool oneTime = false)
    {
        return new EnemySkills(index, byTurn ?? new[] { 0, 0 }) {
            skillId = skillId, rating = rating, byTurn = byTurn != null, byHp = byHp > 0, hp = byHp, oneTimeOnly = oneTime,
        };
    }

    static readonly Rewards None = null;

    static Rewards Reward(int type, int objectId)
    {
        return new Rewards(0) { objectRewardType = type, rewardObjectId = objectId };
    }

    /// <summary>
    /// A troop of one enemy (enemy id = troop id). Reward row 0 is the base reward, rows 1-4 the
    /// star rewards; gold and exp grow with the tier and the row. timeRank[i] is the time limit in
    /// seconds for i + 1 stars (row 0 has none).
    /// </summary>
    static Troops Troop(int id, string es, string en, int tier, params Rewards[] starRewards)
    {
        List<Rewards> rewards = new List<Rewards>();
        for (int i = 0; i < 5; i++)
        {
            Rewards r = i == 0 ? new Rewards(0) : starRewards[i - 1] ?? new Rewards(i);
            r.rewardId = i;
            r.gold = 10 * (tier + 1) * (i + 1);
            r.exp = 15 * (tier + 1) + 5 * i;
            rewards.Add(r);
        }
        return new Troops(id, new[] { es, en }) {
            size = 1, oldSize = 1, enemyID = new[] { id }, currentHP = new int[1], commonHP = 0,
            timeRank = new List<int> { 0, 240, 180, 120, 60 },
            rewards = rewards, bgm = Build.Clip("Battle theme " + id, 60f),
        };
    }

    // ---------------------------------------------------------------- characters

    static GameCharacters Guide()
    {
        GameCharacters c = new GameCharacters(0, "Guide", 1, new List<EquippedSkills>(), new List<CharacterAnimations>(), new List<LearnedSkills>(), new List<LearnedSkills>());
        c.faceImage = new[] { Build.Sprite("Guide face") };
        c.expLvl = new List<int>();
        return c;
    }

    /// <summary>
    /// The player at the start of a new game: level 1, weapon 1 and armour 1, top skills 2-6
    /// equipped and 7 spare, the potion (11) in special slot 5 and slot 6 locked until the first
    /// special card is won. learnedSpecSkills[0] is the placeholder that card fills.
    /// </summary>
    static GameCharacters Hero()
    {
        List<EquippedSkills> equipped = new List<EquippedSkills>();
        int[] start = { 2, 3, 4, 5, 6, 11, 1 };
        for (int i = 0; i < start.Length; i++)
            equipped.Add(new EquippedSkills(i, "Slot " + i) { equippedSkill = start[i], isSecondarySkill = i >= 5, lockedSkill = i == 6 });

        List<LearnedSkills> top = new List<LearnedSkills>();
        for (int id = 2; id <= 7; id++) top.Add(new LearnedSkills(top.Count, id, false));
        List<LearnedSkills> spec = new List<LearnedSkills> { new LearnedSkills(0, 0, false), new LearnedSkills(1, 11, false) };

        List<CharacterAnimations> anims = new List<CharacterAnimations> { Clips(0, "Slash"), Clips(1, "Cast"), Clips(2, "Thrust") };

        GameCharacters c = new GameCharacters(1, "Hero", 1, equipped, anims, top, spec);
        c.faceImage = new[] { Build.Sprite("Hero face 1"), Build.Sprite("Hero face 2"), Build.Sprite("Hero face 3"), Build.Sprite("Hero face 4") };
        c.expLvl = new List<int> { 50, 100, 160, 230, 310, 400, 500, 620, 760, 99999 };
        c.exp = 0;
        c.baseHp = 100;
        c.equippedWeapon = 1;
        c.equippedArmor = 1;
        c.gearHp = 10; // weapon 1's hp + armour 1's hp
        return c;
    }

    /// <summary>The four clips a skill plays: First, Mid, Mid2, Final.</summary>
    static CharacterAnimations Clips(int id, string name)
    {
        return new CharacterAnimations(id, name, new[] {
            new AnimationClip { name = name + "-First" }, new AnimationClip { name = name + "-Mid" },
            new AnimationClip { name = name + "-Mid2" }, new AnimationClip { name = name + "-Final" },
        });
    }

    // ---------------------------------------------------------------- prefabs the data points at

    /// <summary>A hit effect: BattleLoader sets its ParticleSystem's colour and rotation; tagged
    /// FXAnim so the next attack clears it, and it removes itself when the particles end.</summary>
    static GameObject HitEffect()
    {
        GameObject go = new GameObject("Hit FX") { tag = "FXAnim" };
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleAutodestroy>();
        return go;
    }

    static GameObject Projectile()
    {
        return new GameObject("Projectile");
    }

    /// <summary>
    /// Each enemy's model, the prefab BattleLoader instantiates under the enemy battler's first
    /// child: see BattleScene.EnemyModel (Animator and mover on the root, "Target", "Caster", two
    /// sounds for the throw and rage events).
    /// </summary>
    static GameObject EnemyModel(string name)
    {
        return BattleScene.EnemyModel(name);
    }

    /// <summary>The golem jumps into place (ArmorEvents.Jump) with its shadow projector.</summary>
    static GameObject Golem()
    {
        GameObject go = EnemyModel("Golem");
        ArmorEvents jump = go.AddComponent<ArmorEvents>();
        jump.shadow = Build.Obj("Shadow", go.transform);
        jump.shadow.AddComponent<Projector>();
        jump.initPos = new Vector3(0, 3, 0);
        return go;
    }

    /// <summary>The dragon's special (DragonSpecialEvents) rains projectiles that burst on the player.</summary>
    static GameObject Dragon(GameObject burst, GameObject projectile)
    {
        GameObject go = EnemyModel("Dragon");
        DragonSpecialEvents special = go.AddComponent<DragonSpecialEvents>();
        special.destroyProjectile = projectile;
        special.animEffect = burst;
        return go;
    }
}

using System;
using System.Collections.Generic;
using TMPro;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Plays the Battle scene's graphs, which are assets not written here: the battle FSM (it sets
/// ActiveStateName and calls the BattleLoader methods each state calls on the events the code sends)
/// and the battlers' animators (their StateMachineBehaviours and animation events).
/// </summary>
public class BattleDriver
{
    public readonly BattleLoader bl;
    int seen;

    public BattleDriver(BattleLoader loader) { bl = loader; }

    /// <summary>A Database as the main menu leaves it, set for a battle as the hub's ToBattle sets it; then loads "Battle".</summary>
    public static BattleDriver Load(int troop, int language = 1, Action<GameDatabase, BetweenScenes> setup = null)
    {
        GameObject go = UnityEngine.Object.Instantiate(DatabasePrefab.Asset);
        UnityEngine.Object.DontDestroyOnLoad(go);
        GameDatabase dB = go.GetComponent<GameDatabase>();
        BetweenScenes bS = go.GetComponent<BetweenScenes>();
        bS.troop = troop;
        bS.battleback = 1;
        bS.noNewGame = true;
        dB.systemOptions.language = language;
        setup?.Invoke(dB, bS);
        SceneManager.LoadScene("Battle");
        Host.Step(2);
        return new BattleDriver(GameObject.FindWithTag("Loader").GetComponent<BattleLoader>());
    }

    public Fsm Fsm { get { return bl.battleManagerFSM.Fsm; } }
    public string State { get { return Fsm.ActiveStateName; } set { Fsm.ActiveStateName = value; } }
    public InBattleMovementAnimations PlayerMover { get { return bl.playerBattleMoveAnimScript; } }
    public InBattleMovementAnimations EnemyMover { get { return bl.enemyBattleMoveAnimScript; } }

    /// <summary>Steps until the code sends one of the events (counting from the last one taken) and returns it.</summary>
    public string Await(params string[] events)
    {
        string found = null;
        Assert.True(Host.StepUntil(() => (found = Next(events)) != null, 3000), "none of " + string.Join(", ", events) + " was sent");
        return found;
    }

    string Next(string[] events)
    {
        for (int i = seen; i < Fsm.SentEvents.Count; i++)
            if (Array.IndexOf(events, Fsm.SentEvents[i]) >= 0) { seen = i + 1; return Fsm.SentEvents[i]; }
        return null;
    }

    /// <summary>Fade-in START, the countdown's START, the first turn: ends in "Player Turn".</summary>
    public void Begin()
    {
        Idle(bl.playerAnimator);
        Idle(bl.enemyAnimator);
        Await("START");
        bl.Countdown();
        Await("START");
        NextTurn();
    }

    /// <summary>"Prepare Turn": PrepareTurn; on the player's side CheckCC and "Player Turn" (CAN'T ATTACK when stunned).</summary>
    public string NextTurn()
    {
        State = "Prepare Turn";
        bl.PrepareTurn();
        if (Await("PLAYER TURN", "ENEMY TURN") == "ENEMY TURN") return "ENEMY TURN";
        State = "Check CC";
        bl.CheckCC();
        if (Await("READY", "CAN'T ATTACK") != "READY") return "CAN'T ATTACK";
        PlayerTurn();
        return "PLAYER TURN";
    }

    void PlayerTurn()
    {
        State = "Player Turn";
        bl.EnableClick(true);
        bl.EnableCardBlink();
    }

    /// <summary>A player's click on a card; on CLICK the FSM flips it and adds it to the combo. Returns NEXT CARD or ATTACK.</summary>
    public string Flip(int card)
    {
        bl.cartas[card].GetComponent<CardManager>().OnClick();
        Await("CLICK");
        State = "Flip";
        bl.VoltearCarta(bl.battleManagerFSM.FsmVariables.FindFsmInt("CurrentCard").Value, bl.battleManagerFSM.FsmVariables.FindFsmInt("ClickedSkill").Value);
        bl.AddSkillToCombo(bl.battleManagerFSM.FsmVariables.FindFsmInt("CurrentCard").Value, bl.battleManagerFSM.FsmVariables.FindFsmInt("ClickedSkill").Value);
        string e = Await("NEXT CARD", "ATTACK");
        if (e == "NEXT CARD") PlayerTurn();
        return e;
    }

    /// <summary>
    /// The attack after ATTACK: each queued skill walks, swings and hits as its animations do, the
    /// player walks back, the turn ends. Returns what EndTurn sends (NEXT TURN, WIN or LOSE).
    /// </summary>
    public string Attack()
    {
        State = "Attack";
        bl.EnableClick(false);
        bl.Attack();
        Await("DO ATTACK");
        State = "Check Attacks";
        bl.CheckPossibleAttacks();
        Await("ATTACK");
        while (true)
        {
            State = "Do Attack";
            bl.DoAttack();
            if (Await("DO ATTACK", "TURN ENDED") == "TURN ENDED") break;
            State = "PlayerAnimationWait";
            Move(bl.playerAnimator, PlayerMover, bl.playerAnimator.GetInteger("Destination"));
            new ReadyToAttack().OnStateEnter(bl.playerAnimator, default, 0);
            Await("READY TO ATTACK");
            while (bl.playerAnimator.GetBool("Attack"))
            {
                new AttackDone().OnStateEnter(bl.playerAnimator, default, 0);
                if (!bl.playerAnimator.GetBool("Attack")) { Await("READY"); bl.StartCoroutine(bl.RangedWait()); }
                if (bl.applySkillRanged) { PlayerMover.Projectile(0); Host.StepUntil(() => !PlayerMover.projectileExists); }
                else PlayerMover.Hit();
                EnemyReacts();
            }
            Await("READY");
            State = "Next Skill";
            bl.NextSkill();
            Await("ATTACK");
        }
        State = "PlayerAnimationWait";
        Move(bl.playerAnimator, PlayerMover, bl.playerAnimator.GetInteger("Destination"));
        Await("MOVEMENT END");
        Idle(bl.playerAnimator);
        return EndTurn();
    }

    /// <summary>The enemy's turn after ENEMY TURN: anti-spam check, EnemyAttack, its walk, hit and walk back; returns what EndTurn sends.</summary>
    public string EnemyTurn()
    {
        State = "Anti Spam";
        bl.AntiSpamCheck();
        if (Await("NEXT TURN", "DO ANTISPAM") == "DO ANTISPAM")
        {
            State = "Anti Spam Animation";
            AntiSpamEnd clip = new AntiSpamEnd();
            clip.OnStateEnter(bl.enemyAnimator, default, 0);
            Host.StepSeconds(1.5f); // the clip plays while the discarded cards fall
            clip.OnStateExit(bl.enemyAnimator, default, 0);
            Await("ANTISPAM END");
            State = "Cards Appear";
            bl.AppearDiscardedCards();
            bl.StartCoroutine(bl.CardAppearAnimationEnd());
            Await("READY");
        }
        State = "Enemy Attack";
        bl.EnemyAttack();
        Await("NEXT TURN");
        State = "EnemyAnimationWait";
        Animator a = bl.enemyAnimator;
        new IdleReady().OnStateExit(a, default, 0);
        if (a.triggers.Remove("Attack"))
        {
            new StartMovement { destination = StartMovement.Destination.FromInitialToClose }.OnStateEnter(a, default, 0);
            Host.StepUntil(() => EnemyMover.position == InBattleMovementAnimations.Position.Close);
            EnemyMover.Hit();
            Await("MOVEMENT END");
            new StartMovement { destination = StartMovement.Destination.FromCloseToInitial }.OnStateEnter(a, default, 0);
            Host.StepUntil(() => EnemyMover.position == InBattleMovementAnimations.Position.Initial);
        }
        else if (a.triggers.Remove("RangedAttack"))
        {
            EnemyMover.ProjectileEnemy(0.2f);
            Await("MOVEMENT END");
        }
        else if (a.triggers.Remove("Buff"))
        {
            EnemyMover.MoveEntity(3); // the buff clip's closing event: a walk of no length back to the start reports MOVEMENT END
            Await("MOVEMENT END");
        }
        Idle(a);
        if (bl.playerAnimator.triggers.Remove("Damage")) Idle(bl.playerAnimator);
        return EndTurn();
    }

    /// <summary>"Turn End": ReadyToNextTurn, then EndTurn on END EVENT.</summary>
    public string EndTurn()
    {
        State = "Turn End";
        bl.StartCoroutine(bl.ReadyToNextTurn());
        Await("END EVENT");
        bl.EndTurn();
        return Await("NEXT TURN", "WIN", "LOSE", "PLAYER TURN TUTORIAL");
    }

    /// <summary>A move state: StartMovement plays routes 0-2, the clip's MoveEntity event routes 3-4; steps until it arrives.</summary>
    void Move(Animator a, InBattleMovementAnimations mover, int destination)
    {
        if (destination < 0) return;
        new IdleReady().OnStateExit(a, default, 0);
        if (destination <= 2) new StartMovement { destination = (StartMovement.Destination)destination }.OnStateEnter(a, default, 0);
        else mover.MoveEntity(destination);
        var to = destination == 1 || destination == 3 ? InBattleMovementAnimations.Position.Initial
            : destination == 4 ? InBattleMovementAnimations.Position.Middle : InBattleMovementAnimations.Position.Close;
        Assert.True(Host.StepUntil(() => mover.position == to, 600), "the battler did not arrive");
    }

    /// <summary>The enemy's damage or dodge clip ends back in Idle.</summary>
    void EnemyReacts()
    {
        Animator a = bl.enemyAnimator;
        if (a.triggers.Remove("Damage")) { new IdleReady().OnStateExit(a, default, 0); Idle(a); }
        if (a.GetBool("Dodge")) new RemoveDodge().OnStateEnter(a, default, 0);
    }

    static void Idle(Animator a) { new IdleReady().OnStateEnter(a, default, 0); }

    /// <summary>
    /// The player's special-skill clips: UseItem's GetItem and Use events throw the potion (its
    /// flight ends the clip); Concentration's event applies the buff.
    /// </summary>
    public void SpecialClip()
    {
        if (bl.playerAnimator.triggers.Remove("UseItem"))
        {
            PlayerMover.GetItem();
            PlayerMover.Use();
            Assert.True(Host.StepUntil(() => bl.canClick, 600), "the potion did not land");
        }
        else if (bl.playerAnimator.triggers.Remove("Concentration")) PlayerMover.ApplyBuff();
    }

    // ---------------------------------------------------------------- the end of a battle and the tutorial

    /// <summary>The "Win" state: Win counts the rewards up until READY (the player then taps on to LoadBattleSelect).</summary>
    public void Win()
    {
        State = "Win";
        bl.Win();
        Await("READY");
    }

    /// <summary>A finger lifts; the FSM's tutorial states call Touch every frame.</summary>
    public void Tap()
    {
        Input.AddTouch(new Touch { phase = TouchPhase.Ended });
        Host.Step();
        bl.Touch();
    }

    /// <summary>The tutorial texts the player tapped past, in order.</summary>
    public readonly List<string> Shown = new List<string>();

    /// <summary>Waits until the next tutorial text is whole (and its arrow up, unless the step has none), then taps.</summary>
    public void Read(bool arrow = true)
    {
        TMP_Text t = bl.infoMainText;
        string last = Shown.Count > 0 ? Shown[Shown.Count - 1] : null;
        Assert.True(Host.StepUntil(() => bl.infoMain.activeSelf && t.text != last && t.maxVisibleCharacters == t.textInfo.characterCount
            && (!arrow || bl.textArrow.activeSelf), 600), "the tutorial text did not finish");
        Host.StepSeconds(0.3f);
        Shown.Add(t.text);
        Tap();
    }

    /// <summary>Turns a card once the tutorial lets the player click.</summary>
    string TapCard(int card)
    {
        Assert.True(Host.StepUntil(() => bl.canClick && State == "Player Turn", 600), "the tutorial did not let the player click");
        return Flip(card);
    }

    /// <summary>
    /// The tutorial battle as a player follows it, up to TUTO INSTA WIN: taps past each text, turns
    /// the cards it points at, attacks, turns a free combo, then drinks the potion it offers.
    /// </summary>
    public void Tutorial()
    {
        Begin();                                         // Countdown starts the tutorial
        Read();                                          // Welcome
        Assert.Equal("NEXT CARD", TapCard(0));
        Read();
        Assert.Equal("ATTACK", TapCard(1));
        Read();                                          // no pair: the step sends DO ATTACK
        Assert.Equal("PLAYER TURN TUTORIAL", Attack());
        NextTurn();
        Assert.Equal("NEXT CARD", TapCard(5));
        Read();
        Assert.Equal("NEXT CARD", TapCard(0));           // the pair
        Read();                                          // a free combo
        for (int c = 1; TapCard(c) == "NEXT CARD"; c = c == 4 ? 6 : c + 1) { }
        Assert.Equal("PLAYER TURN TUTORIAL", Attack());
        NextTurn();
        Read();                                          // the enemy's blow, then the special skill
        Read();
        Assert.True(Host.StepUntil(() => bl.canClick, 600));
        bl.SpecialSkillClick(0);
        bl.playerCursor.GetComponent<SpecialSkillData>().MouseUp();
        Assert.Contains("UseItem", bl.playerAnimator.triggers);
        SpecialClip();
        Read();                                          // the effect
        Read(false);                                     // victory
        Await("TUTO INSTA WIN");
    }
}

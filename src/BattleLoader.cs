/*
 * Sets up the card-battle scene and runs its clock. Awake publishes this component to the
 * PlayMaker global "BattleLoader" and reads the troop and battleback ids from the tagged Database
 * object. It then finds scene objects by walking every child transform and matching tags, and
 * fills the card, turn and helper lists. It also writes localized texts and the experience bar,
 * and finally calls LoadAll. Update advances the timer while startTime is set and neither side is
 * dead, stepping the star rank down through timeRanks. LoadAll runs LoadBattle and LoadCartas only
 * while loadBattle is set, then clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System.Linq;
using UnityEngine.SceneManagement;
using HutongGames.PlayMaker;
using System;

public partial class BattleLoader : MonoBehaviour
{
	#region Types
	//Buffs//
	private const int BUFF_DEAD = 0;
	private const int BUFF_STUN = 1;
	private const int BUFF_PHYSICAL_DEF_UP = 2;
	private const int BUFF_PHYSICAL_DEF_DOWN = 3;
	private const int BUFF_MAGIC_DEF_UP = 4;
	private const int BUFF_MAGIC_DEF_DOWN = 5;
	private const int BUFF_PHYSICAL_UP = 6;
	private const int BUFF_PHYSICAL_DOWN = 7;
	private const int BUFF_MAGIC_UP = 8;
	private const int BUFF_MAGIC_DOWN = 9;
	private const int BUFF_REGENERATING = 10;
	private const int BUFF_DRAINING = 11;
	private const int BUFF_CRITICAL = 12;
	private const int BUFF_SECOND_CHANCE = 13;
	private const int BUFF_FROZEN = 14;
	private const int BUFF_EVASIVE = 15;
	private const int BUFF_BARRIER = 16;
	private const int BUFF_M_BARRIER = 17;
	private const int BUFF_CARD_REVEAL = 18;
	/// <summary>
	/// Attack outcome codes. They are separate from the buff indices above, so DEAD here is 2 while
	/// BUFF_DEAD is 0.
	/// </summary>
	private const int HIT = 0;
	private const int DODGE = 1;
	private const int DEAD = 2;

	public int applySkill;
	public bool applySkillRanged;
	public int applySkillTimes;
	public int applySkillAttack;
	public int attackShockwaveFix;
	public int attackNumber;
	public int attackShockwaveFix2;
	public bool startTime;
	public GameObject readyRoot;
	public List<int> possibleSkillAttacks;
	public int sAEIndex;
	public bool loadBattle;
	public int miss;

	#endregion

	/*DATABASE*/
	public int troopId;
	public int battlebackId;
	[HideInInspector] public string weaponTag = string.Empty;
	[HideInInspector] public string armorTag = string.Empty;
	public GameObject Database;
	public GameDatabase databaseScript;
	public BetweenScenes betweenScenes;
	public bool isTutorial;
	private int playerAttack;
	private int playerArmor;

	public GameObject pairMessage;

	/*COMBATE*/
	public GameObject charLevelText;
	public GameObject textArrow;
	private float playerCombatTextHeight = -125f;
	private float combatTextDepth = 4000f;
	public List<int> combo;
	public List<int> flippedCards;
	private List<int> manualDiscardCards;
	public List<int> skillCombo;
	public Sprite playerFace;
	public Sprite enemyFace;

	/*ATAQUES DE PERSONAJES*/
	public bool nextAttack;
	public List<SkillAttack> skillAttack;

	/*TURNOS*/	
	public List<int> turnTable;

	/*TURNOS ENEMIGOS*/
	public List<int> enemySkillRatings;
	public List<int> possibleSkills;
	public List<int> excludedEnemySkills;
	
	/*ESPECIALES*/
	public List<int> focusedCards;
	public List<int> repeatedCards;
	public int battleStartEvents;
	public List<int> battleStartIndex;
	public int battleAtWinEvents;
	public List<int> battleAtWinIndex;
	public int battleAtLoseEvents;
	public List<int> battleAtLoseIndex;
	public int battleByEnemyEvents;
	public List<int> battleByEnemyIndex;
	public int battleByPlayerEvents;
	public List<int> battleByPlayerIndex;
	public int battleBeforeEnemyDiesEvents;
	public List<int> battleBeforeEnemyDiesIndex;
	public bool enemyFinished;
	public bool enemyDead;
	public int battleBeforePlayerDiesEvents;
	public List<int> battleBeforePlayerDiesIndex;
	public bool playerFinished;
	public bool playerDead;

	/*Buffs Y Debuffs*/
	public List<Buffs> playerBuffs;
	public List<Buffs> enemyBuffs;
	public bool applyBuff;
	public GameObject buffPrefab;
	public bool lastTicAnim;
	public GameObject damageTextPrefab;

	/*JUGADOR*/
	public GameObject playerCursor;
	public GameObject secondChanceWindow;
	public int clicks;
	public int nextTurn;
	public int playerCurrentHP;
	public int playerMaxHP;
	public int playerTurnCount;
	public int enemyTurnCount;
	public BarManager playerHpBarManager;

	/*BATALLA*/
	public int enemyCurrentHP;
	public int enemyMaxHP;
	public BarManager enemyHpBarManager;
	public bool canClick;
	public bool specialCardClicked;
	private Vector2 enemyNumbersXY = Vector2.zero;
	private float HpNumbersSpeed = 0.5f;
	private float barReactionSpeed = 0.25f;
	private float barFillSpeed = 0.5f;
	private Transform[] battleGameObjects;
	public PlayMakerFSM battleManagerFSM;
	public GlobalFunctions gfunctions;
	public GameObject rendersRoot;
	public SpriteRenderer battlebackSprite;
	public GameObject UIRoot;
	public GameObject playerRoot;
	public GameObject enemyRoot;
	public GameObject infoCombo;
	public GameObject infoMain;
	public TMP_Text infoMainText;
	public GameObject blackScreen;
	public GameObject[] cardAnnounceSlot;
	public GameObject tablero;
	public GameObject turnRoot;
	public GameObject[] turns;
	public GameObject[] cartas;
	public GameObject timerGO;
	public TMP_Text timerText;
	public TMP_Text rankText;
	/// <summary>
	/// Starts at 3 because Update tests timeRanks[rank + 1], so the first threshold checked is
	/// timeRanks[4], the same value Awake shows beside the "5" label. It falls by one each time a
	/// threshold is passed and ends at -1.
	/// </summary>
	private int rank = 3;

	/*UI - JUGADOR*/
	public Image playerSprite;
	public TMP_Text playerName;
	public GameObject playerHP;
	public Image playerHpBar;
	public GameObject playerBattler;
	public Renderer playerBattlerMaterial;
	public Color playerInitialColor;
	public GameObject playerBuffsUI;
	public GameObject playerDebuffsUI;
	public int playerTurnPriority;
	public Animator playerAnimator;
	public GameObject playerTarget;
	public GameObject playerCombatText;
	public TMP_Text playerHpNumbers;
	public InBattleMovementAnimations playerBattleMoveAnimScript;

	/*UI - ENEMIGO*/
	public Image enemySprite;
	public TMP_Text enemyName;
	public GameObject enemyHP;
	public Image enemyHpBar;
	public GameObject enemyBattler;
	public Renderer enemyBattlerMaterial;
	public Color enemyInitialColor;
	public GameObject enemyBuffsUI;
	public GameObject enemyDebuffsUI;
	public int enemyTurnPriority;
	public Animator enemyAnimator;
	public GameObject enemyTarget;
	public int enemySkill;
	public GameObject enemyCombatText;
	public TMP_Text enemyHpNumbers;
	public InBattleMovementAnimations enemyBattleMoveAnimScript;

	/*SKILLS ESPECIALES*/
	public GameObject specialSkillGO;	

	//BattleEnd//
	public GameObject rewards;
	public TMP_Text rewardsHeaderText;
	public TMP_Text goldText; 
	public TMP_Text expText;
	public TMP_Text levelText;
	public TMP_Text curExpText; 
	public GameObject loot;
	private int currentExp;	
	private int expToLevel;	
	private int charLevel;
	private int offExp;

	/*TIME RANK*/
	private int[] timeRanks;

	/*GAME CONTROL*/
	private bool attacking;
	
	/*TUTORIAL*/
	public List<TutoStrings> tutoStrings;

	#region Particles
	
	public GameObject leechProjectile;

	public GameObject healParticle;
	#endregion

	/*BUFFWINDOW*/
	public GameObject buffWindow;

	// Exit window -- pause screen
	public GameObject exitWindow;
	public GameObject pauseSreen;

	/*CARDS SFX*/
	private SoundEffect sE;
	public AudioClip dashSound;
	public AudioClip discardCardSound;
	public AudioClip volteoSound;
	public AudioClip pairSound;
	public AudioClip superComboSound;
	public AudioClip readySound;
	public AudioClip goSound;
	public AudioClip missSound;

	private float timer = 0;
	private int minutes;
	/// <summary>
	/// Whole seconds since the clock started, not the seconds part of the clock. At 125.7 s this is
	/// 125 while minutes is 2.
	/// </summary>
	public int seconds;

	/*TUTORIAL*/
	private int tutoStringIndex;

	private int normalSskill;

	/*CO*/
	IEnumerator pairAnnounceCo;
	IEnumerator sSCo1;
	IEnumerator sSCo2;

	/*STARS*/
	public bool expReady;
	public bool starReady;
	private int starsToFill;
	IEnumerator starCo;
	private int starCounter;
	public int activeSpecialSkill;
	public int activeSpecialSkillCd;
	public GameObject ssBlock;
	
	private bool cardAppear;
	private bool touch;

	/*BSM*/
	public GameObject bgm;
	public GameObject se;
	public AudioClip fanfare;

	#region Awake
	void Awake() 
	{
		// Stores this component in the PlayMaker global object variable "BattleLoader", so FSMs
		// that read that global get this instance.
		FsmObject sharedBattleLoader = FsmVariables.GlobalVariables.FindFsmObject("BattleLoader");
		sharedBattleLoader.Value = this;

		// Everything below reads from the Database object's GameDatabase and BetweenScenes
		// components. The troop and battleback ids come from BetweenScenes.
		Database = GameObject.FindWithTag("Database");
		databaseScript = Database.GetComponent<GameDatabase>();
		betweenScenes = Database.GetComponent<BetweenScenes>();

		troopId = betweenScenes.troop;
		battlebackId = betweenScenes.battleback;

		battleManagerFSM = GetComponent<PlayMakerFSM>();
		gfunctions = GetComponent<GlobalFunctions>();
		// Passing true includes inactive children, so tagged objects that start hidden are still
		// found by the loop below.
		battleGameObjects = GetComponentsInChildren<Transform>(true);
		// Twelve card slots for the 3 x 4 board, as many as the rows times columns in the loop below.
		cartas = new GameObject[12];
		// The sound effect player is taken from the main camera.
		sE = Camera.main.GetComponent<SoundEffect>();
		manualDiscardCards = new List<int>();
		// Five announce slots, filled below from the first child of the InfoCombo object, which
		// needs at least five children.
		cardAnnounceSlot = new GameObject[5];

		xMuteBGM(betweenScenes.bgmMuted);
		xMuteSE(betweenScenes.seMuted);

		// Every transform is tested against every tag. If several objects share a tag, the last
		// one visited is the one kept.
		foreach (Transform t in battleGameObjects)
		{
			//OBTENER OBJETOS//

			/*ROOTS*/
			if (t.tag == "RendersRoot")
				rendersRoot = t.gameObject;
			if (t.tag == "UIRoot")
				UIRoot = t.gameObject;
			if (t.tag == "PlayerBattle")
				playerRoot = t.gameObject;
			if (t.tag == "PlayerHP")
				playerHP = t.gameObject;
			if (t.tag == "EnemyBattle")
				enemyRoot = t.gameObject;
			if (t.tag == "EnemyHP")
				enemyHP = t.gameObject;
			if (t.tag == "Tablero")
				tablero = t.gameObject;
			if (t.tag == "Turn")
				turnRoot = t.gameObject;
			if (t.tag == "InfoMain")
			{
				infoMain = t.gameObject;
				infoMainText = infoMain.GetComponentInChildren<TMP_Text>();
			}
			if (t.tag == "InfoCombo")
			{
				infoCombo = t.gameObject;
				
				for (int i = 0; i < cardAnnounceSlot.Length; i++)
				{
					cardAnnounceSlot[i] = infoCombo.transform.GetChild(0).transform.GetChild(i).gameObject;
				}
			}
			if (t.tag == "EnemyBattler")
			{
				enemyBattler = t.gameObject;
				//Instantiate Enemy
				Instantiate(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemyDisplay, enemyBattler.transform.GetChild(0).transform);
				enemyBattlerMaterial = enemyBattler.transform.GetChild(0).GetComponent<Renderer>();
				enemyAnimator = enemyBattler.GetComponentInChildren<Animator>();
				enemyBattleMoveAnimScript = enemyBattler.GetComponentInChildren<InBattleMovementAnimations>();

				// Only the direct children of the first grandchild are searched. The last one
				// tagged "Target" becomes the enemy target.
				foreach (Transform tar in enemyBattler.transform.GetChild(0).transform.GetChild(0).transform )
				{
					if (tar.gameObject.tag == "Target")
						enemyTarget = tar.gameObject;
				}
			}
			if (t.tag == "PlayerBattler")
			{
				playerBattler = t.gameObject;
				playerBattlerMaterial = playerBattler.transform.GetChild(0).GetComponent<Renderer>();
				playerAnimator = playerBattler.GetComponentInChildren<Animator>();
				playerBattleMoveAnimScript = playerBattler.GetComponentInChildren<InBattleMovementAnimations>();

				// Same target search as for the enemy, over the player battler's first grandchild.
				foreach (Transform tar in playerBattler.transform.GetChild(0).transform.GetChild(0).transform )
				{
					if (tar.gameObject.tag == "Target")
						playerTarget = tar.gameObject;
				}
			}
			if (t.tag == "PlayerBuffs")
			{
				// The first child holds the buff icons and the second the debuff icons; the enemy
				// side below uses the same layout.
				playerBuffsUI = t.GetChild(0).gameObject;
				playerDebuffsUI = t.GetChild(1).gameObject;
			}
			if (t.tag == "EnemyBuffs")
			{
				enemyBuffsUI = t.GetChild(0).gameObject;
				enemyDebuffsUI = t.GetChild(1).gameObject;
			}
			if (t.tag == "PlayerCombatText")
				playerCombatText = t.gameObject;
			if (t.tag == "EnemyCombatText")
				enemyCombatText = t.gameObject;
			if (t.tag == "BlackScreen")
				blackScreen = t.gameObject;
			if(t.tag == "Rewards")
			{
				rewards = t.gameObject;
				rewardsHeaderText = rewards.transform.GetChild(0).GetComponent<TMP_Text>();
				goldText = rewards.transform.GetChild(1).GetComponent<TMP_Text>();
				expText = rewards.transform.GetChild(2).GetComponent<TMP_Text>();
				levelText = rewards.transform.GetChild(3).GetChild(1).GetComponent<TMP_Text>();
				curExpText = rewards.transform.GetChild(3).GetChild(2).GetComponent<TMP_Text>();
				// Child 4 of Rewards is skipped. The loot object is child 5, and child 6 holds the
				// loot caption set further down.
				loot = rewards.transform.GetChild(5).gameObject;
			}							
			if (t.tag == "SpecialSkills")
			{
				specialSkillGO = t.gameObject;
			}
		}

		/*EQUIPAR SKILLS ESPECIALES*/		
		if (databaseScript.gameCharacters[1].equippedSkills[5].lockedSkill == false)
		{
			specialSkillGO.transform.GetChild(0).gameObject.active = true;
			specialSkillGO.transform.GetChild(0).GetComponent<Image>().sprite = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill].skillImage;
		}
		if (databaseScript.gameCharacters[1].equippedSkills[6].lockedSkill == false)
		{
			specialSkillGO.transform.GetChild(1).gameObject.active = true;
			specialSkillGO.transform.GetChild(1).GetComponent<Image>().sprite = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[6].equippedSkill].skillImage;
		}


		/*TIEMPO INGAME*/
		timerGO = UIRoot.transform.GetChild(1).gameObject;
		timerText = timerGO.transform.GetChild(0).GetComponent<TMP_Text>();
		rankText = timerGO.transform.GetChild(1).GetComponent<TMP_Text>();
		
		//Load Cards references//
		int index = 0;
		// Cards are stored row by row, so the slot at row x, column y ends up at index x * 4 + y.
		// For example, row 2, column 1 is index 9. Each card is the second child of its board
		// cell.
		for (int x = 0; x < 3; x++) // Rows (3)
		{
			for (int y = 0; y < 4; y++) // Columns (4)
			{
				cartas[index] = tablero.transform.GetChild(0).GetChild(x).GetChild(y).GetChild(1).gameObject;
				index++;
			}
		}

		/*Skill Combo Var*/
		for (int i = 0; i<5; i++)
		{
			skillCombo.Add(0);
		}

		/*TURNOS*/
		for (int i = 0; i < 5; i++)
		{
			turnTable.Add(0);
		}
		// One zero per card, giving twelve entries in repeatedCards.
		for (int i = 0; i < cartas.Count(); i++)
		{
			repeatedCards.Add(0);
		}

		/*BATALLA*/		
		battlebackSprite = rendersRoot.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();

		// The starting sprite color is saved for the player and, below, for the enemy.
		playerSprite = playerRoot.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
		playerInitialColor = playerSprite.color;
		playerName = playerRoot.transform.GetChild(1).GetChild(1).GetComponent<TMP_Text>();
		playerHpBar = playerHP.transform.GetChild(0).GetComponent<Image>();
		playerHpBarManager = playerHP.transform.GetChild(0).GetComponent<BarManager>();
		playerHpNumbers = playerHP.transform.GetChild(0).transform.GetChild(0).GetComponent<TMP_Text>();
		// Both turn counters start at zero for the battle.
		playerTurnCount = 0;

		enemySprite = enemyRoot.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
		enemyInitialColor = enemySprite.color;
		enemyName = enemyRoot.transform.GetChild(1).GetChild(1).GetComponent<TMP_Text>();
		enemyHpBar = enemyHP.transform.GetChild(0).GetComponent<Image>();
		enemyHpBarManager = enemyHP.transform.GetChild(0).GetComponent<BarManager>();
		enemyHpNumbers = enemyHP.transform.GetChild(0).transform.GetChild(0).GetComponent<TMP_Text>();
		enemyTurnCount = 0;

		/*STARS*/
		turns = new GameObject[turnRoot.transform.childCount];
		for (int i = 0; i < turnRoot.transform.childCount; i++)
		{
			turns[i] = turnRoot.transform.GetChild(i).gameObject;
		}

		/*ExpLogic and display*/
		charLevel = databaseScript.gameCharacters[1].level;
		if (charLevel != 10)
		{
			currentExp = databaseScript.gameCharacters[1].exp;
			expToLevel = databaseScript.gameCharacters[1].expLvl[databaseScript.gameCharacters[1].level - 1];
		}		

		/*TIME RANK*/
		timeRanks = new int[5];
		for (int i = 0; i < 5; i++)
		{			
			timeRanks[i] = databaseScript.troops[troopId].timeRank[i];			
		}
		// The format items 00 and 01 are indexes 0 and 1, padded to two digits. For timeRanks[4] =
		// 95, 95 / 60 = 1 and 95 - 60 = 35, which prints "01:35".
		rankText.text = "<color=white>" + "5" + "</color=white>" + "<sprite=0> " +
			string.Format("{00:00}:{01:00}", (timeRanks[4] / 60), (timeRanks[4] - (timeRanks[4] / 60) * 60));		

		// Language 1 picks the English strings and any other value the Spanish ones. Only the
		// Spanish branch rewrites the exit window's question and button texts.
		if (databaseScript.systemOptions.language == 1)
		{
			charLevelText.GetComponent<TMP_Text>().text = "Lv: " + databaseScript.gameCharacters[1].level;
			levelText.text = "Lv. " + databaseScript.gameCharacters[1].level;

			rewards.transform.GetChild(6).GetChild(0).GetComponent<TMP_Text>().text = "Loot";
			rewardsHeaderText.text = "Victory";
			pauseSreen.transform.GetChild(0).GetComponent<TMP_Text>().text = "Game Paused";
		}
		else
		{
			charLevelText.GetComponent<TMP_Text>().text = "Nv: " + databaseScript.gameCharacters[1].level;
			levelText.text = "Nv. " + databaseScript.gameCharacters[1].level;

			rewards.transform.GetChild(6).GetChild(0).GetComponent<TMP_Text>().text = "Botín";
			rewardsHeaderText.text = "Victoria";
			pauseSreen.transform.GetChild(0).GetComponent<TMP_Text>().text = "Juego en pausa";
			exitWindow.transform.GetChild(0).GetComponent<TMP_Text>().text = "¿Volver al menú principal?";
			exitWindow.transform.GetChild(1).GetChild(0).GetComponent<TMP_Text>().text = "Cancelar";
			exitWindow.transform.GetChild(2).GetChild(0).GetComponent<TMP_Text>().text = "Salir";
		}

		// At the cap, the experience text is cleared and the bar is drawn full instead of being
		// computed.
		if (charLevel == 10)
		{
			curExpText.text = string.Empty;
			rewards.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 1;
		}
		else
		{
			curExpText.text = currentExp + " / " + expToLevel;
			// 100f makes the division floating point. For example, 30 / 120 gives 25, and dividing
			// by 100 gives a fill of 0.25.
			rewards.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (100f * currentExp / expToLevel) / 100f;
		}
		

		// The battle music clip comes from the troop, and the camera's AudioSource is enabled
		// after the clip is assigned.
		Camera.main.GetComponent<AudioSource>().clip = databaseScript.troops[troopId].bgm;
		Camera.main.GetComponent<AudioSource>().enabled = true;

		// Runs last, after every reference, list and text above has been set.
		LoadAll();
	}
	#endregion

	#region Update
	void Update()
	{
		// The clock only moves once startTime is set, and it stops as soon as either side is
		// marked dead.
		if (startTime && !enemyDead && !playerDead)
		{
			timer += Time.deltaTime;
			minutes = Mathf.FloorToInt(timer / 60);
			// The cast truncates toward zero, matching the floor used for minutes because the
			// timer never goes negative.
			seconds = (int)timer;

			// As rank falls from 3 to 0, the threshold checked moves from timeRanks[4] to
			// timeRanks[1]. Passing one lowers the star count shown and shows the next threshold's
			// time. For example, at rank 3, going past timeRanks[4] shows "4" in yellow with the
			// time in timeRanks[3], and rank becomes 2.
			if (seconds > timeRanks[rank + 1])
			{
				// At rank -1 the index is 0. Once timeRanks[0] is passed, the label shows one star
				// with no time and is rewritten on every later frame.
				if(rank != -1)
				{
					string num = string.Empty;
					switch (rank)
					{
						case 4:
							num = "5";
							break;
						case 3:
							rankText.color = Color.yellow;
							num = "4";
							break;
						case 2:
							rankText.color = Color.green;
							num = "3";
							break;
						case 1:
							rankText.color = Color.cyan;
							num = "2";
							break;
						case 0:
							rankText.color = Color.grey;
							num = "1";
							break;
					}                    
                    rankText.text = "<color=white>"+num+"</color=white>"+"<sprite=0> " +
						string.Format("{00:00}:{01:00}",(timeRanks[rank] / 60),(timeRanks[rank] - (timeRanks[rank] / 60) * 60));
					rank--;
				}
				else
				{
					rankText.text = "<color=white>1</color=white><sprite=0> -- : --";
					rankText.color = Color.grey;
				}

			}

			// The seconds shown are the remainder within the minute. At 125.7 s, minutes is 2 and
			// floor(125.7 - 120) is 5, which prints "02:05".
			timerText.text = string.Format("{00:00}:{01:00}", minutes,Mathf.FloorToInt(timer - minutes * 60));
		}
	}
	#endregion

	private void LoadAll()
	{
		// The flag makes this load run once. It is cleared afterwards, so a second call does
		// nothing until loadBattle is set again.
		if (loadBattle)
		{
			LoadBattle();
			// The cards are loaded after the battle, with the current miss value passed in.
			LoadCartas(miss);
			loadBattle = false;
		}
	}
}

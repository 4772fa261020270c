/*
 * Runs the stage-select hub scene: choosing a battle stage with left and right arrows, sliding
 * between the battle, equipment and shop panels, showing the status, battle-info and skill-info
 * windows, editing equipped skill cards, a first-run tutorial, sound toggles and scene fades.
 * Player data is read and written through the GameDatabase and BetweenScenes components found in
 * Awake, and dB.gameCharacters[1] is the character throughout. Start relies on Awake having cached
 * those references; it draws the saved stage, language, cards and header, fades in and, on a new
 * game, starts the tutorial coroutine chain. Most UI is reached by fixed child indices under
 * inspector-assigned roots, so reordering those hierarchies changes what each call touches. The
 * flags lockClick and cantClick gate panel slides and stage changes while their coroutines run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Expects a SoundEffect component on the same object; its se AudioSource prefab is cloned by every
/// Play method and by FadeOutBattle.
/// </summary>
public class InitializeBattleSelect : MonoBehaviour {

    public GameObject leaderboard;
    public GameObject blackScreen;
    /// <summary>
    /// Image on blackScreen. The three fade coroutines lerp its color toward alphaColor or
    /// blackColor, and their loops end only when the color equals the target.
    /// </summary>
    private Image image;
    public Color alphaColor;
    public Color blackColor;
    public GameObject BattleBack;
    public GameObject rightButton;
    public GameObject leftButton;
    public GameObject titleText;
    public GameObject changeWeapon;
    public GameObject changeArmor;
    public GameObject playerStatWindow;
    public GameObject headerStatusWindow;
    private TMP_Text clearText;
    private Color colorRankS;
    private Image stageImage;
    public GameDatabase dB;
    public BetweenScenes betweenScenes;
    /// <summary>
    /// Index of the last entry in dB.battlebacks (Count - 1), not the count; stage navigation wraps
    /// between 0 and this value.
    /// </summary>
    public int maxStages;
    /// <summary>
    /// Index into dB.battlebacks shown now; UpdateBattleBack copies it into
    /// betweenScenes.battleback.
    /// </summary>
    public int currentStage;
    private GameObject SceneRoot;
    public GameObject BattleMenu;
    public GameObject EquipMenu;
    public GameObject ShopMenu;
    public GameObject equipButton;
    public Sprite[] equipButtonFace;
    public GameObject battleButton;
    public GameObject shopButton;
    public GameObject battleInfoWindow;
    public GameObject optionsWindow;
    public GameObject selectLanguageWindow;
    public GameObject header;
    private Vector3 shopButtonPos;
    private Vector3 equipButtonPos;
    /// <summary>
    /// Distance between neighbouring panels. At rest Equip sits at -panelDisplaceX, Battle at 0 and
    /// Shop at +panelDisplaceX, and OpenPanel shifts all three by this amount.
    /// </summary>
    public float posButtOffset;
    private float moveSpeed = 0.5f;
    public float panelDisplaceX;
    /// <summary>
    /// True while Equip or Shop is centred. OpenPanel flips it before the slide starts, and
    /// MovePanelTo reads it when the slide ends to decide whether to hide the side panels.
    /// </summary>
    public bool onSideMenu;
    /// <summary>
    /// Set by OpenPanel and cleared by MovePanelTo when a slide ends, so a panel request made
    /// during a slide is ignored.
    /// </summary>
    private bool lockClick;
    /// <summary>
    /// Badges by index as CheckNewStuff sets them: 0 for anything new, 1 and 2 for new top and
    /// special skills, 3 and 4 for new weapons and armor, 6 and 5 for the skills in special slots 5
    /// and 6.
    /// </summary>
    public GameObject[] newGOs;
    public GameObject player3d;
    public GameObject skillEditorRoot;
    public GameObject skillMenu;
    private SmoothFollow sMFollow;
    private SkillMenuData sMData;
    /// <summary>
    /// Row the skill editor works on: true for the top row (equipped slots 0 to 4), false for the
    /// special row (slots 5 and 6).
    /// </summary>
    public bool selectedTop;
    public GameObject[] skillSelectors;
    public Sprite[] selectionArrows;
    public GameObject[] topSkills;
    public GameObject[] specSkills;
    public GameObject skillStatsWindow;
    public GameObject unequippedSkillsRoot;
    public GameObject unequippedSkillPrefab;
    /// <summary>
    /// True between UseSkill and CancelUseSkill; while set, tapping an equipped slot in
    /// ShowCardMenu places the lifted card there instead of opening the menu.
    /// </summary>
    public bool usingSkill;
    /// <summary>
    /// Alpha that EndarkSkillHolder gives the inactive row, its cards and its selector frame; the
    /// active row gets alpha 1.
    /// </summary>
    private float endark = 0.4f;
    /// <summary>
    /// Local Y under skillEditorRoot where UseSkill parks the lifted card.
    /// </summary>
    private float useSkillY = -205f;
    public Vector3 usePos;
    /// <summary>
    /// The card UseSkill moved out of the unequipped list; CancelUseSkill destroys it.
    /// </summary>
    private GameObject usingCardGO;
    /// <summary>
    /// Learned skills of the selected kind that are in no equipped slot, sorted by skillOrder.
    /// LoadUnequippedSkills rebuilds it, and ShowUnequippedCardMenu reads it by the same index as
    /// the card that was clicked.
    /// </summary>
    private List<LearnedSkills> unequippedSkills;
    /// <summary>
    /// Rest positions of the editor rows, taken in Start before UseSkill can move them to usePos;
    /// CancelUseSkill puts them back.
    /// </summary>
    private Vector3 startTopPos;
    private Vector3 startSpecPos;
    private WeaponsToSell wTSell;
    private ArmorsToSell aTSell;
    private WeaponAndArmor wAndA;
    public GameObject[] gearRoot;
    /// <summary>
    /// Local Y values for cards in the unequipped list: raised when selected, lowered otherwise.
    /// menuY is where the skill menu sits below a selected card.
    /// </summary>
    private float selectedY = 117f;
    private float unselectedY = -20.5f;
    private float menuY = -175f;
    public GameObject gearStatsWindow;
    public Sprite[] statsSprites;
    public GameObject textBox;
    private TMP_Text boxText;
    private GameObject textArrow;
    /// <summary>
    /// Each entry pairs text components with one string per language; SetLanguage writes
    /// locale[language] into every one of them.
    /// </summary>
    public List<InitializeBattleSelectStrings> translatables;

    /// <summary>
    /// One tutorial page: tutoStrings holds the page in each language, indexed by
    /// dB.systemOptions.language. The list below is indexed by tutoStringIndex, 0 to 3.
    /// </summary>
    [System.Serializable]
    public class TutoStrings { 
        public string name;
        [TextArea]
        public string[] tutoStrings;
    }
    public List<TutoStrings> tutoStrings;
    public GameObject clickBlock;
    public GameObject tutoClicks;
    public GameObject playerModel;
    private SoundEffect sE;
    public AudioClip cancelEffect;
    public AudioClip moneySound;
    public AudioClip weaponSound;
    public AudioClip armorSound;
    public AudioClip shuffleSound;
    public AudioClip battleSound;
    /// <summary>
    /// Set by TouchTuto when a single touch ends. Each tutorial coroutine that waits on it clears
    /// it after reading, so one tap advances one step.
    /// </summary>
    private bool touch;
    /// <summary>
    /// Current tutorial page, 0 to 3. Each highlight coroutine loops while this holds its page, and
    /// ArrowNextText advances it.
    /// </summary>
    private int tutoStringIndex;
    /// <summary>
    /// True while a stage change animates, from ChangeBattleback until the end of DisplaceMap. It
    /// blocks further stage changes and OpenBattleInfo, and ActiveStar waits on it.
    /// </summary>
    private bool cantClick;
    public GameObject exitWindow;

    /// <summary>
    /// Caches scene references by tag and child index before any Start runs. It also applies the
    /// saved mute flags, so the option toggles and mixers match the save from the first frame.
    /// </summary>
    private void Awake() {
        image = blackScreen.GetComponent<Image>();
        dB = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        betweenScenes = dB.GetComponent<BetweenScenes>();
        stageImage = BattleBack.GetComponent<Image>();
        SceneRoot = GameObject.FindGameObjectWithTag("Root");
        sE = GetComponent<SoundEffect>();
        equipButtonPos = equipButton.transform.localPosition;
        shopButtonPos = shopButton.transform.localPosition;
        sMFollow = skillMenu.GetComponent<SmoothFollow>();
        sMData = skillMenu.GetComponent<SkillMenuData>();
        wAndA = GameObject.FindWithTag("EquipRoot").GetComponent<WeaponAndArmor>();
        wTSell = GameObject.FindWithTag("WeaponsToSell").GetComponent<WeaponsToSell>();
        aTSell = GameObject.FindWithTag("ArmorsToSell").GetComponent<ArmorsToSell>();
        // Child 0 of the text box is its TMP text and child 1 the continue arrow; TutoTextArrow
        // relies on this order.
        boxText = textBox.transform.GetChild(0).GetComponent<TMP_Text>();
        textArrow = textBox.transform.GetChild(1).gameObject;
        //Music
        xMuteBGM(betweenScenes.bgmMuted);
        xMuteSE(betweenScenes.seMuted);
    }

    void Start () {
        // Count - 1 keeps maxStages a valid index; for example, seven battlebacks give 6.
        maxStages = dB.battlebacks.Count-1;
        currentStage = betweenScenes.battleback;
        stageImage.sprite = dB.battlebacks[currentStage].battleback;
        CheckNewStuff();
        //Language stuff
        SetLanguage(dB.systemOptions.language);
        // Fills the main-screen card rows (editor false) from the equipped slots.
        LoadCards(false);
        // Created before any call to LoadUnequippedSkills, which starts by clearing it.
        unequippedSkills = new List<LearnedSkills>();
        // Captured before UseSkill can move the editor rows, so CancelUseSkill has the original
        // positions.
        startTopPos = topSkills[1].transform.localPosition;
        startSpecPos = specSkills[1].transform.localPosition;
        UpdateNameAndLevel();
        // Sets the sprite, title, troop, stars and arrows for the saved stage, and writes
        // currentStage back into betweenScenes.
        UpdateBattleBack();
        StartCoroutine(FadeIn(0.75f));
        ShopMenu.SetActive(false);
        EquipMenu.SetActive(false);
        //Tutorial
        if (!betweenScenes.noNewGame) {
            tutoClicks.SetActive(true);
            betweenScenes.noNewGame = true;
            betweenScenes.Save(betweenScenes.slot);
            StaticFunctions.BlockClick(clickBlock, textBox);
            // Two chains start together. TutoTextArrow shows the pages, and RightArrowHighlight
            // pulses the right arrow, then the shop and equip buttons, each while tutoStringIndex
            // is on its page.
            StartCoroutine(TutoTextArrow(1.25f, 0.02f));
            StartCoroutine(RightArrowHighlight(1.5f));
        } 
  
    }

    /// <summary>
    /// Records a tap only when exactly one touch is present and it has just ended; multi-touch or a
    /// touch still in progress leaves touch unchanged. Mouse input is not checked here.
    /// </summary>
    public void TouchTuto() {
        if (Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                touch = true;
            }
        }
    }

    /// <summary>
    /// Shows tutorial page tutoStringIndex. Pages 1 to 3 first resize and move the box, then the
    /// text is revealed one character every revealDelay seconds, and a tap during the reveal shows
    /// it all. Pages 0 to 2 then hand over to ArrowNextText, page 3 to EndTutorial.
    /// </summary>
    IEnumerator TutoTextArrow(float delay, float revealDelay) {
        if (tutoStringIndex == 1) {
            textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(1350, 275);
            textBox.transform.localPosition = new Vector3(-264, -450, 0);
            boxText.GetComponent<RectTransform>().sizeDelta = new Vector2(1150, 185);
            boxText.GetComponent<RectTransform>().transform.localPosition = new Vector3(-55, 137.5f, 0);
            textArrow.GetComponent<TextArrowIdle>().initPos = new Vector3(620, 40, 0);
            textArrow.GetComponent<TextArrowIdle>().lastPos = new Vector3(620, 50, 0);
            StartCoroutine(StaticFunctions.AppearWindow(textBox));
        }
        if (tutoStringIndex == 2) {
            textBox.transform.localPosition = new Vector3(264, -400, 0);
            StartCoroutine(StaticFunctions.AppearWindow(textBox));
        }
        if (tutoStringIndex == 3) {
            textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(1800, 275);
            textBox.transform.localPosition = new Vector3(0, -350, 0);
            boxText.GetComponent<RectTransform>().sizeDelta = new Vector2(1695, 175);
            boxText.alignment = TextAlignmentOptions.Center;
            boxText.fontSizeMax = 100;
            textArrow.GetComponent<TextArrowIdle>().initPos = new Vector3(832, -60, 0);
            textArrow.GetComponent<TextArrowIdle>().lastPos = new Vector3(832, -66, 0);
            StartCoroutine(StaticFunctions.AppearWindow(textBox));
        }
        // Text is picked by page and language; maxVisibleCharacters 0 hides it until the reveal
        // loop starts.
        boxText.text = tutoStrings[tutoStringIndex].tutoStrings[dB.systemOptions.language];
        boxText.maxVisibleCharacters = 0;
        int visibleCount = 0;
        boxText.maxVisibleCharacters = visibleCount;
        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }
        // The box starts hidden on page 0, so the first page activates it here after the delay.
        if (textBox.activeSelf == false) {
            textBox.SetActive(true);
            StartCoroutine(StaticFunctions.AppearWindow(textBox));
        }

        // ForceMeshUpdate makes TMP parse the new text now, so characterCount is valid this frame.
        boxText.ForceMeshUpdate();
        int totalVisibleCharacters = boxText.textInfo.characterCount;
        int counter = 0;

        while (!touch) {
            // counter runs 0, 1, 2 and so on, and the loop breaks when it reaches
            // totalVisibleCharacters, so the modulo never wraps. With 40 characters and
            // revealDelay 0.02 the full page takes about 0.8 s.
            visibleCount = counter % (totalVisibleCharacters + 1);

            boxText.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

            if (visibleCount >= totalVisibleCharacters) {
                boxText.maxVisibleCharacters = totalVisibleCharacters;
                break;
            }
            counter += 1;

            yield return new WaitForSeconds(revealDelay);
        }
        // Clears a tap used to skip the reveal, so it does not also advance the page.
        touch = false;
        boxText.maxVisibleCharacters = totalVisibleCharacters;
        if (tutoStringIndex != 3) {
            textArrow.SetActive(true);
            StartCoroutine(ArrowNextText(0.25f, true));
        } else {
            StartCoroutine(EndTutorial());
        }
  
    }

    /// <summary>
    /// Waits for the tap after the last page, then hides the box and turns off the click blocker
    /// and the tutorial tap catcher.
    /// </summary>
    IEnumerator EndTutorial() {
        while (!touch) {
            yield return 0;
        }
        touch = false;
        StartCoroutine(StaticFunctions.Disappear(textBox.transform));
        clickBlock.SetActive(false);
        tutoClicks.SetActive(false);
    }

    /// <summary>
    /// After the optional delay, waits for a tap, hides the arrow, advances the page when next is
    /// true and calls TutoTextArrow again with no delay.
    /// </summary>
    IEnumerator ArrowNextText(float delay, bool next) {
        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }
        while (!touch) {
            yield return 0;
        }
        touch = false;
        textArrow.SetActive(false);
        if (next) {
            tutoStringIndex += 1;
        }       
        StartCoroutine(TutoTextArrow(0, 0.02f));

    }

    /// <summary>
    /// Pulses the right arrow to 1.5 times its scale and back while page 0 is shown. Each half
    /// takes about a third of a second, because i grows by three times the frame time. When the
    /// page changes it hands over to ShopIntro.
    /// </summary>
    IEnumerator RightArrowHighlight(float delay) {
        rightButton.SetActive(true);
        float i = 0;
        Transform arrowT = rightButton.transform;
        Vector3 initScale = arrowT.localScale;
        Vector3 pressScale = arrowT.localScale * 1.5f;
        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }
        // The page is checked only between pulses, so a page change lets the current pulse finish
        // and the arrow ends at its starting scale.
        while (tutoStringIndex == 0) {
            //Press
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 3f;
                arrowT.localScale = Vector3.Lerp(initScale, pressScale, i);
                yield return 0;
            }
            //Up
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 3f;
                arrowT.localScale = Vector3.Lerp(pressScale, initScale, i);
                yield return 0;
            }
               
            yield return 0;
        }
        StartCoroutine(ShopIntro());
    }
    /// <summary>
    /// Same pulse on the shop button for page 1, then hands over to EquipIntro.
    /// </summary>
    IEnumerator ShopIntro() {
        float i = 0;
        Transform shopT = shopButton.transform;
        Vector3 initScale = shopT.localScale;
        Vector3 pressScale = shopT.localScale * 1.5f;
        while (tutoStringIndex == 1) {
            //Press
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 3f;
                shopT.localScale = Vector3.Lerp(initScale, pressScale, i);
                yield return 0;
            }
            //Up
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 3f;
                shopT.localScale = Vector3.Lerp(pressScale, initScale, i);
                yield return 0;
            }

            yield return 0;
        }
        StartCoroutine(EquipIntro());
    }
    /// <summary>
    /// Pulses the equip button while page 2 is shown; the chain ends here because page 3 has no
    /// highlight.
    /// </summary>
    IEnumerator EquipIntro() {
        float i = 0;
        Transform equipT = equipButton.transform;
        Vector3 initScale = equipT.localScale;
        Vector3 pressScale = equipT.localScale * 1.5f;
        while (tutoStringIndex == 2) {
            //Press
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 3f;
                equipT.localScale = Vector3.Lerp(initScale, pressScale, i);
                yield return 0;
            }
            //Up
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 3f;
                equipT.localScale = Vector3.Lerp(pressScale, initScale, i);
                yield return 0;
            }
            yield return 0;
        }
    }



    /// <summary>
    /// Stores the language index in systemOptions and writes each translatable text. It then has
    /// WeaponAndArmor and both shop lists rebuild their entries in the new language.
    /// </summary>
    public void SetLanguage(int language) {
        dB.systemOptions.language = language;
        for (int a = 0; a < translatables.Count; a++) {
            for (int b = 0; b < translatables[a].textComponent.Count; b++) {
                // Every component in one entry gets the same string, so locale needs an entry for
                // each language index in use.
                translatables[a].textComponent[b].text = translatables[a].locale[language];
            }
            
        }
        wAndA.ReloadGear();
        wTSell.LoadWeaponShop();
        aTSell.LoadArmorShop();
    }

    /// <summary>
    /// Writes the name, level label and experience bar into both the header and the status window,
    /// which share the same child layout.
    /// </summary>
    void UpdateNameAndLevel() {
        header.transform.GetChild(0).GetComponent<TMP_Text>().text = dB.gameCharacters[1].name;
        headerStatusWindow.transform.GetChild(0).GetComponent<TMP_Text>().text = dB.gameCharacters[1].name;
        // Language 0 labels the level 'Nv.'; any other language uses 'Lv.'.
        if (dB.systemOptions.language == 0) {
            header.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = "Nv. " + dB.gameCharacters[1].level;
            headerStatusWindow.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = "Nv. " + dB.gameCharacters[1].level;
        } else {
            header.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = "Lv. " + dB.gameCharacters[1].level;
            headerStatusWindow.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = "Lv. " + dB.gameCharacters[1].level;
        }
        
        // At level 10 the bar is drawn full and expLvl is not read.
        if (dB.gameCharacters[1].level == 10) {
            header.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = 1;
            headerStatusWindow.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = 1;
        } else {
            // exp*100/need/100 reduces to exp/need: with 30 exp and expLvl[level-1] of 120 the bar
            // fills to 0.25. expLvl is indexed by level - 1, so level 1 reads entry 0.
            header.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = (((float)dB.gameCharacters[1].exp * 100 / (float)dB.gameCharacters[1].expLvl[dB.gameCharacters[1].level - 1]) / 100);
            headerStatusWindow.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = (((float)dB.gameCharacters[1].exp * 100 / (float)dB.gameCharacters[1].expLvl[dB.gameCharacters[1].level - 1]) / 100);
        }

    }

    /// <summary>
    /// Waits until cantClick clears before turning on the star's animator, so the star animation
    /// starts only after the stage slide has finished.
    /// </summary>
    IEnumerator ActiveStar(int star) {
        Transform tT = titleText.transform.GetChild(0).transform;
        while (cantClick) {
            yield return 0;
        }
        tT.transform.GetChild(star).transform.GetChild(0).GetComponent<Animator>().enabled = true;
    }

    void CheckStages() {
        // A received rank r lights r + 1 of the five title stars, clamped at 0. Rank -1 or -2
        // lights none, and rank 2 lights three.
        int litStars = betweenScenes.receivedRanks[betweenScenes.battleback] + 1;
        if (litStars < 0) {
            litStars = 0;
        }
        // All five stars are reset first, so stars from the previous stage do not stay lit.
        for (int i = 0; i < 5; i++) {
            titleText.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
            titleText.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<Animator>().enabled = false;
        }

        for (int i = 0; i < litStars; i++) {
            titleText.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
        }

        if (betweenScenes.lastRank < 0) {
            betweenScenes.lastRank = 0;
        }
        // Animators are queued for all five; stars left inactive above do not show.
        for(int i = 0; i < 5; i++) {
            StartCoroutine(ActiveStar(i));
        }

        // Stage 0 has no left arrow, although ChangeBattleback itself can wrap to the left.
        if (currentStage == 0) {
            leftButton.SetActive(false);
        } else {
            leftButton.SetActive(true);
        }
        // On the last stage the right arrow is hidden, and the leaderboard appears only once
        // rankScore[6] is positive. On other stages the right arrow appears only if the current
        // stage has a received rank of 0 or more.
        if (currentStage == maxStages) {
            rightButton.SetActive(false);
            if (betweenScenes.rankScore[6] > 0) {
                leaderboard.SetActive(true);
            }
        } else {
            leaderboard.SetActive(false);
            if (betweenScenes.receivedRanks[currentStage] > -1) {
                rightButton.SetActive(true);
            } else {
                rightButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Slides the three side-by-side panels: 0 brings Equip to the centre, 2 brings Shop. If a side
    /// panel is already centred, either value slides everything back to the battle panel. lockClick
    /// and the click blocker stay on until the MovePanelTo coroutines finish; other panel values
    /// start no slide.
    /// </summary>
    public void OpenPanel(int panel) {
        if (!lockClick) {
            lockClick = true;
            StaticFunctions.BlockClick(clickBlock, tutoClicks);
            switch (panel) {
                
                case (0): //Open Equip
                    if (!onSideMenu) {
                        EquipMenu.SetActive(true);
                        // With panelDisplaceX 1920: Equip moves from -1920 to 0, Battle from 0 to
                        // 1920 and Shop from 1920 to 3840.
                        StartCoroutine(MovePanelTo(EquipMenu, new Vector3(0, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(BattleMenu, new Vector3(panelDisplaceX, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(ShopMenu, new Vector3(panelDisplaceX*2, 0, 0), moveSpeed));
                        onSideMenu = true;
                    } else {
                        StartCoroutine(MovePanelTo(EquipMenu, new Vector3(-panelDisplaceX, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(BattleMenu, new Vector3(0, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(ShopMenu, new Vector3(panelDisplaceX, 0, 0), moveSpeed));
                        onSideMenu = false;

                    }
                    break;

                case (2): //Open Shop
                    if (!onSideMenu) {
                        ShopMenu.SetActive(true);
                        StartCoroutine(MovePanelTo(EquipMenu, new Vector3(-panelDisplaceX*2, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(BattleMenu, new Vector3(-panelDisplaceX, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(ShopMenu, new Vector3(0, 0, 0), moveSpeed));
                        onSideMenu = true;
                    } else {
                        StartCoroutine(MovePanelTo(EquipMenu, new Vector3(-panelDisplaceX, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(BattleMenu, new Vector3(0, 0, 0), moveSpeed));
                        StartCoroutine(MovePanelTo(ShopMenu, new Vector3(panelDisplaceX, 0, 0), moveSpeed));
                        onSideMenu = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Button entry point; ChangeBattleback ignores the request while cantClick is set.
    /// </summary>
    public void BattleBackChange(bool right) {
        StartCoroutine(ChangeBattleback(right));
    }

    /// <summary>
    /// Applies currentStage to the background, title and betweenScenes, picks the troop for that
    /// stage, then refreshes the stars and arrows. A stage index outside 0 to 6 keeps the previous
    /// troop.
    /// </summary>
    private void UpdateBattleBack() {
        stageImage.sprite = dB.battlebacks[currentStage].battleback;
        // ToBattle sets no stage or troop itself, so the values written here are the last ones
        // stored before the Battle scene loads.
        betweenScenes.battleback = currentStage;
        titleText.GetComponent<TMP_Text>().text = dB.battlebacks[currentStage].name[dB.systemOptions.language];
        switch (currentStage) {
            case (0): //Field
                betweenScenes.troop = 3;
                break;
            case (1): //Forest
                betweenScenes.troop = 0;
                break;
            case (2): //Enchanted forest
                betweenScenes.troop = 4;
                break;
            case (3): //Desert
                betweenScenes.troop = 1;
                break;
            case (4): //Rocky caves
                betweenScenes.troop = 5;
                break;
            case (5): //Ruins
                betweenScenes.troop = 6;
                break;
            case (6): //Final
                betweenScenes.troop = 7;
                break;
            default:
                break;
        }
        CheckStages();
    }

    /// <summary>
    /// Fills the battle-info window for betweenScenes.battleback and shows it; ignored while a
    /// stage change is animating. The enemy image and stats come from dB.enemies[troop], the name
    /// and rewards from dB.troops[troop].
    /// </summary>
    public void OpenBattleInfo() {
        if(!cantClick) {
            StaticFunctions.BlockClick(clickBlock, battleInfoWindow);
            int troop = betweenScenes.troop;
            battleInfoWindow.transform.GetChild(2).GetComponent<Image>().sprite = dB.enemies[troop].enemyImage;
            battleInfoWindow.transform.GetChild(0).GetComponent<TMP_Text>().text = dB.battlebacks[betweenScenes.battleback].name[dB.systemOptions.language];
            // Rank -2 shows the enemy as a black silhouette with '????' for name, HP and armor;
            // any other rank reveals them.
            if (betweenScenes.receivedRanks[betweenScenes.battleback] == -2) {
                battleInfoWindow.transform.GetChild(2).GetComponent<Image>().color = new Color(0,0,0,1);
                battleInfoWindow.transform.GetChild(2).transform.GetChild(0).GetComponent<TMP_Text>().text = "????";
                battleInfoWindow.transform.GetChild(2).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TMP_Text>().text = "????";
                battleInfoWindow.transform.GetChild(2).transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TMP_Text>().text = "????";
        } else {

                battleInfoWindow.transform.GetChild(2).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                battleInfoWindow.transform.GetChild(2).transform.GetChild(0).GetComponent<TMP_Text>().text = dB.troops[troop].name[dB.systemOptions.language];
                battleInfoWindow.transform.GetChild(2).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TMP_Text>().text = dB.enemies[troop].maxHP.ToString();
                battleInfoWindow.transform.GetChild(2).transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TMP_Text>().text = dB.enemies[troop].physicalArmor.ToString();
            }

            // A best time of 0 is treated as no time recorded.
            if (betweenScenes.rankScore[betweenScenes.battleback] == 0) {
                battleInfoWindow.transform.GetChild(3).transform.GetChild(0).GetComponent<TMP_Text>().text = "-- : --";
            } else {
                // Whole seconds are split into minutes and remainder: 125 gives 2 and 5, formatted
                // as '02:05'.
                battleInfoWindow.transform.GetChild(3).transform.GetChild(0).GetComponent<TMP_Text>().text = string.Format("{00:00}:{01:00}", (betweenScenes.rankScore[betweenScenes.battleback] / 60), (betweenScenes.rankScore[betweenScenes.battleback] - (betweenScenes.rankScore[betweenScenes.battleback] / 60) * 60));
            }

            // One row per reward tier. Each row starts greyed with its marker hidden, and row 0
            // shows no time target.
            for (int i = 0; i < battleInfoWindow.transform.GetChild(1).childCount; i++) {
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.troops[troop].rewards[i].gold.ToString();
            battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().color = new Color(0.5f, .5f, .5f, 1);
            battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.troops[troop].rewards[i].exp.ToString();
            battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>().color = new Color(0.5f, .5f, .5f, 1);
            if (i == 0) {
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(4).GetComponent<TMP_Text>().text = "-- : --";
            } else {
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(4).GetComponent<TMP_Text>().text = string.Format("{00:00}:{01:00}", (dB.troops[troop].timeRank[i] / 60), (dB.troops[troop].timeRank[i] - (dB.troops[troop].timeRank[i] / 60) * 60));
            }
            
            battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
                int rewardObjectId = dB.troops[troop].rewards[i].rewardObjectId;
                // Reward icon by type: 0 none, 1 the weapon image, 2 the armor image, 3 and 4 the
                // card back dB.dorsoCarta. All are tinted black until earned.
                switch (dB.troops[troop].rewards[i].objectRewardType) {
                    case (0):
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
                        break;
                    case (1):
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(true);
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().sprite = dB.weapons[rewardObjectId].weaponImage;
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
                    break;
                    case (2):
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(true);
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().sprite = dB.armors[rewardObjectId].armorImage;
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
                    break;
                    case (3):
                    case (4):
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(true);
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().sprite = dB.dorsoCarta;
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(26, 30);
                    break;
            }
            // Tiers up to the received rank count as earned: rank 2 lights rows 0, 1 and 2, and
            // rank -1 or -2 lights none. Earned card rewards replace the card back with the skill
            // image.
            if (i <= betweenScenes.receivedRanks[betweenScenes.battleback]) {
                    battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().color = new Color(1, 1, 1, 1);
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>().color = new Color(1, 1, 1, 1);
                battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                if (dB.troops[troop].rewards[i].objectRewardType >= 3) {
                        battleInfoWindow.transform.GetChild(1).transform.GetChild(i).transform.GetChild(3).GetComponent<Image>().sprite = dB.skills[rewardObjectId].skillImage;
                    }
                }
            }
            
            // Stage 0 uses a compact layout. The best time and enemy stats are hidden, and in each
            // of the five rows columns 1 to 4 are hidden, leaving column 0 as the loop above set
            // it.
            if (betweenScenes.battleback == 0) {
            battleInfoWindow.transform.GetChild(3).gameObject.SetActive(false);
                battleInfoWindow.transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
                for (int i = 0; i < 5; i++) {
                    for (int i2 = 0; i2 < 5; i2++) {
                        if (i2 != 0) {
                            battleInfoWindow.transform.GetChild(1).GetChild(i).GetChild(i2).gameObject.SetActive(false);
                        }
                    }
                }
                battleInfoWindow.GetComponent<RectTransform>().sizeDelta = new Vector2(1500, 900);
                battleInfoWindow.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(250, 25);
                battleInfoWindow.transform.GetChild(0).transform.localPosition = new Vector3(0, 330, 0);
                battleInfoWindow.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(225, 125);
                battleInfoWindow.transform.GetChild(1).transform.localPosition = new Vector3(0, 262, 0);
                battleInfoWindow.transform.GetChild(2).transform.localPosition = new Vector3(0, 112, 0);
                battleInfoWindow.transform.GetChild(2).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(850, 100);
                battleInfoWindow.transform.GetChild(4).GetComponent<RectTransform>().sizeDelta = new Vector2(250, 75);
                battleInfoWindow.transform.GetChild(4).transform.localPosition = new Vector3(-350, -300, 0);
                battleInfoWindow.transform.GetChild(5).GetComponent<RectTransform>().sizeDelta = new Vector2(250, 75);
                battleInfoWindow.transform.GetChild(5).transform.localPosition = new Vector3(350, -300, 0);
            } else {
            // Other stages use the full layout. Columns 1, 2 and 4 are shown again, while columns
            // 0 and 3 keep the state the reward loop gave them.
            battleInfoWindow.GetComponent<RectTransform>().sizeDelta = new Vector2(1820, 1050);
                battleInfoWindow.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(325, 25);
                battleInfoWindow.transform.GetChild(0).transform.localPosition = new Vector3(0, 392, 0);
                battleInfoWindow.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(250, 125);
                battleInfoWindow.transform.GetChild(1).transform.localPosition = new Vector3(-197, 317, 0);
                battleInfoWindow.transform.GetChild(2).transform.localPosition = new Vector3(639, 320, 0);
                battleInfoWindow.transform.GetChild(2).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(400, 100);
                battleInfoWindow.transform.GetChild(4).GetComponent<RectTransform>().sizeDelta = new Vector2(290, 75);
                battleInfoWindow.transform.GetChild(4).transform.localPosition = new Vector3(0, -367, 0);
                battleInfoWindow.transform.GetChild(5).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 75);
                battleInfoWindow.transform.GetChild(5).transform.localPosition = new Vector3(639, -367, 0);

                battleInfoWindow.transform.GetChild(3).gameObject.SetActive(true);
                battleInfoWindow.transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
                for (int i = 0; i < 5; i++) {
                    for (int i2 = 0; i2 < 5; i2++) {
                        if (i2 != 0 && i2 != 3) {
                            battleInfoWindow.transform.GetChild(1).GetChild(i).GetChild(i2).gameObject.SetActive(true);
                        }
                    }
                }
            }
            battleInfoWindow.SetActive(true);
            StartCoroutine(StaticFunctions.AppearWindow(battleInfoWindow));
        }
    }

    public void OpenOptions() {
        optionsWindow.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(optionsWindow));
        StaticFunctions.BlockClick(clickBlock, optionsWindow);
    }

    public void OpenLanguageWindow() {
        selectLanguageWindow.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(selectLanguageWindow));
        StaticFunctions.BlockClick(clickBlock, selectLanguageWindow);
    }

    /// <summary>
    /// Hides the language window without animation and hands the click blocker back to the options
    /// window, which stays open underneath.
    /// </summary>
    public void CloseLanguageWindow() {
        selectLanguageWindow.SetActive(false);
        StaticFunctions.BlockClick(clickBlock, optionsWindow);
    }



    /// <summary>
    /// Blocks input; FadeOutBattle then plays the battle sound, fades to black and loads the Battle
    /// scene.
    /// </summary>
    public void ToBattle() {
        StaticFunctions.BlockClick(clickBlock, blackScreen);
        StartCoroutine(FadeOutBattle(0.75f));
        
    }

    /// <summary>
    /// Saves the slot before a 0.5 s fade; BackToMainMenu fades for 1 s and does not save.
    /// </summary>
    public void ToMainMenu() {
        betweenScenes.Save(betweenScenes.slot);
        StartCoroutine(FadeOutMainMenu(0.5f));
    }

    /// <summary>
    /// Labels each stat with its value: HP is base plus gear HP, and attack and protection come
    /// from the equipped weapon and armor entries. Language 1 gets English labels, any other
    /// Spanish.
    /// </summary>
    public void OpenPlayerStatWindow() {
        StaticFunctions.BlockClick(clickBlock, playerStatWindow);
        string text = string.Empty;

        if (dB.systemOptions.language == 1) {
            text = "HP";
        } else {
            text = "HP";
        }
        playerStatWindow.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>().text = text + " (" + (dB.gameCharacters[1].baseHp + dB.gameCharacters[1].gearHp) + ")";

        if (dB.systemOptions.language == 1) {
            text = "Attack";
        } else {
            text = "Ataque";
        }
        playerStatWindow.transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = text + " (" + dB.weapons[dB.gameCharacters[1].equippedWeapon].physicalAttack + ")";          //Attack

        if (dB.systemOptions.language == 1) {
            text = "Protection";
        } else {
            text = "Protección";
        }
        playerStatWindow.transform.GetChild(1).transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>().text = text + " (" + dB.armors[dB.gameCharacters[1].equippedArmor].physicalArmor + ")";      //Armor

        playerStatWindow.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(playerStatWindow));
    }

    /// <summary>
    /// Fills the header status window: face by equipped armor, experience text, equipped weapon and
    /// armor, gold, star total, cards owned out of maxCards, and the same three stats as the stat
    /// window.
    /// </summary>
    public void OpenStatusWindow() {
        StaticFunctions.BlockClick(clickBlock, headerStatusWindow);

        // faceImage is indexed by equippedArmor - 1, so armor id 1 picks the first face.
        headerStatusWindow.transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = dB.gameCharacters[1].faceImage[dB.gameCharacters[1].equippedArmor - 1];
        // At level 10 the experience text is left blank, matching the full bar drawn by
        // UpdateNameAndLevel.
        if (dB.gameCharacters[1].level == 10) {
            headerStatusWindow.transform.GetChild(1).transform.GetChild(2).GetComponent<TMP_Text>().text = string.Empty;
        } else {
            headerStatusWindow.transform.GetChild(1).transform.GetChild(2).GetComponent<TMP_Text>().text = "" + dB.gameCharacters[1].exp + " / " + dB.gameCharacters[1].expLvl[dB.gameCharacters[1].level - 1];
        }
        
        headerStatusWindow.transform.GetChild(4).transform.GetChild(0).GetComponent<Image>().sprite = dB.weapons[dB.gameCharacters[1].equippedWeapon].weaponImage;
        headerStatusWindow.transform.GetChild(4).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.weapons[dB.gameCharacters[1].equippedWeapon].name[dB.systemOptions.language];
        
        headerStatusWindow.transform.GetChild(5).transform.GetChild(0).GetComponent<Image>().sprite = dB.armors[dB.gameCharacters[1].equippedArmor].armorImage;
        headerStatusWindow.transform.GetChild(5).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.armors[dB.gameCharacters[1].equippedArmor].name[dB.systemOptions.language];
        
        headerStatusWindow.transform.GetChild(6).transform.GetChild(0).GetComponent<TMP_Text>().text = dB.gold.ToString();
        int rankAmount = 0;
        // Only stages with rank 0 or higher add stars, at rank + 1 each. For example, ranks [2, 0,
        // 4] give 3 + 1 + 5 = 9 toward "/ 35".
        for (int i = 0; i < betweenScenes.receivedRanks.Count; i++) {
            if (betweenScenes.receivedRanks[i] > -1) {
                rankAmount = rankAmount + (betweenScenes.receivedRanks[i] + 1);
            }
        }
        headerStatusWindow.transform.GetChild(7).transform.GetChild(1).GetComponent<TMP_Text>().text = rankAmount + " / 35";
        headerStatusWindow.transform.GetChild(8).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.cards + " / " + dB.maxCards;

        headerStatusWindow.transform.GetChild(3).transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>().text = (dB.gameCharacters[1].baseHp + dB.gameCharacters[1].gearHp).ToString();
        headerStatusWindow.transform.GetChild(3).transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.weapons[dB.gameCharacters[1].equippedWeapon].physicalAttack.ToString();
        headerStatusWindow.transform.GetChild(3).transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.armors[dB.gameCharacters[1].equippedArmor].physicalArmor.ToString();

        headerStatusWindow.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(headerStatusWindow));
    }

    /// <summary>
    /// Lerps a panel's local position; rate 1/time makes i reach 1 after about time seconds. When
    /// the slide ends it hides both side panels if none is centred, then releases lockClick and the
    /// click blocker. OpenPanel starts three of these, so the release runs three times.
    /// </summary>
    private IEnumerator MovePanelTo(GameObject target, Vector3 destination, float time) {
        Vector3 startPos = target.transform.localPosition;
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            target.transform.localPosition = Vector3.Lerp(startPos, destination, i);
            yield return 0;
        }
        if (!onSideMenu) {
            ShopMenu.SetActive(false);
            EquipMenu.SetActive(false);
        }
        lockClick = false;
        clickBlock.SetActive(false);
    }

    /// <summary>
    /// With on false, fades the button's alpha to 0 over 0.2 s and deactivates it. With on true,
    /// activates it and fades alpha from 0 to 1. Color.Lerp clamps i, so the loops end once i
    /// passes 1.
    /// </summary>
    private IEnumerator ActiveButton(GameObject button, bool on) {
        float time = 0.2f;
        Image buttonImage = button.GetComponent<Image>();
        Color initColor = buttonImage.color;
        Color buttonAlphaColor = new Color(initColor.r, initColor.g, initColor.b, 0);
        if (!on) {
            float i = 0.0f;
            float rate = 1.0f / time;
            while (buttonImage.color != buttonAlphaColor) {
                i += Time.deltaTime * rate;
                buttonImage.color = Color.Lerp(initColor, buttonAlphaColor, i);
                yield return 0;
            }
            button.SetActive(false);
        } else {
            button.SetActive(true);
            initColor = new Color(initColor.r, initColor.g, initColor.b, 0);
            buttonAlphaColor = new Color(initColor.r, initColor.g, initColor.b, 1);
            float i = 0.0f;
            float rate = 1.0f / time;
            while (buttonImage.color != buttonAlphaColor) {
                i += Time.deltaTime * rate;
                buttonImage.color = Color.Lerp(initColor, buttonAlphaColor, i);
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Fades the black screen from its current color to alphaColor at rate 1/time, then deactivates
    /// it so it no longer covers the UI.
    /// </summary>
    private IEnumerator FadeIn(float time) {
        Color init = image.color;
        float i = 0.0f;
        float rate = 1.0f / time;
        while (image.color != alphaColor) {
            i += Time.deltaTime * rate;
            image.color = Color.Lerp(init, alphaColor, i);
            yield return 0;
        }
        blackScreen.SetActive(false);
    }

    /// <summary>
    /// Plays the battle sound, then waits until that AudioSource object has been destroyed, which
    /// Unity reports as null, before fading to black and loading Battle.
    /// </summary>
    private IEnumerator FadeOutBattle(float time) {
        AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
        aS.clip = battleSound;
        aS.enabled = true;
        blackScreen.SetActive(true);
        Color init = image.color;
        while (aS != null) {
            yield return 0;
        }
        float i = 0.0f;
        float rate = 1.0f / time;
        while (image.color != blackColor) {
            i += Time.deltaTime * rate;
            image.color = Color.Lerp(init, blackColor, i);
            yield return 0;
        }
        SceneManager.LoadScene("Battle"); 
    }

    /// <summary>
    /// Same fade as FadeOutBattle without the sound, then loads MainMenu.
    /// </summary>
    private IEnumerator FadeOutMainMenu(float time) {
        blackScreen.SetActive(true);
        Color init = image.color;
        float i = 0.0f;
        float rate = 1.0f / time;
        while (image.color != blackColor) {
            i += Time.deltaTime * rate;
            image.color = Color.Lerp(init, blackColor, i);
            yield return 0;
        }
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Recomputes every badge from data. All are hidden, then badge 0 and the matching skill or
    /// gear badge light for any new learned skill or inventory item. Badges 6 and 5 follow whether
    /// the skills in special slots 5 and 6 are new.
    /// </summary>
    public void CheckNewStuff () {
        foreach (GameObject go in newGOs) {
            go.SetActive(false);
        }
        for (int i = 0; i < dB.gameCharacters[1].learnedTopSkills.Count; i++) {
            if (dB.gameCharacters[1].learnedTopSkills[i].newSkill) {
                newGOs[0].SetActive(true);
                newGOs[1].SetActive(true);
            }
        }
        for (int i = 0; i < dB.gameCharacters[1].learnedSpecSkills.Count; i++) {
            if (dB.gameCharacters[1].learnedSpecSkills[i].newSkill) {
                newGOs[0].SetActive(true);
                newGOs[2].SetActive(true);
            }
            // Special slot 5 drives badge 6, and slot 6 drives badge 5.
            if (dB.gameCharacters[1].learnedSpecSkills[i].orgSkillID == dB.gameCharacters[1].equippedSkills[5].equippedSkill) {
                if (dB.gameCharacters[1].learnedSpecSkills[i].newSkill) {
                    newGOs[6].SetActive(true);
                } else {
                    newGOs[6].SetActive(false);
                }
            }
            if (dB.gameCharacters[1].learnedSpecSkills[i].orgSkillID == dB.gameCharacters[1].equippedSkills[6].equippedSkill) {
                if (dB.gameCharacters[1].learnedSpecSkills[i].newSkill) {
                    newGOs[5].SetActive(true);
                } else {
                    newGOs[5].SetActive(false);
                }
            }
        }
        for (int i = 0; i < dB.inventory.equipment.Count; i++) {
            if(dB.inventory.equipment[i].newItem == true) {
                newGOs[0].SetActive(true);
                // Any item type other than Weapon lights the armor badge.
                if (dB.inventory.equipment[i].itemType == Equipment.ItemType.Weapon) {
                    newGOs[3].SetActive(true);
                } else {
                    newGOs[4].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// For each weapon row, shows child 2 when the EquipmentButton on child 1 is flagged newItem,
    /// and hides it otherwise.
    /// </summary>
    public void CheckNewWeapon () {
        for (int i = 0; i < gearRoot[0].transform.childCount; i++) {
            if (gearRoot[0].transform.GetChild(i).transform.GetChild(1).GetComponent<EquipmentButton>().newItem) {
                gearRoot[0].transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(true);
            } else {
                gearRoot[0].transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as CheckNewWeapon for the armor list in gearRoot[1].
    /// </summary>
    public void CheckNewArmor () {
        for (int i = 0; i < gearRoot[1].transform.childCount; i++) {
            if (gearRoot[1].transform.GetChild(i).transform.GetChild(1).GetComponent<EquipmentButton>().newItem) {
                gearRoot[1].transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(true);
            } else {
                gearRoot[1].transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets card sprites from the equipped slots: editor false fills the main-screen rows
    /// topSkills[0] and specSkills[0], editor true the editor rows at index 1. Top child i shows
    /// slot i, special child i shows slot i + 5. A locked special slot shows its lock overlay and
    /// dB.skills[1]'s image, and in the editor its ButtonAnim is also flagged locked.
    /// </summary>
    public void LoadCards(bool editor) {
        if(editor == false) {
            for (int i = 0; i < topSkills[0].transform.childCount; i++) {
                topSkills[0].transform.GetChild(i).GetComponent<Image>().sprite = dB.skills[dB.gameCharacters[1].equippedSkills[i].equippedSkill].skillImage;
            }
            for (int i = 0; i < specSkills[0].transform.childCount; i++) {
                if (dB.gameCharacters[1].equippedSkills[i + 5].lockedSkill) {
                specSkills[0].transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
                specSkills[0].transform.GetChild(i).GetComponent<Image>().sprite = dB.skills[1].skillImage;
            } else {
                specSkills[0].transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
                    specSkills[0].transform.GetChild(i).GetComponent<Image>().sprite = dB.skills[dB.gameCharacters[1].equippedSkills[i + 5].equippedSkill].skillImage;
                }
            }
        } else {
            for (int i = 0; i < topSkills[1].transform.childCount; i++) {
                topSkills[1].transform.GetChild(i).GetComponent<Image>().sprite = dB.skills[dB.gameCharacters[1].equippedSkills[i].equippedSkill].skillImage;
            }
            for (int i = 0; i < specSkills[1].transform.childCount; i++) {
                if (dB.gameCharacters[1].equippedSkills[i + 5].lockedSkill) {
                    specSkills[1].transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
                    specSkills[1].transform.GetChild(i).GetComponent<Image>().sprite = dB.skills[1].skillImage;
                specSkills[1].transform.GetChild(i).GetComponent<ButtonAnim>().locked = true;
            } else {
                specSkills[1].transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
                    specSkills[1].transform.GetChild(i).GetComponent<Image>().sprite = dB.skills[dB.gameCharacters[1].equippedSkills[i + 5].equippedSkill].skillImage;
                specSkills[1].transform.GetChild(i).GetComponent<ButtonAnim>().locked = false;
            }
            }
        }
    }

    /// <summary>
    /// Opens the editor on the given row and hides the 3D player. The editor rows are reloaded
    /// before ActiveSkillHolder builds the unequipped list.
    /// </summary>
    public void OpenSkillEditor (bool top) {
        skillEditorRoot.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(skillEditorRoot));
        player3d.SetActive(false);
        LoadCards(true);
        ActiveSkillHolder(top);
        StaticFunctions.BlockClick(clickBlock, skillEditorRoot);
    }

    /// <summary>
    /// Switches the editor to the top or special row. The appear animations play only when the row
    /// actually changes. Dimming, raycast targets, rebuilding the unequipped cards and swapping the
    /// selector arrow sprites run on every call.
    /// </summary>
    public void ActiveSkillHolder(bool top) {
        skillMenu.SetActive(false);
        if (selectedTop != top) {
            StartCoroutine(StaticFunctions.AppearWindow(unequippedSkillsRoot));
            if (top) {
                StartCoroutine(StaticFunctions.AppearWindow(topSkills[1]));
            } else {
                StartCoroutine(StaticFunctions.AppearWindow(specSkills[1]));
            }
        }
        selectedTop = top;
        EndarkSkillHolder(top);
        CardsRaycastTarget(top);
        // DeleteSkills runs before LoadUnequippedSkills so the old cards go; Destroy takes effect
        // at frame end, so both sets are children until then.
        DeleteSkills();
        LoadUnequippedSkills(top);
        if (top) {
            skillSelectors[0].GetComponent<Image>().sprite = selectionArrows[0];
            skillSelectors[1].GetComponent<Image>().sprite = selectionArrows[1];
        } else {
            skillSelectors[0].GetComponent<Image>().sprite = selectionArrows[1];
            skillSelectors[1].GetComponent<Image>().sprite = selectionArrows[0];
        }
    }

    /// <summary>
    /// On the active row the cards receive raycasts and the row background does not. On the other
    /// row it is the reverse, so clicks there hit the background, not a card. Children 0 and 1 of
    /// skillEditorRoot are the top and special rows.
    /// </summary>
    public void CardsRaycastTarget(bool top) {
        if (top) {
            for (int i = 0; i < skillEditorRoot.transform.GetChild(0).transform.childCount; i++) {
                skillEditorRoot.transform.GetChild(0).transform.GetChild(i).GetComponent<Image>().raycastTarget = true;
            }
            skillEditorRoot.transform.GetChild(1).GetComponent<Image>().raycastTarget = true;
            for (int i = 0; i < skillEditorRoot.transform.GetChild(1).transform.childCount; i++) {
                skillEditorRoot.transform.GetChild(1).transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
            }
            skillEditorRoot.transform.GetChild(0).GetComponent<Image>().raycastTarget = false;
        } else {
            for (int i = 0; i < skillEditorRoot.transform.GetChild(1).transform.childCount; i++) {
                skillEditorRoot.transform.GetChild(1).transform.GetChild(i).GetComponent<Image>().raycastTarget = true;
            }
            skillEditorRoot.transform.GetChild(0).GetComponent<Image>().raycastTarget = true;
            for (int i = 0; i < skillEditorRoot.transform.GetChild(0).transform.childCount; i++) {
                skillEditorRoot.transform.GetChild(0).transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
            }
            skillEditorRoot.transform.GetChild(1).GetComponent<Image>().raycastTarget = false;
        }
    }

    /// <summary>
    /// Changes alpha only and keeps each image's RGB. The inactive row, its cards and its selector
    /// frame go to endark, the active ones to 1. The special-slot badges newGOs[5] and [6] follow
    /// the special row.
    /// </summary>
    public void EndarkSkillHolder (bool top) {
        if (top) {
            Color endarkColor;
            endarkColor = skillEditorRoot.transform.GetChild(1).GetComponent<Image>().color;
            skillEditorRoot.transform.GetChild(1).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            for (int i = 0; i < skillEditorRoot.transform.GetChild(1).transform.childCount; i++) {
                endarkColor = skillEditorRoot.transform.GetChild(1).transform.GetChild(i).GetComponent<Image>().color;
                skillEditorRoot.transform.GetChild(1).transform.GetChild(i).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
                skillEditorRoot.transform.GetChild(1).transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            }
            endarkColor = skillSelectors[1].transform.parent.GetComponent<Image>().color;
            skillSelectors[1].transform.parent.GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            endarkColor = newGOs[5].GetComponent<Image>().color;
            newGOs[5].GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            newGOs[5].transform.GetChild(0).GetComponent<TMP_Text>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            newGOs[6].GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            newGOs[6].transform.GetChild(0).GetComponent<TMP_Text>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            endarkColor = skillEditorRoot.transform.GetChild(0).GetComponent<Image>().color;
            skillEditorRoot.transform.GetChild(0).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            for (int i = 0; i < skillEditorRoot.transform.GetChild(0).transform.childCount; i++) {
                endarkColor = skillEditorRoot.transform.GetChild(0).transform.GetChild(i).GetComponent<Image>().color;
                skillEditorRoot.transform.GetChild(0).transform.GetChild(i).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            }
            endarkColor = skillSelectors[0].transform.parent.GetComponent<Image>().color;
            skillSelectors[0].transform.parent.GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
        } else {
            Color endarkColor;
            endarkColor = skillEditorRoot.transform.GetChild(0).GetComponent<Image>().color;
            skillEditorRoot.transform.GetChild(0).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            for (int i = 0; i < skillEditorRoot.transform.GetChild(0).transform.childCount; i++) {
                endarkColor = skillEditorRoot.transform.GetChild(0).transform.GetChild(i).GetComponent<Image>().color;
                skillEditorRoot.transform.GetChild(0).transform.GetChild(i).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            }
            endarkColor = skillSelectors[0].transform.parent.GetComponent<Image>().color;
            skillSelectors[0].transform.parent.GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, endark);
            endarkColor = skillEditorRoot.transform.GetChild(1).GetComponent<Image>().color;
            skillEditorRoot.transform.GetChild(1).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            for (int i = 0; i < skillEditorRoot.transform.GetChild(1).transform.childCount; i++) {
                endarkColor = skillEditorRoot.transform.GetChild(1).transform.GetChild(i).GetComponent<Image>().color;
                skillEditorRoot.transform.GetChild(1).transform.GetChild(i).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
                skillEditorRoot.transform.GetChild(1).transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            }
            endarkColor = skillSelectors[1].transform.parent.GetComponent<Image>().color;
            skillSelectors[1].transform.parent.GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            endarkColor = newGOs[5].GetComponent<Image>().color;
            newGOs[5].GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            newGOs[5].transform.GetChild(0).GetComponent<TMP_Text>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            newGOs[6].GetComponent<Image>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
            newGOs[6].transform.GetChild(0).GetComponent<TMP_Text>().color = new Color(endarkColor.r, endarkColor.g, endarkColor.b, 1);
        }
    }

    /// <summary>
    /// Keeps learned skills of the chosen kind whose orgSkillID is in none of the equipped slots
    /// (both rows are checked), then sorts them by their dB.skills skillOrder. For example, learned
    /// top ids 3, 7 and 9 with 7 equipped give 3 and 9 in skill order.
    /// </summary>
    public void LoadUnequippedSkills(bool top) {
        unequippedSkills.Clear();
        if (top) {
            unequippedSkills = dB.gameCharacters[1].learnedTopSkills.Where(x => !dB.gameCharacters[1].equippedSkills.Any(y => y.equippedSkill == x.orgSkillID)).OrderBy(x => dB.skills[x.orgSkillID].skillOrder).ToList();
        } else {
            unequippedSkills = dB.gameCharacters[1].learnedSpecSkills.Where(x => !dB.gameCharacters[1].equippedSkills.Any(y => y.equippedSkill == x.orgSkillID)).OrderBy(x => dB.skills[x.orgSkillID].skillOrder).ToList();
        }
        CreateUnequippedSkills(top, unequippedSkills, unequippedSkillPrefab, unequippedSkillsRoot);
    }

    /// <summary>
    /// Instantiates one card per listed skill under the root, skipping skills whose dB entry has
    /// skillID 0, and shows a card's child 0 badge when the matching learned entry is new. It first
    /// lights badge newGOs[5] again if the skill in slot 6 is new.
    /// </summary>
    public void CreateUnequippedSkills (bool top, List<LearnedSkills> unequippedSkills, GameObject unequippedSkillPrefab, GameObject unequippedSkillsRoot) {
        for (int i = 0; i < dB.gameCharacters[1].learnedSpecSkills.Count; i++) {
            if (dB.gameCharacters[1].learnedSpecSkills[i].orgSkillID == dB.gameCharacters[1].equippedSkills[6].equippedSkill && dB.gameCharacters[1].learnedSpecSkills[i].newSkill) {
                newGOs[5].SetActive(true);
            }
        }
        for (int i = 0; i < unequippedSkills.Count; i++) {
            if(dB.skills[unequippedSkills[i].orgSkillID].skillID != 0) {
                GameObject unequippedSkill = Instantiate(unequippedSkillPrefab, unequippedSkillsRoot.transform, false);
                unequippedSkill.GetComponent<Image>().sprite = dB.skills[unequippedSkills[i].orgSkillID].skillImage;
                if (top) {
                    for (int j = 0; j < dB.gameCharacters[1].learnedTopSkills.Count; j++) {
                        if (dB.gameCharacters[1].learnedTopSkills[j].orgSkillID == unequippedSkills[i].orgSkillID) {
                            if (dB.gameCharacters[1].learnedTopSkills[j].newSkill) {
                                unequippedSkill.transform.GetChild(0).gameObject.SetActive(true);
                            }
                        }
                    }
                } else {
                    for (int j = 0; j < dB.gameCharacters[1].learnedSpecSkills.Count; j++) {
                        if (dB.gameCharacters[1].learnedSpecSkills[j].orgSkillID == unequippedSkills[i].orgSkillID) {
                            if (dB.gameCharacters[1].learnedSpecSkills[j].newSkill) {
                                unequippedSkill.transform.GetChild(0).gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount does not shrink during this loop
    /// and every child is reached.
    /// </summary>
    public void DeleteSkills() {
        for (int i = 0; i < unequippedSkillsRoot.transform.childCount; i++) {
            Destroy(unequippedSkillsRoot.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Handles a click on an equipped slot (0 to 4 top, 5 and 6 special); locked slots do nothing.
    /// Normally it toggles the skill menu on that card and clears the new flag of a viewed special
    /// skill. While usingSkill, it writes the lifted card's skill into this slot instead.
    /// </summary>
    public void ShowCardMenu(int slot) {
        if (dB.gameCharacters[1].equippedSkills[slot].lockedSkill == false) {
            if (!usingSkill) {
                bool active = true;
                DeselectAllUnequippedCards();
                if (slot <= 4) { //If top
                    Transform sP = skillEditorRoot.transform.GetChild(0).transform.GetChild(slot).transform;
                    // A second click on the card the open menu already follows closes the menu.
                    if (sMFollow.target == sP && skillMenu.activeSelf) {
                        active = false;
                        sMFollow.target = null;
                    } else {
                        sMFollow.target = sP;
                        skillMenu.transform.position = sP.position;
                        sMData.offensiveSkill = true;
                    }
                } else {
                    Transform sP = skillEditorRoot.transform.GetChild(1).transform.GetChild(slot - 5).transform;
                    if (sMFollow.target == sP && skillMenu.activeSelf) {
                        active = false;
                        sMFollow.target = null;
                    } else {
                        sMFollow.target = sP;
                        skillMenu.transform.position = sP.position;
                        sMData.offensiveSkill = false;
                    }
                    // Clicking slot 6's card hides its child 1; slot 5's badge is newGOs[6],
                    // cleared further down.
                    if (slot == 6) {
                        sP.transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
                if (active) {
                    sMData.skillId = dB.skills[dB.gameCharacters[1].equippedSkills[slot].equippedSkill].skillID;
                    sMData.equippedSkill = true;
                    skillMenu.transform.GetChild(1).gameObject.SetActive(false);
                    skillMenu.SetActive(true);
                    StartCoroutine(StaticFunctions.AppearWindow(skillMenu));
                } else {
                    skillMenu.SetActive(false);
                }
                // sMData.skillId is the skill currently held by the menu; the matching learned
                // special skill loses its new flag.
                if (slot == 6) {
                    for (int i = 0; i < dB.gameCharacters[1].learnedSpecSkills.Count; i++) {
                        if (dB.gameCharacters[1].learnedSpecSkills[i].orgSkillID == sMData.skillId) {
                            dB.gameCharacters[1].learnedSpecSkills[i].newSkill = false;
                            break;
                        }
                    }
                }
                if (slot == 5) {
                    for (int i = 0; i < dB.gameCharacters[1].learnedSpecSkills.Count; i++) {
                        if (dB.gameCharacters[1].learnedSpecSkills[i].orgSkillID == sMData.skillId) {
                            dB.gameCharacters[1].learnedSpecSkills[i].newSkill = false;
                            break;
                        }
                    }
                    newGOs[6].SetActive(false);
                }
            } else {
                PlayShuffleSound();
                // Placement: the slot takes the id carried in sMData.skillId, and isSecondarySkill
                // records which row is being edited.
                dB.gameCharacters[1].equippedSkills[slot].equippedSkill = sMData.skillId;
                if (selectedTop) {
                    dB.gameCharacters[1].equippedSkills[slot].isSecondarySkill = false;
                    StartCoroutine(StaticFunctions.AppearWindowAnimHack(topSkills[1].transform.GetChild(slot).gameObject));
                } else {
                    dB.gameCharacters[1].equippedSkills[slot].isSecondarySkill = true;
                    StartCoroutine(StaticFunctions.AppearWindowAnimHack(specSkills[1].transform.GetChild(slot - 5).gameObject));
                }
                StartCoroutine(StaticFunctions.AppearWindow(unequippedSkillsRoot));
                // CancelUseSkill(true) restores the rows and rebuilds the unequipped list, where
                // the skill just replaced now appears because no slot holds it. Both card rows are
                // then redrawn.
                CancelUseSkill(true);
                LoadCards(true);
                LoadCards(false);
            }
        }
    }

    /// <summary>
    /// Takes a 1-based position in the unequipped list. A second click on the selected card lowers
    /// it and closes the menu. Otherwise the card rises to selectedY, the menu sits under it at
    /// menuY, and sMData records slot, row and skill with equippedSkill false; menu child 1, which
    /// ShowCardMenu hides, is shown. Either way the skill loses its new flag.
    /// </summary>
    public void ShowUnequippedCardMenu(int unequippedSkillSlot) {
        DeselectAllUnequippedCards();
        Transform sP = unequippedSkillsRoot.transform.GetChild(unequippedSkillSlot-1).transform;
        if (sMFollow.target == sP && skillMenu.activeSelf) {
            sP.localPosition = new Vector3(sP.localPosition.x, unselectedY, sP.localPosition.z);
            StartCoroutine(StaticFunctions.AppearWindowExtra(sP.gameObject));
            skillMenu.SetActive(false);
            sMFollow.target = null;
        } else {
            sP.localPosition = new Vector3(sP.localPosition.x, selectedY, sP.localPosition.z);
            skillMenu.transform.localPosition = new Vector3(sP.localPosition.x, menuY, sP.localPosition.z);
            sMFollow.target = sP;
            StartCoroutine(StaticFunctions.AppearWindow(sP.gameObject));
            sMData.skillSlot = unequippedSkillSlot - 1;
            sMData.offensiveSkill = selectedTop;
            sMData.skillId = dB.skills[unequippedSkills[unequippedSkillSlot - 1].orgSkillID].skillID;
            sMData.equippedSkill = false;
            skillMenu.transform.GetChild(1).gameObject.SetActive(true);
            skillMenu.SetActive(true);
            StartCoroutine(StaticFunctions.AppearWindow(skillMenu));
        }
        if (selectedTop) {
            for (int i = 0; i < dB.gameCharacters[1].learnedTopSkills.Count; i++) {
                if (dB.gameCharacters[1].learnedTopSkills[i].orgSkillID == sMData.skillId) {
                    dB.gameCharacters[1].learnedTopSkills[i].newSkill = false;
                }
            }
        } else {
            for (int i = 0; i < dB.gameCharacters[1].learnedSpecSkills.Count; i++) {
                if (dB.gameCharacters[1].learnedSpecSkills[i].orgSkillID == sMData.skillId) {
                    dB.gameCharacters[1].learnedSpecSkills[i].newSkill = false;
                }
            }
        }
    }

    /// <summary>
    /// Lowers every card to unselectedY without animation, so at most one card stays raised.
    /// </summary>
    public void DeselectAllUnequippedCards() {
        for (int i = 0; i < unequippedSkillsRoot.transform.childCount; i++) {
            Transform sP = unequippedSkillsRoot.transform.GetChild(i).transform;
            sP.localPosition = new Vector3(sP.localPosition.x, unselectedY, sP.localPosition.z);

        }
    }

    /// <summary>
    /// While a card is lifted, closing only cancels that; a second close leaves the editor. Badges
    /// are recomputed and the slot saved either way.
    /// </summary>
    public void CloseSkillEditor() {
        CheckNewStuff();
        if (usingSkill) {
            CancelUseSkill(true);
        } else { 
            skillEditorRoot.SetActive(false);
            skillMenu.SetActive(false);
            player3d.SetActive(true);
        }
        betweenScenes.Save(betweenScenes.slot);
    }

    /// <summary>
    /// Lifts the selected unequipped card for placement. It is reparented to skillEditorRoot before
    /// DeleteSkills, so it survives while the rest of the list is destroyed. The menu, selectors,
    /// skillEditorRoot children 4 and 5 and the other row are hidden, and the active row moves to
    /// usePos at 1.2 scale with its cards jittering.
    /// </summary>
    public void UseSkill() {
        Transform cardTransform = unequippedSkillsRoot.transform.GetChild(sMData.skillSlot).transform;
        cardTransform.SetParent(skillEditorRoot.transform);
        cardTransform.GetComponent<SkillEditorClick>().beingUsed = true;
        cardTransform.GetComponent<SimpleJitter>().enabled = true;
        usingCardGO = cardTransform.gameObject;
        cardTransform.localPosition = new Vector3(0, useSkillY, 0);
        cardTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        StartCoroutine(StaticFunctions.AppearWindowExtra(cardTransform.gameObject));

        DeleteSkills();
        skillMenu.SetActive(false);
        usingSkill = true;
        skillSelectors[0].transform.parent.gameObject.SetActive(false);
        skillSelectors[1].transform.parent.gameObject.SetActive(false);
        skillEditorRoot.transform.GetChild(4).gameObject.SetActive(false);
        skillEditorRoot.transform.GetChild(5).gameObject.SetActive(false);
        if (selectedTop) {
            specSkills[1].SetActive(false);
            topSkills[1].transform.localPosition = usePos;
            topSkills[1].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            StartCoroutine(StaticFunctions.AppearWindow(topSkills[1]));
            
            // Five top cards and two special cards, matching equipped slots 0 to 4 and 5 to 6.
            for (int i = 0; i < 5; i++) {
                topSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().stopJitter = false;
                topSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().enabled = true;
                
            }
        } else {
            topSkills[1].SetActive(false);
            specSkills[1].transform.localPosition = usePos;
            specSkills[1].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            StartCoroutine(StaticFunctions.AppearWindow(specSkills[1]));
            for (int i = 0; i < 2; i++) {
                specSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().stopJitter = false;
                specSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().enabled = true;
                
            }
        }
        newGOs[5].SetActive(false);
        newGOs[6].SetActive(false);
    }

    /// <summary>
    /// Undoes UseSkill: restores selectors, both rows at their start position and scale, stops the
    /// jitter, shows children 4 and 5, rebuilds the unequipped list and destroys the lifted card.
    /// With changed false, the card back in the list plays its appear animation.
    /// </summary>
    public void CancelUseSkill(bool changed) {
        usingSkill = false;
        skillSelectors[0].transform.parent.gameObject.SetActive(true);
        skillSelectors[1].transform.parent.gameObject.SetActive(true);
        specSkills[1].SetActive(true);
        topSkills[1].SetActive(true);
        topSkills[1].transform.localPosition = startTopPos;
        specSkills[1].transform.localPosition = startSpecPos;
        specSkills[1].transform.localScale = new Vector3(1, 1, 1);
        topSkills[1].transform.localScale = new Vector3(1, 1, 1);
        for (int i = 0; i < 5; i++) {
            topSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().stopJitter = true;
            topSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().enabled = false;
            
        }
        for (int i = 0; i < 2; i++) {
            specSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().stopJitter = true;
            specSkills[1].transform.GetChild(i).GetComponent<SimpleJitter>().enabled = false;
            
        }
        skillEditorRoot.transform.GetChild(4).gameObject.SetActive(true);
        skillEditorRoot.transform.GetChild(5).gameObject.SetActive(true);
        LoadUnequippedSkills(selectedTop);
        Destroy(usingCardGO);
        if (!changed) {
            // With no slot changed, the rebuilt list has the same skills in the same order, so
            // sMData.skillSlot again points at the card that was lifted.
            StartCoroutine(StaticFunctions.AppearWindowExtra(unequippedSkillsRoot.transform.GetChild(sMData.skillSlot).gameObject));
        }
        CheckNewStuff();
    }

    /// <summary>
    /// Fills the skill stats window for skillId: children 5 and 6 show for unequipped skills, child
    /// 7 for equipped ones. Stat rows are instantiated under child 4, when they apply, in this
    /// order: damage or heal, effect, duration, cooldown. Language 1 gets English labels, any other
    /// Spanish.
    /// </summary>
    public void OpenInfo(bool equippedSkill, int skillId, bool top) {
        if (equippedSkill) {
            skillStatsWindow.transform.GetChild(7).gameObject.SetActive(true);
            skillStatsWindow.transform.GetChild(6).gameObject.SetActive(false);
            skillStatsWindow.transform.GetChild(5).gameObject.SetActive(false);
        } else {
            skillStatsWindow.transform.GetChild(7).gameObject.SetActive(false);
            skillStatsWindow.transform.GetChild(6).gameObject.SetActive(true);
            skillStatsWindow.transform.GetChild(5).gameObject.SetActive(true);
        }
        skillStatsWindow.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(skillStatsWindow));
        skillStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = dB.skills[skillId].description[dB.systemOptions.language];
        if (top) {
            if (dB.systemOptions.language == 1) {
                skillStatsWindow.transform.GetChild(3).GetComponent<TMP_Text>().text = "Offensive Skill";
            } else {
                skillStatsWindow.transform.GetChild(3).GetComponent<TMP_Text>().text = "Habilidad Ofensiva";
            }
        } else {
            if (dB.systemOptions.language == 1) {
                skillStatsWindow.transform.GetChild(3).GetComponent<TMP_Text>().text = "Special Skill";
            } else {
                skillStatsWindow.transform.GetChild(3).GetComponent<TMP_Text>().text = "Habilidad Especial";
            }
        }
        skillStatsWindow.transform.GetChild(0).GetComponent<Image>().sprite = dB.skills[skillId].skillImage;
        skillStatsWindow.transform.GetChild(2).GetComponent<TMP_Text>().text = dB.skills[skillId].name[dB.systemOptions.language];

        if (dB.skills[skillId].damage > 0) {

            GameObject statsGO1 = Instantiate(skillStatsWindow.GetComponent<SkillsStatsPrefab>().statsPrefab, skillStatsWindow.transform.GetChild(4).transform, false);
            // A skill that adds state 10 gets a heal row showing its damage value instead of a
            // damage row.
            if (dB.skills[skillId].affectedStates[10].stateChange != AffectedStates.ChangeStates.Add) {
                if (dB.skills[skillId].elementProperty == 0) {
                    statsGO1.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[9];
                    if (dB.systemOptions.language == 1) {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Physical Damage";
                    } else {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Daño físico";
                    }

                } else if (dB.skills[skillId].elementProperty == 1) {
                    statsGO1.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[10];
                    if (dB.systemOptions.language == 1) {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Magical Damage";
                    } else {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Daño mágico";
                    }

                } else if (dB.skills[skillId].elementProperty == 2) {
                    statsGO1.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[11];
                    if (dB.systemOptions.language == 1) {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Magical Damage (Ice)";
                    } else {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Daño mágico (Hielo)";
                    }

                }
                // If the skill adds state 12, the damage row becomes a percentage increase,
                // overriding the element label and icon set above: damage 25 shows '+25%'.
                if (dB.skills[skillId].affectedStates[12].stateChange == AffectedStates.ChangeStates.Add) {
                    statsGO1.transform.GetChild(2).GetComponent<TMP_Text>().text = "+" + dB.skills[skillId].damage + "%";
                    if (dB.systemOptions.language == 1) {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Increased damage";
                    } else {
                        statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Daño aumentado";
                    }

                    statsGO1.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[10];
                }
                else {
                    statsGO1.transform.GetChild(2).GetComponent<TMP_Text>().text = "" + dB.skills[skillId].damage;
                }
            } else {
                statsGO1.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[5];
                if (dB.systemOptions.language == 1) {
                    statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Heal";
                } else {
                    statsGO1.transform.GetChild(1).GetComponent<TMP_Text>().text = "Sanación";
                }
                statsGO1.transform.GetChild(2).GetComponent<TMP_Text>().text = "" + dB.skills[skillId].damage;
            }
        }
        if (dB.skills[skillId].isSpecialSkill) {

            GameObject statsGO2 = Instantiate(skillStatsWindow.GetComponent<SkillsStatsPrefab>().statsPrefab, skillStatsWindow.transform.GetChild(4).transform, false);
            // For special skills, adding state 10 gives a heal-per-turn row with effectPower.
            // Otherwise the first added state other than 10 sets the icon and name.
            if (dB.skills[skillId].affectedStates[10].stateChange == AffectedStates.ChangeStates.Add) {
                statsGO2.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[6];
                if (dB.systemOptions.language == 1) {
                    statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Heal per turn";
                } else {
                    statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Sanación por turno";
                }
                statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = "" + dB.skills[skillId].effectPower;
            } else {
                string localization = string.Empty;
                for (int i = 0; i < dB.states.Count; i++) {
                    if (i != 10) {
                        if (dB.skills[skillId].affectedStates[i].stateChange == AffectedStates.ChangeStates.Add) {
                            statsGO2.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = dB.states[i].stateImage;
                            localization = dB.states[i].name[dB.systemOptions.language];
                            // States 3, 6 and 11 append effectPower as a percentage, with '-', '+'
                            // or no sign; effectPower 20 on state 3 reads as the state name
                            // followed by '(-20%)'.
                            if (i == 3) {
                                statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = localization + " (-" + dB.skills[skillId].effectPower + "%)";
                            } else if (i == 6) {
                                statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = localization + " (+" + dB.skills[skillId].effectPower + "%)";
                            } else if (i == 11) {
                                statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = localization + " (" + dB.skills[skillId].effectPower + "%)";
                            } else {
                                statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = localization;
                            }
                            break;
                        } 
                    }
                }
                if (dB.systemOptions.language == 1) {
                    statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Effect";
                } else {
                    statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Efecto";
                }
            }
        }
        if (dB.skills[skillId].duration > 0) {

            GameObject statsGO2 = Instantiate(skillStatsWindow.GetComponent<SkillsStatsPrefab>().statsPrefab, skillStatsWindow.transform.GetChild(4).transform, false);
            statsGO2.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[7];
            if (dB.systemOptions.language == 1) {
                statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Duration";
            } else {
                statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Duración";
            }
            statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = "" + dB.skills[skillId].duration;
        }
        if (dB.skills[skillId].cooldown > 0) {

            GameObject statsGO2 = Instantiate(skillStatsWindow.GetComponent<SkillsStatsPrefab>().statsPrefab, skillStatsWindow.transform.GetChild(4).transform, false);
            statsGO2.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = statsSprites[8];
            if (dB.systemOptions.language == 1) {
                statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Cooldown";
            } else {
                statsGO2.transform.GetChild(1).GetComponent<TMP_Text>().text = "Enfriamiento";
            }
            statsGO2.transform.GetChild(2).GetComponent<TMP_Text>().text = "" + dB.skills[skillId].cooldown;
        }
    }

    /// <summary>
    /// Animates the number in text from before to after over 0.6 s through
    /// StaticFunctions.NumberLerp.
    /// </summary>
    public void ChangeGold(int before, int after, TMP_Text text) {
        StartCoroutine(StaticFunctions.NumberLerp(0.6f, before, after, text));
    }

    /// <summary>
    /// Steps currentStage with wraparound: right from the last stage goes to 0, left from 0 goes to
    /// the last. It starts DisplaceMap, which clears cantClick when it ends, then nudges the
    /// pressed arrow outward and back.
    /// </summary>
    IEnumerator ChangeBattleback(bool right) {
        if (!cantClick) {
            cantClick = true;
            Transform arrowT;
            if (right) {
                arrowT = rightButton.transform;
                if (currentStage == maxStages) {
                    currentStage = 0;
                } else {
                    currentStage += 1;
                }
            } else {
                arrowT = leftButton.transform;
                if (currentStage == 0) {
                    currentStage = maxStages;
                } else {
                    currentStage -= 1;
                }
            }

            Vector3 initPos = arrowT.localPosition;
            // The nudge scales x by 1.1: an arrow at x 800 moves to 880 and back, each half in
            // about 1/8 s.
            float displaceX = initPos.x * 1.1f;
            Vector3 endPos = new Vector3(displaceX, initPos.y, initPos.z);
            StartCoroutine(DisplaceMap(right));
            //Press
            float i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 8f;
                arrowT.localPosition = Vector3.Lerp(initPos, endPos, i);
                yield return 0;
            }
            //Up
            i = 0.0f;
            while (i < 1.0f) {
                i += Time.deltaTime * 8f;
                arrowT.localPosition = Vector3.Lerp(endPos, initPos, i);
                yield return 0;
            }

        }
    }

    /// <summary>
    /// Slides and fades the background, title and stars out, swaps the stage at the midpoint with
    /// UpdateBattleBack, then slides them in from the opposite side. Going right they leave toward
    /// x -500 and come back from +500; going left mirrors this. Each half takes about 0.25 s.
    /// </summary>
    IEnumerator DisplaceMap(bool right) {
        float newX = -500;
        if (!right) {
            newX = -newX;
        }
        Image battleback = BattleBack.GetComponent<Image>();
        Color bBColor = battleback.color;
        TMP_Text title = titleText.GetComponent<TMP_Text>();
        Color titleColor = title.color;
        // Only active images are collected, with their starting colors, so each fades back to its
        // own color.
        Image[] stars = titleText.GetComponentsInChildren<Image>();
        int lenght = stars.GetLength(0);
        Color[] starColors = new Color[lenght];
        for (int s = 0; s < lenght; s++) {
            starColors[s] = stars[s].color;
        }
        Color alpha = new Color(0, 0, 0, 0);
        float i = 0.0f;
        while (i < 1.0f) {
                i += Time.deltaTime * 4f;
            battleback.color = Color.Lerp(bBColor, alpha, i);
            title.color = Color.Lerp(titleColor, alpha, i);
            for (int i2 = 0; i2 < lenght; i2++) {
                stars[i2].color = Color.Lerp(starColors[i2], alpha, i);
            }
            BattleBack.transform.localPosition = new Vector3(Mathf.Lerp(0, newX, i), BattleBack.transform.localPosition.y, BattleBack.transform.localPosition.z);
            titleText.transform.localPosition = new Vector3(Mathf.Lerp(0, newX, i), titleText.transform.localPosition.y, titleText.transform.localPosition.z);
            yield return 0;
        }
        UpdateBattleBack();
        i = 0.0f;
        while (i < 1.0f) {
            i += Time.deltaTime * 4f;
            battleback.color = Color.Lerp(alpha, bBColor, i);
            title.color = Color.Lerp(alpha, titleColor, i);
            for (int i2 = 0; i2 < lenght; i2++) {
                stars[i2].color = Color.Lerp(alpha, starColors[i2], i);
            }
            BattleBack.transform.localPosition = new Vector3(Mathf.Lerp(-newX, 0, i), BattleBack.transform.localPosition.y, BattleBack.transform.localPosition.z);
            titleText.transform.localPosition = new Vector3(Mathf.Lerp(-newX, 0, i), titleText.transform.localPosition.y, titleText.transform.localPosition.z);
            yield return 0;
        }
        cantClick = false;
    }

    /// <summary>
    /// Sets renderQueue 5000 on every material of the player's children tagged with the weapon or
    /// armor tag stored in betweenScenes, so they draw after lower-queue geometry; PlayerOnBottom
    /// sets 0.
    /// </summary>
    public void PlayerOnTop() {
        string weaponTag = betweenScenes.weaponTag;
        string armorTag = betweenScenes.armorTag;
        Transform player = playerModel.transform;
        for (int i = 0; i < player.childCount; i++) {
            if (player.GetChild(i).tag == weaponTag || player.GetChild(i).tag == armorTag) {
                for (int j = 0; j < player.GetChild(i).gameObject.GetComponent<Renderer>().materials.GetLength(0); j++) {
                    player.GetChild(i).gameObject.GetComponent<Renderer>().materials[j].renderQueue = 5000;
                }
            }
        }
    }

    public void PlayerOnBottom() {
        string weaponTag = betweenScenes.weaponTag;
        string armorTag = betweenScenes.armorTag;
        Transform player = playerModel.transform;
        for (int i = 0; i < player.childCount; i++) {
            if (player.GetChild(i).tag == weaponTag || player.GetChild(i).tag == armorTag) {
                for (int j = 0; j < player.GetChild(i).gameObject.GetComponent<Renderer>().materials.GetLength(0); j++) {
                    player.GetChild(i).gameObject.GetComponent<Renderer>().materials[j].renderQueue = 0;
                }
            }
        }
    }

    /// <summary>
    /// Toggles music based on the mute icon: a visible icon means muted, so the click unmutes to 0
    /// dB; otherwise it mutes at -80 dB, the mixer's lowest level. The new state is stored in
    /// bgmMuted.
    /// </summary>
    public void MuteBGM () {
        if (optionsWindow.transform.GetChild(3).GetChild(0).gameObject.activeSelf) {
            optionsWindow.transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
            betweenScenes.BGMmixer.SetFloat("musicVolume", 0);
            betweenScenes.bgmMuted = false;
        } else {
            optionsWindow.transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
            betweenScenes.BGMmixer.SetFloat("musicVolume", -80);
            betweenScenes.bgmMuted = true;
        }
    }

    /// <summary>
    /// Same toggle for sound effects. It also swaps the button sprite between SoundOff's sound and
    /// muteSound and stores seMuted.
    /// </summary>
    public void MuteSE () {
        if (optionsWindow.transform.GetChild(4).GetChild(0).gameObject.activeSelf) {
            optionsWindow.transform.GetChild(4).GetChild(0).gameObject.SetActive(false);
            betweenScenes.SEmixer.SetFloat("sfxVolume", 0);
            optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().sound;
            betweenScenes.seMuted = false;
        } else {
            optionsWindow.transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
            betweenScenes.SEmixer.SetFloat("sfxVolume", -80);
            optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().muteSound;
            betweenScenes.seMuted = true;
        }
    }

    /// <summary>
    /// Applies a given state without toggling or storing it; Awake calls this and xMuteBGM with the
    /// saved flags.
    /// </summary>
    public void xMuteSE (bool mute) {
        if (!mute) {
            optionsWindow.transform.GetChild(4).GetChild(0).gameObject.SetActive(false);
            betweenScenes.SEmixer.SetFloat("sfxVolume", 0);
            optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().sound;
        } else {
            optionsWindow.transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
            betweenScenes.SEmixer.SetFloat("sfxVolume", -80);
            optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().muteSound;
        }
    }

    public void xMuteBGM(bool mute) {
        if (!mute) {
            optionsWindow.transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
            betweenScenes.BGMmixer.SetFloat("musicVolume", 0);
        } else {
            optionsWindow.transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
            betweenScenes.BGMmixer.SetFloat("musicVolume", -80);
        }
    }

    public void OpenExitWindow () {
        StaticFunctions.BlockClick(clickBlock, exitWindow);
        exitWindow.SetActive(true);
        StartCoroutine(StaticFunctions.AppearWindow(exitWindow));
    }

    /// <summary>
    /// Fades to MainMenu over 1 s without saving the slot.
    /// </summary>
    public void BackToMainMenu() {
        StartCoroutine(FadeOutMainMenu(1f));
    }

    /// <summary>
    /// Each Play method clones the SoundEffect source prefab under the main camera, sets its clip
    /// and enables the component.
    /// </summary>
    public void PlayCancelEffect () {
        AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
        aS.clip = cancelEffect;
        aS.enabled = true;
    }

    public void PlayMoneyEffect() {
        AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
        aS.clip = moneySound;
        aS.enabled = true;
    }

    public void PlayWeaponEffect() {
        AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
        aS.clip = weaponSound;
        aS.enabled = true;
    }

    public void PlayArmorEffect() {
        AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
        aS.clip = armorSound;
        aS.enabled = true;
    }

    /// <summary>
    /// Played by ShowCardMenu when a lifted card is placed into a slot.
    /// </summary>
    public void PlayShuffleSound() {
        AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
        aS.clip = shuffleSound;
        aS.enabled = true;
    }
}

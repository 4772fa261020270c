/*
 * Runs the main menu. On entry it replaces any leftover persistent database object with a fresh
 * one while keeping the old mute flags, picks a language, reads three save slots and fades in from
 * black. A slot button either copies a saved game's fields from BetweenScenes into the
 * GameDatabase and fades to BattleSelect, or opens a naming window whose confirmed name starts a
 * new game and fills that slot's display. Windows open through StaticFunctions helpers together
 * with a click blocker, the options toggle the music and sound mixers, and Escape toggles an exit
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MainMenuManager : MonoBehaviour {

	public GameObject menuOptions, saveGamesSlot, optionsWindow;
	public GameObject blackScreenGO;
	private Image blackScreen;
	public Color alphaColor, blackColor;
	public BetweenScenes bS;
	private GameDatabase dB;
	private GooglePlayLogging gPL;
	public GameObject databasePrefab;
	public GameObject nameWindow, confirmNameWindow, confirmDelete, selectLanguageWindow;
	private TMP_Text nameText, confirmNameText;
	/// <summary>
	/// Set by ConfirmDelete and consumed by DeleteSlot.
	/// </summary>
	private int deleteSlot;
	public GameObject clickBlocker;
	public List<MainMenuLanguageStrings> translatables;
	public AudioClip startSound, cancelSound, windowSound;
	private SoundEffect sE;
	/// <summary>
	/// Set by NewName; ConfirmName writes the new game's display into this slot.
	/// </summary>
	private int slotToWrite;
	public GameObject exitWindow;
	/// <summary>
	/// Gates Escape handling in Update; BlockEsc and UnBlockEsc flip it.
	/// </summary>
	public bool canExitGame;
	public GameObject googlePlay;

	private void Awake(){
		bool seMuted = false, bgmMuted = false;
		GameObject oldDatabase;
		// This assignment sits inside the condition. A database object left from an earlier scene
		// has its mute flags read before it is destroyed, so they carry over to the new copy.
		if(oldDatabase = GameObject.FindWithTag("Database")){
			seMuted = oldDatabase.GetComponent<BetweenScenes>().seMuted;
			bgmMuted = oldDatabase.GetComponent<BetweenScenes>().bgmMuted;
			Destroy(oldDatabase);
		}
		blackScreen = blackScreenGO.GetComponent<Image>();
		if(databasePrefab){
			GameObject database = Instantiate(databasePrefab);
			// DontDestroyOnLoad keeps the new copy across scene loads, so the BetweenScenes and
			// GameDatabase state set here reaches the next scene.
			DontDestroyOnLoad(database);
			bS = database.GetComponent<BetweenScenes>();
			dB = database.GetComponent<GameDatabase>();
			gPL = database.GetComponent<GooglePlayLogging>();
		}
		bS.bgmMuted = bgmMuted;
		bS.seMuted = seMuted;
		// Pushes the carried-over flags into the options toggles and mixers; both stay unmuted
		// when no old object was found.
		xMuteBGM(bgmMuted);
		xMuteSE(seMuted);
		sE = Camera.main.GetComponent<SoundEffect>();
	}

	private void Start () {
		// A Spanish or Catalan system language picks language 0 and anything else picks 1. A
		// stored choice from LoadInitialLanguage overrides this when it is not -1.
		if(Application.systemLanguage.ToString() == "Spanish" || Application.systemLanguage.ToString() == "Catalan"){
			SetLanguage(0);
		}else{
			SetLanguage(1);
		}

		if(bS.LoadInitialLanguage() != -1)
			SetLanguage(bS.LoadInitialLanguage());

		LoadSlots();
		// FadeIn waits until dB is set before it starts fading.
		StartCoroutine(FadeIn(1f));
		CheckGooglePlay();
	}

	/// <summary>
	/// Reads slots 0 to 2 into bS.saveSlot, which must already hold at least three entries.
	/// </summary>
	public void LoadSlots(){
		for(int i = 0; i < 3; i++){
			bS.saveSlot[i] = bS.Load(i);
		}
	}

	public void OpenSaveGames(){
		for(int i = 0; i < 3; i++){
			// A filled slot shows its face, name, level, rank count and gold, and hides the
			// empty-slot child 2. An empty slot shows only child 2.
			if(bS.saveSlot[i].noNewGame){
				// The face is picked by gear[1] minus one, the value NewName loads as
				// equippedArmor; a gear[1] of 1 shows faceImage[0].
				saveGamesSlot.transform.GetChild(i).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = dB.gameCharacters[1].faceImage[bS.saveSlot[i].gear[1] - 1];
				saveGamesSlot.transform.GetChild(i).transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>().text = bS.saveSlot[i].playerName;
				// The level prefix follows the slot's own saved language, not the current one.
				if(bS.saveSlot[i].language == 0){
					saveGamesSlot.transform.GetChild(i).transform.GetChild(0).transform.GetChild(2).GetComponent<TMP_Text>().text = "Nv. " + bS.saveSlot[i].level;
				}else{
					saveGamesSlot.transform.GetChild(i).transform.GetChild(0).transform.GetChild(2).GetComponent<TMP_Text>().text = "Lv. " + bS.saveSlot[i].level;
				}
				int actSkills = 0;
				// A rank of zero or above counts as rank plus one, so ranks 2 and 0 and 1 give
				// 3 + 1 + 2 = 6 of the 35 shown.
				for(int p = 0; p < bS.saveSlot[i].receivedRanks.Count; p++){
					if(bS.saveSlot[i].receivedRanks[p] > -1)
						actSkills += bS.saveSlot[i].receivedRanks[p] + 1;
				}
				saveGamesSlot.transform.GetChild(i).transform.GetChild(0).transform.GetChild(3).GetComponent<TMP_Text>().text = actSkills + " / 35";
				saveGamesSlot.transform.GetChild(i).transform.GetChild(0).transform.GetChild(5).GetComponent<TMP_Text>().text = bS.saveSlot[i].gold.ToString();
				saveGamesSlot.transform.GetChild(i).transform.GetChild(0).gameObject.active = true;
				saveGamesSlot.transform.GetChild(i).transform.GetChild(1).gameObject.active = true;
				saveGamesSlot.transform.GetChild(i).transform.GetChild(2).gameObject.active = false;
			}else{
				saveGamesSlot.transform.GetChild(i).transform.GetChild(0).gameObject.active = false;
				saveGamesSlot.transform.GetChild(i).transform.GetChild(1).gameObject.active = false;
				saveGamesSlot.transform.GetChild(i).transform.GetChild(2).gameObject.active = true;
			}
		}
		saveGamesSlot.active = true;
		StartCoroutine(StaticFunctions.AppearWindow(saveGamesSlot));
		// BlockClick is given the blocker and the window now on top; the other windows use the
		// same pairing.
		StaticFunctions.BlockClick(clickBlocker, saveGamesSlot);
	}

	public void BackToMenu(){
		// Hides both windows and the blocker, whichever one was open.
		saveGamesSlot.active = false;
		optionsWindow.active = false;
		clickBlocker.active = false;
	}

	public void OptionsWindow(){
		StaticFunctions.BlockClick(clickBlocker, optionsWindow);
		optionsWindow.active = true;
		StartCoroutine(StaticFunctions.AppearWindow(optionsWindow));
	}

	public void SelectLanguageWindow(){
		StaticFunctions.BlockClick(clickBlocker, selectLanguageWindow);
		selectLanguageWindow.active = true;
		StartCoroutine(StaticFunctions.AppearWindow(selectLanguageWindow));
	}

	public void NewName(int slot){
		bS.slot = slot;
		slotToWrite = slot;
		// A filled slot is loaded straight into bS and dB and starts the game. An empty slot opens
		// the name window and plays windowSound.
		if(bS.saveSlot[slot].noNewGame){
			bS.noNewGame = bS.saveSlot[slot].noNewGame;
			// battleback and troop both take the saved stage.
			bS.battleback = bS.saveSlot[slot].stage;
			bS.troop = bS.saveSlot[slot].stage;
			bS.weaponTag = bS.saveSlot[slot].weaponTag;
			bS.armorTag = bS.saveSlot[slot].armorTag;
			bS.weaponsToSell = bS.saveSlot[slot].weaponsToSell;
			bS.armorsToSell = bS.saveSlot[slot].armorsToSell;
			bS.receivedRanks = bS.saveSlot[slot].receivedRanks;
			bS.rankScore = bS.saveSlot[slot].rankScore;
			bS.bgmMuted = bS.saveSlot[slot].bgmMuted;
			bS.seMuted = bS.saveSlot[slot].seMuted;
			dB.gold = bS.saveSlot[slot].gold;
			dB.cards = bS.saveSlot[slot].cards;
			dB.over500 = bS.saveSlot[slot].over500;
			dB.superCombo = bS.saveSlot[slot].superCombo;
			// Player data goes into gameCharacters index 1, the same entry OpenSaveGames and
			// ConfirmName use.
			dB.gameCharacters[1].name = bS.saveSlot[slot].playerName;
			dB.gameCharacters[1].level = bS.saveSlot[slot].level;
			dB.gameCharacters[1].baseHp = bS.saveSlot[slot].hp;
			dB.gameCharacters[1].exp = bS.saveSlot[slot].exp;
			dB.gameCharacters[1].learnedTopSkills = bS.saveSlot[slot].learnedTopSkills;
			dB.gameCharacters[1].learnedSpecSkills = bS.saveSlot[slot].learnedSpecSkills;
			dB.gameCharacters[1].equippedSkills = bS.saveSlot[slot].equippedSkills;
			dB.gameCharacters[1].equippedWeapon = bS.saveSlot[slot].gear[0];
			dB.gameCharacters[1].equippedArmor = bS.saveSlot[slot].gear[1];
			dB.inventory = bS.saveSlot[slot].inventory;
			dB.systemOptions.language = bS.saveSlot[slot].language;
			// Since this branch copied a true noNewGame into bS, FadeOutNewGame loads
			// BattleSelect.
			NewGame();
		}else{
			StaticFunctions.BlockClick(clickBlocker, nameWindow);
			nameWindow.active = true;
			StartCoroutine(StaticFunctions.AppearWindow(nameWindow));
			// nameText is assigned only on this path, so OkName and ConfirmName rely on an empty
			// slot having been opened first.
			nameText = nameWindow.transform.GetChild(4).transform.GetChild(0).transform.GetChild(2).GetComponent<TMP_Text>();
			// Each sound clones sE.se under the camera and sets its clip before enabling it.
			AudioSource aS = Instantiate(sE.se, Camera.main.transform);
			aS.clip = windowSound;
			aS.enabled = true;
		}
	}

	public void NewGame(){
		StartCoroutine(FadeOutNewGame(1f));
	}

	public void DeleteSlot(){
		// Clears the slot, rereads all three slots, rebuilds the slot list and then closes the
		// confirm window, in that order, so the list already reflects the deletion.
		bS.DeleteSlot(deleteSlot);
		LoadSlots();
		OpenSaveGames();
		BackFromConfirmDelete();
	}

	public void OkName(){
		// A displayed character count of one or less is rejected with the cancel sound and a
		// replayed input-field animation, so a one-letter name fails and a two-letter name passes.
		if(nameText.textInfo.characterCount <= 1){
			AudioSource aS = Instantiate(sE.se, Camera.main.transform);
			aS.clip = cancelSound;
			aS.enabled = true;
			StartCoroutine(StaticFunctions.AppearWindow(nameWindow.transform.GetChild(4).gameObject));
		}else{
			nameWindow.gameObject.active = false;
			ConfirmName();
		}
	}

	public void ConfirmName(){
		// The name is read from nameText, the displayed text component, not from the input field's
		// text property.
		dB.gameCharacters[1].name = nameText.text;
		NewGame();
		// The fade started just before runs across frames, so the slot display written here stays
		// visible until the scene loads.
		WriteSlot(slotToWrite);
	}

	public void ConfirmDelete(int slot){
		deleteSlot = slot;
		GameObject slotOG = saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).gameObject;
		// A copy of the slot's display goes under the confirm window's child 0;
		// BackFromConfirmDelete later destroys child 1 of that same container.
		GameObject slotDelete = Instantiate(slotOG, confirmDelete.transform.GetChild(0).transform);
		slotDelete.transform.localPosition = Vector3.zero;
		StaticFunctions.BlockClick(clickBlocker, confirmDelete);
		confirmDelete.active = true;
		StartCoroutine(StaticFunctions.AppearWindow(confirmDelete));
	}

	public void BackFromNameWindow(){
		// Clearing the input field means the next opening starts with an empty name.
		nameWindow.transform.GetChild(4).GetComponent<TMP_InputField>().text = string.Empty;
		nameWindow.active = false;
		// The blocker returns to sit under the save slot list, which is still open.
		StaticFunctions.BlockClick(clickBlocker, saveGamesSlot);
	}

	public void BackFromConfirmNameWindow(){
		confirmNameWindow.active = false;
	}

	public void BackFromSelectLanguage(){
		StaticFunctions.BlockClick(clickBlocker, optionsWindow);
		selectLanguageWindow.active = false;
	}

	public void BackFromConfirmDelete(){
		Destroy(confirmDelete.transform.GetChild(0).transform.GetChild(1).gameObject);
		confirmDelete.active = false;
		StaticFunctions.BlockClick(clickBlocker, saveGamesSlot);
	}

	/// <summary>
	/// Stores the language in dB and sets every listed text component to its entry's locale string
	/// at that index. Every entry therefore needs strings for indexes 0 and 1.
	/// </summary>
	public void SetLanguage(int language){
		dB.systemOptions.language = language;
		for(int i = 0; i < translatables.Count; i++){
			for(int u = 0; u < translatables[i].textComponent.Count; u++){
				translatables[i].textComponent[u].text = translatables[i].locale[language];
			}
		}
	}

	public void Credits(){
		StartCoroutine(FadeOutCredits(1.25f));
	}

	private void WriteSlot(int slot){
		StartCoroutine(StaticFunctions.AppearWindow(saveGamesSlot.transform.GetChild(slot).gameObject));
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).gameObject.active = true;
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(1).gameObject.active = false;
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(2).gameObject.active = false;
		// A new game always shows the first face image, level 1, zero ranks and zero gold.
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = dB.gameCharacters[1].faceImage[0];
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>().text = dB.gameCharacters[1].name;
		if(dB.systemOptions.language == 0){
			saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).transform.GetChild(2).GetComponent<TMP_Text>().text = "Nv. 1";
		}else{
			saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).transform.GetChild(2).GetComponent<TMP_Text>().text = "Lv. 1";
		}
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).transform.GetChild(3).GetComponent<TMP_Text>().text = "0 / 35";
		saveGamesSlot.transform.GetChild(slot).transform.GetChild(0).transform.GetChild(5).GetComponent<TMP_Text>().text = "0"; //gold

	}

	/// <summary>
	/// After dB is set, lerps from the starting colour to alphaColor at a rate of 1/time per
	/// second. Color.Lerp clamps t at 1, so the loop ends once the colour reaches alphaColor
	/// exactly, and then the black screen is hidden; with time 1 this takes about one second.
	/// </summary>
	private IEnumerator FadeIn(float time){
		Color init = blackScreen.color;
		while(dB == null){
			yield return 0;
		}
		float i = 0;
		float rate = 1 / time;
		while(blackScreen.color != alphaColor){
			i += Time.deltaTime * rate;
			blackScreen.color = Color.Lerp(init, alphaColor, i);
			yield return null;
		}
		blackScreenGO.active = false;
	}

	/// <summary>
	/// Plays startSound and fades toward blackColor as i climbs to 1. It then loads BattleSelect
	/// for a loaded save or Battle for a new game.
	/// </summary>
	private IEnumerator FadeOutNewGame(float time){
		AudioSource aS = Instantiate(sE.se, Camera.main.transform);
		aS.clip = startSound;
		aS.enabled = true;
		blackScreenGO.active = true;
		Color init = blackScreen.color;
		float i = 0;
		float rate = 1 / time;
		while(i < 1){
			i += Time.deltaTime * rate;
			blackScreen.color = Color.Lerp(init, blackColor, i);
			yield return null;
		}
		if(bS.noNewGame){
			SceneManager.LoadScene("BattleSelect");
		}else{
			SceneManager.LoadScene("Battle");
		}
	}

	private IEnumerator FadeOutCredits(float time){
		blackScreenGO.active = true;
		Color init = blackScreen.color;
		float i = 0;
		float rate = 1 / time;
		// Ends only when the colour equals blackColor, which the clamped Lerp reaches once i
		// passes 1.
		while(blackScreen.color != blackColor){
			i += Time.deltaTime * rate;
			blackScreen.color = Color.Lerp(init, blackColor, i);
			yield return null;
		}
		SceneManager.LoadScene("Credits");
	}

	public void MuteBGM(){
		// An active child 0 under options child 3 marks music as muted. The toggle flips that
		// marker, sets musicVolume to 0 or -80 and records the state in bS.
		if(optionsWindow.transform.GetChild(3).GetChild(0).gameObject.active){
			optionsWindow.transform.GetChild(3).GetChild(0).gameObject.active = false;
			bS.BGMmixer.SetFloat("musicVolume", 0); //set volume to 1
			bS.bgmMuted = false;
		}else{
			optionsWindow.transform.GetChild(3).GetChild(0).gameObject.active = true;
			bS.BGMmixer.SetFloat("musicVolume", -80); //set volume to 0
			bS.bgmMuted = true;
		}
	}
	/// <summary>
	/// Sets the same marker and mixer value from a flag without toggling and without touching bS;
	/// Awake uses this to restore carried-over state.
	/// </summary>
	public void xMuteBGM(bool muted){
		if(!muted){
			optionsWindow.transform.GetChild(3).GetChild(0).gameObject.active = false;
			bS.BGMmixer.SetFloat("musicVolume", 0); //set volume to 1
		}else{
			optionsWindow.transform.GetChild(3).GetChild(0).gameObject.active = true;
			bS.BGMmixer.SetFloat("musicVolume", -80); //set volume to 0
		}
	}

	public void MuteSE(){
		// Works like MuteBGM for sound effects on options child 4, and also swaps that button's
		// sprite between the SoundOff sound and muteSound images.
		if(optionsWindow.transform.GetChild(4).GetChild(0).gameObject.active){
			optionsWindow.transform.GetChild(4).GetChild(0).gameObject.active = false;
			bS.SEmixer.SetFloat("sfxVolume", 0); //set volume to 1
			optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().sound;
			bS.seMuted = false;
		}else{
			optionsWindow.transform.GetChild(4).GetChild(0).gameObject.active = true;
			bS.SEmixer.SetFloat("sfxVolume", -80); //set volume to 0
			optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().muteSound;
			bS.seMuted = true;
		}
	}
	public void xMuteSE(bool muted){
		if(!muted){
			optionsWindow.transform.GetChild(4).GetChild(0).gameObject.active = false;
			bS.SEmixer.SetFloat("sfxVolume", 0); //set volume to 1
			optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().sound;
		}else{
			optionsWindow.transform.GetChild(4).GetChild(0).gameObject.active = true;
			bS.SEmixer.SetFloat("sfxVolume", -80); //set volume to 0
			optionsWindow.transform.GetChild(4).GetComponent<Image>().sprite = optionsWindow.transform.GetChild(4).GetComponent<SoundOff>().muteSound;
		}
	}

	public void Update(){
		// Escape opens or closes the exit window and its blocker, but only while canExitGame is
		// true.
		if(canExitGame){
			if(Input.GetKeyDown (KeyCode.Escape)){
				if(exitWindow.active){
					exitWindow.active = false;
					clickBlocker.active = false;
				}else{
					exitWindow.active = true;
					StartCoroutine(StaticFunctions.AppearWindow(exitWindow));
					StaticFunctions.BlockClick(clickBlocker, exitWindow);
				}
			}
		}
	}

	public void ExitGame(){
		Application.Quit();
	}

	public void BlockEsc(){
		canExitGame = false;
	}

	public void UnBlockEsc(){
		canExitGame = true;
	}

	public void CheckGooglePlay(){
		// Shows "Google Play" when signed out; otherwise shows a signed-in label, in Spanish for
		// language 0 and English for any other.
		if(!PlayGamesPlatform.Instance.localUser.authenticated){
			googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text = "Google Play";
		}else{
			if(dB.systemOptions.language == 0){
				googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text = "Conectado";
			}else{
				googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text = "Logged in";
			}
		}
	}

	public void LoginGooglePlay(){
		// Signs in when signed out and signs out otherwise. The label check right after may run
		// before the sign-in callback, which sets the label again on its own.
		if(!PlayGamesPlatform.Instance.localUser.authenticated){
			PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
		}else{
			PlayGamesPlatform.Instance.SignOut();
		}
		CheckGooglePlay();
	}

	public void SignInCallback(bool success){
		if (success) {
			if(dB.systemOptions.language == 0){
				googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text = "Conectado";
			}else{
				googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text = "Logged in";
			}
		} else {
			googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text = "Google Play";
		}
	}
}

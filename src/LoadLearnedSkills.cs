/*
 * Fills a card panel with the player character's learned skills that are not equipped, using the
 * top or spec list depending on the flag. The cards themselves are built by the
 * InitializeBattleSelect script on the main camera. A reload clears the old cards before building
 * new ones, and disabling the panel clears them as well.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;
using UnityEngine.UI;

public class LoadLearnedSkills : MonoBehaviour {

	public GameDatabase db;
	public List<LearnedSkills> unequippedSkills;
	public GameObject topSkillGO, cardRoot;
	public InitializeBattleSelect iBS;
	public GameObject skillStatsWindow;
	public OpenCardsMenu oCM;

	private void Awake(){
		db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
		iBS = Camera.main.GetComponent<InitializeBattleSelect>();
		oCM = transform.parent.GetComponent<OpenCardsMenu>();
	}

	private void OnDisable(){
		DeleteSkills();
	}

	public void LoadUnequippedSkills(bool top){
		ResetScrollPosition();
		unequippedSkills.Clear();
		if(top){
			// Keeps each learned skill whose orgSkillID matches no equippedSkill entry of
			// character index 1.
			unequippedSkills = db.gameCharacters[1].learnedTopSkills.Where(x => !db.gameCharacters[1].equippedSkills.Any(y => y.equippedSkill == x.orgSkillID)).ToList();
		}else{
			unequippedSkills = db.gameCharacters[1].learnedSpecSkills.Where(x => !db.gameCharacters[1].equippedSkills.Any(y => y.equippedSkill == x.orgSkillID)).ToList();
		}
		CreateUnequippedSkills(top);
	}

	private void CreateUnequippedSkills(bool top){
		iBS.CreateUnequippedSkills(top, unequippedSkills, topSkillGO, cardRoot);
	}

	public void DeleteSkills(){
		// Destroy is deferred until the end of the frame, so childCount stays fixed while this
		// loop runs and every card under the last child's first child gets removed.
		for(int i = 0; i < transform.GetChild(transform.childCount - 1).transform.GetChild(0).transform.childCount; i++){
			Destroy(transform.GetChild(transform.childCount - 1).transform.GetChild(0).transform.GetChild(i).gameObject);
		}
	}

	public void ReloadSkills(bool top){
		DeleteSkills();
		LoadUnequippedSkills(top);
	}

	private void ResetScrollPosition(){
		// Moves the first child of child 3 back to its local origin.
		transform.GetChild(3).transform.GetChild(0).transform.localPosition = Vector3.zero;
	}
}

/*
 * Using the skill forwards the call to the battle-select controller and then closes the panel.
 * Closing hides the panel and destroys each stat entry under its fifth child.
 */
using UnityEngine;

using TMPro;

public class SkillsStatsPrefab : MonoBehaviour {

    public GameObject statsPrefab;
    public SkillEditorClick sEC;
    Transform statsRoot;
    InitializeBattleSelect iBS;

	void Awake () {
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
        statsRoot = transform.GetChild(4).transform;
	}
	
	public void UseSkill()
    {
        iBS.UseSkill();
        CloseSkillStats();
    }
    
    public void CloseSkillStats()
    {
        gameObject.active = false;
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // runs.
        for (int i = 0; i < statsRoot.childCount; i++)
        {
            Destroy(statsRoot.GetChild(i).gameObject);
        }
    }
}

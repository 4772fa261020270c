/*
 * Expands a cards panel into a larger window and collapses it back. Opening reparents the panel
 * one level up and swaps its position, scale, size and the positions of its first two children and
 * the two "new" skill objects to inspector-set end values; closing restores the values captured in
 * Awake. The open flag guards both directions, so each call acts only from the matching state.
 * SkillsClick opens the window if needed and then calls SelectCardType. SelectCardType picks which
 * card grid accepts clicks, moves the type window and has LoadLearnedSkills reload the list.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OpenCardsMenu : MonoBehaviour {

	#region Variables
	/// <summary>
	/// The start values are read in Awake and restored on close. The public end values are set in
	/// the inspector.
	/// </summary>
	Vector3 startPos;
	Vector3 startScale;
	Vector2 startWidhtHeight;
	public Vector3 endScale;
	public Vector3 endPos;
	public Vector2 endWidthHeight;
	public Vector3 endTopSkills;
	public Vector3 endSpecSkills;

	Vector3 startTopSkills;
	Vector3 startSpecSkills;
	public Vector3 newEndTopSkills;
	public Vector3 newEndSpecSkills;

	Vector3 newStartTopSkills;
	Vector3 newStartSpecSkills;

	Transform parentT;
	RectTransform rectTransform;
	/// <summary>
	/// When true, the panel is reparented and expanded. CloseCardsWindow restores the panel only
	/// when this is set.
	/// </summary>
	public bool open;
	GameObject windowGOs;
	Image thisImage;

	public bool topSkills;
	public bool equipPossible;

	public int skillToEquip;
	/// <summary>
	/// Reset to -1 whenever the window closes.
	/// </summary>
	public int infoSlot = -1;

	GameDatabase db;
	public GameObject newTopSkill;
	public GameObject newSpecSkill;

	BetweenScenes bs;

	public GameObject singleInfo;
	public GameObject topSkillsGO;
	public GameObject specSkillsGO;
	public LoadLearnedSkills lLS;
	public GameObject equipWindowRoot;
	#endregion Variables

	/// <summary>
	/// Relies on the child order: children 0 and 1 are moved with the top and spec skill positions,
	/// and child 2 holds the window contents. lLS is overwritten from child 2 even if it was
	/// assigned in the inspector.
	/// </summary>
	private void Awake () {
		db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
		bs = GameObject.FindWithTag("Database").GetComponent<BetweenScenes>();
		rectTransform = GetComponent<RectTransform>();

		startPos = transform.localPosition;
		startScale = transform.localScale;

		parentT = transform.parent;

		startWidhtHeight = rectTransform.sizeDelta;

		windowGOs = transform.GetChild(2).gameObject;

		startTopSkills = transform.GetChild(0).transform.localPosition;
		startSpecSkills = transform.GetChild(1).transform.localPosition;

		newStartTopSkills = newTopSkill.transform.localPosition;
		newStartSpecSkills = newSpecSkill.transform.localPosition;

		thisImage = GetComponent<Image>();

		lLS = windowGOs.GetComponent<LoadLearnedSkills>();
	}

	public void OpenCardsWindow () {
		if (!open) {
			open = true;
			// Moves the panel to its grandparent and keeps its local values, since
			// worldPositionStays is false. It then places the panel second-to-last among its new
			// siblings. For example, with 5 children it takes index 3, and the last sibling still
			// draws above it.
			transform.SetParent(transform.parent.transform.parent, false);
			transform.SetSiblingIndex(transform.parent.childCount - 2);

			transform.localPosition = endPos;
			transform.localScale = endScale;
			rectTransform.sizeDelta = endWidthHeight;

			windowGOs.active = true;

			newTopSkill.transform.localPosition = new Vector3(newTopSkill.transform.localPosition.x + 1.1f, newTopSkill.transform.localPosition.y + 4.93f, newTopSkill.transform.localPosition.z);
			newSpecSkill.transform.localPosition = new Vector3(newSpecSkill.transform.localPosition.x + 1.1f, newSpecSkill.transform.localPosition.y + 5.08f, newSpecSkill.transform.localPosition.z);

			transform.GetChild(0).transform.localPosition = endTopSkills;
			transform.GetChild(1).transform.localPosition = endSpecSkills;
			newTopSkill.transform.localPosition = newEndTopSkills;
			newSpecSkill.transform.localPosition = newEndSpecSkills;
		}
	}

	public void CloseCardsWindow () {
		if (open) {
			singleInfo.active = false;
			infoSlot = -1;
			transform.localScale = startScale;
			transform.localPosition = startPos;
			// Returns the panel to the parent recorded in Awake, at sibling index 1.
			transform.SetParent(parentT, false);
			transform.SetSiblingIndex(1);
			rectTransform.sizeDelta = startWidhtHeight;
			windowGOs.active = false;

			newTopSkill.transform.localPosition = new Vector3(newTopSkill.transform.localPosition.x - 1.1f, newTopSkill.transform.localPosition.y - 4.93f, newTopSkill.transform.localPosition.z);
			newSpecSkill.transform.localPosition = new Vector3(newSpecSkill.transform.localPosition.x - 1.1f, newSpecSkill.transform.localPosition.y - 5.08f, newSpecSkill.transform.localPosition.z);
			transform.GetChild(0).transform.localPosition = startTopSkills;
			transform.GetChild(1).transform.localPosition = startSpecSkills;
			newTopSkill.transform.localPosition = newStartTopSkills;
			newSpecSkill.transform.localPosition = newStartSpecSkills;

			// Turns off clicks on both card grids so that hidden cards cannot be hit.
			RaycastSingleCards(false, true);
			RaycastSingleCards(false, false);
			open = false;
		}
	}

	/// <summary>
	/// Does nothing while equipPossible is set. The mapping is inverted: top=true calls
	/// SelectCardType(false) and shows top skills, while top=false shows special skills.
	/// </summary>
	public void SkillsClick (bool top) {
		if (!equipPossible) {
			if (top) {
				if (!open) {
					OpenCardsWindow();
					SelectCardType(false);
				}
				else {
					SelectCardType(false);
				}
			}
			else {
				if (!open) {
					OpenCardsWindow();
					SelectCardType(true);
				}
				else {
					SelectCardType(true);
				}
			}
		}
	}

	public void SelectCardType (bool special) {
		singleInfo.active = false;
		GameObject typeSkillsWindow = windowGOs.transform.GetChild(1).gameObject;
		// Special cards make the spec grid clickable and the top grid not, and place the type
		// window at y -19. Otherwise the reverse applies, with y 267.
		if (special) {
			topSkills = false;

			RaycastSingleCards(true, false);
			RaycastSingleCards(false, true);
			typeSkillsWindow.transform.localPosition = new Vector3(typeSkillsWindow.transform.localPosition.x, -19f, typeSkillsWindow.transform.localPosition.z);
		}
		else {
			topSkills = true;

			typeSkillsWindow.transform.localPosition = new Vector3(typeSkillsWindow.transform.localPosition.x, 267f, typeSkillsWindow.transform.localPosition.z);

			RaycastSingleCards(true, true);
			RaycastSingleCards(false, false);
		}
		// The old list is cleared before loading, so only skills of the chosen type remain.
		windowGOs.GetComponent<LoadLearnedSkills>().DeleteSkills();
		windowGOs.GetComponent<LoadLearnedSkills>().LoadUnequippedSkills(topSkills);
	}

	/// <summary>
	/// The topSkills parameter shadows the field and only selects the grid. Each child of the grid
	/// is expected to carry an Image component.
	/// </summary>
	public void RaycastSingleCards (bool on, bool topSkills) {
		if (topSkills) {
			for (int i = 0; i < topSkillsGO.transform.childCount; i++) {
				var image = topSkillsGO.transform.GetChild(i).GetComponent<Image>();
				image.raycastTarget = on;
			}
		}
		else {
			for (int i = 0; i < specSkillsGO.transform.childCount; i++) {
				var image = specSkillsGO.transform.GetChild(i).GetComponent<Image>();
				image.raycastTarget = on;
			}
		}
	}

	public void EquipCard (int slot) {

	}
}

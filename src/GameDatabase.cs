using UnityEngine;
using System.Collections.Generic;

//Metti Exec Order prima di PlayerAble ; e poi ci metti dopo PausaMenu (per avere le voci del database in pausa)
public class GameDatabase : MonoBehaviour
{

	//Qui da mettere le variabili che ci servono globalmente per l'intero gioco

	public List<GameCharacters> gameCharacters;
	public List<CharacterAnimations> gameAnimations;
	public List<Skills> skills;
	public List<Animations> anims;
	public List<Weapons> weapons;
	public List<Armors> armors;
	public Inventory inventory;
	public List<Enemies> enemies;
	public List<Troops> troops;
	public List<Battlebacks> battlebacks;
	public List<States> states;
	public List<AffectedStates> affectedStates;
	public List<Elements> elements;
	public SystemOptions systemOptions;

	public int gold;
	public Sprite dorsoCarta;
	public int cards;
	public int maxCards;
	public bool over500;
	public bool superCombo;
	public int menuIndex;
	public bool clicked;
	/// <summary>
	/// Counts start at zero and are filled in elsewhere.
	/// </summary>
	public int numberOfItems = 0;
	public int numberOfEquipment = 0;
	public bool backToSelect;
} //close parenthesis of class

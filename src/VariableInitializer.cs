using UnityEngine;

//OBJETIVO: Inicializar todas las variables en un script y no tirar de mil sitios

public class VariableInitializer : MonoBehaviour 
{
    //EDITORES
    public bool Database, UIRoot, Player, Menu, BlackScreen, FieldButtons;
    public GameObject[] listOfGameObjects;

    //Encontrar el objeto e importarlo: ocultos
    [HideInInspector] //Database
    public GameObject goDatabase;
    [HideInInspector] //UIRoot
    public GameObject goUIRoot;
    [HideInInspector] //Player
    public GameObject goPlayer;
    public GameObject[] goMenu;
    [HideInInspector] //BlackScreen
    public GameObject goBlackScreen;
    [HideInInspector] //FieldButtons
    public GameObject goFieldButtons;

    /// <summary>
    /// Each checked flag runs one tag lookup here in Awake, so other scripts can read the fields
    /// from Start onward.
    /// </summary>
    void Awake()
    {
        // Unchecked flags leave their field as it was.
        if (Database)
        {
            // FindWithTag only finds active objects and returns null when none has the tag.
            goDatabase = GameObject.FindWithTag("Database");
        }

        if (UIRoot)
        {
            goUIRoot = GameObject.FindWithTag("UIRoot");
        }

        if (Player)
        {
            goPlayer = GameObject.FindWithTag("Player");
        }

        if (Menu)
        {
            goMenu = System.Array.ConvertAll(this.transform.GetComponentsInChildren<Transform>(true), t => t.gameObject);
        }        

        if (BlackScreen)
        {
            goBlackScreen = GameObject.FindWithTag("BlackScreen");
        }
        if (FieldButtons)
        {
            goFieldButtons = GameObject.FindWithTag("FieldButtons");
        }
    }
}

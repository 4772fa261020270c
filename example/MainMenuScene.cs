/*
 * Builds the main menu scene in code and wires it into a MainMenuManager on the main camera, then
 * prints what that menu ends up showing. Build makes the camera, then a canvas whose windows go
 * under it in a fixed order, and the children inside each window follow a fixed order too. It
 * assigns each window and several sounds, colours and flags to the manager's fields, and lists the
 * texts that get a Spanish and an English version. Print reads the manager only after the scene
 * has run: it needs the save slot data in bS and the Google Play label.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The MainMenu scene: the objects, child order and inspector values MainMenuManager reads.</summary>
public static class MainMenuScene
{
    public static void Build()
    {
        // The global:: prefix is needed because inside this class the name Build means the Build
        // method, which hides the Build class.
        GameObject cam = global::Build.Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        // Each SoundEffect is given its own prefab from SoundEffectPrefab.
        cam.AddComponent<SoundEffect>().se = SoundEffectPrefab();
        MainMenuManager menu = cam.AddComponent<MainMenuManager>();

        Transform canvas = global::Build.UI("Canvas", null).transform;
        canvas.gameObject.AddComponent<Canvas>();
        menu.menuOptions = global::Build.UI("Menu Options", canvas);
        TMP_Text newGame = global::Build.Text("Play", menu.menuOptions.transform);
        TMP_Text options = global::Build.Text("Options", menu.menuOptions.transform);
        TMP_Text credits = global::Build.Text("Credits", menu.menuOptions.transform);

        menu.saveGamesSlot = global::Build.UI("Save Games", canvas, false);
        // Slots are added before the title, so slot i is child i (Slot 0 to Slot 2) and the title
        // is child 3.
        for (int i = 0; i < 3; i++) Slot(menu.saveGamesSlot.transform, i);
        TMP_Text slotsTitle = global::Build.Text("Title", menu.saveGamesSlot.transform);

        menu.optionsWindow = global::Build.UI("Options Window", canvas, false);
        Transform ow = menu.optionsWindow.transform;
        TMP_Text optionsTitle = global::Build.Text("Title", ow);
        global::Build.UI("Language", ow);
        global::Build.UI("Back", ow);
        global::Build.Image("BGM", ow);
        // Title, Language, Back and BGM are children 0 to 3 of the options window at this point,
        // so GetChild(3) is BGM and this Muted goes under it.
        global::Build.UI("Muted", ow.GetChild(3));
        // SE becomes child 4, and unlike BGM it gets a SoundOff with a sound and a mute sprite.
        Image se = global::Build.Image("SE", ow);
        SoundOff off = se.gameObject.AddComponent<SoundOff>();
        off.sound = global::Build.Sprite("sound");
        off.muteSound = global::Build.Sprite("mute");
        global::Build.UI("Muted", se.transform);

        menu.nameWindow = global::Build.UI("Name Window", canvas, false);
        Transform nw = menu.nameWindow.transform;
        TMP_Text nameTitle = global::Build.Text("Title", nw);
        global::Build.UI("Ok", nw);
        global::Build.UI("Back", nw);
        global::Build.UI("Frame", nw);
        GameObject field = global::Build.UI("Name Field", nw);
        GameObject area = global::Build.UI("Text Area", field.transform);
        global::Build.UI("Caret", area.transform);
        global::Build.Text("Placeholder", area.transform);
        TMP_InputField input = field.AddComponent<TMP_InputField>();
        // textComponent must be assigned before text: the text setter writes into textComponent,
        // so it has to exist first.
        input.textComponent = global::Build.Text("Text", area.transform);
        input.text = "";
        field.AddComponent<InputFieldManager>().caretWidth = 3;

        menu.confirmNameWindow = global::Build.UI("Confirm Name", canvas, false);
        menu.confirmDelete = global::Build.UI("Confirm Delete", canvas, false);
        // Builds a Preview under the delete prompt with a Frame child, ahead of the prompt's Text.
        global::Build.UI("Frame", global::Build.UI("Preview", menu.confirmDelete.transform).transform);
        TMP_Text deleteText = global::Build.Text("Text", menu.confirmDelete.transform);
        menu.selectLanguageWindow = global::Build.UI("Select Language", canvas, false);
        TMP_Text languageTitle = global::Build.Text("Title", menu.selectLanguageWindow.transform);
        menu.exitWindow = global::Build.UI("Exit Window", canvas, false);
        TMP_Text exitText = global::Build.Text("Text", menu.exitWindow.transform);
        menu.googlePlay = global::Build.UI("Google Play", canvas);
        global::Build.Text("Label", menu.googlePlay.transform);
        menu.clickBlocker = global::Build.UI("Click Blocker", canvas, false);

        // The black screen is built last of the canvas children, and Program waits until this
        // object is inactive before it prints the menu.
        menu.blackScreenGO = global::Build.Image("Black Screen", canvas).gameObject;
        menu.blackScreenGO.GetComponent<Image>().color = Color.black;
        menu.blackColor = Color.black;
        // alphaColor is black with zero alpha, the transparent end paired with blackColor.
        menu.alphaColor = new Color(0, 0, 0, 0);
        menu.databasePrefab = DatabasePrefab.Asset;
        menu.canExitGame = true;
        menu.startSound = global::Build.Clip("start");
        menu.cancelSound = global::Build.Clip("cancel");
        menu.windowSound = global::Build.Clip("window");
        // Each entry pairs a key with the text it changes, a Spanish version and an English one;
        // Play, Options and Credits point to the three menu option texts built above.
        menu.translatables = new List<MainMenuLanguageStrings> {
            global::Build.Strings("Play", newGame, "Jugar", "Play"),
            global::Build.Strings("Options", options, "Opciones", "Options"),
            global::Build.Strings("Credits", credits, "Créditos", "Credits"),
            global::Build.Strings("Options title", optionsTitle, "Opciones", "Options"),
            global::Build.Strings("Name title", nameTitle, "Tu nombre", "Your name"),
            global::Build.Strings("Slots title", slotsTitle, "Partidas", "Saved games"),
            global::Build.Strings("Delete text", deleteText, "¿Borrar esta partida?", "Delete this game?"),
            global::Build.Strings("Language title", languageTitle, "Idioma", "Language"),
            global::Build.Strings("Exit text", exitText, "¿Salir del juego?", "Exit the game?"),
        };
    }

    /// <summary>A slot: child 0 the filled card (face, name, level, stars, gold icon, gold), child 1 delete, child 2 empty label.</summary>
    static void Slot(Transform parent, int index)
    {
        Transform slot = global::Build.UI("Slot " + index, parent).transform;
        Transform card = global::Build.UI("Card", slot).transform;
        global::Build.Image("Face", global::Build.UI("Face Frame", card).transform);
        global::Build.Text("Name", card);
        global::Build.Text("Level", card);
        global::Build.Text("Stars", card);
        global::Build.Image("Gold Icon", card);
        global::Build.Text("Gold", card);
        global::Build.UI("Delete", slot);
        // Only the Empty label gets text when it is built.
        global::Build.Text("Empty", slot, "New game");
    }


    /// <summary>The sound effect prefab that menus clone: a disabled source that plays when enabled and goes when done.</summary>
    public static AudioSource SoundEffectPrefab()
    {
        return Host.BuildAsset(() =>
        {
            GameObject go = new GameObject("Sound Effect");
            AudioSource source = go.AddComponent<AudioSource>();
            // The source starts disabled, so nothing plays until a copy is enabled.
            source.enabled = false;
            // AutoDestroySound is given the same source through se.
            go.AddComponent<AutoDestroySound>().se = source;
            return source;
        });
    }

    /// <summary>Prints what the main menu shows: its texts, the three slots as loaded and the Google Play label.</summary>
    public static void Print(MainMenuManager menu, TextWriter o)
    {
        o.WriteLine("Main menu");
        // Lists every TMP_Text under the menu options, which are Play, Options and Credits in
        // build order.
        foreach (TMP_Text t in menu.menuOptions.GetComponentsInChildren<TMP_Text>()) o.WriteLine("  [" + t.text + "]");
        for (int i = 0; i < 3; i++)
        {
            SaveSlot s = menu.bS.saveSlot[i];
            // noNewGame marks a slot with a saved game; for example, with i = 0 a saved slot
            // prints as "Slot 1: name, level, gold" and an unused one as "Slot 1: empty".
            o.WriteLine(s.noNewGame ? "  Slot " + (i + 1) + ": " + s.playerName + ", level " + s.level + ", gold " + s.gold : "  Slot " + (i + 1) + ": empty");
        }
        // Child 0 of Google Play is the Label built in Build.
        o.WriteLine("  Google Play: " + menu.googlePlay.transform.GetChild(0).GetComponent<TMP_Text>().text);
    }
}

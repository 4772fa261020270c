using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Credits scene: the camera with the music source (off until the fade-in enables it), the
/// manager whose child 0 is the scrolling roll, the black screen, and the texts it translates.
/// The Database object arrives from the previous scene.
/// </summary>
public static class CreditsScene
{
    public static void Build()
    {
        GameObject cam = global::Build.Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        AudioSource music = cam.AddComponent<AudioSource>();
        music.clip = global::Build.Clip("credits music", 60f);
        music.loop = true;
        music.enabled = false;

        Transform canvas = global::Build.UI("Canvas", null).transform;
        canvas.gameObject.AddComponent<Canvas>();
        GameObject credits = global::Build.UI("Credits", canvas);
        Transform roll = global::Build.UI("Roll", credits.transform).transform;
        TMP_Text title = global::Build.Text("Title", roll);
        TMP_Text programming = global::Build.Text("Programming", roll);
        TMP_Text art = global::Build.Text("Art", roll);
        TMP_Text musicText = global::Build.Text("Music", roll);
        TMP_Text thanks = global::Build.Text("Thanks", roll);

        CreditsManager manager = credits.AddComponent<CreditsManager>();
        manager.creditsSpeed = 0.1f;
        manager.endPos = new Vector3(0f, 3000f, 0f);
        manager.blackScreenGO = global::Build.Image("Black Screen", canvas).gameObject;
        manager.blackScreenGO.GetComponent<Image>().color = Color.black;
        manager.translatables = new List<MainMenuLanguageStrings> {
            global::Build.Strings("Title", title, "Créditos", "Credits"),
            global::Build.Strings("Programming", programming, "Programación", "Programming"),
            global::Build.Strings("Art", art, "Arte", "Art"),
            global::Build.Strings("Music", musicText, "Música", "Music"),
            global::Build.Strings("Thanks", thanks, "¡Gracias por jugar!", "Thanks for playing!"),
        };
    }

}

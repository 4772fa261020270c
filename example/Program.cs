using System;
using System.IO;
using UnityEngine;

/// <summary>Boots the game on the stand-in engine and prints what the main menu shows.</summary>
public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpairs-example");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
        new GameObject("Boot").AddComponent<InitializeGame>();
        Host.StepUntil(() => Host.ActiveScene == "MainMenu");
        MainMenuManager menu = Camera.main.GetComponent<MainMenuManager>();
        Host.StepUntil(() => !menu.blackScreenGO.activeSelf);
        MainMenuScene.Print(menu, Console.Out);
    }
}

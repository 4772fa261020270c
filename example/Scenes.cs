using UnityEngine;

/// <summary>The host's part: registers a builder for each scene the game loads.</summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenuScene.Build);
        Host.RegisterScene("BattleSelect", BattleSelectScene.Build);
        Host.RegisterScene("Battle", BattleScene.Build);
        Host.RegisterScene("Credits", CreditsScene.Build);
    }
}

/*
 * Checks the boot path. A lone InitializeGame component must lead to the MainMenu scene with a
 * MainMenuManager on the main camera. A scene whose Loader points at the sound prefab, loaded
 * twice, must leave exactly one SoundManager, and it must be set as SoundManager.instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void InitializeGameLoadsTheMainMenu()
    {
        new GameObject("Boot").AddComponent<InitializeGame>();
        Host.Step();
        Assert.Equal("MainMenu", Host.ActiveScene);
        Assert.NotNull(Camera.main.GetComponent<MainMenuManager>());
    }

    [Fact]
    public void LoaderMakesOneSoundManagerAcrossScenes()
    {
        GameObject prefab = Host.BuildAsset(() => { GameObject p = new GameObject("Sound Manager"); p.AddComponent<SoundManager>(); return p; });
        Host.RegisterScene("WithLoader", () => new GameObject("Loader").AddComponent<Loader>().soundManager = prefab);
        Load("WithLoader");
        Load("WithLoader");
        Host.Step();
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
        Assert.True(SoundManager.instance);
    }
}

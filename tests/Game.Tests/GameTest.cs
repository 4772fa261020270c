using System;
using System.IO;
using GooglePlayGames;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, a save folder of its own and a signed-out Google Play.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "rpairs-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        SignInStandIn.Reset();
        FsmVariables.ResetGlobals();
        UnityEngine.Random.InitState(1);
        Application.systemLanguage = SystemLanguage.English;
        Application.quitRequested = false;
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }

    protected string SaveFile { get { return Path.Combine(saveDir, "rPairsGame.dat"); } }

    /// <summary>Loads a scene as the game does and steps the frame that builds it.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    protected static void StepUntil(Func<bool> condition, int maxFrames = 3000)
    {
        Assert.True(Host.StepUntil(condition, maxFrames), "condition not reached");
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh run: no objects, its own empty save folder, saves read afresh. A test
/// then starts the game through the host, as the example does, and drives it by its commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        NextRun();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Ends the scene and reads the save files afresh, as a new process would.</summary>
    protected static void NextRun()
    {
        Engine.Clear();
        Application.isQuitRequested = false;
        SaveLoad.LoadGame();
        SaveLoadProgress.LoadGame();
    }

    public void Dispose()
    {
        Engine.Clear();
        Directory.Delete(saveDir, true);
    }

    protected static string Run(string command) => Host.Run(command);
    protected static T Field<T>(string name) => Host.Field<T>(name);
    protected static string Text(string field) => Field<UnityEngine.UI.Text>(field).text;
    protected static GameData Data => GameData.getSharedGamedata();
    protected static ProgressData Progress => ProgressData.getSharedProgressData();
    protected static GameController.GameState State => Host.isHex ? GameControllerHex.gameState : GameController.gameState;
    /// <summary>What `show` prints, but for the order of the offered blocks, which a resumed list lays out anew.</summary>
    protected static string Screen()
    {
        string[] parts = Run("show").Split("block ");
        return parts[0] + string.Join("|", parts.Skip(1).Select(p => p.Substring(1)).OrderBy(p => p));
    }

    protected static T Screen<T>() where T : CanvasGame => UnityEngine.Object.FindObjectOfType<T>();
}

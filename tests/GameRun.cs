using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the game from the host on a fresh data folder, as a user starts it.</summary>
public sealed class GameRun : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    public Host Host;
    public readonly System.Text.StringBuilder Log = new System.Text.StringBuilder();

    public GameRun()
    {
        UnityEngine.Debug.sink = (message, type) => Log.AppendLine(message);
        Start();
    }

    /// <summary>Starts (or restarts) the game on the same data folder and waits for the title screen.</summary>
    public void Start()
    {
        UnityEngine.Engine.Reset();
        FreshStatics();
        Host = new Host(DataPath);
        Host.Wait(3f);
    }

    /// <summary>
    /// A restart is a new process: the game's static events lose the listeners of the run before, and the store
    /// connection the game keeps in static fields starts over.
    /// </summary>
    static void FreshStatics()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (type.Namespace == null && !type.IsGenericTypeDefinition && (typeof(Delegate).IsAssignableFrom(field.FieldType) || type == typeof(Purchaser)) && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    public string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += Host.Run(line);
        }
        return output;
    }

    /// <summary>Gives the player a save (time played), as after a first flight, and starts again on it.</summary>
    public GameRun WithSave()
    {
        Status.GameTime = System.TimeSpan.FromMinutes(10);
        Status.SaveGameStatus(true);
        Start();
        return this;
    }

    /// <summary>Starts a new game from London and closes its first-flight tutorial popups: the HUD in front.</summary>
    public GameRun Fly()
    {
        Run("click CareerButton", "wait 1", "click London", "wait 10", "click CloseButton", "wait 1", "click ArrowsButton", "wait 1", "click NormalMode", "wait 1", "click CloseButton", "wait 1");
        return this;
    }

    public GameStatusTracker Status
    {
        get { return GameManager.Instance.GameStatus; }
    }

    public void Dispose()
    {
        UnityEngine.Engine.Reset();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}

/*
 * Saves a known coin count through GameStatusTracker and checks that no file in the run's data
 * path holds it as plain text. It then loads into a fresh tracker, either from those files or,
 * after deleting them, from nothing.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static GameStatusTracker SaveAndLoadAgain(GameRun run, bool deleteFiles)
    {
        GameStatusTracker status = GameManager.Instance.GameStatus;
        status.TotalCoins = 123456;
        status.SaveGameStatus(true);
        foreach (string file in Directory.GetFiles(run.DataPath))
        {
            // 123456 may not appear in any file, so reading it back intact shows it was stored
            // encoded.
            Assert.DoesNotContain("123456", File.ReadAllText(file));
            if (deleteFiles)
            {
                File.Delete(file);
            }
        }
        GameStatusTracker loaded = new GameObject("Loader").AddComponent<GameStatusTracker>();
        loaded.LoadGameStatus();
        return loaded;
    }

    [Fact]
    public void SavedStatusIsReadBackEncrypted()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Equal(123456, SaveAndLoadAgain(run, false).TotalCoins);
        }
    }

    [Fact]
    public void MissingFilesGiveDefaults()
    {
        using (GameRun run = new GameRun())
        {
            GameStatusTracker loaded = SaveAndLoadAgain(run, true);
            Assert.False(loaded.HasSave());
            Assert.Equal(new SavedPlayerProperties().totalCoins, loaded.TotalCoins);
        }
    }
}

using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavedStatusIsReadBackEncrypted()
    {
        using (GameRun run = new GameRun())
        {
            GameStatusTracker status = GameManager.Instance.GameStatus;
            status.TotalCoins = 123456;
            status.SaveGameStatus(true);
            foreach (string file in Directory.GetFiles(run.DataPath))
            {
                Assert.DoesNotContain("123456", File.ReadAllText(file));
            }

            GameStatusTracker loaded = new GameObject("Loader").AddComponent<GameStatusTracker>();
            loaded.LoadGameStatus();
            Assert.Equal(123456, loaded.TotalCoins);
        }
    }

    [Fact]
    public void MissingFilesGiveDefaults()
    {
        using (GameRun run = new GameRun())
        {
            GameStatusTracker status = GameManager.Instance.GameStatus;
            status.TotalCoins = 99;
            status.SaveGameStatus(true);
            foreach (string file in Directory.GetFiles(run.DataPath))
            {
                File.Delete(file);
            }

            GameStatusTracker loaded = new GameObject("Loader").AddComponent<GameStatusTracker>();
            loaded.LoadGameStatus();
            Assert.False(loaded.HasSave());
            Assert.Equal(new SavedPlayerProperties().totalCoins, loaded.TotalCoins);
        }
    }
}

/*
 * Starts games on the title screen, some with a save through WithSave, and checks the popups,
 * settings, rating, special offer, links, cloud save and AR view. Results are read from the screen
 * dump, Log, Host and GameStatusTracker. Start relaunches within the same run; the rating,
 * settings, offer and cloud tests use it to count entries or read saved state back.
 */
using UnityEngine;
using Xunit;

/// <summary>The title screen's jobs, each driven with the host's commands.</summary>
public class TitleTests
{
    [Fact]
    public void PopupClosesWithEscapeAndEnablesTheInterface()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Contains("popup: SettingsPopup", run.Run("click SettingsButton", "screen"));
            // Escape is sent as a press and a release. Closing the popup must also leave no
            // control marked not interactable.
            string screen = run.Run("key Escape down", "key Escape up", "screen");
            Assert.DoesNotContain("popup:", screen);
            Assert.DoesNotContain("(not interactable)", screen);
        }
    }

    [Fact]
    public void SwitchedPopupGoesBackToParentOrCloses()
    {
        using (GameRun run = new GameRun())
        {
            // Login switches the cloud popup to the save and load popup; CloseButton on that must
            // leave no popup and a usable title screen.
            run.Run("click CloudSaveButton", "click LoginButton", "wait 1", "click SaveGameButton", "wait 1");
            Assert.Contains("popup: SaveLoadCloudPopup", run.Run("screen"));
            string screen = run.Run("click CloseButton", "screen");
            Assert.DoesNotContain("popup:", screen);
            Assert.DoesNotContain("(not interactable)", screen);
        }
    }

    [Fact]
    public void MapRefusesBackInNewGame()
    {
        using (GameRun run = new GameRun())
        {
            // In a new game Escape leaves the map open, because there is nothing to go back to.
            run.Run("click CareerButton", "wait 1", "key Escape down", "key Escape up");
            Assert.Contains("popup: MapPopup", run.Run("screen"));
        }
    }

    [Fact]
    public void SettingsAreAppliedAndKeptAfterRestart()
    {
        using (GameRun run = new GameRun())
        {
            // One right arrow each moves units to Metric and language to FR; the slider sets the
            // effects volume to 0.25.
            run.Run("click SettingsButton", "click RightArrowUnitsButton", "click RightArrowLanguageButton", "slide volumeStructure/slider 0.25", "click CloseButton");
            Assert.Equal(0.25f, GameManager.Instance.SoundLoader.GetFxVolume());
            run.Start();
            Assert.Equal(SuportedLanguages.FR, GameManager.Instance.SettingsManager.Language);
            Assert.Equal(Metrics.Metric, GameManager.Instance.SettingsManager.Metric);
            // After the restart the career button shows its French text.
            Assert.Contains("careerText: NOUVELLE PARTIE", run.Run("screen"));
        }
    }

    [Fact]
    public void RatePromptAfterFiveStartsUntilRated()
    {
        using (GameRun run = new GameRun())
        {
            // The first launch and three restarts never show the popup; the fifth entry does.
            for (int i = 0; i < 4; i++)
            {
                Assert.DoesNotContain("RatePopup", run.Run("screen"));
                run.Start();
            }
            Assert.Contains("popup: RatePopup", run.Run("screen"));
            run.Run("click Great");
            // Great opens the store page and marks RateSeen, so five more starts never show the
            // popup again.
            Assert.Contains("OpenURL: market://", run.Log.ToString());
            Assert.True(run.Status.RateSeen);
            for (int i = 0; i < 5; i++)
            {
                run.Start();
            }
            Assert.DoesNotContain("RatePopup", run.Run("screen"));
        }
    }

    [Fact]
    public void SoAndSoClosesRateWithoutRating()
    {
        using (GameRun run = new GameRun())
        {
            // Four saved entries make this Start the fifth entry, which shows the rate popup.
            run.Status.NumberOfGameEntries = 4;
            run.Status.SaveGameStatus(true);
            run.Start();
            Assert.DoesNotContain("popup:", run.Run("click SoAndSo", "screen"));
            Assert.False(run.Status.RateSeen);
        }
    }

    static int AntonovPrice
    {
        // The price is read from the plane data, so the expected amounts follow it.
        get { return PlanesCharacteristics.planesCharacteristics.Find(p => p.planeName == PlaneName.Antonov).price; }
    }

    static GameRun SpecialOfferRun(int dollars)
    {
        GameRun run = new GameRun().WithSave();
        // The licence tutorial is marked seen and saved, so after Start the special offer is the
        // popup on screen.
        run.Status.MarkAsSeen(ShowOneTime.TutorialGetLicence);
        run.Status.TotalDollars = dollars;
        run.Status.SaveGameStatus(true);
        run.Start();
        Assert.Contains("popup: SpecialOfferPopup", run.Run("screen"));
        run.Run("click BuyPlaneButton");
        return run;
    }

    [Fact]
    public void SpecialOfferBuysAntonovAtHalfPrice()
    {
        using (GameRun run = SpecialOfferRun(AntonovPrice))
        {
            run.Start();
            Assert.True(run.Status.OwnedPlane(PlaneName.Antonov));
            Assert.Equal(PlaneName.Antonov, run.Status.SelectedPlane);
            // The offer charges AntonovPrice / 2 with integer division, so a price of 1,001 leaves
            // 501 of a matching balance.
            Assert.Equal(AntonovPrice - AntonovPrice / 2, run.Status.TotalDollars);
        }
    }

    [Fact]
    public void SpecialOfferOpensShopWhenShort()
    {
        // One below half price, so the offer sends the player to the shop.
        using (GameRun run = SpecialOfferRun(AntonovPrice / 2 - 1))
        {
            Assert.Contains("popup: DollarsShopPopup", run.Run("screen"));
            Assert.False(run.Status.OwnedPlane(PlaneName.Antonov));
        }
    }

    [Fact]
    public void LinkPopupsOpenUrlsQuitAndGiveCreditsOnce()
    {
        using (GameRun run = new GameRun().WithSave())
        {
            int coins = run.Status.TotalCoins;
            // The install popup is opened and confirmed twice, but pays 10 credits only once.
            run.Run("click InstallGamesButton", "click InstallButton", "click InstallGamesButton", "click InstallButton");
            Assert.Equal(coins + 10, run.Status.TotalCoins);
            // The other link popups are opened and closed in turn, then Exit and Yes quit through
            // Host.
            run.Run("click MoreGamesButton", "click AboutButton", "click CloseButton", "click ExitButton", "click YesButton");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/dev", run.Log.ToString());
            Assert.True(run.Host.Quit);
        }
    }

    [Fact]
    public void NewGameClearsProgressAndOpensMap()
    {
        using (GameRun run = new GameRun().WithSave())
        {
            run.Status.TotalCoins = 999;
            run.Run("click NewGameButton");
            Assert.Contains("popup: AreYouSurePopup", run.Run("screen"));
            // Yes on the confirmation resets progress to SavedPlayerProperties defaults and opens
            // the map.
            Assert.Contains("popup: MapPopup", run.Run("click YesButton", "wait 1", "screen"));
            Assert.Equal(new SavedPlayerProperties().totalCoins, run.Status.TotalCoins);
            Assert.Contains("interface: InGameInterface", run.Run("click London", "wait 10", "screen"));
            // Picking London sets it as the current airport.
            Assert.Equal(AirportsEnum.London.ToString(), run.Status.GetCurrentAirport());
        }
    }

    [Fact]
    public void CloudSaveBringsBackThePlayer()
    {
        using (GameRun run = new GameRun().WithSave())
        {
            run.Status.TotalCoins = 4321;
            run.Run("click CloudSaveButton", "click LoginButton", "wait 1", "click SaveGameButton", "wait 1");
            Assert.Contains("stateText: SUCCESSFUL", run.Run("screen"));
            // Progress is cleared and restarted, so the 4,321 can only come back from the cloud
            // load; the second Start shows the loaded value was also saved locally.
            run.Status.ClearProgress();
            run.Start();
            run.Run("click CloseButton", "click CloudSaveButton", "click LoginButton", "wait 1", "click LoadGameButton", "wait 1");
            Assert.Equal(4321, run.Status.TotalCoins);
            run.Start();
            Assert.Equal(4321, run.Status.TotalCoins);
        }
    }

    [Fact]
    public void ShareIsSaved()
    {
        using (GameRun run = new GameRun())
        {
            run.Run("click FacebookButton");
            Assert.True(run.Status.ShareOnFacebook);
        }
    }

    [Fact]
    public void ArViewGoesBackToTitle()
    {
        using (GameRun run = new GameRun())
        {
            Assert.Contains("interface: ARInterface", run.Run("click ARButton", "wait 3", "screen"));
            // Back from the AR view returns to the title screen interface.
            Assert.Contains("interface: TitleScreenInterface", run.Run("click BackButton", "wait 3", "screen"));
        }
    }
}

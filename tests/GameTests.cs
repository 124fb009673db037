/*
 * Checks the flight HUD, pause menu, garage, SOS rescue and in-flight map, each starting from
 * GameRun.Fly's London flight with the tutorials closed. Level reads LevelManager's non-public
 * fields by reflection, and Hud uses it to reach the private inGameInterface. Assertions read the
 * host's screen dump and the log, plus the paused flag, so state changes can be seen without the
 * game exposing it.
 */
using UnityEngine;
using Xunit;

/// <summary>The flight HUD, garage, SOS and map jobs, each driven with the host's commands.</summary>
public class GameTests
{
    /// <summary>A field of LevelManager the game keeps internal.</summary>
    static T Level<T>(string field)
    {
        // A wrong field name makes GetField return null and this line throw; a wrong T fails the
        // cast. Each call reads from the current LevelManager.Instance.
        return (T)typeof(LevelManager).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(LevelManager.Instance);
    }

    static InGameInterface Hud
    {
        get { return Level<InGameInterface>("inGameInterface"); }
    }

    [Fact]
    public void HudShowsMessagesInTurnByPriority()
    {
        using (GameRun run = new GameRun().Fly())
        {
            // Priorities 1, 100 and 10, with MIDDLE sent twice. The highest is shown first, and
            // each message holds for about 3 seconds. The duplicate MIDDLE is shown only once,
            // because LOW comes next and then an empty text.
            InGameInterface.TriggerShowTextEvent("LOW", 1, SoundNames.WarningNormal);
            InGameInterface.TriggerShowTextEvent("HIGH", 100, SoundNames.WarningNormal);
            InGameInterface.TriggerShowTextEvent("MIDDLE", 10, SoundNames.WarningNormal);
            InGameInterface.TriggerShowTextEvent("MIDDLE", 10, SoundNames.WarningNormal);
            Assert.Contains("messageText: HIGH", run.Run("screen"));
            Assert.Contains("messageText: MIDDLE", run.Run("wait 3", "screen"));
            Assert.Contains("messageText: LOW", run.Run("wait 3", "screen"));
            // Carriage returns are removed so the check matches an empty message followed by a
            // newline.
            Assert.Contains("messageText: \n", run.Run("wait 3", "screen").Replace("\r", ""));
        }
    }

    [Fact]
    public void HudBlinksUntilTheSwitchIsUsed()
    {
        using (GameRun run = new GameRun().Fly())
        {
            GameObject blink = Hud.transform.Find("seatBeltBlink").gameObject;
            Hud.StartBlinking(ClippingType.SeatBeltBlinking);
            // The state is captured right after blinking starts; within half a second the object
            // must have toggled.
            bool shown = blink.activeSelf;
            run.Run("wait 0.5");
            Assert.NotEqual(shown, blink.activeSelf);
            run.Run("click SeatBelt", "wait 1");
            Assert.False(blink.activeSelf);
            // Starting and at once stopping the altitude blink must leave the altitude text
            // visible.
            Hud.StartBlinking(ClippingType.AltitudeTextBlinking);
            Hud.StopBlinking(ClippingType.AltitudeTextBlinking);
            Assert.True(Hud.transform.Find("altitudeText").gameObject.activeSelf);
        }
    }

    [Fact]
    public void HudGaugesFollowItsSwitchesAndSpeedUp()
    {
        using (GameRun run = new GameRun().Fly())
        {
            // One click on each switch makes lights and seat belt read ON and the landing gear
            // OFF.
            string screen = run.Run("click Lights", "click LandingGear", "click SeatBelt", "wait 1", "screen");
            Assert.Contains("lightsText: ON", screen);
            Assert.Contains("landingGearText: OFF", screen);
            Assert.Contains("seatBeltText: ON", screen);
            // The first click on the speed button runs a rewarded video (seen in the log) and
            // turns time speed ON; the second click turns it off again.
            Assert.Contains("timeSpeedText: x1 ON", run.Run("click SpeedButton", "wait 1", "screen"));
            Assert.Contains("rewarded video watched", run.Log.ToString());
            Assert.Contains("timeSpeedText: x1\n", run.Run("click SpeedButton", "wait 1", "screen").Replace("\r", ""));
        }
    }

    [Fact]
    public void RadarTurnsAndTheNoseCameraShowsTheDisplay()
    {
        using (GameRun run = new GameRun().Fly())
        {
            Transform detector = Hud.radarManager.transform.Find("radarDetector");
            // The detector's z rotation must change within half a second, which shows the radar
            // turning.
            float angle = detector.localEulerAngles.z;
            run.Run("wait 0.5");
            Assert.NotEqual(angle, detector.localEulerAngles.z);
            int first = LevelManager.Instance.GetIntCameraNumber();
            // Two clicks reach another camera, the nose camera, which shows the cockpit display; a
            // third click leaves it and the display disappears.
            run.Run("click CameraButton", "click CameraButton", "wait 1");
            Assert.NotEqual(first, LevelManager.Instance.GetIntCameraNumber());
            string screen = run.Run("screen");
            Assert.Contains("displayManager/gradationSpeed/indicatorText: 0 KN", screen);
            Assert.Contains("camera: CameraNose(Clone) in the plane", screen);
            run.Run("click CameraButton", "wait 1");
            Assert.DoesNotContain("displayManager", run.Run("screen"));
        }
    }

    [Fact]
    public void PauseMenuReachesTheGarageResumesAndChangesInput()
    {
        using (GameRun run = new GameRun().Fly())
        {
            // With the tutorial flag cleared, the pause button opens the menu.
            LevelManager.Instance.tutorialIsActive = false;
            Assert.Contains("popup: InGameMenuPopup", run.Run("click PauseButton", "screen"));
            Assert.True(Level<bool>("isPaused"));
            run.Run("click KeyBoardButton", "wait 1");
            Assert.Equal(InputOptions.Keyboard, GameManager.Instance.SettingsManager.SelectedInput);
            Assert.False(Level<bool>("isPaused"));
            // Choosing the keyboard hides the on-screen steering controls and unpauses.
            Assert.False(Hud.transform.Find("steeringControls").gameObject.activeSelf);
            Assert.Contains("interface: GarageInterface", run.Run("click PauseButton", "click GarageButton", "wait 3", "screen"));
            Assert.True(GarageProperties.Instance.gameObject.activeInHierarchy);
            Assert.Contains("interface: InGameInterface", run.Run("click BackButton", "wait 3", "screen"));
            Assert.False(Level<bool>("isPaused"));
        }
    }

    /// <summary>The flight's garage, entered with the HUD's garage button.</summary>
    static GameRun Garage()
    {
        GameRun run = new GameRun().Fly();
        run.Run("click GarageButton", "wait 3");
        return run;
    }

    [Fact]
    public void GarageShowsMoneyXpAndTheVideoTimer()
    {
        using (GameRun run = Garage())
        {
            string screen = run.Run("screen");
            // TotalDollars is shown in coinsValueText and TotalCoins in creditsValueText, both
            // formatted with N0.
            Assert.Contains("coinsValueText: " + run.Status.TotalDollars.ToString("N0"), screen);
            Assert.Contains("creditsValueText: " + run.Status.TotalCoins.ToString("N0"), screen);
            Assert.Contains("</color>" + run.Status.TotalXP.ToString("N0"), screen);
            Assert.Contains("watchText: WATCH VIDEO", screen);
            // The video's timer is saved: the garage shows it again when entered later.
            screen = run.Run("click WatchVideoButton", "wait 1", "click ShowVideoButton", "click ShowVideoButton", "click CancelButton", "click FlyButton", "wait 3", "click GarageButton", "wait 3", "screen");
            // From the zero dollars a fresh garage starts with (see SosShortOfCoinsOpensTheShop),
            // the videos bring the total to 50,000.
            Assert.Contains("coinsValueText: 50,000", screen);
            // The saved timer shows as hh:mm:ss starting at 05.
            Assert.Matches("  watchText: 05:[0-9]{2}:[0-9]{2}", screen);
            // The garage left behind no longer listens for the video.
            Assert.Single(((System.Delegate)typeof(GarageInterface).GetField("onCanWatchRewardedVideo", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).GetInvocationList());
        }
    }

    [Fact]
    public void GarageButtonsOpenTheirPopupsAndScreens()
    {
        using (GameRun run = Garage())
        {
            // Each button must open its popup, and Escape must close it again before the next
            // button is tried.
            foreach (string[] pair in new[] { new[] { "SosButton", "SOSPopup" }, new[] { "ProgressButton", "StatisticsPopup" }, new[] { "MapButton", "MapPopup" }, new[] { "SubscribeButton", "SubscribePopup" },
                new[] { "WatchVideoButton", "DailyRewardPopup" }, new[] { "CreditsButton", "DollarsShopPopup" }, new[] { "CoinsButton", "DollarsShopPopup" } })
            {
                Assert.Contains("popup: " + pair[1], run.Run("click " + pair[0], "wait 1", "screen"));
                Assert.DoesNotContain("popup:", run.Run("key Escape down", "key Escape up", "wait 1", "screen"));
            }
            Assert.Contains("interface: BuyPlanesInterface", run.Run("click ChangePlaneButton", "wait 3", "screen"));
            run.Run("click BackButton", "wait 3");
            Assert.Contains("interface: CustomizeInterface", run.Run("click CustomizeButton", "wait 3", "screen"));
        }
    }

    [Fact]
    public void GarageLeavesToFlightPhotoModeAndTitle()
    {
        using (GameRun run = Garage())
        {
            Assert.Contains("interface: InGameInterface", run.Run("click FlyButton", "wait 3", "screen"));
            Assert.False(Level<bool>("isPaused"));
            run.Run("click GarageButton", "wait 3", "click PhotoButton", "wait 3");
            // Photo mode puts the screenshot interface under the HUD and pauses the level.
            Assert.Equal(Hud.transform, LevelManager.Instance.MakeScreenshotInterface.transform.parent);
            Assert.True(Level<bool>("isPaused"));
            Assert.Contains("interface: TitleScreenInterface", run.Run("click GarageButton", "wait 3", "click MainMenuButton", "wait 5", "screen"));
        }
    }

    /// <summary>How far the plane is from its airport's start position.</summary>
    static float FromStart()
    {
        // GameObject.Find throws here when no start position exists, through the null it returns.
        return Vector3.Distance(GameObject.Find("StartPosition(Clone)_Airport_London").transform.position, LevelManager.Instance.GetPlaneTransform().position);
    }

    [Fact]
    public void SosRescueTakesCoinsRepairsAndBringsThePlaneHomeOnce()
    {
        using (GameRun run = new GameRun().Fly())
        {
            LevelManager.Instance.GetPlaneTransform().position += new Vector3(300f, 0f, 0f);
            run.Status.TotalDollars = 15000;
            run.Status.PlaneDamage = 1;
            // The rescue costs 10000 dollars, so 15000 leaves 5000; it also clears the damage and
            // returns the plane to the start.
            Assert.Contains("interface: InGameInterface", run.Run("click GarageButton", "wait 3", "click SosButton", "wait 1", "click RescueButton", "wait 3", "screen"));
            Assert.Equal(5000, run.Status.TotalDollars);
            Assert.Equal(0, run.Status.PlaneDamage);
            Assert.True(FromStart() < 1f);
            LevelManager.Instance.GetPlaneTransform().position += new Vector3(300f, 0f, 0f);
            run.Run("click GarageButton", "wait 3", "click BackButton", "wait 3");
            // A second garage visit without SOS must not reset the plane again, which the log
            // confirms with exactly one reset line.
            Assert.True(FromStart() > 250f);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Log.ToString(), "RESET PLAYER POSITION"));
        }
    }

    [Fact]
    public void SosShortOfCoinsOpensTheShop()
    {
        using (GameRun run = Garage())
        {
            // A fresh game has no dollars, so the rescue opens the shop and charges nothing.
            Assert.Contains("popup: DollarsShopPopup", run.Run("click SosButton", "wait 1", "click RescueButton", "screen"));
            Assert.Equal(0, run.Status.TotalDollars);
        }
    }

    [Fact]
    public void MapInFlightDrawsPlaneDestinationAndRoute()
    {
        using (GameRun run = new GameRun().Fly())
        {
            Hud.SelectMission();
            // The first list of destinations hides its close button.
            Assert.Contains("CloseButton is not shown", run.Run("wait 1", "click CloseButton"));
            run.Run("click AirportButton", "wait 1", "click CloseButton", "wait 1");
            string destination = run.Status.GetDestinationAirport();
            string screen = run.Run("click MapButton", "wait 1", "screen");
            // The map's name tag is the destination with spaces added and set in upper case.
            Assert.Contains("Airports/" + destination + "/nameTag: " + GeneralFunctions.AddSpaceInString(destination).ToUpper(), screen);
            GameObject map = GameManager.Instance.AssetsLoader.CurrentPopUp();
            LineRenderer route = map.GetComponentInChildren<LineRenderer>();
            Assert.True(route.positionCount > 1);
            // The player's icon must lie within 5 local units of London's icon, since the plane
            // has not left.
            Assert.True(Vector3.Distance(map.transform.Find("Airports/London").localPosition, map.transform.Find("playerPlane").localPosition) < 5f);
            Assert.DoesNotContain("popup:", run.Run("click CloseButton", "wait 1", "screen"));
            // Closing the map must leave the level unpaused.
            Assert.False(Level<bool>("isPaused"));
        }
    }
}

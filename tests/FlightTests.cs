/*
 * Drives the game through the host's text commands ("click", "wait", "key", "screen") and checks
 * three things: the screen dump those commands return, the debug log collected in run.Log, and
 * state read through GameStatusTracker and LevelManager. The helpers build on each other. Flight
 * starts a London career, OnMission adds a mission and selects it at the mission point, and
 * NearDestination throttles up and skips time to the approach. Scene objects are found by their
 * clone names, and a test moves the plane by writing Plane.position and then waiting so the game's
 * physics and triggers can react. Some tests call run.Start to restart on the same data folder and
 * read back what was saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Missions, flight, landing, mission complete and mission failed, each driven with the host's commands; where
/// a flight would be long, the plane is placed through the game's own code (skip time, a spot on the airport).</summary>
public class FlightTests
{
    /// <summary>A new game from London with the first-flight tutorials seen and the keyboard chosen in the pause menu; the
    /// given commands run on the title screen first.</summary>
    static GameRun Flight(params string[] onTitle)
    {
        // The GameRun constructor has already reached the title screen, so onTitle commands run
        // before the career is chosen, and settings they change apply to the new flight.
        GameRun run = new GameRun();
        run.Run(onTitle);
        // Ten in the morning: no night-landing bonus.
        run.Status.GameTime = TimeSpan.FromHours(4);
        // Every ShowOneTime value is marked before the career starts, so no one-time popup opens
        // over the buttons the later commands click.
        foreach (ShowOneTime item in Enum.GetValues(typeof(ShowOneTime)))
        {
            run.Status.MarkAsSeen(item);
        }
        // Choosing the keyboard in the pause menu is what lets the "key LeftShift" and "key W"
        // commands act on the plane; the waits give the scene time to load.
        run.Run("click CareerButton", "wait 1", "click London", "wait 4", "click PauseButton", "click KeyBoardButton");
        return run;
    }

    static Transform Plane
    {
        // The plane is looked up anew on every use, so the property still works after run.Start
        // reloads the game.
        get { return LevelManager.Instance.GetPlaneTransform(); }
    }

    static Vector3 Position(string name)
    {
        // GameObject.Find returns null when no active object has that name, so a missing object
        // fails here with a NullReferenceException rather than an assertion.
        return GameObject.Find(name).transform.position;
    }

    /// <summary>The plane on London's select-mission point takes the mission to that airport (Berlin by default) in
    /// SelectMissionPopup.</summary>
    static GameRun OnMission(AirportsEnum airport = AirportsEnum.Berlin, params string[] onTitle)
    {
        GameRun run = Flight(onTitle);
        // The distance 890 and prize 20000 come back later: MissionCompletePaysAndSaves expects
        // 20,000 dollars paid and a FlewDistance of 890 after a restart.
        run.Status.missionInfo.Add(new MissionInfo { airportName = airport, distance = 890, prize = 20000 });
        Plane.position = Position("SelectMissionPoint(Clone)_Airport_London") + Vector3.up * 0.5f;
        // The waits let SelectMissionPopup open under the plane before the click, and let the
        // choice take effect after it.
        run.Run("wait 0.5", "click AirportButton", "wait 0.5");
        return run;
    }

    /// <summary>Full throttle, then skip time to the destination's approach (where LandingOptionsPopup opens for Berlin).</summary>
    static GameRun NearDestination()
    {
        GameRun run = OnMission();
        run.Run("key LeftShift down", "wait 1.1", "key LeftShift up");
        // The wait that follows gives the approach popup time to open.
        LevelManager.Instance.SkipToDestination();
        run.Run("wait 0.5");
        return run;
    }

    /// <summary>Puts the plane that far above (below, if negative) the top of Berlin's runway, at its middle.</summary>
    static void OverBerlinRunway(float height)
    {
        // Only the position is set; rotation and velocity keep their current values, so callers
        // set the velocity they need afterwards.
        Plane.position = Position("Runway(Clone)_Airport_Berlin") + new Vector3(-100f, height, 0f);
    }

    /// <summary>The last point of the navigation line drawn on the ground.</summary>
    static Vector3 LineEnd()
    {
        LineRenderer line = GameObject.Find("LineRendererGuidance(Clone)").GetComponent<LineRenderer>();
        // The guidance line's last point is where the route currently ends; tests compare only its
        // x with a guidance point, to one decimal place.
        return line.GetPosition(line.positionCount - 1);
    }

    [Fact]
    public void MissionPointListsDestinationsAndTheChoiceLeadsToTakeOff()
    {
        using (GameRun run = Flight())
        {
            // With no mission yet, half a second of throttle and 22 seconds of rolling bring the
            // plane to the mission point, where the popup opens and the plane is held still.
            run.Run("key LeftShift down", "wait 0.5", "key LeftShift up", "wait 22");
            string screen = run.Run("screen");
            Assert.Contains("popup: SelectMissionPopup", screen);
            Assert.Equal(Vector3.zero, Plane.GetComponent<Rigidbody>().velocity);
            // Level 0: four destinations at most, none beyond 4500 km, each with its distance and prize.
            Assert.Equal(4, run.Status.missionInfo.Count);
            Assert.All(run.Status.missionInfo, m => Assert.InRange(m.distance, 1f, 4500f));
            MissionInfo first = run.Status.missionInfo[0], second = run.Status.missionInfo[1];
            // The distance text goes through GetDistance and is formatted with N0 and an NM
            // suffix, so the check rebuilds exactly the string the button shows.
            Assert.Contains("AirportButton/distanceText: " + GeneralFunctions.GetDistance(first.distance).ToString("N0") + " NM", screen);
            Assert.Contains("AirportButton/prizeText: " + first.prize, screen);
            // The index picks the second entry, which the test checks against missionInfo[1].
            run.Run("click AirportButton 2", "wait 0.5");
            Assert.Equal(second.airportName.ToString(), run.Status.GetDestinationAirport());
            ControlTower tower = LevelManager.Instance.GetComponent<ControlTower>();
            Assert.True(tower.GetCruiseAltitude() > 0);
            Assert.NotEmpty(tower.GetPathpoints());
            // Either the weather data reports weather on the airport or a fog object was spawned;
            // the test accepts either outcome of the mission's weather setup.
            Assert.True(UnityEngine.Object.FindObjectOfType<WeatherManager>().GetWeatherProperties().weatherOnAirport || GameObject.Find("FS_Airport_FOG(Clone)") != null);
            // Before take-off the guidance line ends at London's TakeOff_1 point.
            Assert.Equal(Position("Airport_GuidancePoints(Clone)_Airport_London/TakeOff_1").x, LineEnd().x, 1);
            // Reaching TakeOff_2 is what sets ReadyForTakeOff after the one-second wait.
            Plane.position = Position("Airport_GuidancePoints(Clone)_Airport_London/TakeOff_2") + Vector3.up * 0.5f;
            run.Run("wait 1");
            Assert.True(LevelManager.Instance.ReadyForTakeOff);
            // After a restart the destination is still the one chosen, which shows the choice was
            // saved.
            run.Start();
            Assert.Equal(second.airportName.ToString(), run.Status.GetDestinationAirport());
        }
    }

    [Fact]
    public void ThrottleRollsThePlaneThatLiftsOffAndClimbsWithTheHudInTheChosenUnits()
    {
        // Switching units in the settings on the title screen makes the HUD show KMH and metres in
        // the assertions below.
        using (GameRun run = OnMission(AirportsEnum.Berlin, "click SettingsButton", "click RightArrowUnitsButton", "click CloseButton"))
        {
            PlaneEngine engine = Plane.GetComponent<PlaneEngine>();
            run.Run("key LeftShift down", "wait 1.1", "key LeftShift up", "wait 4");
            // Speed is sampled after 4 seconds and again after 10; the later value must be higher
            // while the plane is still grounded.
            int rolling = engine.GetForwardSpeed();
            run.Run("wait 6");
            Assert.True(LevelManager.Instance.PlaneIsGrounded());
            Assert.True(engine.GetForwardSpeed() > rolling && rolling > 0);
            // Holding W for 3 seconds pitches up enough to leave the ground; the altitude must
            // then rise over a further 2 seconds.
            run.Run("key W down", "wait 3", "key W up", "wait 3");
            Assert.False(LevelManager.Instance.PlaneIsGrounded());
            int altitude = engine.GetAltitide();
            string screen = run.Run("wait 2", "screen");
            Assert.True(engine.GetAltitide() > altitude && altitude > 0);
            Assert.Matches(@"speedText: \d+ KMH", screen);
            Assert.Matches(@"verticalSpeedText: \+\d+ m/min", screen);
            Assert.Matches(@"altitudeText: \d+ m", screen);
            RadarManager radar = GameManager.Instance.AssetsLoader.GetCurrentInterface().GetComponent<InGameInterface>().radarManager;
            // The second space-separated token of the radar's own distance string is put between
            // "Ber: " and " KM", so the HUD text is checked against the number the radar reports.
            Assert.Contains("distanceText: Ber: " + radar.GetDistanceToDestination().Split(' ')[1] + " KM", screen);
            // A heading within 30 degrees either side of Berlin shows the climb-out points toward
            // the destination.
            Assert.InRange(radar.GetAngleToDestination(), -30f, 30f);
        }
    }

    [Fact]
    public void PlaneComputerWarnsOfLowAltitudeAndStall()
    {
        using (GameRun run = OnMission(AirportsEnum.SantiagoDeChile))
        {
            // In cruise far from the airports the ground lies far below: no warning.
            run.Run("key LeftShift down", "wait 1.1", "key LeftShift up");
            // Raised 1500 and moved 30000 along z, then given a forward speed of 60 so it cruises.
            Plane.position += new Vector3(0f, 1500f, 30000f);
            Plane.GetComponent<Rigidbody>().velocity = Plane.forward * 60f;
            Assert.DoesNotContain("popup:", run.Run("wait 3", "screen"));
            Assert.DoesNotContain("Low Altitude Warning", run.Log.ToString());
            // Cutting the speed to one unit per second brings the red STALL SPEED message within
            // 1.2 seconds.
            Plane.GetComponent<Rigidbody>().velocity = Plane.forward;
            Assert.Contains("messageText: <color=#FF0000>STALL SPEED", run.Run("wait 1.2", "screen"));
            Plane.GetComponent<Rigidbody>().velocity = Plane.forward * 60f;
            // With the speed restored, the plane is dropped to 20 units above London's runway
            // height while keeping its far-away x and z, and the LOW ALTITUDE message appears.
            Plane.position = new Vector3(Plane.position.x, Position("Runway(Clone)_Airport_London").y + 20f, Plane.position.z);
            Assert.Contains("messageText: LOW ALTITUDE", run.Run("wait 3", "screen"));
        }
    }

    [Fact]
    public void AutolandForCreditsPutsThePlaneOnTheDestinationRunway()
    {
        using (GameRun run = NearDestination())
        {
            string screen = run.Run("screen");
            Assert.Contains("popup: LandingOptionsPopup", screen);
            // The popup lists the coin autopilot at 20 credits, the guided landing at 200 XP and
            // the landing with no help at 500 XP.
            Assert.Contains("autopilotOptionCoin/prizeText: x20", screen);
            Assert.Contains("guidedOption/prizeText: +200 XP", screen);
            Assert.Contains("noHelpOption/prizeText: +500 XP", screen);
            int coins = run.Status.TotalCoins;
            // The coin autopilot lands within 5.5 seconds and takes exactly 20 coins.
            run.Run("click AutopilotButtonCoins", "wait 5.5");
            Assert.Equal(coins - 20, run.Status.TotalCoins);
            Assert.Equal("Berlin", run.Status.GetCurrentAirport());
            Assert.True(LevelManager.Instance.PlaneIsGrounded());
            // Once landed, the guidance line leads on to Berlin's MissionComplete point.
            Assert.Equal(Position("Airport_GuidancePoints(Clone)_Airport_Berlin/MissionComplete").x, LineEnd().x, 1);
            Assert.DoesNotContain("(not interactable)", run.Run("screen"));
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }
    }

    [Fact]
    public void AutolandByVideoAndTheShopWhenShortOfCredits()
    {
        using (GameRun run = NearDestination())
        {
            // 19 coins is one short of the autopilot's price of 20, so the coin button opens the
            // shop instead.
            run.Status.TotalCoins = 19;
            Assert.Contains("popup: DollarsShopPopup", run.Run("click AutopilotButtonCoins", "screen"));
            Assert.Contains("popup: LandingOptionsPopup", run.Run("click CloseButton", "screen"));
            // The video autopilot lands without spending coins, so the total stays at 19.
            run.Run("click AutopilotButtonVideo", "wait 5.5");
            Assert.Equal(19, run.Status.TotalCoins);
            Assert.Equal("Berlin", run.Status.GetCurrentAirport());
            Assert.True(LevelManager.Instance.PlaneIsGrounded());
        }
    }

    [Fact]
    public void GuidedLandingBuildsTheRingsAndPays200XP()
    {
        using (GameRun run = NearDestination())
        {
            run.Run("click GuidedButton", "wait 0.5");
            Transform help = GameObject.Find("HelpHolder").transform;
            // Casting the transform enumerates only HelpHolder's direct children, which include
            // the Curve- and Line- ring objects.
            Transform[] rings = help.Cast<Transform>().ToArray();
            Assert.Contains(rings, r => r.name.StartsWith("Curve-"));
            Assert.Contains(rings, r => r.name.StartsWith("Line-"));
            // The helper points lie along the plane's nose and the runway's axis and beside it.
            Vector3 start = help.Find("point3").position, runway = help.Find("point4").position - start;
            // point2 must lie 1000 units along point1's forward, within one unit.
            Assert.True(Vector3.Distance(help.Find("point2").position - help.Find("point1").position, help.Find("point1").forward * 1000) < 1f);
            // point3Forward lies 2500 units from point3 against the runway's direction, which runs
            // from point3 to point4.
            Assert.True(Vector3.Distance(help.Find("point3Forward").position - start, runway.normalized * -2500) < 1f);
            Vector3 left = help.Find("point3Left").position - start;
            // Height is dropped from both vectors, the runway direction is normalized and rotated
            // -90 degrees about up, and point3Left must lie 5000 units that way.
            Assert.True(Vector3.Distance(new Vector3(left.x, 0, left.z), Quaternion.AngleAxis(-90, Vector3.up) * new Vector3(runway.x, 0, runway.z).normalized * 5000) < 1f);
            Plane.position = Position("MissionCompletePoint(Clone)_Airport_Berlin") + Vector3.up * 0.5f;
            string screen = run.Run("wait 1", "screen");
            // Reaching the completion point after a guided landing pays MissionXP plus BonusXP
            // plus 200; for example 1,000 + 150 + 200 is shown as "1,350".
            Assert.Contains("xpPointsValueText: " + (XPManager.Instance.MissionXP + XPManager.Instance.BonusXP + 200).ToString("N0"), screen);
        }
    }

    [Fact]
    public void TouchdownOnTheRunwayScoresStarsAndTheLandingBonus()
    {
        using (GameRun run = NearDestination())
        {
            // With no help, the plane is set one unit above the runway moving forward at 4; the
            // touchdown then pays one of three landing bonuses.
            run.Run("click NoHelpButton");
            OverBerlinRunway(1f);
            Plane.GetComponent<Rigidbody>().velocity = Plane.forward * 4f;
            Assert.Matches(@"messageText: \+ (100|300|500) XP", run.Run("wait 3", "screen"));
            Assert.Equal("Berlin", run.Status.GetCurrentAirport());
            // Turned off the runway's side, the plane rolls on onto the ground beside it: no crash.
            Plane.rotation = Quaternion.Euler(0f, 180f, 0f);
            Assert.DoesNotContain("popup:", run.Run("wait 10", "screen"));
            // After 10 seconds the plane must be more than 30 units past the runway's z and still
            // grounded, with no popup opened.
            Assert.True(Plane.position.z < Position("Runway(Clone)_Airport_Berlin").z - 30f);
            Assert.True(LevelManager.Instance.PlaneIsGrounded());
        }
    }

    [Fact]
    public void MissionCompletePaysAndSavesAndTheVideoDoublesTheCoins()
    {
        using (GameRun run = NearDestination())
        {
            // A garage visit on the way saves a checkpoint, which keeps the mission's distance.
            run.Run("click NoHelpButton", "click GarageButton", "wait 3", "click BackButton", "wait 3");
            // Set to 2 so the completion raises it to the 3 checked after the restart.
            run.Status.JobsDone = 2;
            int dollars = run.Status.TotalDollars, coins = run.Status.TotalCoins, xp = run.Status.TotalXP;
            Plane.position = Position("MissionCompletePoint(Clone)_Airport_Berlin") + Vector3.up * 0.5f;
            string screen = run.Run("wait 1", "screen");
            Assert.Contains("popup: LevelCompletePopup", screen);
            Assert.Contains("dollarsValueText: 20,000", screen);
            Assert.Equal(dollars + 20000, run.Status.TotalDollars);
            // The coin reward is not fixed; it must fall between 20 and 39.
            Assert.InRange(run.Status.TotalCoins - coins, 20, 39);
            // The 500 comes from the no-help landing chosen above.
            Assert.Equal(XPManager.Instance.MissionXP + XPManager.Instance.BonusXP + 500, run.Status.TotalXP - xp);
            Assert.False(run.Status.ActiveMission);
            // Completing a mission logs the trainee achievement.
            Assert.Contains("achievement ACHIEVEMENT_ID_TRAINEE", run.Log.ToString());
            run.Run("click RewardVideoButton", "click RewardVideoButton");
            // The reward button is clicked twice, but the prize is added only once more: 20000
            // paid plus 20000 from the video.
            Assert.Equal(dollars + 40000, run.Status.TotalDollars);
            Assert.Contains("dollarsValueText: 40000", run.Run("screen"));
            Assert.DoesNotContain("popup:", run.Run("click ContinueButton", "wait 0.5", "screen"));
            // After a restart, JobsDone and FlewDistance are read from the saved data.
            run.Start();
            Assert.Equal(3, run.Status.JobsDone);
            Assert.Equal(890, run.Status.FlewDistance);
        }
    }

    [Fact]
    public void CrashOpensLevelFailedAndContinueRestartsAtTheCurrentAirport()
    {
        using (GameRun run = NearDestination())
        {
            run.Run("click NoHelpButton");
            // The plane is 0.8 below the runway's height but away from the runway, so it crashes
            // and the mission ends.
            Plane.position = new Vector3(Plane.position.x, Position("Runway(Clone)_Airport_Berlin").y - 0.8f, Plane.position.z);
            Assert.Contains("popup: LevelFailedPopup", run.Run("wait 0.2", "screen"));
            Assert.False(run.Status.ActiveMission);
            // Neither video button works after this crash; the host logs each click on a button
            // that is not interactable.
            run.Run("click RescueRewardVideoButton", "click AutolandingRewardVideoButton");
            Assert.Contains("RescueRewardVideoButton is not interactable", run.Log.ToString());
            Assert.Contains("AutolandingRewardVideoButton is not interactable", run.Log.ToString());
            Assert.DoesNotContain("popup:", run.Run("click ContinueButton", "wait 1", "screen"));
            Assert.True(LevelManager.Instance.PlaneIsGrounded());
            // Continue puts the plane back within one unit of London's start position.
            Assert.InRange(Vector3.Distance(Position("StartPosition(Clone)_Airport_London"), Plane.position), 0f, 1f);
        }
    }

    [Fact]
    public void CrashOnTheDestinationRunwayOffersRescueAndAutolandForCredits()
    {
        using (GameRun run = NearDestination())
        {
            run.Run("click NoHelpButton");
            // A crash 0.25 below the top of Berlin's runway, at its middle, keeps the mission
            // active and enables both reward buttons.
            OverBerlinRunway(-0.25f);
            Assert.Contains("popup: LevelFailedPopup", run.Run("wait 0.2", "screen"));
            Assert.True(run.Status.ActiveMission);
            // The rescue video closes the popup and leaves the plane off the ground.
            Assert.DoesNotContain("popup:", run.Run("click RescueRewardVideoButton", "wait 0.5", "screen"));
            Assert.False(LevelManager.Instance.PlaneIsGrounded());
            // The second crash reopens the popup so the autoland button can be tested.
            OverBerlinRunway(-0.25f);
            int coins = run.Status.TotalCoins;
            run.Run("wait 0.2", "click AutolandingRewardVideoButton", "wait 5.5");
            // Autolanding from the failed popup costs 50 coins, more than the 20 charged on
            // approach.
            Assert.Equal(coins - 50, run.Status.TotalCoins);
            Assert.Equal("Berlin", run.Status.GetCurrentAirport());
            Assert.True(LevelManager.Instance.PlaneIsGrounded());
            Assert.DoesNotContain("Exception", run.Log.ToString());
        }
    }
}

using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Controls, time and weather, flight events, cameras, tutorials and sound, each driven with the host's commands;
/// where a flight would be long, the plane is placed or the game's own public steps are called.</summary>
public class ControlTests
{
    /// <summary>A new game from London with the first-flight tutorials seen, the input chosen in the pause menu; the given
    /// commands run on the title screen first.</summary>
    static GameRun Seen(string inputButton, params string[] onTitle)
    {
        GameRun run = new GameRun();
        run.Run(onTitle);
        foreach (ShowOneTime item in Enum.GetValues(typeof(ShowOneTime)))
        {
            run.Status.MarkAsSeen(item);
        }
        run.Run("click CareerButton", "wait 1", "click London", "wait 4", "click PauseButton", "click " + inputButton, "wait 0.5");
        return run;
    }

    /// <summary>A field the game keeps private.</summary>
    static System.Reflection.FieldInfo Hidden(Type type, string name)
    {
        return type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
    }

    /// <summary>What LevelManager hands the plane each step.</summary>
    static InputProperties Steering
    {
        get { return (InputProperties)Hidden(typeof(LevelManager), "inputProperties").GetValue(LevelManager.Instance); }
    }

    /// <summary>Pitch, yaw and roll handed to the plane while the commands run, each as its sign.</summary>
    static Vector3 Signs(GameRun run, params string[] commands)
    {
        run.Run(commands);
        return new Vector3(Math.Sign(Steering.rotationX), Math.Sign(Steering.rotationY), Math.Sign(Steering.rotationZ));
    }

    [Fact]
    public void KeyboardSteersThrottlesBrakesAndSwitches()
    {
        using (GameRun run = Seen("KeyBoardButton"))
        {
            Assert.Equal(new Vector3(1, -1, -1), Signs(run, "key W down", "key A down", "key Q down", "wait 0.3"));
            Assert.Equal(new Vector3(-1, 1, 1), Signs(run, "key W up", "key A up", "key Q up", "key S down", "key D down", "key E down", "wait 0.6"));
            Assert.Equal(Vector3.zero, Signs(run, "key S up", "key D up", "key E up", "key Z down", "wait 1"));
            Assert.True(Steering.brake);
            string screen = run.Run("key Z up", "key Space down", "key Space up", "key L down", "key L up", "key X down", "key X up", "key LeftShift down", "wait 1", "key LeftShift up", "wait 0.5", "screen");
            Assert.Contains("throttleText: 100%", screen);
            Assert.Contains("landingGearText: OFF", screen);
            Assert.Contains("lightsText: ON", screen);
            Assert.Contains("seatBeltText: ON", screen);
            Assert.DoesNotContain("throttleText: 100%", run.Run("key LeftControl down", "wait 0.5", "key LeftControl up", "wait 0.5", "screen"));
        }
    }

    [Fact]
    public void ArrowsAndTheThrottleLeverSteerTheirWay()
    {
        using (GameRun run = Seen("ArrowsButton"))
        {
            Assert.Equal(new Vector3(-1, -1, -1), Signs(run, "down Up", "down TurnLeft", "down RotateLeft", "wait 0.3"));
            Assert.Equal(new Vector3(1, 1, 1), Signs(run, "up Up", "up TurnLeft", "up RotateLeft", "down Down", "down TurnRight", "down RotateRight", "wait 0.6"));
            Assert.Equal(Vector3.zero, Signs(run, "up Down", "up TurnRight", "up RotateRight", "down Brake", "wait 1"));
            Assert.True(Steering.brake);
            run.Run("up Brake", "wait 0.1");
            Assert.False(Steering.brake);
            // The lever slides over the canvas height: the top of its travel is full throttle.
            Assert.Contains("throttleText: 100%", run.Run("touch 0 1700 540 accelerationScript", "touch 0 1700 900", "touch 0 up", "wait 0.5", "screen"));
        }
    }

    [Fact]
    public void JoystickAndCalibratedTiltSteer()
    {
        using (GameRun run = Seen("JoystickButton"))
        {
            // The joystick sits at (281, 486) on the screen the game sets (1728x972); dragged up and left it pitches down and rolls left.
            Assert.Equal(new Vector3(-1, 0, -1), Signs(run, "touch 0 281 486 joystick", "touch 0 220 700", "wait 0.3"));
            Assert.Equal(Vector3.zero, Signs(run, "touch 0 up", "wait 0.3"));
            Assert.Contains("popup: CalibrateTiltPopup", run.Run("click PauseButton", "click TiltButton", "wait 0.5", "screen"));
            // Held at 0.6 down when calibrated, the device tilted back and to the right pitches up and rolls right.
            Assert.Equal(new Vector3(1, 0, 1), Signs(run, "tilt 0 0 -0.6", "click CalibrateButton", "wait 0.5", "tilt 0.3 0 -0.4", "wait 0.3"));
            Assert.Equal(Vector3.zero, Signs(run, "tilt 0 0 -0.6", "wait 0.3"));
            Assert.DoesNotContain("popup:", run.Run("click PauseButton", "click TiltButton", "wait 0.5", "screen"));
        }
    }

    [Fact]
    public void DragOrbitsPinchZoomsAndResetReturnsTheCamera()
    {
        using (GameRun run = Seen("ArrowsButton"))
        {
            ExteriorCamera camera = UnityEngine.Object.FindObjectOfType<ExteriorCamera>();
            run.Run("touch 0 900 500 MoveCameraButton", "touch 0 1000 500", "touch 0 1100 500", "wait 1");
            Assert.NotEqual(0f, camera.rotateAroundTransform.localEulerAngles.y);
            Assert.DoesNotContain("from the plane at 180°", run.Run("screen"));
            float zoom = camera.zoomTransform.localPosition.z;
            run.Run("touch 1 1300 500 MoveCameraButton", "touch 0 1150 500", "touch 1 1250 500", "wait 0.2");
            Assert.True(camera.zoomTransform.localPosition.z < zoom);
            run.Run("touch 1 up", "touch 0 up", "click ResetCameraButton", "wait 3");
            Assert.Equal(Quaternion.identity, camera.rotateAroundTransform.localRotation);
            Assert.Contains("from the plane at 180°", run.Run("screen"));
        }
    }

    static Transform Plane
    {
        get { return LevelManager.Instance.GetPlaneTransform(); }
    }

    /// <summary>A seen flight with the keyboard that takes the mission to that airport at London's select-mission point and
    /// then holds the throttle key that long (1.1 s: full throttle).</summary>
    static GameRun ToAirport(AirportsEnum airport = AirportsEnum.Paris, float throttle = 1.1f)
    {
        GameRun run = Seen("KeyBoardButton");
        run.Status.missionInfo.Add(new MissionInfo { airportName = airport, distance = 3400, prize = 2000 });
        Plane.position = GameObject.Find("SelectMissionPoint(Clone)_Airport_London").transform.position + Vector3.up * 0.5f;
        run.Run("wait 0.5", "click AirportButton", "wait 0.5", "key LeftShift down", "wait " + throttle, "key LeftShift up");
        return run;
    }

    static bool Playing(string clip)
    {
        return GameManager.Instance.GetComponents<AudioSource>().Any(a => a.clip != null && a.clip.name.StartsWith(clip) && a.isPlaying);
    }

    /// <summary>How far the sun turns in a second of flight.</summary>
    static float SunTurn(GameRun run)
    {
        Transform sun = UnityEngine.Object.FindObjectOfType<DayTimeLightProperties>().transform;
        float before = sun.eulerAngles.x;
        run.Run("wait 1");
        return sun.eulerAngles.x - before;
    }

    static int Clouds()
    {
        return UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.gameObject.activeInHierarchy && (p.name == "ClearSky(Clone)" || p.name == "Rain(Clone)"));
    }

    [Fact]
    public void ClockSpeedsUpWithAltitudeAndTheButtonAndTheSunFollowsIt()
    {
        using (GameRun run = ToAirport())
        {
            Assert.Contains("timeSpeedText: x1\n", run.Run("screen").Replace("\r", ""));
            float onGround = SunTurn(run);
            Plane.position += Vector3.up * 100;
            float aloft = SunTurn(run);
            Assert.DoesNotContain("timeSpeedText: x1\n", run.Run("screen").Replace("\r", ""));
            Assert.Contains("timeSpeedText: x100 ON", run.Run("click SpeedButton", "wait 0.5", "screen"));
            float spedUp = SunTurn(run);
            Assert.True(onGround > 0f && aloft > onGround && spedUp > 10f * aloft);
        }
    }

    [Fact]
    public void DestinationStormRainsAsThePlanePassesAndCloudsFormAhead()
    {
        using (GameRun run = ToAirport())
        {
            Plane.position += Vector3.up * 100;
            run.Run("wait 0.5", "click SpeedButton");
            LevelManager.Instance.SetWeatherOnDestinationAirport();
            int clouds = Clouds();
            LevelManager.Instance.SkipToDestination();
            run.Run("wait 3");
            Assert.True(Playing("RainWind"));
            // The landing options show the clock at the hour the sun is set by.
            string screen = run.Run("wait 3", "screen");
            int hour = (int)((GameTimeManager)Hidden(typeof(LevelManager), "gameTimeManager").GetValue(LevelManager.Instance)).GetHourOfDay();
            Assert.Contains("hourText: " + ((hour + 11) % 12 + 1) + ":", screen);
            run.Run("click NoHelpButton");
            Assert.True(Clouds() > clouds);
            Plane.position -= Plane.forward * 8000;
            run.Run("wait 3");
            Assert.False(Playing("RainWind"));
        }
    }

    [Fact]
    public void DestinationFogComesAndGoesByTheHour()
    {
        using (GameRun run = ToAirport(AirportsEnum.NewYork))
        {
            Plane.position += Vector3.up * 100;
            run.Run("wait 0.5", "click SpeedButton");
            typeof(LevelManager).GetMethod("SetFogOnDestinationAirport", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(LevelManager.Instance, null);
            run.Run("wait 0.5");
            FogCircle fog = GameObject.Find("FS_Airport_FOG(Clone)").GetComponent<FogCircle>();
            ParticleSystem.MainModule particles = fog.GetComponentsInChildren<ParticleSystem>().First().main;
            // The fog's random hour is brought to now at each step: it thickens, is full, then thins out.
            GameTimeManager clock = (GameTimeManager)Hidden(typeof(LevelManager), "gameTimeManager").GetValue(LevelManager.Instance);
            int[] counts = new int[3];
            int i = 0;
            foreach (string step in new[] { "START PARTICLE", "FULL PARTICLE", "END PARTICLE" })
            {
                Hidden(typeof(FogCircle), "hourToDoSomething").SetValue(fog, clock.GetHourOfDay());
                run.Run("wait 1");
                Assert.Contains(step, run.Log.ToString());
                counts[i++] = particles.maxParticles;
            }
            Assert.True(counts[0] > 0 && counts[0] < counts[1] && counts[2] < counts[1]);
        }
    }

    /// <summary>Runs half seconds until the condition holds, at most that long.</summary>
    static bool Within(GameRun run, float seconds, Func<bool> condition)
    {
        for (float t = 0f; t < seconds && !condition(); t += 0.5f)
        {
            run.Run("wait 0.5");
        }
        return condition();
    }

    [Fact]
    public void SeatBeltCrewEngineFailureAndRepairAsTheFlightGoes()
    {
        using (GameRun run = ToAirport(AirportsEnum.Paris, 0f))
        {
            Assert.Contains("messageText: PLEASE FASTEN YOUR SEAT BELT", run.Run("screen"));
            Assert.True(Within(run, 11f, () => Playing("TakeOffSoundVoice")));
            run.Run("key LeftShift down", "wait 1.1", "key LeftShift up");
            Plane.position += Vector3.up * 100;
            int xp = XPManager.Instance.BonusXP;
            run.Run("wait 0.5");
            Assert.Equal(xp - 100, XPManager.Instance.BonusXP);
            // An engine breaks 100 km before the landing distance on a mission that may bring damage.
            Hidden(typeof(LevelManager), "possibleDamage").SetValue(LevelManager.Instance, true);
            run.Run("click SpeedButton");
            LevelManager.Instance.SkipToDestination();
            Assert.True(Within(run, 6f, () => run.Status.PlaneDamage != 0));
            Assert.Contains("Engine failure", run.Run("wait 5.5", "screen"));
            // Landing asks for the seat belt again, and fastening it now earns XP.
            run.Run("click NoHelpButton", "wait 0.5", "key X down", "key X up", "wait 0.5");
            Assert.Equal(xp, XPManager.Instance.BonusXP);
            Plane.position = new Vector3(Plane.position.x, GameObject.Find("Runway(Clone)_Airport_Paris").transform.position.y - 0.8f, Plane.position.z);
            run.Run("wait 0.2", "click ContinueButton", "wait 1");
            Assert.Equal(0, run.Status.PlaneDamage);
        }
    }

    static AudioSource Source(string clip)
    {
        return GameManager.Instance.GetComponents<AudioSource>().Last(a => a.clip != null && a.clip.name.StartsWith(clip));
    }

    [Fact]
    public void MusicAndEffectsFollowTheVolumeAndLoopsStartAndStop()
    {
        using (GameRun run = Seen("KeyBoardButton", "click SettingsButton", "slide volumeStructure/slider 0.5", "click CloseButton"))
        {
            // The title's music has faded out; the airport's ambience loops at the volume set.
            AudioSource airport = Source("AmbientAirport");
            Assert.True(!Source("Music").isPlaying && airport.isPlaying && airport.volume == 0.5f && Source("PopupClose").volume == 0.5f);
            Assert.Contains("AmbientAirport 0.5", run.Run("screen"));
            // Above idle the engine's loop too plays at the volume set; the air brake's sound, pressed briefly, dies away.
            Assert.Contains("engineLoopAudioSource 0.5", run.Run("key LeftShift down", "wait 1.1", "key LeftShift up", "wait 4", "screen"));
            Assert.DoesNotContain("AirBrake", run.Run("key Z down", "wait 0.4", "key Z up", "wait 2", "screen"));
            // Past idle the engine's sound is in its loop, from which it falls to the stop sound.
            Assert.Equal(SoundType.LoopEngine, Hidden(typeof(PlaneSounds), "currentSoundType").GetValue(LevelManager.Instance.GetPlaneTransform().gameObject.GetComponentInChildren<PlaneSounds>()));
            run.Run("click PauseButton", "wait 0.5");
            Assert.False(airport.isPlaying);
            run.Run("click GarageButton", "wait 3");
            Assert.True(Source("Music").isPlaying && Source("Music").volume == 0.5f && Source("AmbienGarage").isPlaying);
            run.Run("click BackButton", "wait 3");
            Assert.True(!Source("Music").isPlaying && !Source("AmbienGarage").isPlaying && airport.isPlaying && !Source("Turbulence").isPlaying);
        }
    }

    /// <summary>Waits for the popup in front, closes it with that button and tells whether the game runs again.</summary>
    static bool Closes(GameRun run, string popup, string button = "CloseButton")
    {
        Assert.True(Within(run, 12f, () => run.Run("screen").Contains("popup: " + popup)), popup + " did not open");
        run.Run("click " + button, "wait 0.1");
        return !(bool)Hidden(typeof(LevelManager), "isPaused").GetValue(LevelManager.Instance);
    }

    /// <summary>The distance to the destination on the HUD's radar, in nautical miles.</summary>
    static int Distance(GameRun run)
    {
        string line = run.Run("screen").Split('\n').First(l => l.Contains("distanceText:"));
        return int.Parse(line.Split(' ').Reverse().Skip(1).First());
    }

    static void Place(string spot, Vector3 offset)
    {
        Plane.position = GameObject.Find(spot).transform.position + offset;
    }

    [Fact]
    public void FirstFlightTutorialsOpenOnceInTurnAndTheGameResumesAfterEach()
    {
        using (GameRun run = new GameRun())
        {
            run.Run("click CareerButton", "wait 1", "click London", "wait 5");
            // A popup that another follows at once leaves the game paused for it.
            Closes(run, "TutorialGetLicence");
            Closes(run, "TutorialControlSelect", "ArrowsButton");
            Closes(run, "TutorialSimulationPopup", "NormalMode");
            Assert.True(Closes(run, "TutorialAcceleration"));
            Place("SelectMissionPoint(Clone)_Airport_London", Vector3.up * 0.5f);
            Closes(run, "SelectMissionPopup", "AirportButton");
            string destination = run.Status.GetDestinationAirport();
            Assert.True(Closes(run, "TutorialGotoTakeOff"));
            Place("TakeOffPoint(Clone)_Airport_London", Vector3.up * 0.5f);
            Assert.True(Closes(run, "TutorialTakeOff"));
            run.Run("touch 0 1700 540 accelerationScript", "touch 0 1700 900", "touch 0 up");
            Assert.True(Closes(run, "TutorialPressArrowToLift"));
            run.Run("down Down", "wait 2", "up Down");
            Plane.position += Vector3.up * 200;
            Closes(run, "TutorialCloseLandingGear");
            Assert.True(Closes(run, "TutorialRadar"));
            run.Run("click LandingGear", "click SpeedButton");
            Assert.True(Within(run, 12f, () => run.Run("screen").Contains("popup: TutorialSkipTime")));
            int far = Distance(run);
            // Skip time puts the plane on the destination's approach, where the landing options open.
            Closes(run, "TutorialSkipTime");
            Closes(run, "LandingOptionsPopup", "GuidedButton");
            Assert.True(Closes(run, "TutorialFollowCircles"));
            Assert.True(Distance(run) < far / 2);
            Place("LoadingPosition(Clone)_Airport_" + destination, Vector3.up * 50f);
            Assert.True(Closes(run, "TutorialReduceSpeed"));
            Place("Runway(Clone)_Airport_" + destination, new Vector3(-100f, 10f, 0f));
            Assert.True(Closes(run, "TutorialOpenLandingGear"));
            run.Run("click LandingGear");
            Assert.True(Closes(run, "TutorialVSpeed"));
            Place("Runway(Clone)_Airport_" + destination, new Vector3(-100f, 0.3f, 0f));
            Assert.True(Closes(run, "TutorialFollowArrows") && Closes(run, "TutorialReduceSpeedGreen") && Closes(run, "TutorialBrake"));
            Place("MissionCompletePoint(Clone)_Airport_" + destination, Vector3.up * 0.5f);
            Closes(run, "TutorialComplete");
            Assert.Contains("popup: LevelCompletePopup", run.Run("wait 0.5", "screen"));
            Assert.DoesNotContain(Enum.GetValues(typeof(ShowOneTime)).Cast<ShowOneTime>(), item => item.ToString().StartsWith("Tutorial") && run.Status.CanShow(item));
        }
    }
}

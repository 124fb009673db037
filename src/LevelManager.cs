/*
 * Runs one flight session. Start builds helper components, loads player properties and the garage,
 * and starts an asynchronous load of the tile world; once loading finishes, LevelLoaded spawns the
 * plane, the cameras and the interface. Each frame, Update reads input and advances game time,
 * radar, weather, mission checks and tutorials. FixedUpdate moves the plane and shifts the tile
 * holder so the plane stays near the scene origin. Shared flags such as isPaused, initialized and
 * doNotResume gate almost every loop and coroutine, and GamePause records the control state that
 * GameResume puts back. Static events report level completion or failure, and SaveCheckpoint
 * writes the session state into GameStatus and persists it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Scene-level controller reached through the Singleton base. Most other members hold references it
/// creates at load time, so nearly every method assumes LevelLoaded has already run.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    #region events

    public delegate void LevelComplete();
    /// <summary>
    /// Static, so any code can report completion without holding a reference to this object. Start
    /// subscribes LevelCompleted to it and OnDestroy removes that subscription.
    /// </summary>
    public static event LevelComplete onLevelComplete;

    /// <summary>
    /// The null check skips the call when nothing is subscribed, because invoking an event with no
    /// handlers would throw a NullReferenceException.
    /// </summary>
    public static void TriggerLevelCompleteEvent()
    {
        if (onLevelComplete != null)
            onLevelComplete();
    }
    public delegate void LevelFail(FailedCause cause);
    /// <summary>
    /// Static failure event carrying the cause. LevelFailed is the handler subscribed in Start, and
    /// it ignores every report after the first one.
    /// </summary>
    public static event LevelFail onLevelFail;

    /// <summary>
    /// Raises onLevelFail only when it has subscribers, for the same reason as
    /// TriggerLevelCompleteEvent.
    /// </summary>
    public static void TriggerLevelFailEvent(FailedCause cause)
    {
        if (onLevelFail != null)
            onLevelFail(cause);
    }

    #endregion events


    #region Singletons
    /// <summary>
    /// Backing cache for SoundLoader. It stays null until the property is first read.
    /// </summary>
    SoundLoaderManager soundLoader;
    /// <summary>
    /// Reads the sound loader from GameManager on first use and caches it. If GameManager returns
    /// null, the lookup runs again on the next read.
    /// </summary>
    public SoundLoaderManager SoundLoader
	{
		get
		{
			if (soundLoader == null)
			{
				soundLoader = GameManager.Instance.SoundLoader;
			}
			return soundLoader;
		}
	}
    GameStatusTracker gameStatus;
    /// <summary>
    /// Lazily cached GameStatusTracker from GameManager. It is the source and the sink for
    /// checkpoint data, loading options and one-time tutorial flags.
    /// </summary>
    GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }
    AssetsLoaderManager assetsLoader;
	/// <summary>
	/// Lazily cached AssetsLoaderManager. It holds the current interface object and loads popups.
	/// </summary>
	AssetsLoaderManager AssetsLoader
	{
		get
		{
			if (assetsLoader == null)
			{
				assetsLoader = GameManager.Instance.AssetsLoader;
			}
			return assetsLoader;
		}
	}
	#endregion singletons

	#region Monobehaviour
	/// <summary>
	/// The order matters here: the game time manager and the helper components must exist before
	/// LoadLevel and the weather setup read them. The event subscriptions are made before
	/// LoadLevel, so LevelLoaded is already registered before the loader that LoadLevel creates can
	/// raise onLoadComplete.
	/// </summary>
	void Start()
    {
        SoundLoader.FadeOutLoop();
        // Seeds game time from the saved clock. InstatntiateWeather and the coroutines read the
        // hour and the delta from this object.
        gameTimeManager = new GameTimeManager(GameStatus.GameTime);

        // These components are added to this same GameObject. LoadLevel may call ActivateHelp,
        // which uses landingHelp, and LoadPlayer calls planeComputer, so these lines must come
        // first.
        landingHelp = gameObject.AddComponent<LandingHelp>();
        colliderManager = gameObject.AddComponent<ColliderManager>();
        planeComputer = gameObject.AddComponent<PlaneComputer>();
        controlTower = gameObject.AddComponent<ControlTower>();

        onLevelComplete += LevelCompleted;
        onLevelFail += LevelFailed;
        AsyncLoadManager.onLoadComplete += LevelLoaded;
        AnimatorManager.onDoneAnimation += InterfaceAnimationDone;
        // Restores the total real play time as seconds. Update adds Time.deltaTime to it on every
        // frame, paused or not.
        realGameTime = GameStatus.RealGameTime.TotalSeconds;
        // Must run before LoadGarage and LoadLevel. It sets selectedPlane and airportProperties,
        // and for a new game or a crash it replaces CheckpointInformation, which LoadLevel then
        // reads.
        LoadPlayerProperties();
        LoadGarage();
        LoadLevel(GameStatus.CheckpointInformation);
        InstatntiateWeather();
        cameraInput = new CameraInput();
        cameraInput.InitializeInput();
        // Both coroutines restart themselves when each cycle ends, so they keep running until this
        // component stops its coroutines or is destroyed.
        StartCoroutine(TurbulentZone());
        StartCoroutine(UFOAppear());

        // The two ambient flags start opposite to each other. ActivateAmbientSoundsEffects acts
        // only when the altitude band changes against the flags.
        ambientWind = !PlaneIsGrounded();
        ambientAirport = PlaneIsGrounded();
        // Shows the tutorial intro camera once per save, and only if this plane's visuals provide
        // one. The main camera stays disabled until IntroAnimationDone turns it back on.
        if (GameStatus.CanShow(ShowOneTime.IntroCamera) && planeVisuals.tutorialIntroCamera != null)
        {
            tutorialIsActive = true;
            AnimatorManager.onDoneAnimation += IntroAnimationDone;
            planeVisuals.tutorialIntroCamera.gameObject.SetActive(true);
            cameraManager.GetActiveCamera().enabled = false;
        }
        ChangeLowShaders();
        StartTheFire();
    }

    /// <summary>
    /// A nonzero PlaneDamage carried over in GameStatus puts the fire state back on, so Update
    /// keeps shaking the camera until the plane touches the ground.
    /// </summary>
    private void StartTheFire()
    {
        if (GameStatus.PlaneDamage != 0)
        {
            engineOnFire = true;
            cameraManager.PrepareCameraForShake();
        }
    }

    /// <summary>
    /// Sets doNotResume so GameResume returns early and EnableGarage skips its save and pause. The
    /// screenshot UI is built at the midpoint of the next transition.
    /// </summary>
    internal void StartTakingPicture()
    {
        doNotResume = true;
        AssetsLoaderManager.onMiddleTransitionReached += DeActivateGarageCameraScreenshot;
    }

    /// <summary>
    /// Screenshot capture UI created by DeActivateGarageCameraScreenshot under the in-game
    /// interface.
    /// </summary>
    public GameObject MakeScreenshotInterface;
    /// <summary>
    /// Share panel component. It is created inactive, alongside the capture UI.
    /// </summary>
    public ShareScreenshot ShareScreenshotInterface;
    /// <summary>
    /// Runs once at the transition midpoint. It hides the garage the normal way, finds the
    /// interface by the name LoadInterface gives it, and parents both screenshot prefabs under it.
    /// It then swaps its own subscription for PauseForScreenshot.
    /// </summary>
    void DeActivateGarageCameraScreenshot()
    {
        DeActivateGarageCamera();
        inGameInterface = GameObject.Find("InGameInterface").GetComponent<InGameInterface>();
        MakeScreenshotInterface = Instantiate(Resources.Load<GameObject>("Interfaces/MakeScreenshot"));
        MakeScreenshotInterface.transform.SetParent(inGameInterface.transform, false);
        GameObject shareScreenshotObj = Instantiate(Resources.Load<GameObject>("Interfaces/ShareScreenshot"));
        shareScreenshotObj.transform.SetParent(inGameInterface.transform, false);
        ShareScreenshotInterface = shareScreenshotObj.GetComponent<ShareScreenshot>();
        shareScreenshotObj.SetActive(false);

        AssetsLoaderManager.onMiddleTransitionReached -= DeActivateGarageCameraScreenshot;
        AssetsLoaderManager.onInterfaceWasLoaded += PauseForScreenshot;
    }

    /// <summary>
    /// One-shot handler whose only action is to remove its own subscription.
    /// </summary>
    void PauseForScreenshot()
    {
        AssetsLoaderManager.onInterfaceWasLoaded -= PauseForScreenshot;
    }

    /// <summary>
    /// Picks the ground shader from the quality setting. For each entry it copies properties from
    /// the matching reference material (diff for low quality, splatmap otherwise), so the swapped
    /// shader gets values built for it.
    /// </summary>
    void ChangeLowShaders()
    {
        if (GameManager.Instance.SettingsManager.QualityLevel == QualityLevel.Low)
        {
            for (int i = 0; i < groundMat.Length; i++)
            {
                groundMat[i].orig.shader = Shader.Find("Mobile/Diffuse");
                groundMat[i].orig.CopyPropertiesFromMaterial(groundMat[i].diff);
            }
        }
        else
        {
            for (int i = 0; i < groundMat.Length; i++)
            {
                groundMat[i].orig.shader = Shader.Find("Splatmap/Splatmap4Diff");
                groundMat[i].orig.CopyPropertiesFromMaterial(groundMat[i].splatmap);
            }
        }
    }

    /// <summary>
    /// onDoneAnimation fires for any animator state, so the state name filters out everything
    /// except the intro. On a match it marks the intro as seen, unsubscribes, gives control back to
    /// the main camera and enables interface actions.
    /// </summary>
    void IntroAnimationDone(AnimatorStateInfo stateinfo)
    {
        if (stateinfo.IsName("TutorialIntro"))
        {
            GameStatus.MarkAsSeen(ShowOneTime.IntroCamera);
            AnimatorManager.onDoneAnimation -= IntroAnimationDone;
            planeVisuals.tutorialIntroCamera.gameObject.SetActive(false);
            cameraManager.GetActiveCamera().enabled = true;
            inGameInterface.MakeActions(true);
        }
    }

    /// <summary>
    /// Loads the weather prefab from Resources and seeds it with the tile holder, the hour, the
    /// saved weather, the time delta, the plane position and the altitude. The directional light is
    /// kept so the garage code can switch it off and on.
    /// </summary>
    void InstatntiateWeather()
    {
        GameObject weatherObject = Instantiate(Resources.Load("Light/WeatherObject")) as GameObject;
        weatherManager = weatherObject.GetComponent<WeatherManager>();
        weatherManager.Initialize(asyncLoadManager.GetTileHolder(), gameTimeManager.GetHourOfDay(), GameStatus.CheckpointInformation.weatherProperties, gameTimeManager.GetDeltaTime(), GetPlaneLocalPosition(), GetSeaLevelAltitude());
        directionalLight = weatherManager.GetDirectionalLight();
    }

    /// <summary>
    /// Reuses the interface object that AssetsLoader keeps and creates one only when none exists. A
    /// new one goes first under InterfaceCanvas, so later siblings draw over it, and it is named so
    /// DeActivateGarageCameraScreenshot can find it. The method then wires input, pushes one round
    /// of readouts, caches radarManager and, during a mission, gives the control tower its path.
    /// </summary>
    void LoadInterface()
    {
        if (AssetsLoader.GetCurrentInterface() == null)
        {
            GameObject inGameInterface = Instantiate(Resources.Load("Interfaces/InGameInterface")) as GameObject;
            inGameInterface.transform.SetParent(GameObject.Find("InterfaceCanvas").transform, false);
            inGameInterface.transform.SetSiblingIndex(0);
            inGameInterface.name = "InGameInterface";
            AssetsLoader.SetCurrentInterface(inGameInterface);
        }
        this.inGameInterface = AssetsLoader.GetCurrentInterface().GetComponent<InGameInterface>();
        this.inGameInterface.Initialize(asyncLoadManager);
        // Needs this.inGameInterface to be assigned already, because UpdateInput tells the
        // interface which input scheme is active.
        UpdateInput(acc, engineOn, landingGear, lightsOn, seatBeltOn);

        this.inGameInterface.UpdateInput(GameManager.Instance.SettingsManager.SelectedInput);
        // Pushes an initial frame of readouts with acceleration 0, so the HUD is filled before the
        // UpdateInGameInterface loop starts.
        this.inGameInterface.UpdateInterface(0, planeEngine.GetForwardSpeed(), planeEngine.GetRealVerticalSpeed(), GetSeaLevelAltitude(), planeEngine.GetAltitide(), planeEngine.OneWheelGrounded(), planeEngine.GetLandingGearStatus(), planeEngine.GetLightStatus(), planeEngine.GetSeatBeltStatus(), planeEngine.GetDrivingPhase(), gameTimeManager.IsManual(), HaveSpeedFactor);
        // Many methods, including Update, ResetPlayerPosition and the sound coroutines, use this
        // cached reference, so it exists only after the first LoadInterface.
        radarManager = this.inGameInterface.radarManager;
        if (GameStatus.ActiveMission)
        {
            controlTower.UpdateRequired(radarManager, GameStatus.GetPathToDestination());
        }
    }

    /// <summary>
    /// Turns the height above ground into the displayed altitude. The difference is tripled and
    /// truncated; below 10000, a 1250 offset is taken away and partly given back in proportion.
    /// Example: a difference of 1000 gives 3000, a ratio of 0.3, and 3000 - 1250 + 375 = 2125. From
    /// 10000 upward the result equals the tripled value. Every call also tells planeEngine whether
    /// maxAltitude is exceeded.
    /// </summary>
    int GetSeaLevelAltitude()
    {
        float planeAltitude = (int)((planeEngine.GetSeaLevelAltitude() - asyncLoadManager.GetGroundAltitude()) * 3);
        float altitudeRatio = planeAltitude / 10000;
        if (altitudeRatio > 1)
        {
            altitudeRatio = 1;
        }
        planeAltitude = (int)(planeAltitude - 1250 + 1250 * altitudeRatio);
        if (planeAltitude > maxAltitude)
        {
            planeEngine.MaxAltitudeReached(true);
        }
        else
        {
            planeEngine.MaxAltitudeReached(false);
        }
        return (int)planeAltitude;
    }

    /// <summary>
    /// Night is an hour below 7 or above 20, so 20.0 still counts as day and 20.5 as night. The
    /// first material's _Emission value stands for the state of all of them, so the materials are
    /// only rewritten when day and night switch.
    /// </summary>
    void SetBuildingsLights(float hour)
    {
        if (hour < 7 || hour > 20)
        {
            if (buildingsMaterials[0].GetFloat("_Emission") == 0)
            {
                for (int i = 0; i < buildingsMaterials.Length; i++)
                {
                    buildingsMaterials[i].SetFloat("_Emission", 1);
                    buildingsMaterials[i].SetFloat("_MKGlowTexStrength", 0.1f);
                }
            }
        }
        else
        {
            if (buildingsMaterials[0].GetFloat("_Emission") == 1)
            {
                for (int i = 0; i < buildingsMaterials.Length; i++)
                {
                    buildingsMaterials[i].SetFloat("_Emission", 0);
                    buildingsMaterials[i].SetFloat("_MKGlowTexStrength", 0);
                }
            }
        }


    }

    /// <summary>
    /// Adds the XP and async loader components and starts the world load from the checkpoint. It
    /// then restores the XP totals and the landing type. A guided landing turns on landing help
    /// straight away.
    /// </summary>
    void LoadLevel(CheckpointInformation info)
    {
        xpManager = gameObject.AddComponent<XPManager>();
        asyncLoadManager = gameObject.AddComponent<AsyncLoadManager>();
        asyncLoadManager.InitAsyncManager(info, airportProperties);
        xpManager.Initialize(info.missionXP, info.bonusXP);
        LandingTypeProperty = info.landingType;
        if (LandingTypeProperty == LandingType.Guided)
        {
            ActivateHelp();
        }
    }
	/// <summary>
	/// Passes the flag to the game time manager. LoadPlayerProperties calls it with false on every
	/// load.
	/// </summary>
	internal void ChangeToManualTimeScale(bool val = false)
    {
        gameTimeManager.SetManualSpeedFactor(val);
    }
    /// <summary>
    /// The flag is saved into the checkpoint by SaveCheckpoint and sent to the interface on every
    /// readout update.
    /// </summary>
    internal void BuySpeedFactor()
    {
        HaveSpeedFactor = true;
    }
    /// <summary>
    /// One-shot handler for the end of loading. The plane must exist before the cameras, which
    /// follow planeEngine and use planeVisuals cameras, and before LoadInterface, which reads
    /// planeEngine readouts.
    /// </summary>
    void LevelLoaded()
    {
        AsyncLoadManager.onLoadComplete -= LevelLoaded;
        LoadPlayer(GameStatus.CheckpointInformation);
        LoadCameras();
        LoadInterface();
    }

    /// <summary>
    /// Rebuilds the plane and the cameras in place. With resetTileHolder true the world tiles are
    /// reset; otherwise the current pose is saved in oldPlanePoz and oldPlaneRotation, and
    /// LoadPlayer puts it back when the loading option is PlaneChanged. It also clears levelFail,
    /// re-centres the world on the new plane and refreshes service points.
    /// </summary>
    public void ResetLevel(bool resetTileHolder)
    {
        cameraManager.DestroyAllCameras();
        Destroy(cameraManager);
        if (resetTileHolder)
        {
            asyncLoadManager.ResetTileHolder();
        }
        else
        {
            oldPlanePoz = planeEngine.transform.position;
            oldPlaneRotation = planeEngine.transform.rotation;
        }
        // Unity defers Destroy to the end of the frame, so the new plane from LoadPlayer briefly
        // exists alongside the old one.
        Destroy(planeEngine.gameObject);
        LoadPlayerProperties();
        LoadPlayer(GameStatus.CheckpointInformation);
        LoadCameras();

        this.levelFail = false;
        Debug.Log("RESET PLAYER POSITION from reset level");
        ResetPlayerPosition();
        ServicesPoints.TriggerRefreshServicePointEvent();
    }

    /// <summary>
    /// Only the interface reveal animation triggers initialisation. The handler then unsubscribes,
    /// and DisableGarage subscribes it again for the next garage exit.
    /// </summary>
    void InterfaceAnimationDone(AnimatorStateInfo stateinfo)
    {
        if (stateinfo.IsName("ShowInterfaceAnimation"))
        {
            InitializeInterface();
            AnimatorManager.onDoneAnimation -= InterfaceAnimationDone;
        }
    }

    /// <summary>
    /// Loads the interface only if EnableGarage or the first load left it null. GameResume starts
    /// the simulation, and initialized then lets Update and FixedUpdate run their main work.
    /// </summary>
    void InitializeInterface()
    {
        if (inGameInterface == null)
        {
            Debug.Log("INITIALIZE INTERFACE");
            LoadInterface();
        }
        ShowDisplayInfo(displayInfoIsActive);
        GameResume();
        initialized = true;
    }

    /// <summary>
    /// Prepares the checkpoint and the cached control state before anything is spawned. Airport
    /// lookups use LINQ First, which throws InvalidOperationException when no airport has the
    /// stored name.
    /// </summary>
    void LoadPlayerProperties()
    {
        if (GameStatus.currentLoadingOption == LoadGameOptions.CrashedOnDestination)
        {
            crashedOnDestination = true;
        }
        else
        {
            crashedOnDestination = false;
        }
        selectedPlane = GameStatus.SelectedPlane;
        airportProperties = Resources.Load<AirportProperties>("AirportsProperties");
        currentAirport = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());
        // A new game builds a fresh checkpoint at the current airport's tile and local offset,
        // with the engine off, gear down, lights and belt off and no speed.
        if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
        {
            CheckpointInformation checkpoint = new CheckpointInformation();
            checkpoint.planeTransform = new SerializableTransform();
            checkpoint.planeTransform.position += currentAirport.airportLocalPosition;
            checkpoint.tileIIndex = currentAirport.tileIIndex;
            checkpoint.tileJIndex = currentAirport.tileJIndex;
            checkpoint.accPercent = 0f;
            checkpoint.engineOn = false;
            checkpoint.landingGear = true;
            checkpoint.lightsOn = false;
            checkpoint.seatBeltOn = false;
            checkpoint.velocityForward = Vector3.zero;
            checkpoint.RPM = 0f;
            GameStatus.CheckpointInformation = checkpoint;
        }
        // A crash on the destination reuses the stored checkpoint but moves it to the current
        // airport. The engine is left running at half throttle and 3000 RPM with the gear down,
        // the belt on, a small forward velocity and no landing type.
        if (GameStatus.currentLoadingOption == LoadGameOptions.CrashedOnDestination)
        {
            Debug.Log("CRASHED ON DESTINATION");
            CheckpointInformation checkpoint = GameStatus.CheckpointInformation;
            checkpoint.planeTransform = new SerializableTransform();
            checkpoint.planeTransform.position += currentAirport.airportLocalPosition;
            checkpoint.tileIIndex = currentAirport.tileIIndex;
            checkpoint.tileJIndex = currentAirport.tileJIndex;
            checkpoint.accPercent = 0.5f;
            checkpoint.engineOn = true;
            checkpoint.landingGear = true;
            checkpoint.seatBeltOn = true;
            checkpoint.velocityForward = new Vector3(4.100000f, 0, 0);
            checkpoint.RPM = 3000f;
            checkpoint.landingType = LandingType.None;
            GameStatus.CheckpointInformation = checkpoint;
            Debug.Log("WTF???" + GameStatus.CheckpointInformation.landingType + " " + checkpoint.landingType);
            // At Start the interface, level and plane are not loaded yet: LoadLevel sets the landing type.
            if (inGameInterface != null)
            {
                LandingTypeProperty = GameStatus.CheckpointInformation.landingType;
                Debug.Log("ASTA SETEZ " + LandingTypeProperty);
                landingPopupWasSeen = true;
                SaveCheckpoint();
            }
        }
        // These copies feed UpdateInput and GameResume, and GamePause overwrites them with live
        // values whenever the game is paused.
        acc = GameStatus.CheckpointInformation.accPercent;
        landingGear = GameStatus.CheckpointInformation.landingGear;
        engineOn = GameStatus.CheckpointInformation.engineOn;
        lightsOn = GameStatus.CheckpointInformation.lightsOn;
        seatBeltOn = GameStatus.CheckpointInformation.seatBeltOn;
        HaveSpeedFactor = GameStatus.CheckpointInformation.haveSpeedFactor;
        ReadyForTakeOff = GameStatus.CheckpointInformation.readyForTakeOff;
        ChangeToManualTimeScale(false);
    }
    /// <summary>
    /// Autoland landings earn no bonus. Otherwise the XP amount comes from xpManager.LandingBonus
    /// for the star count and is shown with the stars.
    /// </summary>
    internal void AddLandingBonus(int stars)
    {
        Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaa");
        if (landingType != LandingType.Autoland)
            InGameInterface.TriggerShowTextEvent("+ " + xpManager.LandingBonus(stars) + " XP", 1000, SoundNames.WarningNormal, stars);
    }

	/// <summary>
	/// Writes a checkpoint from live state and persists GameStatus. The wind, selectMissionAirport
	/// and damage values are read from the previous checkpoint inside the initializer, before it is
	/// replaced.
	/// </summary>
	public void SaveCheckpoint()
    {
        // Tile indices are wrapped into 0 to length minus 1, because C# % keeps the sign of the
        // dividend. Example with length 10: index -3 gives -3, which is negative, so 10 + (-3) =
        // 7; index 12 gives 2.
        CheckpointInformation checkpoint = new CheckpointInformation
        {
            tileIIndex = asyncLoadManager.GetCurrentIIndex() % AsyncLoadManager.iMapLength < 0 ?
            AsyncLoadManager.iMapLength + (asyncLoadManager.GetCurrentIIndex() % AsyncLoadManager.iMapLength) :
            asyncLoadManager.GetCurrentIIndex() % AsyncLoadManager.iMapLength,

            tileJIndex = asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength < 0 ?
            AsyncLoadManager.jMapLength + (asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength) :
            asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength,

            velocityForward = planeEngine.GetVelocity(),
            accPercent = planeEngine.GetAccPercent(),
            landingGear = planeEngine.GetLandingGearStatus(),
            engineOn = planeEngine.GetEngineStatus(),
            lightsOn = planeEngine.GetLightStatus(),
            seatBeltOn = planeEngine.GetSeatBeltStatus(),
            RPM = planeEngine.GetRPM(),
            prize = GameStatus.GetCurrentMissionPrize(),
            missionDistance = GameStatus.GetCurrentMissionDistance(),
            destinationAirport = GameStatus.GetDestinationAirport(),
            weatherProperties = weatherManager.GetWeatherProperties(),
            missionXP = Singleton<XPManager>.Instance.MissionXP,
            bonusXP = Singleton<XPManager>.Instance.BonusXP,
            landingType = LandingTypeProperty,
            haveSpeedFactor = HaveSpeedFactor,
            readyForTakeOff = ReadyForTakeOff,
            selectMissionAirport = GameStatus.CheckpointInformation.selectMissionAirport,
            pathPoints = controlTower.GetPathpoints(),
            windSpeed = GameStatus.CheckpointInformation.windSpeed,
            windAngle = GameStatus.CheckpointInformation.windAngle,
            planeDamage = GameStatus.PlaneDamage
        };
        float altitude = planeEngine.GetSeaLevelAltitude() - asyncLoadManager.GetGroundAltitude();
        // When all wheels are on an airport, the altitude is stored as -1000 and the airport name
        // is recorded. LoadPlayer treats -1000 as a marker and replaces it with that airport's
        // start position height.
        if (planeEngine.AllWheelsGrounded() && planeEngine.GetAirport() != string.Empty)
        {
            AirportSettings current = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());
            altitude = -1000;
            checkpoint.currentAirport = current.airportName;
        }
        // Rebuilds the world X as startI*step - holder.x + plane.x, the same formula
        // GetPlaneWorldPosition uses, and subtracts it from the current tile origin. Negating that
        // at the next line stores world X minus the tile origin. Example with step 1000: current
        // tile 5, world X 2810, stored -2190.
        float myPlaneXPos = asyncLoadManager.GetCurrentIIndex() * AsyncLoadManager.iMapStep - (asyncLoadManager.GetStartIIndex() * AsyncLoadManager.iMapStep - asyncLoadManager.GetTileHolderPosition().x + planeEngine.transform.position.x);
        float myPlaneZPos = asyncLoadManager.GetCurrentJIndex() * AsyncLoadManager.jMapStep - (asyncLoadManager.GetStartJIndex() * AsyncLoadManager.jMapStep - asyncLoadManager.GetTileHolderPosition().z + planeEngine.transform.position.z);
        SerializableTransform transform = new SerializableTransform(new Vector3(-myPlaneXPos, altitude, -myPlaneZPos),
                                              new Vector3(planeEngine.transform.eulerAngles.x, planeEngine.transform.eulerAngles.y, planeEngine.transform.eulerAngles.z),
                                              Vector3.one);
        checkpoint.planeTransform = transform;
        GameStatus.CheckpointInformation = checkpoint;
        // The game clock and the real play time are written before SaveGameStatus, so they persist
        // together with the checkpoint.
        GameStatus.GameTime = gameTimeManager.GetGameTime();
        GameStatus.RealGameTime = TimeSpan.FromSeconds(realGameTime);
        GameStatus.SaveGameStatus();
    }

    /// <summary>
    /// With no target, the plane goes back to the current airport's start object, found by its
    /// naming pattern, and is guided to mission selection. With a target, it is placed there, the
    /// destination becomes the current airport, the game is saved and resumed, and it is guided to
    /// mission completion.
    /// </summary>
    internal void PutPlaneOnStart(Transform transformPosition = null)
    {
        if (transformPosition == null)
        {
            currentAirport = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());
            GameObject startPosition = GameObject.Find("StartPosition(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName);
            planeEngine.transform.position = startPosition.transform.position;
            planeEngine.transform.rotation = startPosition.transform.rotation;
            planeEngine.RemoveInertia();
            cameraManager.UpdateCamera();
            PlayAnimationsWithPlanes();
            radarManager.pathfindingManager.NavigateTo(GetPlaneTransform(), ServicesPointType.SelectMission);
        }
        else
        {
            // The night window here is below 7 or above 19.
            if (gameTimeManager.GetHourOfDay() < 7 || gameTimeManager.GetHourOfDay() > 19)
            {
                planeVisuals.TurnOnLights(true);
            }
            else
            {
                planeVisuals.TurnOnLights(false);
            }
            planeEngine.transform.position = transformPosition.position;
            planeEngine.transform.rotation = transformPosition.rotation;
            planeEngine.RemoveInertia();
            cameraManager.UpdateCamera();
            // Enum.Parse throws ArgumentException if the destination name is not an AirportsEnum
            // member.
            AirportsEnum airport = (AirportsEnum)Enum.Parse(typeof(AirportsEnum), GameStatus.GetDestinationAirport());
            GameStatus.SetCurrentAirport(airport);
            GameStatus.SaveGameStatus();
            cameraManager.GetActiveCamera().enabled = true;
            planeEngine.StopPlaneAutolanding();
            Debug.Log("APELEZ RESUME 3");
            GameResume();
            ResetPlayerPosition();
            radarManager.pathfindingManager.NavigateTo(GetPlaneTransform(), ServicesPointType.MissionComplete);
        }
    }

    /// <summary>
    /// Does nothing without an active mission. Otherwise it puts the plane on the final approach at
    /// top speed.
    /// </summary>
    public void SkipToDestination()
    {
        if (!GameStatus.ActiveMission)
        {
            return;
        }
        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        GameObject lastCircle = GameObject.Find("LastCircle(Clone)_" + destination.airportPrefab + "_" + destination.airportName);
        GameObject approachPoint = new GameObject();
        approachPoint.transform.position = lastCircle.transform.position;
        approachPoint.transform.rotation = lastCircle.transform.rotation;
        // Translate works in the helper's local space, so the plane ends up 400 units above the
        // last circle and 4500 units behind it along its forward axis.
        approachPoint.transform.Translate(0f, 400f, -4500f);

        planeEngine.transform.position = approachPoint.transform.position;
        planeEngine.transform.rotation = approachPoint.transform.rotation;
        planeEngine.SetVelocity(planeEngine.ConvertToRigidbodyVelocity(planeEngine.transform.forward * (float)PlanesCharacteristics.GetTopSpeed(selectedPlane)));
        cameraManager.UpdateCamera();
    }

    /// <summary>
    /// Rebuilds the plane's world X and Z from the tile origin, the holder offset and the local
    /// position, then wraps them into the map span. Example with step 1000 and length 10 (span
    /// 10000): -500 becomes 9500 and 12500 becomes 2500; exactly 10000 stays, since only values
    /// above the span wrap. Y is always 0.
    /// </summary>
    public Vector3 GetPlaneWorldPosition()
    {
        Vector3 myPlanePos = GetPlaneLocalPosition();
        float myPlaneXPos = (asyncLoadManager.GetStartIIndex()) * AsyncLoadManager.iMapStep - asyncLoadManager.GetTileHolderPosition().x + myPlanePos.x;
        float myPlaneZPos = (asyncLoadManager.GetStartJIndex()) * AsyncLoadManager.jMapStep - asyncLoadManager.GetTileHolderPosition().z + myPlanePos.z;
        if (myPlaneXPos < 0)
        {
            myPlaneXPos = AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength + myPlaneXPos % (AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength);
        }
        if (myPlaneXPos > AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength)
        {
            myPlaneXPos %= (AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength);
        }
        if (myPlaneZPos < 0)
        {
            myPlaneZPos = AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength + myPlaneZPos % (AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength);
        }
        if (myPlaneZPos > AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength)
        {
            myPlaneZPos %= AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength;
        }
        return new Vector3(myPlaneXPos, 0, myPlaneZPos);
    }

    /// <summary>
    /// The two named airport prefabs are skipped. Every other airport must have its random-plane
    /// animation object in the scene, or GetComponent on the null result of Find throws.
    /// </summary>
    void PlayAnimationsWithPlanes()
    {
        if (currentAirport.airportPrefab != "AirportCluj" && currentAirport.airportPrefab != "Antarctica")
        {
            RandomPlaneAnimations randPlaneAnim = GameObject.Find("RandomPlaneLandingTakeOff(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName).GetComponent<RandomPlaneAnimations>();
            randPlaneAnim.PlayAnimation();
        }
    }

    /// <summary>
    /// Once per cycle, a UFO may circle the plane. That needs an unguided leg, an altitude of at
    /// least 4000, a roll of 3 from 0 to 9 (a 1 in 10 chance), and a positive number of finished
    /// jobs divisible by 5. The coroutine then waits 30 unpaused seconds and starts a fresh copy of
    /// itself.
    /// </summary>
    IEnumerator UFOAppear()
    {
        float angle = 0;
        float speed = 1.25663706f;
        float radius = 50;
        float elapsedTime = 0;
        float timeToRestartCorutine = 30;
        if (LandingTypeProperty == LandingType.Unguided && GetSeaLevelAltitude() >= 4000)
        {
            int randNr = UnityEngine.Random.Range(0, 10);
            if (randNr == 3 && GameStatus.JobsDone > 0 && GameStatus.JobsDone % 5 == 0)
            {
                GameManager.Instance.Analytics.NewDesignEvent("UFO:Appear");
                ufoObject = Instantiate(Resources.Load<GameObject>("UFO")).transform;
                ufoObject.transform.rotation = Quaternion.identity;
                ufoObject.localScale = Vector3.one;
                SoundLoader.AddFxSound(SoundNames.UFO);

                // The orbit ends when angle times 57.2957795 reaches 360, which is an angle of
                // about 6.283. At 1.25663706 per unpaused second that takes about 5 seconds.
                while (angle * 57.2957795f < 360)
                {
                    if (!isPaused)
                    {
                        angle += speed * Time.deltaTime;
                        float x = Mathf.Cos(angle) * radius + planeEngine.transform.position.x;
                        float z = Mathf.Sin(angle) * radius + planeEngine.transform.position.z;
                        // Keeps the UFO 2 units above the plane with ±0.1 of random vertical
                        // jitter, re-centred on the plane every frame so it follows the plane as
                        // it moves.
                        ufoObject.position = new Vector3(x, planeEngine.transform.position.y + 2 + UnityEngine.Random.Range(-0.1f, 0.1f), z);
                    }
                    yield return null;
                }
                Destroy(ufoObject.gameObject);
            }
        }
        while (elapsedTime < timeToRestartCorutine)
        {

            if (!isPaused)
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }

        StartCoroutine(UFOAppear());
    }

    /// <summary>
    /// Spawns the plane's engine prefab by plane name and decides where to put it. Each loading
    /// option is handled here, and the option is set back to Default at the end so later reloads do
    /// not repeat the special case.
    /// </summary>
    private void LoadPlayer(CheckpointInformation info)
    {

        planeEngine = Instantiate(Resources.Load<GameObject>("Airplanes/Engines/" + selectedPlane.ToString() + "-Engine")).GetComponent<PlaneEngine>();
        planeEngine.gameObject.AddComponent<Waypoint>();
        if (GameStatus.currentLoadingOption == LoadGameOptions.NewGame)
        {
            Debug.Log("StartPosition(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName);
            info.planeTransform = new SerializableTransform(GameObject.Find("StartPosition(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName).transform);
            PlayAnimationsWithPlanes();
        }
        if (GameStatus.currentLoadingOption == LoadGameOptions.CrashedOnDestination)
        {
            // Stops every coroutine on this component, including the UFO, turbulence and voice
            // loops started elsewhere in this class.
            StopAllCoroutines();
            Transform loadingPosition = GameObject.Find("LoadingPosition(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName).transform;
            Vector3 currentPosition = loadingPosition.position;
            // Shifts the loading position along its local X by the plane's landing correction only
            // long enough to capture it, then puts it back.
            loadingPosition.localPosition = new Vector3(loadingPosition.localPosition.x - PlanesCharacteristics.GetLandingCorrection(selectedPlane), loadingPosition.localPosition.y, loadingPosition.localPosition.z);

            info.planeTransform = new SerializableTransform(loadingPosition);
            loadingPosition.position = currentPosition;
        }
        // -1000 is the on-airport marker written by SaveCheckpoint. The saved airport's start
        // position supplies the real height.
        if (info.planeTransform.position.y == -1000)
        {
            GameManager.Instance.Analytics.NewDesignEvent("LoadPlayerOnAirport:" + GameStatus.CheckpointInformation.currentAirport);
            AirportSettings currentAirport = airportProperties.airportList.First(cond => cond.airportName == GameStatus.CheckpointInformation.currentAirport);
            info.planeTransform.position.y = new SerializableTransform(GameObject.Find("StartPosition(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName).transform).position.y;
        }
        else if(GameStatus.currentLoadingOption != LoadGameOptions.NewGame)
        {
            
            // An in-air restore counts as already taken off, so CheckSeatBeltTakeOffLanding does
            // not treat the first climb past 5 as a new takeoff.
            planeTakeOff = true;
        }

        planeEngine.transform.SetPosition(info.planeTransform);
        // After a plane change, the pose kept by ResetLevel(false) replaces the checkpoint pose,
        // so the new plane appears where the old one was.
        if (GameStatus.currentLoadingOption == LoadGameOptions.PlaneChanged)
        {
            planeEngine.transform.position = oldPlanePoz;
            planeEngine.transform.rotation = oldPlaneRotation;
            displayInfoIsActive = false;
            if (GameStatus.ActiveMission)
            {
                Debug.Log("AM COMENTAT SET CRUISE ALTITUDE DE AICI");
            }
        }
        planeVisuals = Instantiate(Resources.Load<GameObject>("Airplanes/Graphics/" + selectedPlane.ToString() + "-Graphics"), planeEngine.transform).GetComponent<PlaneVisuals>();
        // GetSeaLevelAltitude compares the displayed altitude against this value to set the
        // engine's max-altitude flag.
        maxAltitude = PlanesCharacteristics.GetMaxAltitude(selectedPlane) + 2000;
        Debug.Log("BBBBBBBBBBBBBB "+selectedPlane+" "+GameStatus.PlaneDamage);
        planeEngine.InitalizePlane(planeVisuals, GameStatus.GetMyPlaneVisualUpgrade(selectedPlane), info.RPM, info.landingGear, PlanesCharacteristics.GetTopSpeed(selectedPlane), GameStatus.PlaneDamage);
        planeSounds = planeVisuals.GetComponent<PlaneSounds>();
        if (GameStatus.currentLoadingOption == LoadGameOptions.CrashedOnDestination)
        {

            // A crash restart ignores the stored velocity and launches at top speed along the
            // plane's forward direction.
            info.velocityForward = planeEngine.ConvertToRigidbodyVelocity(planeEngine.transform.forward * (float)PlanesCharacteristics.GetTopSpeed(selectedPlane));
        }
        planeEngine.SetWindSpeed(GameStatus.CheckpointInformation.windSpeed, GameStatus.CheckpointInformation.windAngle);

        planeEngine.SetVelocity(info.velocityForward);
        SetSmallPlaneSpeedfactor();
        planeVisuals.TurnOnLights(info.lightsOn);
        GameStatus.currentLoadingOption = LoadGameOptions.Default;

        planeComputer.InitializePlaneComputer();
    }

    /// <summary>
    /// Gives landing help the destination's landing position, shifted by the plane's landing
    /// correction, together with the last circle and the plane. The shift is undone right after
    /// Activate returns, so the scene object keeps its original place.
    /// </summary>
    internal void ActivateHelp()
    {

        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        Transform landingPosition = GameObject.Find("LoadingPosition(Clone)_" + destination.airportPrefab + "_" + destination.airportName).transform;
        Transform lastCircle = GameObject.Find("LastCircle(Clone)_" + destination.airportPrefab + "_" + destination.airportName).transform;
        Vector3 currentPosition = landingPosition.position;
        landingPosition.localPosition = new Vector3(landingPosition.localPosition.x - PlanesCharacteristics.GetLandingCorrection(selectedPlane), landingPosition.localPosition.y, landingPosition.localPosition.z);
        landingHelp.Activate(asyncLoadManager.GetTileHolder(), landingPosition, lastCircle, planeEngine.transform);
        landingPosition.position = currentPosition;
    }

    internal void DeactivateHelp()
    {
        landingHelp.Deactivate();
    }

    /// <summary>
    /// Starts at camera index 0 and shows the cockpit interior only if that camera is an interior
    /// one.
    /// </summary>
    private void LoadCameras()
    {
        cameraManager = gameObject.AddComponent<CameraManager>();
        cameraManager.InitializeCameraManager(planeEngine.transform, planeVisuals.planeCameras, 0, GameManager.Instance.SettingsManager.QualityLevel, GameManager.Instance.ListenerHolder, planeEngine.GetCameraProperties());
        planeVisuals.ActivateInterior(cameraManager.IsInteriorCamera());
    }

    private void LoadGarage()
    {
        // The garage is placed at y -1000, away from the flight area, and stays hidden until
        // EnableGarage.
        Instantiate(Resources.Load<GameObject>("Garage/FS_Garage"), new Vector3(0, -1000, 0), Quaternion.identity);
        Singleton<GarageProperties>.Instance.InstantiatePlane(selectedPlane);
        Singleton<GarageProperties>.Instance.ShowGarage(false);
    }

    /// <summary>
    /// Disables the current input and creates one for the selected scheme, seeded with the given
    /// control state. It then refreshes inputProperties, tells the interface, and applies the
    /// stored tilt value. inGameInterface must be set.
    /// </summary>
    private void UpdateInput(float acc, bool engineOn, bool landingGear, bool lightsOn, bool seatBelt)
    {
        if (userInput != null)
        {
            userInput.DisableInput();
        }
        InputOptions inputValue = GameManager.Instance.SettingsManager.SelectedInput;
        switch (inputValue)
        {
            case InputOptions.Keyboard:
                userInput = new KeyboardInput();
                break;
            case InputOptions.Arrows:
                userInput = new ArrowsInput();
                break;
            case InputOptions.Tilt:
                userInput = new TiltInput();
                break;
            case InputOptions.Joystick:
                userInput = new JoystickInput();
                break;
        }
        userInput.InitializeInput(acc, engineOn, landingGear, lightsOn, seatBelt);
        inputProperties = userInput.GetUserInput();
        inGameInterface.UpdateInput(inputValue);
        userInput.UpdateTilt(tiltValue);
    }
    /// <summary>
    /// Stored only; the value takes effect the next time UpdateInput runs.
    /// </summary>
    internal void UpdateOrigin(float value)
    {
        tiltValue = value;
    }

    /// <summary>
    /// Changes only the stored throttle. planeEngine receives it when GameResume calls
    /// SetAccPercent.
    /// </summary>
    internal void TurnOffTheEngine()
    {
        acc = 0.10100f;
    }

    /// <summary>
    /// Adds the game-time delta times horizontal speed divided by 3.6. Example: a speed of 360 for
    /// a delta of 1 adds 100.
    /// </summary>
    private float TraveledDistance()
    {
        traveledDistance += gameTimeManager.GetDeltaTime() * (planeEngine.GetHorizontalSpeed() / 3.6f);
        return traveledDistance;
    }

    public void ResetTraveledDistance()
    {
        traveledDistance = 0;
    }

    /// <summary>
    /// Started and stopped by name so GamePause can stop it with StopCoroutine(string).
    /// updateInterfaceCorutineRun stops GameResume from starting a second copy. Readouts refresh
    /// every 0.3 seconds of scaled time.
    /// </summary>
    IEnumerator UpdateInGameInterface()
    {
        updateInterfaceCorutineRun = true;

        while (true)
        {
            if (!isPaused)
            {
                inGameInterface.UpdateInterface(inputProperties.accelerationPercent, planeEngine.GetForwardSpeed(), planeEngine.GetRealVerticalSpeed(), GetSeaLevelAltitude(), planeEngine.GetAltitide(), planeEngine.OneWheelGrounded(), planeEngine.GetLandingGearStatus(), planeEngine.GetLightStatus(), planeEngine.GetSeatBeltStatus(), planeEngine.GetDrivingPhase(), gameTimeManager.IsManual(), HaveSpeedFactor);
            }
            yield return new WaitForSeconds(0.3f);
        }

    }

    /// <summary>
    /// While paused, the shake stops but engineOnFire stays set, so GameResume can prepare the
    /// shake again. Unpaused, the fire state is cleared.
    /// </summary>
    public void StopCameraShaking()
    {
        if (engineOnFire)
        {
            if (!isPaused)
            {
                engineOnFire = false;
            }
            cameraManager.StopShakingCamera();
        }
    }

    /// <summary>
    /// Called by Invoke five seconds after random damage is applied in Update.
    /// </summary>
    void ShowEngineFailure()
    {
        InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText("Engine failure", new Color(1.0f, 0.0f, 0.0f, 1.0f)), 1000, SoundNames.WarningAltitude, 0);

    }


    /// <summary>
    /// Autoland reads the raycast altitude from the engine's pause-mode method, because AutoLanding
    /// pauses the plane.
    /// </summary>
    private float GetRaycastAltitude()
    {
        if (LandingTypeProperty != LandingType.Autoland)
            return planeEngine.GetRaycastAltitudeDistance();
        else
            return planeEngine.GetRaycastAltitudeDistanceInPause();
    }

    /// <summary>
    /// Once the plane is airborne in autoland, speed comes from the autolanding object if one is
    /// set; otherwise, or when grounded, it comes from the engine.
    /// </summary>
    private float GetForwardSpeed()
    {
        if (LandingTypeProperty != LandingType.Autoland || PlaneIsGrounded())
            return planeEngine.GetForwardSpeed();
        else if (autolandingManager)
            return autolandingManager.GetForwardSpeed();
        return planeEngine.GetForwardSpeed();
    }

    /// <summary>
    /// At 5 or above, the airport ambience stops and wind mode starts. Below 5, the ambience plays
    /// again. The flags make each switch happen once per crossing.
    /// </summary>
    private void ActivateAmbientSoundsEffects(int altitude)
    {
        if (altitude >= 5f)
        {
            if (!ambientWind)
            {
                ambientAirport = false;
                ambientWind = true;
                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.AmbientAirport);
            }
        }
        else
        {
            if (!ambientAirport)
            {
                ambientAirport = true;
                ambientWind = false;
                Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.AmbientAirport, 1.0f);
            }
        }
    }

    /// <summary>
    /// A takeoff is the first time above 5 while planeTakeOff is false. A landing is touching the
    /// ground at the destination airport after takeoff. Each one either starts the belt timer, if
    /// belted, or shows an XP penalty and stops the belt blinking, and then switches the sound
    /// loops.
    /// </summary>
    private void CheckSeatBeltTakeOffLanding(int altitude)
    {
        if (!planeTakeOff && altitude > 5f)
        {
            planeTakeOff = true;
            if (planeEngine.GetSeatBeltStatus())
            {
                StartCanTakeOffSeatBelt(planeTakeOff);
            }
            else
            {
                givePrizeForSeatBelt = false;
                InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText(TextLoaderManager.GetText(TextIds.SeatBelt.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Off.ToString(), true) + "   -" + xpManager.XPPenalty() + " XP", new Color(1.0f, 0.0f, 0.0f, 1.0f)), 10, SoundNames.WarningNormal, 0);
                inGameInterface.StopBlinking(ClippingType.SeatBeltBlinking);
            }
            // The sound coroutines are started by string, which is the only way
            // StopCoroutine(string) can find and stop them.
            StopCoroutine("TakeOffSounds");
            StartCoroutine("InFlightSounds");
        }
        else if (planeTakeOff && PlaneIsGrounded() && GameStatus.GetCurrentAirport() == GameStatus.GetDestinationAirport())
        {

            planeTakeOff = false;
            if (planeEngine.GetSeatBeltStatus())
            {
                if (!levelFail)
                {
                    StartCanTakeOffSeatBelt(planeTakeOff);
                }
            }
            else
            {
                givePrizeForSeatBelt = false;
                InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText(TextLoaderManager.GetText(TextIds.SeatBelt.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Off.ToString(), true) + "   -" + xpManager.XPPenalty() + " XP", new Color(1.0f, 0.0f, 0.0f, 1.0f)), 10, SoundNames.WarningNormal, 0);
                inGameInterface.StopBlinking(ClippingType.SeatBeltBlinking);

            }
            StopCoroutine("LandingSounds");
            if (canPlayVoiceSound)
            {
                canPlayVoiceSound = false;
                // Random.Range with ints excludes the upper bound, so this picks 1 to 3.
                // SoundNames must contain each of the resulting names, or Enum.Parse throws.
                string sound = "LandingSoundVoice" + UnityEngine.Random.Range(1, 4).ToString();
                SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), sound);
                StartCoroutine(CanPlayVoiceSound(SoundLoader.AddFxSoundAndReturnLength(voice)));
            }
        }
    }

    /// <summary>
    /// Opens the shared voice gate again once the clip length has passed, so the voice coroutines
    /// never overlap their lines.
    /// </summary>
    IEnumerator CanPlayVoiceSound(float waitingTime)
    {
        yield return new WaitForSeconds(waitingTime);
        canPlayVoiceSound = true;
    }

    /// <summary>
    /// Cancels any pending belt reward before starting the timer for the takeoff or landing belt
    /// prompt.
    /// </summary>
    public void StartCanTakeOffSeatBelt(bool takeoff)
    {
        givePrizeForSeatBelt = false;
        StartCoroutine(CanTakeOffSeatBelt(takeoff));
    }

    /// <summary>
    /// For takeoff, it waits for the gear to be raised, then 10 unpaused seconds, then an engine
    /// altitude of at least 1000, and prompts if the belt is still on. For landing, only the 10
    /// seconds apply. A level failure aborts it, but only during the 10-second wait.
    /// </summary>
    IEnumerator CanTakeOffSeatBelt(bool takeoff)
    {
        float timeToWait = 10.0f;
        float elapsedTime = 0.0f;
        if (takeoff)
        {
            while (planeEngine.GetLandingGearStatus() == false)
            {
                yield return null;
            }
            while (elapsedTime < timeToWait)
            {
                if(levelFail)
                {
                    yield break;
                }
                if (!isPaused)
                {
                    elapsedTime += Time.deltaTime;
                }
                yield return null;
            }
            while (planeEngine.GetAltitide() < 1000)
            {
                yield return null;
            }
            if (planeEngine.GetSeatBeltStatus() == true)
            {
                inGameInterface.StartBlinking(ClippingType.SeatBeltBlinking, false);
                InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.TakeOffSeatBelt.ToString(), true), 1, SoundNames.WarningNormal, 0);
            }
        }
        else
        {
            while (elapsedTime < timeToWait)
            {
                if (levelFail)
                {
                    yield break;
                }
                if (!isPaused)
                {
                    elapsedTime += Time.deltaTime;
                }
                yield return null;
            }

            if (planeEngine.GetSeatBeltStatus() == true)
            {
                inGameInterface.StartBlinking(ClippingType.SeatBeltBlinking, false);
                InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.TakeOffSeatBelt.ToString(), true), 1, SoundNames.WarningNormal, 0);
            }
        }
    }

    /// <summary>
    /// Pays the bonus at most once per request. PleasePutYourSeatBelt sets the flag, and the belt
    /// timer and penalty paths clear it.
    /// </summary>
    public void GivePrizeForSeatBeltOn()
    {
        if (givePrizeForSeatBelt)
        {
            givePrizeForSeatBelt = false;
            InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.SeatBelt.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.On.ToString(), true) + "   +" + Singleton<XPManager>.Instance.AddBonusXP() + " XP", 10, SoundNames.WarningNormal, 0);
        }
    }

    /// <summary>
    /// Starts the seat-belt blinking before the spoken prompt sequence.
    /// </summary>
    public void PutYourSeatBelt()
    {
        inGameInterface.StartBlinking(ClippingType.SeatBeltBlinking, true);
        StartCoroutine(PleasePutYourSeatBelt());
    }

    /// <summary>
    /// Arms the belt reward and shows the prompt. After 2 unpaused seconds it plays one of two
    /// voice lines if the voice gate is open. TurbulentZone runs this inline, so these 2 seconds
    /// are part of the turbulence lead-in.
    /// </summary>
    IEnumerator PleasePutYourSeatBelt()
    {
        float elapsedTime = 0.0f;
        givePrizeForSeatBelt = true;
        InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.PleasePutYourSeatBelt.ToString(), true) + " ", 1, SoundNames.Alert, 0);


        while (elapsedTime < 2f)
        {
            if (!isPaused)
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }
        elapsedTime = 0.0f;
        if (canPlayVoiceSound)
        {
            canPlayVoiceSound = false;
            string sound = "FastenSeatBeltVoice" + UnityEngine.Random.Range(1, 3).ToString();
            SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), sound);
            StartCoroutine(CanPlayVoiceSound(SoundLoader.AddFxSoundAndReturnLength(voice)));
        }

    }


    /// <summary>
    /// Clearing readyForLanding lets LandingSounds announce readiness again on the next approach.
    /// </summary>
    public void StartTakeOffSounds()
    {
        readyForLanding = false;
        StartCoroutine("TakeOffSounds");
    }

    /// <summary>
    /// After 10 unpaused seconds, plays one of five takeoff voice lines if no other voice is
    /// playing. Unlike the other sound loops, it does not restart.
    /// </summary>
    IEnumerator TakeOffSounds()
    {
        float restartCorutineTime = 10;
        float elapsedTime = 0;
        while (elapsedTime < restartCorutineTime)
        {

            if (!isPaused)
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }
        if(canPlayVoiceSound)
        {
            canPlayVoiceSound = false;
            string sound = "TakeOffSoundVoice"+ UnityEngine.Random.Range(1, 6).ToString();
            SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), sound);
            StartCoroutine(CanPlayVoiceSound(SoundLoader.AddFxSoundAndReturnLength(voice)));
        }

    }

    public void StartLandingSounds()
    {
        StartCoroutine("LandingSounds");
    }

    /// <summary>
    /// Loop for the approach voice lines. It stops the cruise loop and exits at once while the
    /// engine reports it is landing. Otherwise it waits 5 seconds, announces readiness once, waits
    /// 40 more, and plays an approach or cruise line if the destination is over 100 km away. Then
    /// it restarts itself by name.
    /// </summary>
    IEnumerator LandingSounds()
    {
        StopCoroutine("InFlightSounds");
        float restartCorutineTime = 10;
        float elapsedTime = 0;
        if(planeEngine.currentlyLanding)
        {
            StopCoroutine("LandingSounds");
            yield break;
        }
        while (elapsedTime < restartCorutineTime / 2)
        {
            if (!isPaused)
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }
        if (readyForLanding == false)
        {
            if(canPlayVoiceSound)
            {
                canPlayVoiceSound = false;
                readyForLanding = true;
                string sound = "ReadyForLanding"+ UnityEngine.Random.Range(1, 3).ToString();
                SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), sound);
                StartCoroutine(CanPlayVoiceSound(SoundLoader.AddFxSoundAndReturnLength(voice)));
            }
        }
        elapsedTime = 0;
        while (elapsedTime < 40f)
        {
            if (!isPaused)
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }
        if(canPlayVoiceSound && radarManager.GetDistanceToDestinationInKm()>100)
        {
            canPlayVoiceSound = false;
            string sound;
            if (LandingTypeProperty != LandingType.Unguided)
            {
                sound = "AirportApproach" + UnityEngine.Random.Range(1, 3).ToString();
            }
            else
            {
                sound = "InFlightSoundVoice" + UnityEngine.Random.Range(1, 11).ToString();
            }
            Debug.Log(sound);
            SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), sound);
            StartCoroutine(CanPlayVoiceSound(SoundLoader.AddFxSoundAndReturnLength(voice)));
        }
        StartCoroutine("LandingSounds");

    }

    /// <summary>
    /// Every 60 unpaused seconds, above a displayed altitude of 3000 with no turbulence, it may
    /// play a cruise voice line. inFlightSoundOn stays true for that cycle, and TurbulentZone reads
    /// it to delay turbulence by 30 seconds.
    /// </summary>
    IEnumerator InFlightSounds()
    {
        float restartCorutineTime = 60;
        float elapsedTime = 0;
        if (GetSeaLevelAltitude() > 3000 && !turbulenceOn)
        {
            inFlightSoundOn = true;
            if(canPlayVoiceSound)
            {
                canPlayVoiceSound = false;
                string sound = "InFlightSoundVoice" + UnityEngine.Random.Range(1, 11).ToString();
                SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), sound);
                StartCoroutine(CanPlayVoiceSound(SoundLoader.AddFxSoundAndReturnLength(voice)));

            }

        }
        elapsedTime = 0;
        while (elapsedTime < restartCorutineTime)
        {
            if (!isPaused)
            {
                elapsedTime += Time.deltaTime;
            }
            yield return null;
        }
        inFlightSoundOn = false;
        StartCoroutine("InFlightSounds");
    }

    /// <summary>
    /// Every cycle of 100 unpaused seconds, an unguided mission leg at 4000 or above has a 1 in 10
    /// chance (a roll of 7) of turbulence. Without a playing cruise line, the shaking starts about
    /// 2 + 2 + 7 = 11 unpaused seconds after the roll, with a belt warning and penalty along the
    /// way.
    /// </summary>
    IEnumerator TurbulentZone()
    {
        float elapsedTimeUntilRestartCorutine = 0.0f;
        float restartCorutineTime = 100.0f;
        float elapsedTimeUntilStartTurbulets = 0.0f;
        float startTurbulentsTime = 7.0f;
        if (GameStatus.ActiveMission && LandingTypeProperty == LandingType.Unguided && GetSeaLevelAltitude() >= 4000)
        {
            int randNr = UnityEngine.Random.Range(0, 10);
            if (randNr == 7)
            {
                turbulenceOn = true;
                if (inFlightSoundOn)
                {
                    while (elapsedTimeUntilStartTurbulets < 30)
                    {
                        if (!isPaused)
                        {
                            elapsedTimeUntilStartTurbulets += Time.deltaTime;
                        }

                        yield return null;
                    }
                }
                elapsedTimeUntilStartTurbulets = 0;
                SoundLoader.AddFxSound(SoundNames.TurbulenceSoundVoice);
                while (elapsedTimeUntilStartTurbulets < 2)
                {
                    if (!isPaused)
                    {
                        elapsedTimeUntilStartTurbulets += Time.deltaTime;
                    }

                    yield return null;
                }
                elapsedTimeUntilStartTurbulets = 0;
                inGameInterface.StartBlinking(ClippingType.SeatBeltBlinking, true);
                // Yielding the nested enumerator runs PleasePutYourSeatBelt inline, so this
                // sequence waits for its 2 seconds before continuing.
                yield return PleasePutYourSeatBelt();
                while (elapsedTimeUntilStartTurbulets < startTurbulentsTime)
                {
                    if (!isPaused)
                    {
                        elapsedTimeUntilStartTurbulets += Time.deltaTime;
                    }

                    yield return null;
                }
                if (planeEngine.GetSeatBeltStatus() == false)
                {
                    InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText(TextLoaderManager.GetText(TextIds.SeatBeltPenalty.ToString(), true) + "   -" + xpManager.XPPenalty() + " XP", new Color(1.0f, 0.0f, 0.0f, 1.0f)), 10, SoundNames.WarningNormal, 0);
                }

                // Checked again because the landing type may have changed during the waits above.
                if (LandingTypeProperty == LandingType.Unguided)
                {
                    ShakeCamera();
                    Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.Turbulence, 1.0f);
                }
            }

        }
        while (elapsedTimeUntilRestartCorutine < restartCorutineTime)
        {
            if (!isPaused)
            {
                elapsedTimeUntilRestartCorutine += Time.deltaTime;
            }

            yield return null;
        }
        // Turbulence counts as active until the cycle ends, which blocks cruise voice lines in
        // InFlightSounds.
        turbulenceOn = false;
        StartCoroutine(TurbulentZone());
    }

    public void ShakeCamera()
    {
        cameraManager.ShakingCamera(true);
    }

    /// <summary>
    /// Moves the world instead of the plane. The tile holder and the camera are shifted by the
    /// plane's X and Z, and the plane is reset. FixedUpdate calls this when the plane drifts more
    /// than 15 units. On the ground, route guidance points to mission selection, mission completion
    /// or takeoff, depending on mission state; otherwise pathfinding is stopped.
    /// </summary>
    public void ResetPlayerPosition()
    {
        asyncLoadManager.UpdateParent(planeEngine.transform.position.x, planeEngine.transform.position.z);
        cameraManager.SetCameraPosition(cameraManager.GetActiveCameraTransform().transform.position.x, cameraManager.GetActiveCameraTransform().transform.position.z, planeEngine.transform.position.x, planeEngine.transform.position.z);
        planeEngine.ResetPosition();
        if (PlaneIsGrounded())
        {
            FindingPath(true);
        }
        if (((!PlaneIsGrounded() && planeEngine.GetAltitide() == 0) || PlaneIsGrounded()) && findingPath)
        {
            if (!GameStatus.ActiveMission)
            {
                radarManager.pathfindingManager.NavigateTo(GetPlaneTransform(), ServicesPointType.SelectMission);
            }
            else if (GameStatus.GetDestinationAirport() == GameStatus.GetCurrentAirport())
            {
                radarManager.pathfindingManager.NavigateTo(GetPlaneTransform(), ServicesPointType.MissionComplete);

            }
            else if (!ReadyForTakeOff)
            {
                radarManager.pathfindingManager.NavigateTo(GetPlaneTransform(), ServicesPointType.TakeOff);

            }
        }
        else
        {
            FindingPath(false);
        }
    }

    /// <summary>
    /// Acts only on a change. Turning it off also stops the radar pathfinder.
    /// </summary>
    public void FindingPath(bool val)
    {
        if (findingPath != val)
        {
            findingPath = val;

            if (!findingPath)
            {
                radarManager.pathfindingManager.StopFindPath();
            }
        }
    }

    /// <summary>
    /// Clears stored damage and applies it to the engine. The interface update is skipped while no
    /// interface is loaded.
    /// </summary>
    public void RepairPlane()
    {
        GameStatus.PlaneDamage = 0;
        planeEngine.DamagePlane(GameStatus.PlaneDamage);
        if (inGameInterface != null)
            inGameInterface.SetEngineToBreak();

    }

    /// <summary>
    /// Runs once per level. It repairs the plane, swaps the mission-complete service point for
    /// mission selection, and stops route guidance. The first completion shows the
    /// tutorial-complete popup; later ones show the interface's normal completion.
    /// </summary>
    void LevelCompleted()
    {
        if (levelComplete)
        {
            return;
        }
        RepairPlane();
        levelComplete = true;
        tutorialIsActive = false;
        crashedOnDestination = false;
        planeVisuals.enginesJetWasSeen = false;
        ServicesPoints.TriggerHideServicePointEvent(ServicesPointType.MissionComplete);
        ServicesPoints.TriggerActivateServicePointEvent(ServicesPointType.SelectMission);
        radarManager.pathfindingManager.StopFindPath();
        if (GameStatus.CanShow(ShowOneTime.TutorialComplete))
        {
            AssetsLoader.Load(PopupNames.TutorialComplete.ToString(), inGameInterface);
            GameStatus.MarkAsSeen(ShowOneTime.TutorialComplete);
        }
        else
        {
            inGameInterface.LevelComplete();
        }

    }

    /// <summary>
    /// Only the first failure counts. It pauses before showing the fail UI, and the levelFail flag
    /// stops pending tutorials and belt timers.
    /// </summary>
    void LevelFailed(FailedCause cause)
    {
        if (levelFail)
        {
            return;
        }

        GamePause();
        levelFail = true;
        inGameInterface.LevelFail();
    }



    /// <summary>
    /// Cycles the camera, then matches the cockpit visibility and sound position to whether the new
    /// camera is an interior one.
    /// </summary>
    internal void ChangeCamera()
    {
        cameraManager.NextCamera();
        planeVisuals.ActivateInterior(cameraManager.IsInteriorCamera());
        if (cameraManager.IsInteriorCamera())
        {
            planeSounds.ChangeSoundPosition(SoundPosition.Interior);
        }
        else
        {
            planeSounds.ChangeSoundPosition(SoundPosition.Exterior);
        }
    }

    public int GetIntCameraNumber()
    {
        return cameraManager.GetIntCurrentCamera();
    }

    /// <summary>
    /// Writes to the display only when the value changes.
    /// </summary>
    public void ShowDisplayInfo(bool value)
    {
        if (displayInfoIsActive != value)
        {
            displayInfoIsActive = value;
            inGameInterface.displayManager.ShowDislpay(value);
        }
    }

    internal void ResetCameraPosition()
    {
        cameraManager.ResetCameraPosition();
    }

    /// <summary>
    /// Stops the HUD loop, records the live throttle, engine, lights and belt from the plane and
    /// the gear from the input, then freezes time, plane and sounds. isPaused stops every
    /// unpaused-time counter in the coroutines.
    /// </summary>
    public void GamePause()
    {
        StopCoroutine("UpdateInGameInterface");
        updateInterfaceCorutineRun = false;
        acc = planeEngine.GetAccPercent();
        landingGear = inputProperties.landingGear;
        engineOn = planeEngine.GetEngineStatus();
        lightsOn = planeEngine.GetLightStatus();
        seatBeltOn = planeEngine.GetSeatBeltStatus();
        gameTimeManager.Disable();
        planeEngine.PausePlane();
        planeSounds.PauseSounds();
        Singleton<SoundsEffects>.Instance.PauseAllSounds();
        isPaused = true;
        if (engineOnFire)
        {
            StopCameraShaking();
        }
    }

    /// <summary>
    /// Skipped entirely in screenshot mode. Otherwise it restarts the HUD loop if needed, rebuilds
    /// input from the recorded state, and restores the plane, sounds and time. The speed button is
    /// shown only on an unguided leg that is not a crash restart.
    /// </summary>
    public void GameResume()
    {
        if (doNotResume)
        {
            return;
        }
        if (!updateInterfaceCorutineRun)
        {
            StartCoroutine("UpdateInGameInterface");
        }
        gameTimeManager.Enable();
        UpdateInput(acc, engineOn, landingGear, lightsOn, seatBeltOn);
        planeEngine.SetAccPercent(acc);
        planeEngine.ResumePlane();
        planeSounds.ResumeSounds();
        Singleton<SoundsEffects>.Instance.ResumeAllSounds();
        SetSmallPlaneSpeedfactor();
        isPaused = false;
        if (displayInfoIsActive)
        {
            inGameInterface.displayManager.ShowDislpay(displayInfoIsActive);
        }
        if (LandingTypeProperty == LandingType.Unguided && !crashedOnDestination)
        {
            inGameInterface.EnableDisableSpeedButton(true);
        }
        else
        {
            inGameInterface.EnableDisableSpeedButton(false);
        }
        if (engineOnFire)
        {
            cameraManager.PrepareCameraForShake();
        }

    }

    /// <summary>
    /// Per-plane adjustments that FixedUpdate uses to scale how fast the world moves. Refreshed on
    /// load and on every resume.
    /// </summary>
    private void SetSmallPlaneSpeedfactor()
    {
        speedfactorAdjustment = gameTimeManager.GetSpeedFactorAdjustment(selectedPlane);
        landingSpeedFactorDecraese = gameTimeManager.GetLandingSpeedFactorDecraese(selectedPlane);
    }

    /// <summary>
    /// Clearing inGameInterface makes InitializeInterface load it again on return. Five or more
    /// real hours unlock an achievement. Outside screenshot mode the session is saved and paused
    /// first, and doNotResume is cleared afterwards.
    /// </summary>
    public void EnableGarage()
    {
        inGameInterface = null;
        directionalLight.SetActive(false);
        if (GameStatus.RealGameTime.TotalHours >= 5d)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_putting_in_the_hours);
        if (!doNotResume)
        {
            SaveCheckpoint();
            GamePause();
        }
        AssetsLoaderManager.onMiddleTransitionReached += ActivateGarageCamera;
        doNotResume = false;
    }

    /// <summary>
    /// One-shot at the transition midpoint. It shows the garage, disables the flight camera and
    /// plays one of three music loops together with the garage ambience.
    /// </summary>
    void ActivateGarageCamera()
    {
        AssetsLoaderManager.onMiddleTransitionReached -= ActivateGarageCamera;
        Singleton<GarageProperties>.Instance.ShowGarage(true);
        cameraManager.GetActiveCamera().enabled = false;
        string soundName = "Music" + UnityEngine.Random.Range(1, 4).ToString();
        SoundNames music = (SoundNames)Enum.Parse(typeof(SoundNames), soundName);
        SoundLoader.AddLoopSound(music, true, true);
        SoundLoader.AddFxSound(SoundNames.AmbienGarage, true);
    }

    /// <summary>
    /// On leaving the garage, the transition midpoint restores the flight view, and the interface
    /// reveal animation then calls InitializeInterface, which resumes play.
    /// </summary>
    public void DisableGarage()
    {
        AnimatorManager.onDoneAnimation += InterfaceAnimationDone;
        AssetsLoaderManager.onMiddleTransitionReached += DeActivateGarageCamera;
    }

    /// <summary>
    /// Restores the flight scene at the transition midpoint. After an SOS, the landing type, help
    /// and path are cleared and the level is reloaded with fresh tiles. After a plane change, the
    /// level is reloaded in place so the new plane keeps the old pose; the ground and air branches
    /// differ only in the analytics event.
    /// </summary>
    void DeActivateGarageCamera()
    {
        Singleton<GarageProperties>.Instance.ShowGarage(false);
        SoundLoader.FadeOutLoop();
        SoundLoader.StopFxSounds();
        LoadInterface();
        directionalLight.SetActive(true);
        cameraManager.GetActiveCamera().enabled = true;
        if (SOS)
        {
            LandingTypeProperty = LandingType.None;
            DeactivateHelp();
            controlTower.ResetPath();
        }
        if (SOS || GameStatus.currentLoadingOption == LoadGameOptions.PlaneChanged)
        {
            if (GameStatus.currentLoadingOption == LoadGameOptions.PlaneChanged)
            {
                if (planeEngine.AllWheelsGrounded())
                {
                    GameManager.Instance.Analytics.NewDesignEvent("PlaneChanged:Ground");
                    ResetLevel(false);
                }
                else
                {
                    GameManager.Instance.Analytics.NewDesignEvent("PlaneChanged:Air");
                    ResetLevel(false);
                }
            }
            else
            {
                ResetLevel(true);
            }
            GameStatus.currentLoadingOption = LoadGameOptions.Default;
            SOS = false;
        }
        AssetsLoaderManager.onMiddleTransitionReached -= DeActivateGarageCamera;
    }

    public Vector3 GetPlaneLocalPosition()
    {
        // Returns the origin while no plane has been spawned yet.
        if (planeEngine != null)
        {
            return planeEngine.transform.localPosition;
        }
        return Vector3.zero;
    }

    public Transform GetPlaneTransform()
    {
        return planeEngine.transform;
    }

    public Vector3 GetPlaneForward()
    {
        return planeEngine.transform.forward;
    }

    public float GetPlaneRotationY()
    {
        return planeEngine.GetRotationY();
    }

    /// <summary>
    /// Uses the destination airport, or the current airport when there is no destination and the
    /// saved weather is set on an airport. The offset is measured from the current tile indices.
    /// </summary>
    public Vector3 GetDestinationAirportPosition()
    {
        AirportSettings destination = null;
        if (!String.IsNullOrEmpty(GameStatus.GetDestinationAirport()))
        {
            destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        }
        else if (String.IsNullOrEmpty(GameStatus.GetDestinationAirport()) && GameStatus.CheckpointInformation.weatherProperties.weatherOnAirport)
        {
            destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());
        }
        Vector3 airportDistance = destination.GetDistance(asyncLoadManager.GetCurrentIIndex(), asyncLoadManager.GetCurrentJIndex());
        return airportDistance;
    }

    public float GetDestinationAirportYRotation()
    {
        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        return destination.airportRotation;
    }

    public float GetDestinationAirportYPosition()
    {
        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        return destination.airportLocalPosition.y;
    }

    /// <summary>
    /// Latitudes of 22 and above get rain and lower ones clear sky. The precipitation level is
    /// random from the first three values, but forced to Light below High quality.
    /// </summary>
    public void SetWeatherOnDestinationAirport()
    {
        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        WeatherType weatherType = WeatherType.ClearSky;
        PrecipitationLevel precipitationLevel = (PrecipitationLevel)UnityEngine.Random.Range(0, 3);
        if (destination.airportLatitude >= 22 && destination.airportLatitude < 55)
        {
            weatherType = WeatherType.Rain;
        }
        else if (destination.airportLatitude >= 55)
        {
            weatherType = WeatherType.Rain;
        }
        if (GameManager.Instance.SettingsManager.QualityLevel != QualityLevel.High)
        {
            precipitationLevel = PrecipitationLevel.Light;
        }
        weatherManager.SetDestinationAirportWeather(true, weatherType, precipitationLevel);
    }

    internal void SetFogOnDestinationAirport()
    {
        weatherManager.SetDestinationAirportFog();
    }

    /// <summary>
    /// Checked every frame, in a fixed order, with an early return after each popup, so at most one
    /// tutorial opens per frame and each one pauses the game first. The two blink flags alternate,
    /// so each gear blink fires once per climb above 100 and once per approach.
    /// </summary>
    private void CheckForTutorial()
    {
        // Fires between 170 and 190 exclusive, only after the go-to-takeoff tutorial has been seen
        // and while the press-to-lift tutorial has not.
        if (planeEngine.GetForwardSpeed() > 170 && planeEngine.GetForwardSpeed() < 190 && !GameStatus.CanShow(ShowOneTime.TutorialGotoTakeOff) && GameStatus.CanShow(ShowOneTime.TutorialPressArrowToLift))
        {
            GamePause();
            GameStatus.MarkAsSeen(ShowOneTime.TutorialPressArrowToLift);
            if (GameManager.Instance.SettingsManager.SelectedInput == InputOptions.Joystick)
            {
                AssetsLoader.Load(PopupNames.TutorialPressJoystickToLift.ToString(), inGameInterface);
            }
            else if (GameManager.Instance.SettingsManager.SelectedInput == InputOptions.Tilt)
            {
                AssetsLoader.Load(PopupNames.TutorialPressTiltToLift.ToString(), inGameInterface);
            }
            else
            {
                AssetsLoader.Load(PopupNames.TutorialPressArrowToLift.ToString(), inGameInterface);
            }
            return;
        }
        else if (!planeEngine.currentlyLanding && planeEngine.GetAltitide() > 100)
        {
            showLandingBlink = true;
            if (showTakeOffBlink)
            {
                showTakeOffBlink = false;
                inGameInterface.StartBlinking(ClippingType.LangingGearBlinking, false);
                if (GameStatus.CanShow(ShowOneTime.TutorialCloseLandingGear))
                {
                    GameStatus.MarkAsSeen(ShowOneTime.TutorialCloseLandingGear);
                    if (planeEngine.GetLandingGearStatus())
                    {
                        GamePause();
                        AssetsLoader.Load(PopupNames.TutorialCloseLandingGear.ToString(), inGameInterface);
                    }
                    return;
                }
            }
        }
        if (planeEngine.currentlyLanding)
        {

            // Counts as the approach when below 100 or within 17 km of the destination.
            if (planeEngine.GetAltitide() < 100 || radarManager.GetDistanceToDestinationInKm() < 17)
            {
                showTakeOffBlink = true;
                if (showLandingBlink)
                {
                    showLandingBlink = false;
                    if (LandingTypeProperty != LandingType.Autoland)
                    {
                        inGameInterface.StartBlinking(ClippingType.LangingGearBlinking, true);
                    }
                    if (GameStatus.CanShow(ShowOneTime.TutorialOpenLandingGear))
                    {
                        GameStatus.MarkAsSeen(ShowOneTime.TutorialOpenLandingGear);
                        if (!planeEngine.GetLandingGearStatus())
                        {
                            GamePause();
                            AssetsLoader.Load(PopupNames.TutorialOpenLandingGear.ToString(), inGameInterface);
                        }
                        // Starts the timer that sets vSpeedTutorial after 10 seconds of game time.
                        StartCoroutine("CountForVSpeed");
                        return;
                    }
                }

            }

        }
        if (!showRadarTutorial && planeEngine.GetAltitide() > 500)
        {
            showRadarTutorial = true;
            if (GameStatus.CanShow(ShowOneTime.TutorialRadar))
            {
                GamePause();
                AssetsLoader.Load(PopupNames.TutorialRadar.ToString(), inGameInterface);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialRadar);
                // Starts the timer that sets skipTime after 360 seconds of game time.
                StartCoroutine("CoutForSkipTime");
                return;
            }
        }
        if (skipTime)
        {
            skipTime = false;
            if (GameStatus.CanShow(ShowOneTime.TutorialSkipTime))
            {
                GamePause();
                AssetsLoader.Load(PopupNames.TutorialSkipTime.ToString(), inGameInterface);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialSkipTime);
                return;
            }
        }
        if (reduceSpeed)
        {
            // Armed by StartReducingSpeed. It fires within 500 units of the destination's landing
            // position.
            if (landingpoz != null && Vector3.Distance(landingpoz.position, planeEngine.transform.position) < 500)

            {
                reduceSpeed = false;

                if (GameStatus.CanShow(ShowOneTime.TutorialReduceSpeed))
                {
                    GamePause();
                    AssetsLoader.Load(PopupNames.TutorialReduceSpeed.ToString(), inGameInterface);
                    GameStatus.MarkAsSeen(ShowOneTime.TutorialReduceSpeed);
                    return;
                }
            }
        }
        if (vSpeedTutorial)
        {
            vSpeedTutorial = false;
            if (GameStatus.CanShow(ShowOneTime.TutorialVSpeed))
            {
                GamePause();
                AssetsLoader.Load(PopupNames.TutorialVSpeed.ToString(), inGameInterface);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialVSpeed);
                return;
            }
        }


    }
    /// <summary>
    /// Only after the vertical speed tutorial has been seen. The flag is marked as seen at once,
    /// and the popup opens 2 seconds later through Invoke.
    /// </summary>
    public void FollowArrowsTutorial()
    {

        if (!GameStatus.CanShow(ShowOneTime.TutorialVSpeed) && !levelFail)
        {
            Debug.Log("SHOW TUTORIAL ");
            if (GameStatus.CanShow(ShowOneTime.TutorialFollowArrows))
            {
                Invoke("ShowFollowArrowsTutorial", 2);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialFollowArrows);
            }
        }
    }

    /// <summary>
    /// The delayed popup checks levelFail again, since the level can fail during the 2-second
    /// delay.
    /// </summary>
    public void BrakeTutorial()
    {
        if (!levelFail)
        {
            if (GameStatus.CanShow(ShowOneTime.TutorialBrake))
            {
                Invoke("ShowBrakeTutorial",2);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialBrake);
            }
        }
    }
    /// <summary>
    /// Same pattern as BrakeTutorial, for the reduce-to-green speed tip.
    /// </summary>
    public void ReduceToGreen()
    {
        if (!levelFail)
        {
            if (GameStatus.CanShow(ShowOneTime.TutorialReduceSpeedGreen))
            {
                Invoke("ShowReduceToGreen", 2);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialReduceSpeedGreen);
            }
        }
    }

    void ShowReduceToGreen()
    {
        if (!levelFail)
        {
            GamePause();
            AssetsLoader.Load(PopupNames.TutorialReduceSpeedGreen.ToString(), inGameInterface);
        }
    }

    void ShowBrakeTutorial()
    {
        if (!levelFail)
        {
            GamePause();
            AssetsLoader.Load(PopupNames.TutorialBrake.ToString(), inGameInterface);
        }
    }

    void ShowFollowArrowsTutorial()
    {
        if (!levelFail)
        {
            GamePause();
            AssetsLoader.Load(PopupNames.TutorialFollowArrows.ToString(), inGameInterface);
        }
    }

    /// <summary>
    /// Arms the reduce-speed tutorial and caches the destination landing position it measures
    /// against.
    /// </summary>
    public void StartReducingSpeed()
    {
        Debug.Log("START REDUCING SPEED");
        reduceSpeed = true;
        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
        landingpoz = GameObject.Find("LoadingPosition(Clone)_" + destination.airportPrefab + "_" + destination.airportName).transform;
    }

    /// <summary>
    /// Finds the destination's autolanding object and guidance points by their scene naming pattern
    /// and hands the points to the radar pathfinder. Does nothing without a destination.
    /// </summary>
    public void SetAutolandingManager()
    {
        if (!String.IsNullOrEmpty(GameStatus.GetDestinationAirport()))
        {
            AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetDestinationAirport());
            autolandingManager = GameObject.Find("PlaneHolder(Clone)_" + destination.airportPrefab + "_" + destination.airportName).GetComponent<AutolandingHolder>();
            Debug.Log(destination.airportPrefab + " " + destination.airportPrefab + " " + destination.airportName);

            Transform pointstransform = GameObject.Find(destination.airportPrefab + "_GuidancePoints(Clone)" + "_" + destination.airportPrefab + "_" + destination.airportName).transform;
            radarManager.pathfindingManager.SetPointsList(pointstransform);
        }
    }
    /// <summary>
    /// Sets gear down, lights off and belt on in both the input and the engine, so the pause
    /// records matching values. It then pauses, hands the view to the autolanding object moved
    /// under the scene root, and hides the cockpit and the display.
    /// </summary>
    public void AutoLanding()
    {
        if (autolandingManager == null)
        {
            SetAutolandingManager();
        }
        if (!planeEngine.GetLandingGearStatus())
        {
            OpenLandingGear();
        }
        userInput.DeactivateLights();
        planeEngine.DeactivateLights();
        userInput.ActivateSeatBelt();
        planeEngine.ActivateSeatBelt();
        GamePause();

        cameraManager.GetActiveCamera().enabled = false;
        planeVisuals.HideJetTrail();
        autolandingManager.transform.SetParent(transform.root);
        autolandingManager.EnableAutolandingObject(true);
        planeVisuals.ActivateInterior(false);
        cameraManager.SwitchCamera(0);
        ShowDisplayInfo(false);
    }

    /*
	 * Method that open landing gear when autoland button is pressed
	 */
    public void OpenLandingGear()
    {
        userInput.ActivateLandingGear();
        planeEngine.OpenLandingGear();
        planeVisuals.OpenLandingGear();

    }

    /// <summary>
    /// Counts game-time seconds through gameTimeManager rather than Time.deltaTime, so a faster
    /// time scale shortens the 360-unit wait.
    /// </summary>
    IEnumerator CoutForSkipTime()
    {
        float waitTime = 0;
        while (waitTime < 360)
        {
            if (!isPaused)
            {
                waitTime += gameTimeManager.GetDeltaTime();
            }
            yield return null;
        }
        skipTime = true;
    }

    /// <summary>
    /// Counts 10 units of game time before arming the vertical speed tutorial.
    /// </summary>
    IEnumerator CountForVSpeed()
    {
        float waitTime = 0;
        while (waitTime < 10)
        {
            if (!isPaused)
            {
                waitTime += gameTimeManager.GetDeltaTime();
            }
            yield return null;
        }
        vSpeedTutorial = true;
    }

    public AirportProperties GetAirportsList()
    {
        return airportProperties;
    }

    /*
	 * Method that calculate in which tile is the player 
	 */
    public int GetStartTileI()
    {
        return asyncLoadManager.GetStartIIndex();

    }

    /*
	 * Method that calculate in which tile is the player 
	 */
    public int GetStartTileJ()
    {
        return asyncLoadManager.GetStartJIndex();

    }

    /*
	 * Method that calculate in which tile is the player 
	 */
    public int GetTileI()
    {
        return asyncLoadManager.GetCurrentIIndex();
    }

    /*
	 * Method that calculate in which tile is the player 
	 */
    public int GetTileJ()
    {
        return asyncLoadManager.GetCurrentJIndex();
    }

    /*
	 * Method that return position of tile holder
	 */
    public Vector3 GetTileHolderPosition()
    {
        return asyncLoadManager.GetTileHolderPosition();
    }

    /// <summary>
    /// True as soon as any one wheel touches the ground.
    /// </summary>
    public bool PlaneIsGrounded()
    {
        return planeEngine.OneWheelGrounded();
    }
    /*
	 * Method that retrn plane latitude
	 */
    public float GetPlaneLatitude()
    {
        return radarManager.GetPlaneLatitude();
    }
    /// <summary>
    /// Set in the Inspector. SetBuildingsLights reads entry 0 as the shared day or night state.
    /// </summary>
    [SerializeField]
    UnityEngine.Material[] buildingsMaterials;
    /// <summary>
    /// Each entry pairs a live material with low-quality and splatmap reference materials for
    /// ChangeLowShaders.
    /// </summary>
    [SerializeField]
    GroundMaterial[] groundMat;

    /// <summary>
    /// Setting Unguided clears landingPopupWasSeen, so the landing options popup can appear on the
    /// new leg. Every set toggles the speed button, so inGameInterface must exist.
    /// </summary>
    public LandingType LandingTypeProperty
    {
        get
        {
            return landingType;
        }
        set
        {
            if (value == LandingType.Unguided)
            {
                landingPopupWasSeen = false;
                inGameInterface.EnableDisableSpeedButton(true);
            }
            else
            {
                inGameInterface.EnableDisableSpeedButton(false);
            }
            landingType = value;
        }
    }

    public bool HaveSpeedFactor
    {
        get
        {
            return haveSpeedFactor;
        }
        set
        {
            haveSpeedFactor = value;
        }
    }

    public bool ReadyForTakeOff
    {
        get
        {
            return readyForTakeOff;
        }
        set
        {
            readyForTakeOff = value;
        }
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
        }
    }
    /// <summary>
    /// While running, it moves the plane, re-centres the world past 15 units, and moves the tile
    /// holder by the plane's velocity times a speed factor. The camera also updates in screenshot
    /// mode.
    /// </summary>
    void FixedUpdate()
    {
        if (!isPaused)
        {
            if (initialized)
            {
                planeEngine.Move(inputProperties);
                if (Mathf.Abs(planeEngine.transform.position.x) > 15 || Mathf.Abs(planeEngine.transform.position.z) > 15)
                {
                    ResetPlayerPosition();
                }
                // The factor is the time speed level minus 1, so level 1 adds nothing. Example:
                // level 5 with adjustment 2 and a landing decrease of 4 gives 8 / 4 = 2; with a
                // max factor of 10 the distance cap is 100 km / 200 × 5 = 2.5, so 2 is kept. At 40
                // km the cap drops to 1.
                float speedfactor = gameTimeManager.GetSpeedLevel() - 1;
                speedfactor *= speedfactorAdjustment;
                if (LandingTypeProperty != LandingType.Unguided)
                {
                    speedfactor /= landingSpeedFactorDecraese;
                    float maxSpeedFactor = gameTimeManager.GetMaxSpeedFactor() * speedfactorAdjustment / landingSpeedFactorDecraese;
                    float distanceBaseSpeedFactor = (radarManager.GetDistanceToDestinationInKm() / 200) * maxSpeedFactor;
                    speedfactor = Mathf.Min(speedfactor, distanceBaseSpeedFactor);
                }
                asyncLoadManager.MoveParrent(planeEngine.GetVelocity(), speedfactor, planeEngine.GetVerticalScalefactor());
            }

            cameraManager.UpdateCamera();
        }
        if (doNotResume)
        {
            cameraManager.UpdateCamera();
        }

    }
    /// <summary>
    /// Real play time advances even while paused. Input, radar, time, weather, lights, camera,
    /// colliders, mission checks and tutorials run only when unpaused and initialized, and the
    /// weather runs every frame.
    /// </summary>
    void Update()
    {
        realGameTime += Time.deltaTime;
        if (!isPaused && initialized)
        {

            inputProperties = userInput.GetUserInput();
            cameraInputProperties = cameraInput.GetCameraInput();
            radarManager.UpdateRadar();
            gameTimeManager.UpdateTimeManager(planeEngine.GetAltitide());
            weatherManager.SetDayTime(gameTimeManager.GetHourOfDay());
            SetBuildingsLights(gameTimeManager.GetHourOfDay());
            cameraManager.RotateCamera(cameraInputProperties.rotateCamera);
            cameraManager.ZoomCamera(cameraInputProperties.zoomInOutCamera);
            colliderManager.UpdateColliders(planeEngine.GetAirport());
            if (GameStatus.ActiveMission)
            {
                CheckSeatBeltTakeOffLanding(planeEngine.GetAltitide());
                if (LandingTypeProperty == LandingType.Unguided)
                {
                    planeComputer.UpdateComputerData(GetSeaLevelAltitude(), controlTower.GetCruiseAltitude(), radarManager.GetDistanceToDestinationInKm(), (int)radarManager.CalculateDestinationDistance(controlTower.GetOriginPozition()), !PlaneIsGrounded() && !planeEngine.CanFly(), PlaneIsGrounded(), controlTower.GetMaxAltitude(), isPaused,controlTower.GetLandingDistance(),planeEngine.GetAltitide());
                }
                else
                {
                    planeComputer.StopComputer();
                }
                // Opens the landing options popup once per unguided leg, when the distance is
                // within the control tower's landing range.
                if (LandingTypeProperty == LandingType.Unguided && radarManager.GetDistanceToDestinationInKm() <= controlTower.GetLandingDistance() && !landingPopupWasSeen)
                {
                    landingPopupWasSeen = true;
                    GamePause();
                    AssetsLoader.Load(PopupNames.LandingOptionsPopup.ToString(), inGameInterface);
                }
                // Damage strikes once, within 100 km of the landing range, and only after
                // possibleDamage has been set elsewhere.
                if (possibleDamage && radarManager.GetDistanceToDestinationInKm() < controlTower.GetLandingDistance() + 100)
                {
                    possibleDamage = false;
                    engineOnFire = true;
                    // Random.Range(0, 2) returns 0 or 1, so the damage is (0 - 0.5) × 2 = -1 or (1
                    // - 0.5) × 2 = 1 and is never 0.
                    GameStatus.PlaneDamage = (int)((UnityEngine.Random.Range(0, 2) - 0.5f) * 2);
                    Debug.Log(GameStatus.PlaneDamage);
                    planeEngine.DamagePlane(GameStatus.PlaneDamage);
                    GameManager.Instance.Analytics.NewDesignEvent("EngineDamage:" + GameStatus.JobsDone);
                    inGameInterface.SetEngineToBreak();
                    cameraManager.PrepareCameraForShake();
                    Invoke("ShowEngineFailure", 5);
                }
            }
            ActivateAmbientSoundsEffects(planeEngine.GetAltitide());
            CheckForTutorial();
            if (displayInfoIsActive)
            {
                inGameInterface.UpdateDisplay(planeEngine.GetForwardSpeed(), planeEngine.GetAltitide(), planeEngine.GetRotationX(), planeEngine.GetRotationY(), planeEngine.GetRotationZ());
            }
            // The fire shake runs every frame in the air and stops on touchdown.
            if (engineOnFire)
            {
                cameraManager.CameraShakeForFire();
                if (planeEngine.OneWheelGrounded())
                {
                    StopCameraShaking();
                }
            }
        }
        if (doNotResume)
        {
            cameraInputProperties = cameraInput.GetCameraInput();
            cameraManager.RotateCamera(cameraInputProperties.rotateCamera);
            cameraManager.ZoomCamera(cameraInputProperties.zoomInOutCamera);
        }
        weatherManager.SetWeather(gameTimeManager.GetHourOfDay(), gameTimeManager.GetDeltaTime(), radarManager.GetPlaneLatitude(), GetPlaneLocalPosition(), GetSeaLevelAltitude(), GetRaycastAltitude(), GetForwardSpeed());
    }

    /// <summary>
    /// Static events keep their subscribers alive, so every handler this class adds is removed
    /// here. CancelInvoke drops any pending delayed tutorial or failure message.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
        onLevelComplete -= LevelCompleted;
        onLevelFail -= LevelFailed;
        AsyncLoadManager.onLoadComplete -= LevelLoaded;
        AnimatorManager.onDoneAnimation -= InterfaceAnimationDone;
        AnimatorManager.onDoneAnimation -= IntroAnimationDone;
        AssetsLoaderManager.onMiddleTransitionReached -= ActivateGarageCamera;
        AssetsLoaderManager.onMiddleTransitionReached -= DeActivateGarageCamera;
    }
    #endregion MonoBehaviour

    /*Managers and properties*/
    internal InGameInterface inGameInterface;
    /// <summary>
    /// Guard so that LevelCompleted runs only once.
    /// </summary>
    internal bool levelComplete;
    /// <summary>
    /// Set by LevelFailed and cleared by ResetLevel. Tutorials and belt timers check it.
    /// </summary>
    internal bool levelFail;
    PlaneName selectedPlane;
	PlaneSounds planeSounds;
	int speedLevel;
	AirportProperties airportProperties;
	/// <summary>
	/// Control state recorded by GamePause and reapplied by GameResume through UpdateInput.
	/// </summary>
	float acc;
	bool landingGear;
	bool engineOn;
	bool lightsOn;
	bool seatBeltOn;
	AirportSettings currentAirport;

	internal PlaneEngine planeEngine;
	internal PlaneVisuals planeVisuals;
	internal GameTimeManager gameTimeManager;
	/// <summary>
	/// Pause gate read by Update, FixedUpdate and every unpaused-time counter.
	/// </summary>
	internal bool isPaused;
	internal CameraInput cameraInput;
	/// <summary>
	/// When set before leaving the garage, DeActivateGarageCamera drops landing help and reloads
	/// the level with fresh tiles.
	/// </summary>
	internal bool SOS;
    internal WeatherManager weatherManager;
	internal RadarManager radarManager;
    internal ControlTower controlTower;
	AutolandingHolder autolandingManager;
	InputProperties inputProperties;
	IUserInput userInput;
    internal AsyncLoadManager asyncLoadManager;
	internal CameraManager cameraManager;
	/// <summary>
	/// These two flags alternate in CheckForTutorial, so the gear blink fires once per climb and
	/// once per approach.
	/// </summary>
	bool showLandingBlink = true;
	bool showTakeOffBlink = true;
    /// <summary>
    /// Shared gate that lets only one voice line play at a time. CanPlayVoiceSound reopens it.
    /// </summary>
    bool canPlayVoiceSound = true;
    bool findingPath = true;
    LandingHelp landingHelp;
    GameObject garageObject;
	/// <summary>
	/// Set by InitializeInterface. Update and FixedUpdate do their main work only after it is set.
	/// </summary>
	bool initialized;
    CameraInputProperties cameraInputProperties;
	SerializableTransform planeTransform;
	GameObject directionalLight;
	XPManager xpManager;
    LandingType landingType;
    /// <summary>
    /// Stops the unguided landing popup from reopening during the same leg.
    /// </summary>
    bool landingPopupWasSeen;
    bool haveSpeedFactor;
    /// <summary>
    /// Pose kept by ResetLevel(false) and restored by LoadPlayer after a plane change.
    /// </summary>
    Vector3 oldPlanePoz;
    Quaternion oldPlaneRotation;
    float speedfactorAdjustment;
    float landingSpeedFactorDecraese;
    ColliderManager colliderManager;
    /// <summary>
    /// True once airborne. It separates the takeoff and landing checks in
    /// CheckSeatBeltTakeOffLanding.
    /// </summary>
    bool planeTakeOff;
    bool readyForTakeOff;
    /// <summary>
    /// Plane max altitude plus 2000, compared against the displayed altitude.
    /// </summary>
    int maxAltitude;
    bool ambientWind;
    bool ambientAirport;
    bool givePrizeForSeatBelt;
    float traveledDistance;
    /// <summary>
    /// Stops a second copy of the HUD coroutine from starting.
    /// </summary>
    bool updateInterfaceCorutineRun;
    /// <summary>
    /// Real play time in seconds, saved as a TimeSpan.
    /// </summary>
    double realGameTime;
    PlaneComputer planeComputer;
    /// <summary>
    /// One-shot tutorial triggers set by altitude checks and timers and cleared when
    /// CheckForTutorial acts on them.
    /// </summary>
    bool showRadarTutorial;
    bool skipTime;
    bool reduceSpeed;
    bool vSpeedTutorial;
    bool displayInfoIsActive;
    /// <summary>
    /// Destination landing position cached by StartReducingSpeed.
    /// </summary>
    Transform landingpoz;

    /*Game mechanics*/
    internal bool tiltCalibrated;
    /// <summary>
    /// Value saved by UpdateOrigin and applied to new input objects.
    /// </summary>
    float tiltValue;
    Transform ufoObject;
    /// <summary>
    /// When true, random engine damage strikes near the destination.
    /// </summary>
    internal bool possibleDamage;
    internal bool engineOnFire;
    bool crashedOnDestination;
    /// <summary>
    /// Screenshot mode. It blocks GameResume, keeps the camera updating, and is cleared by
    /// EnableGarage.
    /// </summary>
    bool doNotResume;

    bool turbulenceOn;
    bool inFlightSoundOn;
    bool readyForLanding;
    public bool tutorialIsActive;

}

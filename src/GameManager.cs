/*
 * Acts as the persistent hub of the game. Each property adds its subsystem component to this
 * GameObject on first access and caches it. Start initializes those subsystems in a fixed order
 * and updates and saves entry counters. One second later it calls LoadGraphics, which picks the
 * first scene, interface or popup from the Inspector flags, or only raises the interface-loaded
 * event.
 */
using GameAnalyticsSDK;
using UnityEngine;


public class GameManager : Singleton<GameManager> {

    [HideInInspector]
    public bool clearSave;

    /// <summary>
    /// showTitleScreen, runGameFromStart, typeToLoad and whatToLoad together decide what
    /// LoadGraphics does.
    /// </summary>
    [HideInInspector]
    public bool showTitleScreen;
    [HideInInspector]
    public LoadingType typeToLoad;
    public string whatToLoad;

    [HideInInspector]
    public SceneNames sceneNames;
    [HideInInspector]
    public GUIInterfaceNames interfaceNames;
    [HideInInspector]
    public PopupNames popupNames;

    [HideInInspector]
    public bool runGameFromStart;

    internal bool specialOfferWasSeen;

    #region ReferenceToScriptsOnGameManager

    GameStatusTracker gameStatus;
    AssetsLoaderManager assetsLoader;
    SoundLoaderManager soundLoader;
    AllSounds allSounds;
    Purchaser purchaser;
    AnalyticsManager analyticsManager;
    TutorialManager tutorialManager;
    TimeManagerWrapper timeManagerWrapper;
    SettingsManager settingsManager;
    AchievementsManager achievementsManager;
    LeaderboardManager leaderboardManager;
    PlayFabManager playFabManager;
    Transform listenerHolder;

    #endregion ReferenceToScriptsOnGameManager

    /// <summary>
    /// Each getter below adds its component on first use and caches it. Unity's null check also
    /// treats a destroyed component as null, so it would be added again.
    /// </summary>
    public GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = gameObject.AddComponent<GameStatusTracker>();
            }
            return gameStatus;
        }
    }

    public AssetsLoaderManager AssetsLoader
    {
        get
        {
            if (assetsLoader == null)
            {
                assetsLoader = gameObject.AddComponent<AssetsLoaderManager>();
            }
            return assetsLoader;
        }
    }

    public SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
            {
                soundLoader = gameObject.AddComponent<SoundLoaderManager>();
            }
            return soundLoader;
        }
    }

    /// <summary>
    /// Unlike the others, this uses GetComponent. It returns null unless AllSounds is already
    /// attached, and it looks again on each call until found.
    /// </summary>
    public AllSounds AllGameSounds
    {
        get
        {
            if(allSounds == null)
            {
                allSounds = gameObject.GetComponent<AllSounds>();
            }
            return allSounds;
        }
    }

    public Purchaser Purchaser
    {
        get
        {
            if (purchaser == null)
            {
                purchaser = gameObject.AddComponent<Purchaser>();
            }
            return purchaser;
        }
    }

    public AnalyticsManager Analytics
    {
        get
        {
            if (analyticsManager == null)
            {
                analyticsManager = gameObject.AddComponent<AnalyticsManager>();
            }
            return analyticsManager;
        }
    }

    public TutorialManager TutorialManager
    {
        get
        {
            if (tutorialManager == null)
            {
                tutorialManager = gameObject.AddComponent<TutorialManager>();
            }
            return tutorialManager;
        }
    }

    public TimeManagerWrapper TimeManagerWrapper
    {
        get
        {
            if (timeManagerWrapper == null)
            {
                timeManagerWrapper = gameObject.AddComponent<TimeManagerWrapper>();
            }
            return timeManagerWrapper;
        }
    }

    public SettingsManager SettingsManager
    {
        get
        {
            if (settingsManager == null)
            {
                settingsManager = gameObject.AddComponent<SettingsManager>();
            }
            return settingsManager;
        }
    }

    public AchievementsManager AchievementsManager
    {
        get
        {
            if(achievementsManager == null)
            {
                achievementsManager = gameObject.AddComponent<AchievementsManager>();
            }

            return achievementsManager;
        }
    }

    public LeaderboardManager LeaderboardManager
    {
        get
        {
            if (leaderboardManager == null)
            {
                leaderboardManager = gameObject.AddComponent<LeaderboardManager>();
            }

            return leaderboardManager;
        }
    }

    public PlayFabManager PlayFabManager
    {
        get
        {
            if (playFabManager == null)
            {
                playFabManager = gameObject.AddComponent<PlayFabManager>();
            }

            return playFabManager;
        }
    }

    /// <summary>
    /// Transform.Find with a plain name searches only direct children, so AudioListener must be an
    /// immediate child; otherwise this returns null and retries on the next call.
    /// </summary>
    public Transform ListenerHolder
    {
        get
        {
            if (listenerHolder == null)
            {
                listenerHolder = gameObject.transform.Find("AudioListener");
            }
            return listenerHolder;
        }
    }
    // Use this for initialization
    void Start () {

        GameAnalytics.Initialize();

        // Keeps the manager and every component it adds alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // Caps the frame rate at 60 and stops the screen from dimming while the game runs.
        Application.targetFrameRate = 60;
        gameObject.AddComponent<UserInputManager>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Save data is loaded before the entry counters below are changed and saved.
        GameStatus.LoadGameStatus();
        FbFunctions.Instance.CallFBInit();
        // Settings are initialized before the sound loader because its volume is read from
        // SettingsManager.SoundVolume.
        SettingsManager.Init();
        Purchaser.StartIntitializePurchaser();
        Advertisements.Instance.Initialize();
        AchievementsManager.Initialize();
        SoundLoader.InitializeSoundManager(SettingsManager.SoundVolume);

        // Invoke finds LoadGraphics by its name string, so renaming it would break startup
        // loading.
        Invoke("LoadGraphics", 1f);

        GameStatus.NumberOfGameEntries++;

        // The special-offer counter only advances while CanShow returns false for
        // TutorialGetLicence.
        if (!GameStatus.CanShow(ShowOneTime.TutorialGetLicence))
        {
            GameStatus.NumberOfGameEntriesToShowSpecialOffer++;
        }

        GameStatus.SaveGameStatus();
        CustomNotificationManager.Instance.RequestNotificationPermission();
    }

    /// <summary>
    /// With showTitleScreen set, this either loads whatToLoad as the kind named by typeToLoad or,
    /// when runGameFromStart is set, loads the title screen scene and its interface. Without
    /// showTitleScreen, nothing is loaded, and after another second the interface-loaded event is
    /// raised.
    /// </summary>
    void LoadGraphics()
    {
        if (showTitleScreen)
        {
            if (!runGameFromStart)
            {
                Debug.Log("LOADING: " + whatToLoad);
                if (typeToLoad == LoadingType.Scene)
                {
                    AssetsLoader.Load(whatToLoad, LoadingType.Scene, InterfaceLoadingType.UseLoadingScreen, false);
                }

                if(typeToLoad == LoadingType.Popup)
                {
                    // Popups go through a different Load overload, with null as the second
                    // argument.
                    AssetsLoader.Load(whatToLoad, null);
                }

                if (typeToLoad == LoadingType.Interface)
                {
                    AssetsLoader.Load(whatToLoad, LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
                }
            }
            else
            {
                AssetsLoader.Load(SceneNames.TitleScreen.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
            }
        }
        else
        {
            Debug.Log("NOT FIRST SCENE");
            Invoke("StartFromAnotherScene",1f);
        }
    }

    /// <summary>
    /// Raises AssetsLoaderManager's interface-loaded event directly, with no load behind it.
    /// </summary>
    void StartFromAnotherScene()
    {
        AssetsLoaderManager.TriggerInterfaceWasLoadedEvent();
    }

    void OnApplicationFocus(bool focusStatus)
    {

    }

    /// <summary>
    /// Unity passes false when the app resumes, so ActivateApp runs only on resume.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            FbFunctions.Instance.ActivateApp();
        }
    }
}

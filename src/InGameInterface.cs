/*
 * Drives the flight HUD. UpdateInterface rewrites the gauges in the player's units on each call.
 * Messages raised through the static event are shown for three seconds each, highest priority
 * first, and blinking parts toggle together on one half-second repeating invoke. MakeActions opens
 * the first flight's tutorial popups and the tilt calibration one at a time, the next after the
 * previous closes, pausing the game while each is open; PopupWasClosed resumes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The flight HUD: gauges, radar, attitude display, messages, blinking warnings, the controls of the chosen input,
/// and the buttons to the garage, the cameras, the pause menu, the map and the time speed-up.
/// </summary>
public class InGameInterface : GenericInterfaceController
{
    #region Gauges

    [SerializeField]
    private Text speedText;
    [SerializeField]
    private Text verticalSpeedText;
    [SerializeField]
    private Text altitudeText;
    [SerializeField]
    private Text groundText;
    [SerializeField]
    private Text throttleText;
    [SerializeField]
    private Text landingGearText;
    [SerializeField]
    private Text lightsText;
    [SerializeField]
    private Text seatBeltText;
    [SerializeField]
    private Text drivingPhaseText;
    [SerializeField]
    private Text timeSpeedText;
    [SerializeField]
    private Text distanceText;
    [SerializeField]
    private GameObject engineFailure;

    #endregion

    #region Controls

    [SerializeField]
    private GameObject arrowsControls;
    [SerializeField]
    private CanvasGroup joystickControls;
    [SerializeField]
    private JoystickScript joystick;
    [SerializeField]
    private GameObject tiltControls;
    [SerializeField]
    private GameObject steeringControls;
    [SerializeField]
    private GameObject brakeButton;
    [SerializeField]
    private AccelerationScript accelerationScript;
    [SerializeField]
    private GameObject speedButton;
    [SerializeField]
    private GameObject speedLock;

    #endregion

    #region Messages and blinking

    [SerializeField]
    private GameObject messageHolder;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private GameObject[] messageStars;
    [SerializeField]
    private Image seatBeltBlink;
    [SerializeField]
    private Image landingGearBlink;

    #endregion

    /// <summary>
    /// Also read by UpdateInterface for the distance to the destination.
    /// </summary>
    public RadarManager radarManager;
    public DisplayManager displayManager;

    /// <summary>
    /// One HUD message. Its text alone identifies it, so the same text is never queued twice.
    /// </summary>
    private class HudMessage
    {
        public string text;
        public int priority;
        public SoundNames sound;
        public int stars;
    }

    /// <summary>
    /// Seconds a message stays on screen before the next waiting one takes its place or the message
    /// area empties.
    /// </summary>
    private const float messageDuration = 3f;
    /// <summary>
    /// Seconds between blink toggles, so a part is shown for half a second and hidden for half a
    /// second.
    /// </summary>
    private const float blinkInterval = 0.5f;

    /// <summary>
    /// Null when no message is on screen.
    /// </summary>
    private HudMessage currentMessage;
    /// <summary>
    /// Messages waiting their turn, kept in arrival order.
    /// </summary>
    private List<HudMessage> waitingMessages = new List<HudMessage>();
    /// <summary>
    /// Parts blinking now; each appears at most once.
    /// </summary>
    private List<ClippingType> blinkingParts = new List<ClippingType>();
    /// <summary>
    /// Shared phase, so every blinking part shows or hides together.
    /// </summary>
    private bool blinkVisible;
    /// <summary>
    /// Seat belt state at the previous update, used to catch the moment it is switched on.
    /// </summary>
    private bool lastSeatBeltOn;
    /// <summary>
    /// True when the game was already paused as the HUD opened its latest popup. It is read and
    /// cleared when a popup closes.
    /// </summary>
    private bool keepPausedOnClose;

    #region EVENTS

    public delegate void ShowText(string text, int priority, SoundNames sound, int stars);
    /// <summary>
    /// Static, so any code can raise a message without a HUD reference. Only HUDs that subscribed
    /// in Awake hear it.
    /// </summary>
    public static event ShowText onShowText;

    /// <summary>
    /// Shows a message on the live HUD: a higher priority replaces the message on screen, any other waits its turn.
    /// </summary>
    public static void TriggerShowTextEvent(string text, int priority, SoundNames sound, int stars = 0)
    {
        // With no HUD subscribed, the message is dropped.
        if (onShowText != null)
            onShowText(text, priority, sound, stars);
    }

    #endregion

    public override void Awake()
    {
        base.Awake();
        // Subscribes alongside the base events; OnDestroy drops it.
        onShowText += InGameInterface_onShowText;
        // Messages and blink icons start hidden, whatever the prefab shows.
        HideMessage();
        seatBeltBlink.gameObject.SetActive(false);
        landingGearBlink.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the radar and the attitude display; the display stays hidden until a camera asks for it.
    /// </summary>
    public void Initialize(AsyncLoadManager asyncLoadManager)
    {
        radarManager.Initialize(asyncLoadManager);
        displayManager.Initialize();
        displayManager.ShowDislpay(false);
        // The engine failure sign is set from the status's plane damage.
        SetEngineToBreak();
    }

    public override void AllWasLoaded()
    {
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        // Replaces the base, which enables the buttons at once. Here MakeActions decides, and with
        // introDone false it holds back while the tutorial intro camera has yet to be shown.
        MakeActions(false);
    }

    /// <summary>
    /// Shows in turn what the flight still has to show: the first flight's tutorials, then the tilt calibration,
    /// and enables the buttons when nothing is left. Until the intro camera is done (introDone) it waits for it.
    /// </summary>
    public void MakeActions(bool introDone)
    {
        // An open popup goes first. When it closes, PopupWasClosed calls this again.
        if (AssetsLoader.CurrentPopUp() != null)
        {
            return;
        }
        // In the tutorial, with the intro camera not yet seen, nothing happens until a call with
        // introDone true.
        if (!introDone && Singleton<LevelManager>.Instance.tutorialIsActive && GameStatus.CanShow(ShowOneTime.IntroCamera))
        {
            return;
        }
        // Each step shows at most one popup and returns; the next step comes after that popup
        // closes. For a first flight the order is licence, control select, simulation,
        // acceleration, then tilt calibration.
        if (ShowOnce(ShowOneTime.TutorialGetLicence, PopupNames.TutorialGetLicence))
        {
            return;
        }
        if (ShowOnce(ShowOneTime.TutorialControlSelect, PopupNames.TutorialControlSelect))
        {
            return;
        }
        if (ShowOnce(ShowOneTime.TutorialControlType, PopupNames.TutorialSimulationPopup))
        {
            return;
        }
        if (ShowOnce(ShowOneTime.TutorialAcceleration, PopupNames.TutorialAcceleration))
        {
            return;
        }
        // Calibration is asked only for tilt input, and only while the level's tiltCalibrated flag
        // is false.
        if (GameManager.Instance.SettingsManager.SelectedInput == InputOptions.Tilt && !Singleton<LevelManager>.Instance.tiltCalibrated)
        {
            CalibrateTilt();
            return;
        }
        // With nothing left to show, the HUD becomes interactive.
        EnableButtons();
    }

    private bool ShowOnce(ShowOneTime item, PopupNames popup)
    {
        if (!GameStatus.CanShow(item))
        {
            return false;
        }
        // The item is marked as seen before the popup opens, so it is shown only once, even if the
        // flight ends while the popup is open.
        GameStatus.MarkAsSeen(item);
        OpenPausingPopup(popup);
        return true;
    }

    private void CalibrateTilt()
    {
        // The flag is set first, so MakeActions, run again when this popup closes, doesn't reopen
        // it. The calibrate button can still open it at any time.
        Singleton<LevelManager>.Instance.tiltCalibrated = true;
        OpenPausingPopup(PopupNames.CalibrateTiltPopup);
    }

    /// <summary>
    /// Opens a popup over the paused game; the game resumes when it closes, unless it was already paused before.
    /// </summary>
    private void OpenPausingPopup(PopupNames popup)
    {
        LevelManager levelManager = Singleton<LevelManager>.Instance;
        // Remembered so that ResumeAfterPopup leaves a game that was already paused still paused.
        keepPausedOnClose = levelManager.isPaused;
        if (!levelManager.isPaused)
        {
            levelManager.GamePause();
        }
        // The HUD is passed to the loader as the popup's opener.
        AssetsLoader.Load(popup.ToString(), this);
    }

    #region Input

    /// <summary>
    /// Shows the controls of the chosen input and lets the throttle be dragged.
    /// </summary>
    public void UpdateInput(InputOptions input)
    {
        arrowsControls.SetActive(input == InputOptions.Arrows);
        tiltControls.SetActive(input == InputOptions.Tilt);
        // Steering shows for every input except the keyboard.
        steeringControls.SetActive(input != InputOptions.Keyboard);

        // The joystick stays active so that the joystick input can find it; it is only hidden and switched off.
        bool joystickShown = input == InputOptions.Joystick;
        // Setting alpha, interactable and raycasts off hides the joystick while its object stays
        // active.
        joystickControls.alpha = joystickShown ? 1f : 0f;
        joystickControls.interactable = joystickShown;
        joystickControls.blocksRaycasts = joystickShown;
        joystick.enabled = joystickShown;

        // The throttle is enabled for every input.
        accelerationScript.EnableInput();
    }

    #endregion

    #region Gauges

    public void UpdateInterface(float acceleration, int speed, int verticalSpeed, int seaLevelAltitude, int altitude, bool grounded, bool landingGear, bool lightsOn, bool seatBeltOn, DrivingPhase drivingPhase, bool manualTime, bool haveSpeedFactor)
    {
        LevelManager levelManager = Singleton<LevelManager>.Instance;

        speedText.text = GeneralFunctions.GetSpeed(speed) + GeneralFunctions.GetSpeedUnit();
        // The vertical speed comes in km/h and is shown per minute, in metres or feet.
        int verticalPerMinute = GeneralFunctions.GetAltitude(verticalSpeed / 3.6f * 60f);
        // A plus sign is added only for climbs; descents already carry a minus, and zero has no
        // sign.
        verticalSpeedText.text = (verticalPerMinute > 0 ? "+" : "") + verticalPerMinute + GeneralFunctions.GetAltitudeUnit() + "/min";
        altitudeText.text = GeneralFunctions.GetAltitude(seaLevelAltitude) + GeneralFunctions.GetAltitudeUnit();
        groundText.text = GeneralFunctions.GetAltitude(altitude) + GeneralFunctions.GetAltitudeUnit();
        // Clamped to 0..1 and truncated: 0.456 shows 45% and 1.3 shows 100%.
        throttleText.text = (int)(Mathf.Clamp(acceleration, 0f, 1f) * 100) + "%";

        landingGearText.text = OnOffText(landingGear);
        lightsText.text = OnOffText(lightsOn);
        seatBeltText.text = OnOffText(seatBeltOn);
        drivingPhaseText.text = GeneralFunctions.AddSpaceInString(drivingPhase.ToString());

        // The time speed level is shown as an integer, with On added when the time is set by hand.
        timeSpeedText.text = "x" + (int)levelManager.gameTimeManager.GetSpeedLevel() + (manualTime ? " " + TextLoaderManager.GetText(TextIds.On.ToString(), true) : string.Empty);
        distanceText.text = radarManager.GetDistanceToDestination();
        // The lock shows while the speed-up hasn't been bought.
        speedLock.SetActive(!haveSpeedFactor);

        // The brake shows only on the ground.
        brakeButton.SetActive(grounded);

        // The prize is given on the update where the belt goes from off to on, not on every update
        // it stays on. Because lastSeatBeltOn starts false, a belt already on at the first update
        // also counts.
        if (seatBeltOn && !lastSeatBeltOn)
        {
            levelManager.GivePrizeForSeatBeltOn();
        }
        lastSeatBeltOn = seatBeltOn;
    }

    private string OnOffText(bool value)
    {
        return TextLoaderManager.GetText(value ? TextIds.On.ToString() : TextIds.Off.ToString(), true);
    }

    public void UpdateDisplay(float speed, float altitude, float pitch, float yaw, float roll)
    {
        displayManager.UpdateDisplay(speed, altitude, pitch, yaw, roll);
    }

    /// <summary>
    /// Shows whether an engine is broken.
    /// </summary>
    public void SetEngineToBreak()
    {
        // Any nonzero damage shows the failure sign.
        engineFailure.SetActive(GameStatus.PlaneDamage != 0);
    }

    public void EnableDisableSpeedButton(bool value)
    {
        speedButton.SetActive(value);
    }

    #endregion

    #region Messages

    private void InGameInterface_onShowText(string text, int priority, SoundNames sound, int stars)
    {
        // A message with the same text as one on screen or waiting is dropped, whatever its
        // priority.
        if (currentMessage != null && currentMessage.text == text)
        {
            return;
        }
        for (int i = 0; i < waitingMessages.Count; i++)
        {
            if (waitingMessages[i].text == text)
            {
                return;
            }
        }

        HudMessage message = new HudMessage { text = text, priority = priority, sound = sound, stars = stars };
        // Only a strictly higher priority replaces the current message, which is then dropped
        // rather than queued; an equal priority waits. For example, with a priority 2 message
        // shown, a 3 replaces it and a 2 waits.
        if (currentMessage == null || priority > currentMessage.priority)
        {
            ShowMessage(message);
        }
        else
        {
            waitingMessages.Add(message);
        }
    }

    private void ShowMessage(HudMessage message)
    {
        // Cancelling first restarts the three seconds for the new message.
        CancelInvoke("MessageTimeUp");
        currentMessage = message;
        messageText.text = message.text;
        messageHolder.SetActive(true);
        ShowStars(message.stars);
        SoundLoader.AddFxSound(message.sound);
        Invoke("MessageTimeUp", messageDuration);
    }

    private void MessageTimeUp()
    {
        currentMessage = null;
        if (waitingMessages.Count == 0)
        {
            HideMessage();
            return;
        }
        HudMessage next = waitingMessages[0];
        // The highest priority goes next. On a tie the earliest queued wins, since only a strictly
        // greater priority replaces it.
        for (int i = 1; i < waitingMessages.Count; i++)
        {
            if (waitingMessages[i].priority > next.priority)
            {
                next = waitingMessages[i];
            }
        }
        waitingMessages.Remove(next);
        ShowMessage(next);
    }

    private void HideMessage()
    {
        messageText.text = string.Empty;
        messageHolder.SetActive(false);
        ShowStars(0);
    }

    /// <summary>
    /// Shows the first count stars: 2 with three stars shows the first two, and 0 hides them all.
    /// </summary>
    private void ShowStars(int count)
    {
        for (int i = 0; i < messageStars.Length; i++)
        {
            messageStars[i].SetActive(i < count);
        }
    }

    #endregion

    #region Blinking

    /// <summary>
    /// Blinks a part of the HUD until StopBlinking. For the seat belt and the landing gear, turnOn tells whether
    /// the player should switch it on (green) or off (red).
    /// </summary>
    public void StartBlinking(ClippingType type, bool turnOn = true)
    {
        // The colour applies only to the seat belt and landing gear icons; the altitude texts keep
        // their own colour.
        Color color = turnOn ? Color.green : Color.red;
        if (type == ClippingType.SeatBeltBlinking)
        {
            seatBeltBlink.color = color;
        }
        if (type == ClippingType.LangingGearBlinking)
        {
            landingGearBlink.color = color;
        }
        // Starting a part that is already blinking only updates its colour.
        if (!blinkingParts.Contains(type))
        {
            blinkingParts.Add(type);
        }
        // One repeating invoke serves every part, and its first toggle runs at once.
        if (!IsInvoking("Blink"))
        {
            InvokeRepeating("Blink", 0f, blinkInterval);
        }
    }

    public void StopBlinking(ClippingType type)
    {
        blinkingParts.Remove(type);
        // On stop, the seat belt and gear icons are hidden, while the altitude and ground texts
        // are shown again.
        GetBlinkingPart(type).SetActive(IsShownWhenNotBlinking(type));
        if (blinkingParts.Count == 0)
        {
            // The invoke stops with the last part. blinkVisible keeps its phase for the next
            // start.
            CancelInvoke("Blink");
        }
    }

    private void Blink()
    {
        blinkVisible = !blinkVisible;
        for (int i = 0; i < blinkingParts.Count; i++)
        {
            GetBlinkingPart(blinkingParts[i]).SetActive(blinkVisible);
        }
    }

    private GameObject GetBlinkingPart(ClippingType type)
    {
        switch (type)
        {
            case ClippingType.SeatBeltBlinking:
                return seatBeltBlink.gameObject;
            case ClippingType.LangingGearBlinking:
                return landingGearBlink.gameObject;
            case ClippingType.AltitudeTextBlinking:
                return altitudeText.gameObject;
            // Any other type, GroundTextBlinking among them, maps to the ground text.
            default:
                return groundText.gameObject;
        }
    }

    private bool IsShownWhenNotBlinking(ClippingType type)
    {
        return type == ClippingType.AltitudeTextBlinking || type == ClippingType.GroundTextBlinking;
    }

    #endregion

    #region Popups

    public void LevelComplete()
    {
        AssetsLoader.Load(PopupNames.LevelCompletePopup.ToString(), this);
    }

    public void LevelFail()
    {
        AssetsLoader.Load(PopupNames.LevelFailedPopup.ToString(), this);
    }

    public void SelectMission()
    {
        AssetsLoader.Load(PopupNames.SelectMissionPopup.ToString(), this);
    }

    #endregion

    public override void PerformClickActions(GameObject button, int id)
    {
        base.PerformClickActions(button, id);
        LevelManager levelManager = Singleton<LevelManager>.Instance;

        // Each name is checked in turn; a button with none of these names does nothing here.
        if (button.name == "GarageButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            levelManager.EnableGarage();
            // The garage loads with a loading screen after the level's garage is enabled.
            AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
        }

        if (button.name == "CameraButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            levelManager.ChangeCamera();
        }

        if (button.name == "ResetCameraButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            levelManager.ResetCameraPosition();
        }

        if (button.name == "PauseButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            // In the tutorial, the pause button opens the tutorial's own pause popup.
            if (levelManager.tutorialIsActive)
            {
                OpenPausingPopup(PopupNames.TutorialPausePopup);
            }
            else
            {
                OpenPausingPopup(PopupNames.InGameMenuPopup);
            }
        }

        if (button.name == "SpeedButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            // Once the speed-up is bought, the button toggles the hand-set time. Before that, a
            // rewarded video has to be watched.
            if (levelManager.HaveSpeedFactor)
            {
                levelManager.ChangeToManualTimeScale(!levelManager.gameTimeManager.IsManual());
            }
            else
            {
                Advertisements.Instance.ShowRewardedVideo(SpeedFactorVideoWatched);
            }
        }

        if (button.name == "CalibrateTiltButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            CalibrateTilt();
        }

        if (button.name == "MapButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            OpenPausingPopup(PopupNames.MapPopup);
        }
    }

    private void SpeedFactorVideoWatched(bool complete)
    {
        // Only a fully watched video buys the speed-up and turns it on.
        if (complete)
        {
            Singleton<LevelManager>.Instance.BuySpeedFactor();
            Singleton<LevelManager>.Instance.ChangeToManualTimeScale(true);
        }
    }

    public override void PopupWasClosed(string name)
    {
        base.PopupWasClosed(name);
        LevelManager levelManager = Singleton<LevelManager>.Instance;
        // Every screen hears popup closings, but only the HUD the level uses acts on them.
        if (levelManager.inGameInterface != this)
        {
            return;
        }

        if (ResumeAfterPopup(name, levelManager))
        {
            levelManager.GameResume();
        }
        // Called after every close, so the next pending tutorial step, if any, shows.
        MakeActions(true);
    }

    /// <summary>
    /// The game resumes when a popup that paused it closes: not after a failed level, not while the autolanding
    /// chosen in the popup runs, and not when the game was already paused before the HUD opened the popup.
    /// </summary>
    private bool ResumeAfterPopup(string name, LevelManager levelManager)
    {
        bool keepPaused = keepPausedOnClose;
        // Cleared at once, so the flag serves only one popup.
        keepPausedOnClose = false;
        // For example, a popup opened over an already paused game sets keepPaused, and the game
        // stays paused when it closes.
        if (!levelManager.isPaused || levelManager.levelFail || keepPaused)
        {
            return false;
        }
        if (name == PopupNames.LandingOptionsPopup.ToString() && levelManager.LandingTypeProperty == LandingType.Autoland)
        {
            return false;
        }
        return true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        onShowText -= InGameInterface_onShowText;
        // Stops both the message timer and the blinking along with the HUD.
        CancelInvoke();
    }
}

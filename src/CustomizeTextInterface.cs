/*
 * Runs a garage screen where the player previews and buys new colors and captions for the text on
 * their plane, one slot at a time: 0 right wing, 1 left wing, 2 both body sides, 3 both tail
 * sides. The default* fields hold the pending edits, which start from the saved upgrade record;
 * color picker callbacks and the touch keyboard write into them and onto the live meshes. Buying
 * checks and deducts GameStatus.TotalDollars, then copies every pending value of that kind into
 * the record and saves it. Changing slot reloads both kinds from the record, which throws away
 * anything not bought. Work requested by SetColorPickerListener is carried out later in
 * LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using uCPf;
using UnityEngine.Events;
using TMPro;

public class CustomizeTextInterface : GenericInterfaceController
{
    [SerializeField]
    private ColorPicker colorPicker;

    [SerializeField]
    private Text coinsValueText;

    [SerializeField]
    private Text creditsValueText;

    [SerializeField]
    private Text xpValueText;

    [SerializeField]
    private Text slotText;

    [SerializeField]
    private Text applyText;

    [SerializeField]
    private Text discardText;

    [SerializeField]
    private Text colorTextText;

    [SerializeField]
    private MyButton buyColorTextButton;

    [SerializeField]
    private MyButton buyTextButton;

    [SerializeField]
    private MyButton discardTextButton;

    [SerializeField]
    private MyButton writeTextButton;

    [SerializeField]
    private Image colorTextBgImage;

    [SerializeField]
    private Sprite colorTextBgActiveSprite;

    [SerializeField]
    private Sprite colorTextBgInactiveSprite;

    [SerializeField]
    private Text writeText;

    [SerializeField]
    private Text applyColorPriceText;

    [SerializeField]
    private Text changeTextPriceText;

    /// <summary>
    /// Pending values for each slot. They are seeded from planeUpgradeVisual and only reach the
    /// saved record through ApplyColorChanges or ApplyTextChanges. Body and tail each have one
    /// color and one string that are shared by their two side meshes.
    /// </summary>
    private CustomColor defaultLeftWingTextColor;
    private CustomColor defaultRightWingTextColor;
    private CustomColor defaultBodyTextColor;
    private CustomColor defaultTailTextColor;
    private string defaultLeftWingText;
    private string defaultRightWingText;
    private string defaultBodyText;
    private string defaultTailText;

    /// <summary>
    /// Text meshes taken from the garage plane in Awake. They must be set before
    /// UpdateDefaultColors or UpdateDefaultTexts runs, because both of those write straight to
    /// them.
    /// </summary>
    private TextMeshPro leftWingTextMesh;
    private TextMeshPro rightWingTextMesh;
    private TextMeshPro bodyLeftTextMesh;
    private TextMeshPro bodyRightTextMesh;
    private TextMeshPro tailLeftTextMesh;
    private TextMeshPro tailRightTextMesh;

    /// <summary>
    /// Prices in dollars, deducted from GameStatus.TotalDollars. UpdatePrice shows them with "N0"
    /// grouping, so 1000 appears as "1,000" in cultures that use a comma separator.
    /// </summary>
    private int colorTextPrice = 1000;
    private int changeTextPrice = 1000;

    private PlaneVisuals planeVisuals;
    private UpgradeVisual planeUpgradeVisual;

    /// <summary>
    /// Holds a value only while a keyboard session is in progress. Update polls it and clears it
    /// once the keyboard is done or no longer visible.
    /// </summary>
    private TouchScreenKeyboard keyboard;

    /// <summary>
    /// Flags raised by SetColorPickerListener and the arrow buttons, then cleared and acted on in
    /// the next LateUpdate.
    /// </summary>
    private bool updateRequired;
    private bool disableButtons;

    /// <summary>
    /// Index of the slot being edited, kept in the range 0 to slotsNumber - 1 by SwitchSlot. It
    /// starts at 0, which matches the right-wing camera and label that Awake sets up.
    /// </summary>
    private int intCurrentSlot;
    private int slotsNumber = 4;
    private string newInputText;

    public override void Awake()
    {
        base.Awake();

        RefreshPlayerStats();

        Singleton<GarageProperties>.Instance.MoveCameraInPosition(GarageCameraPosition.RightWing);

        slotText.text = TextLoaderManager.GetText(TextIds.Right.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Wing.ToString(), true);
        applyText.text = TextLoaderManager.GetText(TextIds.Apply.ToString(), true);
        discardText.text = TextLoaderManager.GetText(TextIds.Discard.ToString(), true);
        colorTextText.text = TextLoaderManager.GetText(TextIds.ColorText.ToString(), true);
        writeText.text = TextLoaderManager.GetText(TextIds.Write.ToString(), true);

        colorTextBgImage.sprite = colorTextBgInactiveSprite;

        // The visual upgrade record of the selected plane is fetched here. It is both the source
        // of the defaults and the object that purchases write into and save.
        planeVisuals = Singleton<GarageProperties>.Instance.GetPlaneVisual();
        planeUpgradeVisual = GameStatus.GetMyPlaneVisualUpgrade(GameStatus.SelectedPlane);

        leftWingTextMesh = planeVisuals.leftWingText;
        rightWingTextMesh = planeVisuals.rightWingText;
        bodyLeftTextMesh = planeVisuals.bodyLeftText;
        bodyRightTextMesh = planeVisuals.bodyRightText;
        tailLeftTextMesh = planeVisuals.tailLeftText;
        tailRightTextMesh = planeVisuals.tailRightText;

        // UpdateDefaultColors and UpdateDefaultTexts use the meshes assigned above.
        // EnableTextButtons(false) leaves only the Write button visible until an edit is finished.
        UpdateDefaultColors();
        UpdateDefaultTexts();
        UpdatePrice();
        EnableTextButtons(false);
    }

    void UpdatePrice()
    {
        applyColorPriceText.text = colorTextPrice.ToString("N0");
        changeTextPriceText.text = changeTextPrice.ToString("N0");
    }

    /// <summary>
    /// Copies the saved colors into the pending fields and paints the meshes with them. This
    /// discards unbought color edits for all four slots, not only the current one.
    /// </summary>
    void UpdateDefaultColors()
    {
        defaultLeftWingTextColor = planeUpgradeVisual.textLeftColor;
        defaultRightWingTextColor = planeUpgradeVisual.textRightColor;
        defaultBodyTextColor = planeUpgradeVisual.bodyTextColor;
        defaultTailTextColor = planeUpgradeVisual.tailTextColor;

        leftWingTextMesh.color = new Color(defaultLeftWingTextColor.r, defaultLeftWingTextColor.g, defaultLeftWingTextColor.b, defaultLeftWingTextColor.a);
        rightWingTextMesh.color = new Color(defaultRightWingTextColor.r, defaultRightWingTextColor.g, defaultRightWingTextColor.b, defaultRightWingTextColor.a);
        bodyLeftTextMesh.color = new Color(defaultBodyTextColor.r, defaultBodyTextColor.g, defaultBodyTextColor.b, defaultBodyTextColor.a);
        bodyRightTextMesh.color = new Color(defaultBodyTextColor.r, defaultBodyTextColor.g, defaultBodyTextColor.b, defaultBodyTextColor.a);
        tailLeftTextMesh.color = new Color(defaultTailTextColor.r, defaultTailTextColor.g, defaultTailTextColor.b, defaultTailTextColor.a);
        tailRightTextMesh.color = new Color(defaultTailTextColor.r, defaultTailTextColor.g, defaultTailTextColor.b, defaultTailTextColor.a);
    }

    /// <summary>
    /// Reloads the saved captions into the pending fields and onto all six meshes, discarding any
    /// unbought text edits.
    /// </summary>
    void UpdateDefaultTexts()
    {
        defaultLeftWingText = planeUpgradeVisual.textLeftText;
        defaultRightWingText = planeUpgradeVisual.textRightText;
        defaultBodyText = planeUpgradeVisual.bodyText;
        defaultTailText = planeUpgradeVisual.tailText;

        leftWingTextMesh.text = defaultLeftWingText;
        rightWingTextMesh.text = defaultRightWingText;
        bodyLeftTextMesh.text = defaultBodyText;
        bodyRightTextMesh.text = defaultBodyText;
        tailLeftTextMesh.text = defaultTailText;
        tailRightTextMesh.text = defaultTailText;
    }

    /// <summary>
    /// Handles picker changes for slot 1. Each of these four handlers enables the color buy button,
    /// stores the color as pending and paints it at once. The body and tail handlers paint both
    /// side meshes.
    /// </summary>
    void LeftWingTextColorChange(Color color)
    {
        EnableColorButtons(true);

        defaultLeftWingTextColor = new CustomColor(color.r, color.g, color.b, color.a);
        leftWingTextMesh.color = color;
    }

    void RightWingTextColorChange(Color color)
    {
        EnableColorButtons(true);

        defaultRightWingTextColor = new CustomColor(color.r, color.g, color.b, color.a);
        rightWingTextMesh.color = color;
    }

    void BodyTextColorChange(Color color)
    {
        EnableColorButtons(true);

        defaultBodyTextColor = new CustomColor(color.r, color.g, color.b, color.a);
        bodyLeftTextMesh.color = color;
        bodyRightTextMesh.color = color;
    }

    void TailTextColorChange(Color color)
    {
        EnableColorButtons(true);

        defaultTailTextColor = new CustomColor(color.r, color.g, color.b, color.a);
        tailLeftTextMesh.color = color;
        tailRightTextMesh.color = color;
    }

    /// <summary>
    /// Points the color picker at one slot. Removing all listeners first means only that slot's
    /// handler receives changes. The picker is preset to the slot's pending color, then its UI
    /// refresh and the disabling of the buy button are queued for LateUpdate.
    /// </summary>
    void SetColorPickerListener(UnityAction<Color> functionName, CustomColor defaultColor)
    {
        colorPicker.OnChange.RemoveAllListeners();

        colorPicker.hsv = new HSV(defaultColor.r, defaultColor.g, defaultColor.b);
        colorPicker.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a);

        colorPicker.OnChange.AddListener(functionName);

        updateRequired = true;
        disableButtons = true;
    }

    /// <summary>
    /// Runs queued work after the frame's Update calls. Disabling the buttons here overrides any
    /// EnableColorButtons(true) that a color callback made earlier in the same frame, so the buy
    /// button stays off until the player actually changes the color.
    /// </summary>
    void LateUpdate()
    {
        if (updateRequired)
        {
            updateRequired = false;
            colorPicker.UpdateUI();
        }

        if (disableButtons)
        {
            disableButtons = false;
            EnableColorButtons(false);
        }
    }

    /// <summary>
    /// Turns the color buy button on or off and swaps the background sprite to match.
    /// </summary>
    void EnableColorButtons(bool val)
    {
        buyColorTextButton.interactable = val;
        if(val)
            colorTextBgImage.sprite = colorTextBgActiveSprite;
        else
            colorTextBgImage.sprite = colorTextBgInactiveSprite;
    }

    /// <summary>
    /// Buy and Discard are shown only while a finished text edit is pending, and Write is shown
    /// only when none is. The two states never appear together.
    /// </summary>
    void EnableTextButtons(bool val)
    {
        buyTextButton.gameObject.SetActive(val);
        discardTextButton.gameObject.SetActive(val);
        writeTextButton.gameObject.SetActive(!val);
    }

    /// <summary>
    /// Connects the picker to the right-wing slot, which is the slot that Awake sets up.
    /// </summary>
    public override void EnableButtons()
    {
        base.EnableButtons();

        SetColorPickerListener(RightWingTextColorChange, defaultRightWingTextColor);
    }

    void RefreshPlayerStats()
    {
        RefreshTotalCoins();
        RefreshTotalCredits();
        RefreshXP();
    }

    /// <summary>
    /// The coins label shows GameStatus.TotalDollars, which is the balance the purchases spend. The
    /// credits label below shows GameStatus.TotalCoins.
    /// </summary>
    private void RefreshTotalCoins()
    {
        coinsValueText.text = GameStatus.TotalDollars.ToString("N0");
    }

    private void RefreshTotalCredits()
    {
        creditsValueText.text = GameStatus.TotalCoins.ToString("N0");
    }

    private void RefreshXP()
    {
        // The "XP " prefix is colored with RGBA (0, 171, 235, 255) and is followed by the grouped
        // XP total.
        xpValueText.text = GeneralFunctions.ColoredText("XP ", new Color32(0, 171, 235, 255)) + GameStatus.TotalXP.ToString("N0");
    }

    /// <summary>
    /// Chooses the action from the clicked object's name, so these strings must match the button
    /// names in the scene. The Credits and Coins buttons open the same dollar shop and subscribe to
    /// money changes, and PopupWasClosed removes that subscription.
    /// </summary>
    public override void PerformClickActions (GameObject button, int id)
    {
        base.PerformClickActions (button, id);

        if (button.name == "BackButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            Singleton<GarageProperties>.Instance.MoveCameraInPosition(GarageCameraPosition.Default);
            AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation, false);
        }

        if (button.name == "CreditsButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
            GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;
        }

        if (button.name == "CoinsButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
            GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;
        }

        if (button.name == "MainMenuButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            AssetsLoader.Load(SceneNames.TitleScreen.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
        }

        if (button.name == "ProgressButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            AssetsLoader.Load(PopupNames.StatisticsPopup.ToString(), this);
        }

        if (button.name == "LeftArrow")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            SwitchSlot(-1);

            // SwitchSlot already queues the disable through SetColorPickerListener, and this sets
            // the same flag again. UpdatePrice rewrites the labels, but the prices never change.
            disableButtons = true;

            UpdatePrice();
        }

        if (button.name == "RightArrow")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            SwitchSlot(1);

            disableButtons = true;

            UpdatePrice();
        }

        if (button.name == "ApplyTextColorButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            CanBuyColor();
        }

        if (button.name == "ApplyTextButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            CanBuyText();
        }

        if (button.name == "DiscardTextButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            RevertTextChanges();
        }

        if (button.name == "WriteButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            OpenKeyboard();
        }
    }

    /// <summary>
    /// Opens the system keyboard prefilled with the current slot's pending caption, and seeds
    /// newInputText with that same caption so Update begins from a known value.
    /// </summary>
    void OpenKeyboard()
    {
        if (intCurrentSlot == 0)
        {
            keyboard = TouchScreenKeyboard.Open(defaultRightWingText, TouchScreenKeyboardType.Default, false, false, false, false);

            newInputText = defaultRightWingText;
        }
        else if (intCurrentSlot == 1)
        {
            keyboard = TouchScreenKeyboard.Open(defaultLeftWingText, TouchScreenKeyboardType.Default, false, false, false, false);

            newInputText = defaultLeftWingText;
        }
        else if (intCurrentSlot == 2)
        {
            keyboard = TouchScreenKeyboard.Open(defaultBodyText, TouchScreenKeyboardType.Default, false, false, false, false);

            newInputText = defaultBodyText;
        }
        else if (intCurrentSlot == 3)
        {
            keyboard = TouchScreenKeyboard.Open(defaultTailText, TouchScreenKeyboardType.Default, false, false, false, false);

            newInputText = defaultTailText;
        }
    }

    /// <summary>
    /// While a keyboard is open, its text is mirrored onto the slot's meshes every frame. The
    /// caption becomes pending only when the status is Done and the text differs from the stored
    /// value, and only then do Buy and Discard appear. Finishing with unchanged text just closes
    /// the session.
    /// </summary>
    void Update()
    {
        if(keyboard != null)
        {
            newInputText = keyboard.text;

            if (intCurrentSlot == 0)
            {
                rightWingTextMesh.text = newInputText;
            }
            else if (intCurrentSlot == 1)
            {
                leftWingTextMesh.text = newInputText;
            }
            else if (intCurrentSlot == 2)
            {
                bodyLeftTextMesh.text = newInputText;
                bodyRightTextMesh.text = newInputText;
            }
            else if (intCurrentSlot == 3)
            {
                tailLeftTextMesh.text = newInputText;
                tailRightTextMesh.text = newInputText;
            }

            if (keyboard.status == TouchScreenKeyboard.Status.Done)
            {
                if (intCurrentSlot == 0 && newInputText != defaultRightWingText)
                {
                    defaultRightWingText = newInputText;
                    EnableTextButtons(true);
                }
                else if (intCurrentSlot == 1 && newInputText != defaultLeftWingText)
                {
                    defaultLeftWingText = newInputText;
                    EnableTextButtons(true);
                }
                else if (intCurrentSlot == 2 && newInputText != defaultBodyText)
                {
                    defaultBodyText = newInputText;
                    EnableTextButtons(true);
                }
                else if (intCurrentSlot == 3 && newInputText != defaultTailText)
                {
                    defaultTailText = newInputText;
                    EnableTextButtons(true);
                }

                keyboard = null;
            }
            else if (keyboard.status != TouchScreenKeyboard.Status.Visible)
            {
                // Any status other than Visible or Done, such as Canceled, ends the session
                // without storing the text as pending.
                keyboard = null;
            }
        }
    }

    /// <summary>
    /// Moves the slot by val and wraps at both ends: from 3 with +1 the value reaches 4 and becomes
    /// 0, and from 0 with -1 it reaches -1 and becomes 3. It then reverts unbought edits and moves
    /// the camera, the picker and the label to the new slot.
    /// </summary>
    void SwitchSlot(int val)
    {
        intCurrentSlot += val;

        if (intCurrentSlot >= slotsNumber)
        {
            intCurrentSlot = 0;
        }
        else if (intCurrentSlot < 0)
        {
            intCurrentSlot = slotsNumber - 1;
        }

        RevertTextChanges();
        RevertColorChanges();
        EnableTextButtons(false);

        if (intCurrentSlot == 0)
        {
            Singleton<GarageProperties>.Instance.MoveCameraInPosition(GarageCameraPosition.RightWing);

            SetColorPickerListener(RightWingTextColorChange, defaultRightWingTextColor);

            slotText.text = TextLoaderManager.GetText(TextIds.Right.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Wing.ToString(), true);
        }
        else if (intCurrentSlot == 1)
        {
            Singleton<GarageProperties>.Instance.MoveCameraInPosition(GarageCameraPosition.LeftWing);

            SetColorPickerListener(LeftWingTextColorChange, defaultLeftWingTextColor);

            slotText.text = TextLoaderManager.GetText(TextIds.Left.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Wing.ToString(), true);
        }
        else if (intCurrentSlot == 2)
        {
            Singleton<GarageProperties>.Instance.MoveCameraInPosition(GarageCameraPosition.Body);

            SetColorPickerListener(BodyTextColorChange, defaultBodyTextColor);

            slotText.text = TextLoaderManager.GetText(TextIds.Body.ToString(), true);
        }
        else if (intCurrentSlot == 3)
        {
            Singleton<GarageProperties>.Instance.MoveCameraInPosition(GarageCameraPosition.Tail);

            SetColorPickerListener(TailTextColorChange, defaultTailTextColor);

            slotText.text = TextLoaderManager.GetText(TextIds.Tail.ToString(), true);
        }
    }

    /// <summary>
    /// With 1500 dollars and a price of 1000, the player keeps 500 and all four pending captions
    /// are saved together. With 999 dollars, the dollar shop opens and the balance labels follow
    /// money changes until the popup closes.
    /// </summary>
    void CanBuyText()
    {
        if (GameStatus.TotalDollars >= changeTextPrice)
        {
            GameStatus.TotalDollars -= changeTextPrice;
            ApplyTextChanges();

            RefreshPlayerStats();

            EnableTextButtons(false);
        }
        else
        {
            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
            GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;
        }
    }

    /// <summary>
    /// Writes all four pending captions into the upgrade record, hands it back through
    /// SetMyPlaneVisualUpgrade and saves the game status.
    /// </summary>
    void ApplyTextChanges()
    {
        planeUpgradeVisual.textLeftText = defaultLeftWingText;
        planeUpgradeVisual.textRightText = defaultRightWingText;
        planeUpgradeVisual.bodyText = defaultBodyText;
        planeUpgradeVisual.tailText = defaultTailText;

        GameStatus.SetMyPlaneVisualUpgrade(planeUpgradeVisual);
        GameStatus.SaveGameStatus();
    }

    /// <summary>
    /// Follows the same rule as CanBuyText with colorTextPrice, but pending text edits are left as
    /// they are.
    /// </summary>
    void CanBuyColor()
    {
        if (GameStatus.TotalDollars >= colorTextPrice)
        {
            GameStatus.TotalDollars -= colorTextPrice;
            ApplyColorChanges();
            RefreshPlayerStats();
        }
        else
        {
            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
            GarageInterface.onMoneyChanged += GarageInterface_onMoneyChanged;
        }
    }

    /// <summary>
    /// Disables the color buy button first, then saves all four pending colors to the record in the
    /// same way as ApplyTextChanges.
    /// </summary>
    void ApplyColorChanges()
    {
        EnableColorButtons(false);

        planeUpgradeVisual.textLeftColor = defaultLeftWingTextColor;
        planeUpgradeVisual.textRightColor = defaultRightWingTextColor;
        planeUpgradeVisual.bodyTextColor = defaultBodyTextColor;
        planeUpgradeVisual.tailTextColor = defaultTailTextColor;

        GameStatus.SetMyPlaneVisualUpgrade(planeUpgradeVisual);
        GameStatus.SaveGameStatus();
    }

    /// <summary>
    /// After the colors are reloaded, the picker is reconnected to the current slot so that it
    /// shows the saved color and not the discarded one.
    /// </summary>
    private void RevertColorChanges()
    {
        UpdateDefaultColors();

        if (intCurrentSlot == 0)
        {
            SetColorPickerListener(RightWingTextColorChange, defaultRightWingTextColor);
        }
        else if (intCurrentSlot == 1)
        {
            SetColorPickerListener(LeftWingTextColorChange, defaultLeftWingTextColor);
        }
        else if (intCurrentSlot == 2)
        {
            SetColorPickerListener(BodyTextColorChange, defaultBodyTextColor);
        }
        else if (intCurrentSlot == 3)
        {
            SetColorPickerListener(TailTextColorChange, defaultTailTextColor);
        }
    }

    private void RevertTextChanges()
    {
        UpdateDefaultTexts();

        EnableTextButtons(false);
    }

    private void GarageInterface_onMoneyChanged()
    {
        RefreshPlayerStats();
    }

    /// <summary>
    /// Removes the money-change subscription added when the shop was opened and refreshes the
    /// balances once more, so that purchases made in the popup are shown.
    /// </summary>
    public override void PopupWasClosed(string name)
    {
        base.PopupWasClosed(name);

        GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;

        RefreshPlayerStats();
    }

    /// <summary>
    /// The handler is removed here as well so that the static event does not keep calling this
    /// destroyed screen.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;
    }
}

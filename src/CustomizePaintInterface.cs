/*
 * Drives a garage screen where the player repaints the selected plane's body material slots with a
 * color picker and pays a fixed price to keep the result. Awake copies the plane's saved colors
 * into a working list and paints them onto the body renderer's materials and the matching small
 * components. Picking a color changes only the current slot in that list and on screen. Switching
 * slots reloads every slot from the saved upgrade, so unsaved edits are lost. Buying writes the
 * working list back into the upgrade and saves the game, and the coin, credit and XP labels
 * refresh after purchases and shop popups.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using uCPf;

public class CustomizePaintInterface : GenericInterfaceController 
{
	[SerializeField]ColorPicker colorPicker = null;
    [SerializeField]Text coinsValueText = null;
    [SerializeField] Text creditsValueText = null;
    [SerializeField] Text xpValueText = null;
    [SerializeField] Text slotText = null;
    [SerializeField] Text applyText = null;
    [SerializeField] Text applyColorPriceText = null;
    [SerializeField] MyButton buyColorTextButton = null;
    [SerializeField] Image colorTextBgImage = null;
    [SerializeField] Sprite colorTextBgActiveSprite = null;
    [SerializeField] Sprite colorTextBgInactiveSprite = null;

    PlaneVisuals planeVisuals = null;
    UpgradeVisual planeUpgradeVisual = null;

    /// <summary>
    /// Its materials array is the set of paint slots, and its length becomes slotsNumber in Awake.
    /// </summary>
    Renderer bodyRederer = null;

    /// <summary>
    /// These flags are handled in LateUpdate: updateRequired redraws the picker once, and
    /// disableButtons turns the buy button off after any BodyColorChange calls earlier in the same
    /// frame.
    /// </summary>
    bool updateRequired = false;
    bool disableButtons = false;

	/// <summary>
	/// This is the working copy of per-slot colors, where index i matches bodyRederer.materials[i]
	/// and intCurrentSlot.
	/// </summary>
	List<CustomColor> defaultBodyColorList = new List<CustomColor>();
 
    /// <summary>
    /// The slot index is zero-based but is shown to the player as one-based.
    /// </summary>
    int intCurrentSlot = 0;

    List<PlaneComponent> planeComponents = null;

    /// <summary>
    /// One flat price in TotalDollars is charged per apply, however many slots changed.
    /// </summary>
    int colorTextPrice = 1000;
    /// <summary>
    /// The default of 4 is replaced in Awake by the renderer's material count.
    /// </summary>
    int slotsNumber = 4;
	
	public override void Awake () 
	{
		base.Awake();

        RefreshPlayerStats();

        slotText.text = TextLoaderManager.GetText(TextIds.Slot.ToString(), true) + " 1";
        applyText.text = TextLoaderManager.GetText(TextIds.Apply.ToString(), true);

        colorTextBgImage.sprite = colorTextBgInactiveSprite;

        colorTextBgImage.sprite = colorTextBgInactiveSprite;

        // Order matters here: planeVisuals and the upgrade must be read before bodyRederer and
        // planeComponents, and UpdateDefaultColors needs all of them.
        planeVisuals = Singleton<GarageProperties>.Instance.GetPlaneVisual();

        planeUpgradeVisual = GameStatus.GetMyPlaneVisualUpgrade(GameStatus.SelectedPlane);

        bodyRederer = planeVisuals.bodyColor;
        slotsNumber = bodyRederer.materials.Length;

        planeComponents = planeVisuals.planeComponents;

        UpdateDefaultColors();
        UpdatePrice();

        // The buy button starts disabled and only a color change enables it.
        EnableColorButtons(false);
	}

    void UpdatePrice()
    {
        // The "N0" format uses group separators and no decimals, so 1000 shows as "1,000" under an
        // English culture.
        applyColorPriceText.text = colorTextPrice.ToString("N0");
    }

	void UpdateDefaultColors()
	{
        // A fresh list is built here, and slot edits replace entries rather than mutate them, so
        // planeUpgradeVisual.bodyColor stays unchanged until ApplyColorChanges.
        defaultBodyColorList = new List<CustomColor>();

        for (int i = 0; i < planeUpgradeVisual.bodyColor.Count; i++)
        {
            defaultBodyColorList.Add(planeUpgradeVisual.bodyColor[i]);
        }

        // Saved color i is applied to material i and then spread to that material's small
        // components.
        for (int i = 0; i < defaultBodyColorList.Count; i++)
        {
            bodyRederer.materials[i].color = new Color(defaultBodyColorList[i].r, defaultBodyColorList[i].g, defaultBodyColorList[i].b, defaultBodyColorList[i].a);
            ColorPlaneSmallComponents(bodyRederer.materials[i]);
        }
	}

    /// <summary>
    /// The material name selects a ColorType by the first matching substring, checked in the order
    /// Body, Model, Paint, Diff1, Diff2. For example, "Paint_Diff1" matches Paint. Every component
    /// material of that type then gets the material's color.
    /// </summary>
    void ColorPlaneSmallComponents(Material material)
    {
        PlaneComponent tempPlaneComponent = new PlaneComponent();

        if (material.name.Contains("Body"))
        {
            tempPlaneComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Body);
        }
        else if (material.name.Contains("Model"))
        {
            tempPlaneComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Model);
        }
        else if (material.name.Contains("Paint"))
        {
            tempPlaneComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Paint);
        }
        else if (material.name.Contains("Diff1"))
        {
            tempPlaneComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Diff1);
        }
        else if (material.name.Contains("Diff2"))
        {
            tempPlaneComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Diff2);
        }

        // FirstOrDefault returns null when planeComponents has no entry of the chosen type.
        if (tempPlaneComponent == null)
        {
            return;
        }

        if (tempPlaneComponent.components.Count > 0)
        {
            for (int i = 0; i < tempPlaneComponent.components.Count; i++)
            {
                tempPlaneComponent.components[i].material.color = material.color;
            }
        }
    }


    /// <summary>
    /// This keeps the button's interactable state and its background sprite in step.
    /// </summary>
    void EnableColorButtons(bool val)
    {
        buyColorTextButton.interactable = val;

        if (val)
        {
            colorTextBgImage.sprite = colorTextBgActiveSprite;
        }
        else
        {
            colorTextBgImage.sprite = colorTextBgInactiveSprite;
        }
    }

	/// <summary>
	/// The picker's OnChange calls this for the current slot only, and the change stays unsaved
	/// until bought.
	/// </summary>
	void BodyColorChange(Color color)
    {
        EnableColorButtons(true);

        defaultBodyColorList[intCurrentSlot] = new CustomColor(color.r, color.g, color.b, color.a);
	    bodyRederer.materials[intCurrentSlot].color = color;

        ColorPlaneSmallComponents(bodyRederer.materials[intCurrentSlot]);
	}

    void SetColorPickerListener(UnityEngine.Events.UnityAction<Color> functionName, CustomColor defaultColor)
    {
        // Removing earlier listeners first leaves exactly one handler bound to the picker.
        colorPicker.OnChange.RemoveAllListeners();

        colorPicker.hsv = new HSV(defaultColor.r, defaultColor.g, defaultColor.b);
        colorPicker.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a);

        colorPicker.OnChange.AddListener(functionName);

        // The picker redraw and button disabling are deferred to LateUpdate.
        updateRequired = true;
        disableButtons = true;
    }

    /// <summary>
    /// Each flag is cleared before it is acted on, so each request runs once.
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

    void RefreshPlayerStats()
    {
        RefreshTotalCoins();
        RefreshTotalCredits();
        RefreshXP();
    }

    void RefreshTotalCoins()
    {
        coinsValueText.text = GameStatus.TotalDollars.ToString("N0");
    }

    void RefreshTotalCredits()
    {
        creditsValueText.text = GameStatus.TotalCoins.ToString("N0");
    }

    void RefreshXP()
    {
        // Only the "XP " prefix is tinted, and the number follows uncolored.
        xpValueText.text = GeneralFunctions.ColoredText("XP ", new Color32(0, 171, 235, 255)) + GameStatus.TotalXP.ToString("N0");
    }

    /// <summary>
    /// Each button name is tested separately rather than with else-if. Both shop buttons subscribe
    /// to onMoneyChanged so the labels refresh while the popup is open, and PopupWasClosed
    /// unsubscribes.
    /// </summary>
    public override void PerformClickActions(GameObject button, int id)
    {
        base.PerformClickActions(button, id);

        if (button.name == "BackButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            AssetsLoader.Load(GUIInterfaceNames.GarageInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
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

            AssetsLoader.Load(SceneNames.TitleScreen.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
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

            // SwitchSlot's picker reset can enable the buy button, so this flag turns it off again
            // before the frame ends.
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

    }

    /// <summary>
    /// When the base controller re-enables buttons, the picker is rebound to the current slot's
    /// color.
    /// </summary>
    public override void EnableButtons()
    {
        base.EnableButtons();

        SetColorPickerListener(BodyColorChange, defaultBodyColorList[intCurrentSlot]);
    }

    /// <summary>
    /// The slot index wraps at both ends: with 4 slots, 3 + 1 goes to 0 and 0 - 1 goes to 3. Only
    /// single steps are kept in range.
    /// </summary>
    void SwitchSlot(int val)
    {
        intCurrentSlot = intCurrentSlot + val;

        if (intCurrentSlot >= slotsNumber)
        {
            intCurrentSlot = 0;
        }
        else if (intCurrentSlot < 0)
        {
            intCurrentSlot = slotsNumber - 1;
        }

        // Reverting before rebinding makes the picker start from the new slot's saved color.
        RevertColorChanges();
        SetColorPickerListener(BodyColorChange, defaultBodyColorList[intCurrentSlot]);

        slotText.text = TextLoaderManager.GetText(TextIds.Slot.ToString(), true) + " " + (intCurrentSlot + 1).ToString();
    }

    void CanBuyColor()
    {
        // If the player has enough dollars, the price is deducted and the colors are applied and
        // saved. Otherwise the dollars shop opens and nothing is charged.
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

    void ApplyColorChanges()
    {
        EnableColorButtons(false);

        // Copying the list keeps later working edits from reaching the saved upgrade through a
        // shared list.
        planeUpgradeVisual.bodyColor = new List<CustomColor>(defaultBodyColorList);

        GameStatus.SetMyPlaneVisualUpgrade(planeUpgradeVisual);
        GameStatus.SaveGameStatus();      
    }

    /// <summary>
    /// This discards unsaved edits on every slot, not only the current one.
    /// </summary>
    void RevertColorChanges()
    {
        UpdateDefaultColors();
        SetColorPickerListener(BodyColorChange, defaultBodyColorList[intCurrentSlot]);
    }

    void GarageInterface_onMoneyChanged()
    {
        RefreshPlayerStats();
    }

    public override void PopupWasClosed(string name)
    {
        // Closing a popup always unsubscribes from onMoneyChanged and refreshes the labels, even
        // when no subscription was made.
        base.PopupWasClosed(name);
        GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;
        RefreshPlayerStats();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Unsubscribing here keeps the static event from calling into a destroyed interface.
        GarageInterface.onMoneyChanged -= GarageInterface_onMoneyChanged;
    }
}

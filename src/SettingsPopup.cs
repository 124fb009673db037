/*
 * Lets the player cycle through settings with left and right arrow buttons and set two more with
 * sliders. Each choice is written straight into SettingsManager as it changes. Each cyclic setting
 * reads its current value, adds a step of -1, 0 or +1, wraps it around its enum's member count and
 * writes it back, so a step of 0 just redraws the label. Language and steering changes call
 * RefreshTexts. That reloads every localized title and, through the control type, graphics and
 * resolution text methods, also re-localizes those value labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SettingsPopup : GenericPopup
{

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private LanguageStructure languageStructure;
    [SerializeField]
    private UnitsStructure unitsStructure;
    [SerializeField]
    private VolumeStructure volumeStructure;
    [SerializeField]
    private GraphicsStructure graphicsStructure;
    [SerializeField]
    private ResolutionStructure resolutionStructure;
    [SerializeField]
    private SteeringStructure steeringStructure;
    [SerializeField]
    private TiltSensivityStructure tiltSensivityStructure;
    [SerializeField]
    private ControlTypeStructure controlTypeStructure;

    /// <summary>
    /// Member count of SuportedLanguages, used as the wrap bound in UpdateLanguageValue.
    /// </summary>
    private int languageNumber;
    private SuportedLanguages currentlanguage;
    /// <summary>
    /// The language index is cached here between clicks, while the other cyclic settings re-read
    /// SettingsManager on every step.
    /// </summary>
    private int intCurrentLanguage;

    public override void Start()
    {
        base.Start();
        languageNumber = Enum.GetValues(typeof(SuportedLanguages)).Length;
        currentlanguage = SettingsManager.Language;
        intCurrentLanguage = (int)currentlanguage;
        // A step of 0 applies the stored language's flag and loads all titles. It needs the two
        // lines above to have set languageNumber and intCurrentLanguage first.
        UpdateLanguageValue(0);
        RefreshTexts();
        UpdateUnitsValue(0);
        UpdateVolumeValue(SettingsManager.SoundVolume);
        // The slider value is set before the listener is added, so this assignment does not call
        // UpdateVolumeValue a second time.
        volumeStructure.slider.value = SettingsManager.SoundVolume;
        volumeStructure.slider.onValueChanged.AddListener(UpdateVolumeValue);
        UpdateTiltSensitivityValue(SettingsManager.TiltSensitivity);
        tiltSensivityStructure.slider.value = SettingsManager.TiltSensitivity;
        tiltSensivityStructure.slider.onValueChanged.AddListener(UpdateTiltSensitivityValue);
        UpdateGraphicsValue(0);
        UpdateResolutionValue(0);
        UpdateSteeringValue(0);
        UpdateControlTypeValue(0);
    }

    //////////////////////////////////////////////////////////////////////////////////////////////SETTING TEXTS
    private void RefreshTexts()
    {
        // Reloads every title in the current selection; the control type, graphics and resolution
        // text methods also redraw their values.
        titleText.text = TextLoaderManager.GetText(TextIds.Settings.ToString());
        UpdateUnitsTexts();
        UpdateLanguageTexts();
        UpdateVolumeTexts();
        UpdateTiltSensitivityTexts();
        UpdateGraphicsTexts();
        UpdateResolutionTexts();
        UpdateSteeringTexts();
        UpdateControlTypeTextes();
    }

    //////////////////////////////////////////////////////////////////////////////////////////////CONTROL TYPE
    private void UpdateControlTypeTextes()
    {
        controlTypeStructure.title.text = TextLoaderManager.GetText(TextIds.ControlType.ToString());
        // Redraws the value label in the current language with a step of 0.
        UpdateControlTypeValue(0);
    }

    /// <summary>
    /// Cycles the control type by val with wraparound. If the enum had two members, 1 + 1 = 2 would
    /// wrap to 0 and 0 - 1 would wrap to 1. Only Normal and Simulation set a label; any other
    /// member leaves the previous text.
    /// </summary>
    private void UpdateControlTypeValue(int val)
    {
        int ctLenght = Enum.GetValues(typeof(GeneralControlType)).Length;
        GeneralControlType controlType = SettingsManager.SelectedControlType;
        int intControlType = (int)controlType;
        intControlType += val;
        if (intControlType >= ctLenght)
        {
            intControlType = 0;
        }
        else if (intControlType < 0)
        {
            intControlType = ctLenght - 1;
        }
        controlType = (GeneralControlType)intControlType;
        switch (controlType)
        {
            case GeneralControlType.Normal:
                controlTypeStructure.value.text = TextLoaderManager.GetText(TextIds.Normal.ToString());
                break;
            case GeneralControlType.Simulation:
                controlTypeStructure.value.text = TextLoaderManager.GetText(TextIds.Simulation.ToString());
                break;
        }
        SettingsManager.SelectedControlType = controlType;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////UNITS
    private void UpdateUnitsTexts()
    {
        unitsStructure.title.text = TextLoaderManager.GetText(TextIds.Units.ToString()); ;
    }

    /// <summary>
    /// Cycles speed units by val. Any member other than Metric and Imperial shows KNOTS, and the
    /// labels are fixed strings that RefreshTexts does not redraw.
    /// </summary>
    private void UpdateUnitsValue(int val)
    {
        int unitsLenght = Enum.GetValues(typeof(Metrics)).Length;
        Metrics currentMetric = SettingsManager.Metric;
        int intMetric = (int)currentMetric; //Como esta asignada la enumeración 0=kmh 1=mph 2=knots
        intMetric += val;
        // With three members, 2 + 1 = 3 wraps to 0, and 0 - 1 = -1 wraps to 2.
        if (intMetric >= unitsLenght)
        {
            intMetric = 0;
        }
        else if (intMetric < 0)
        {
            intMetric = unitsLenght - 1;
        }
        currentMetric = ((Metrics)intMetric);
        if (currentMetric == Metrics.Metric)
        {
            unitsStructure.value.text = "KMH";
        }
        else if (currentMetric == Metrics.Imperial)
        {
            unitsStructure.value.text = "MPH";
        }
        else
        {
            unitsStructure.value.text = "KNOTS";
        }
        SettingsManager.Metric = currentMetric;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////LANGUAGE
    private void UpdateLanguageTexts()
    {
        languageStructure.title.text = TextLoaderManager.GetText(TextIds.Language.ToString());
    }

    /// <summary>
    /// Steps the cached intCurrentLanguage rather than re-reading SettingsManager, then refreshes
    /// all titles.
    /// </summary>
    private void UpdateLanguageValue(int val)
    {
        intCurrentLanguage += val;
        if (intCurrentLanguage >= languageNumber)
        {
            intCurrentLanguage = 0;
        }
        else if (intCurrentLanguage < 0)
        {
            intCurrentLanguage = languageNumber - 1;
        }
        currentlanguage = ((SuportedLanguages)intCurrentLanguage);
        // First throws if languageFlags has no entry for the chosen language, so the Inspector
        // array needs one entry per language.
        this.languageStructure.flagHolder.sprite = languageStructure.languageFlags.First(cond => cond.language == currentlanguage).flagSprite;
        SettingsManager.Language = (SuportedLanguages)intCurrentLanguage;
        RefreshTexts();
    }

    //////////////////////////////////////////////////////////////////////////////////////////////STEERING
    private void UpdateSteeringTexts()
    {
        steeringStructure.title.text = TextLoaderManager.GetText(TextIds.SteeringMode.ToString());
    }

    /// <summary>
    /// The wrap range here starts at 1, not 0. With four members, 3 + 1 wraps to 1 and 1 - 1 = 0
    /// wraps to 3, so member 0 is never reached by the arrows.
    /// </summary>
    private void UpdateSteeringValue(int val)
    {
        int steeringLenght = Enum.GetValues(typeof(InputOptions)).Length;
        InputOptions currentValue = SettingsManager.SelectedInput;
        int intOption = (int)currentValue;
        intOption += val;
        if (intOption >= steeringLenght)
        {
            intOption = 1;
        }
        else if (intOption < 1)
        {
            intOption = steeringLenght - 1;
        }
        currentValue = ((InputOptions)intOption);
        // First throws if steeringSprite has no entry for the chosen option.
        steeringStructure.valueImage.sprite = steeringStructure.steeringSprite.First(cond => cond.controlType == currentValue).controlSprite;
        SettingsManager.SelectedInput = currentValue;
        // RefreshTexts also redraws the control type, graphics and resolution labels with a step
        // of 0.
        RefreshTexts();
    }

    //////////////////////////////////////////////////////////////////////////////////////////////VOLUME
    private void UpdateVolumeTexts()
    {
        volumeStructure.title.text = TextLoaderManager.GetText(TextIds.Volume.ToString());
    }

    /// <summary>
    /// Slider callback; the value is stored as the slider delivers it, within the slider's own
    /// range.
    /// </summary>
    private void UpdateVolumeValue(float val)
    {
        SettingsManager.SoundVolume = val;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////TILT SENSITIVITY
    private void UpdateTiltSensitivityTexts()
    {
        tiltSensivityStructure.title.text = TextLoaderManager.GetText(TextIds.TiltSensitivity.ToString());
    }

    private void UpdateTiltSensitivityValue(float val)
    {
        SettingsManager.TiltSensitivity = val;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////GRAPHICS
    private void UpdateGraphicsTexts()
    {
        graphicsStructure.title.text = TextLoaderManager.GetText(TextIds.Graphics.ToString());
        UpdateGraphicsValue(0);
    }

    /// <summary>
    /// Cycles the quality level. The enum member's name is itself the text id looked up for the
    /// label.
    /// </summary>
    private void UpdateGraphicsValue(int val)
    {
        int levelCount = Enum.GetValues(typeof(QualityLevel)).Length;
        QualityLevel ql = SettingsManager.QualityLevel;
        int intql = (int)ql;
        intql += val;
        if (intql >= levelCount)
        {
            intql = 0;
        }
        else if (intql < 0)
        {
            intql = levelCount - 1;
        }
        ql = ((QualityLevel)intql);
        graphicsStructure.value.text = TextLoaderManager.GetText(ql.ToString());
        SettingsManager.QualityLevel = ql;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////RESOLUTION
    private void UpdateResolutionTexts()
    {
        resolutionStructure.title.text = TextLoaderManager.GetText(TextIds.Resolution.ToString());
        UpdateResolutionValue(0);
    }

    /// <summary>
    /// Same QualityLevel enum and wrap as graphics, but it reads and writes
    /// SettingsManager.ResolutionLevel.
    /// </summary>
    private void UpdateResolutionValue(int val)
    {
        int levelCount = Enum.GetValues(typeof(QualityLevel)).Length;
        QualityLevel ql = SettingsManager.ResolutionLevel;
        int intql = (int)ql;
        intql += val;
        if (intql >= levelCount)
        {
            intql = 0;
        }
        else if (intql < 0)
        {
            intql = levelCount - 1;
        }
        ql = ((QualityLevel)intql);
        resolutionStructure.value.text = TextLoaderManager.GetText(ql.ToString());
        SettingsManager.ResolutionLevel = ql;
    }


    //////////////////////////////////////////////////////////////////////////////////////////////BUTTONS ACTIONS
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        // Base handling runs first. The checks then match the clicked object's name, and each
        // arrow pair calls one setting's update with -1 or +1.
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
        if (button.name == "LeftArrowUnitsButton")
        {
            UpdateUnitsValue(-1);
        }
        if (button.name == "RightArrowUnitsButton")
        {
            UpdateUnitsValue(1);
        }

        if (button.name == "LeftArrowLanguageButton")
        {
            UpdateLanguageValue(-1);
        }
        if (button.name == "RightArrowLanguageButton")
        {
            UpdateLanguageValue(1);
        }

        if (button.name == "LeftArrowSteeringButton")
        {
            UpdateSteeringValue(-1);
        }
        if (button.name == "RightArrowSteeringButton")
        {
            UpdateSteeringValue(1);
        }

        if (button.name == "LeftArrowGraphicsButton")
        {
            UpdateGraphicsValue(-1);
        }
        if (button.name == "RightArrowGraphicsButton")
        {
            UpdateGraphicsValue(1);
        }

        if (button.name == "LeftArrowResolutionButton")
        {
            UpdateResolutionValue(-1);
        }
        if (button.name == "RightArrowResolutionButton")
        {
            UpdateResolutionValue(1);
        }
        if (button.name == "LeftArrowControlTypeButton")
        {
            UpdateControlTypeValue(-1);
        }
        if (button.name == "RightArrowControlTypeButton")
        {
            UpdateControlTypeValue(1);
        }
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
        // Removes the listeners added to the volume slider in Start.
        volumeStructure.slider.onValueChanged.RemoveAllListeners();
    }

    //////////////////////////////////////////////////////////////////////////////////////////////STRUCS
    [System.Serializable]
    public struct ControlTypeStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct GraphicsStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct LanguageFlags
    {
        /// <summary>
        /// Inspector pairing of a language with its flag sprite, searched by UpdateLanguageValue.
        /// </summary>
        public SuportedLanguages language;
        public Sprite flagSprite;
    }

    [System.Serializable]
    public struct LanguageStructure
    {
        public Text title;
        public Image flagHolder;
        public LanguageFlags[] languageFlags;
    }

    [System.Serializable]
    public struct ResolutionStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct SteeringSprite
    {
        /// <summary>
        /// Inspector pairing of a steering option with its sprite, searched by UpdateSteeringValue.
        /// </summary>
        public InputOptions controlType;
        public Sprite controlSprite;
    }

    [System.Serializable]
    public struct SteeringStructure
    {
        public Text title;
        public Image valueImage;
        public SteeringSprite[] steeringSprite;
    }

    [System.Serializable]
    public struct TiltSensivityStructure
    {
        public Text title;
        public Slider slider;
    }

    [System.Serializable]
    public struct UnitsStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct VolumeStructure
    {
        public Text title;
        public Slider slider;
    }

  
}

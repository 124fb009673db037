/*
 * Holds the player's settings and applies them to the device. On first run Init finds no saved
 * settings, so it reads the device's memory and shader level and picks starting graphics and
 * resolution levels from them. It then stores the new settings with the game status and reports
 * the picks to analytics. Later runs reuse the saved settings. Init then scales the screen
 * resolution and loads game text in the stored language, and each public setter writes into the
 * shared settings object and saves the whole game status, some also applying the change at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class SettingsManager : MonoBehaviour {

    /// <summary>
    /// Cached on first access through GameStatus; the singleton lookup happens only while this is
    /// null.
    /// </summary>
    GameStatusTracker gameStatus;

    private SettingsProperties settings;

    /// <summary>
    /// Filled only on first run, inside LoadValues; when saved settings exist it keeps zero values.
    /// </summary>
    public DeviceValues deviceValues;

    public struct DeviceValues
    {
        public int ram;
        public int vram;
        public int shaderLevel;
    }

    public GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            return gameStatus;
        }
    }

    /// <summary>
    /// Settings must load first because both ResolutionLevel and the language read from them; the
    /// text file is read before a language is set.
    /// </summary>
    public void Init() {
        settings = LoadValues();
        SetResolution(ResolutionLevel);
        TextLoaderManager.ReadXML("GameTextXML");
        ChangeLanguage(settings.language);
    }

    private SettingsProperties LoadValues() {
        if (GameStatus.Settings == null) {
            deviceValues = GetDeviceValues();
            // The screen size at this moment is kept as the default resolution, and later
            // resolution changes always scale from it rather than from the current size, so
            // repeated calls do not shrink the screen further.
            SettingsProperties newSettings = new SettingsProperties(_soundVolume: 1f,
                                                                        _metric: Metrics.Knots,
                                                                        _defaultDeviceResolution: new DeviceResolution(Screen.width, Screen.height),
                                                                        _quality: new Quality(GraphicQualityLevelAtStart(), ResolutionLevelAtStart()),
                                                                        _language: GetDefaultLanguage(),
                                                                        _input: InputOptions.Arrows,
                                                                        _tiltSensitivity: 1f,
                                                                        _controlType: GeneralControlType.Normal);
            // These calls recompute the levels from the same device values, so they match what was
            // stored.
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("DefaultQualityLevel:" + GraphicQualityLevelAtStart());
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("DefaultResolutionLevel:" + ResolutionLevelAtStart());

            GameStatus.Settings = newSettings;
            GameStatus.SaveGameStatus(false);
            return newSettings;
        } else
            return GameStatus.Settings;
    }
    private SuportedLanguages GetDefaultLanguage() {
        return LanguageDetection.GetDeviceLanguage();
    }


    public SuportedLanguages Language {
        get {
            return settings.language;
        }
        set {
            settings.language = value;
            
            Save();
            ChangeLanguage(value);
        }
    }

    void ChangeLanguage(SuportedLanguages lang) {
        TextLoaderManager.SetCurrentLanguage(lang);
    }

    public InputOptions SelectedInput {
        get {
            return settings.input;
        }
        set {

            settings.input = value;
            
            Save();
        }
    }



    private DeviceValues GetDeviceValues() {
        DeviceValues newDeviceValues = new DeviceValues();

        newDeviceValues.ram = SystemInfo.systemMemorySize;
        newDeviceValues.vram = SystemInfo.graphicsMemorySize;
        newDeviceValues.shaderLevel = SystemInfo.graphicsShaderLevel;
        return newDeviceValues;
    }

    /// <summary>
    /// Picks the starting resolution level from system memory in megabytes alone: 2800 or more is
    /// High, 1300 to 2799 is Medium, anything less is Low; for example 2048 gives Medium.
    /// </summary>
    private QualityLevel ResolutionLevelAtStart() {
        if (deviceValues.ram >=2800) {
            return QualityLevel.High;
        } else if (deviceValues.ram >= 1300 && deviceValues.ram < 2800) {
            return QualityLevel.Medium;
        } else {
            return QualityLevel.Low;
        }
    }

    /// <summary>
    /// Memory sets the band, then the GPU can lower it: with 2800 or more, a shader level below 50
    /// or video memory below 900 drops to Medium, and in the middle band a shader level below 40
    /// gives Low. For example 3000 memory, shader level 45 and 2000 video memory give Medium.
    /// </summary>
    private QualityLevel GraphicQualityLevelAtStart() {
        if (deviceValues.ram >= 2800) {
            if (deviceValues.shaderLevel < 50 || deviceValues.vram < 900) {
                return QualityLevel.Medium;
            } else {
                return QualityLevel.High;
            }
        } else if (deviceValues.ram >= 1300 && deviceValues.ram < 2800) {
            if (deviceValues.shaderLevel < 40) {
                return QualityLevel.Low;
            } else {
                return QualityLevel.Medium;
            }
        } else {
            return QualityLevel.Low;
        }
    }

    private bool GetShadowValueAtStart() {
        return false;
    }

    private bool GetMirrorValueAtStart() {
        if (deviceValues.ram >= 2800) {
            return true;
        } else if (deviceValues.ram >= 1300 && deviceValues.ram < 2800) {
            if (deviceValues.shaderLevel < 40) {
                return false;
            } else {
                return true;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// Every setter ends here, writing the whole settings object back into the game status before
    /// saving it.
    /// </summary>
    private void Save() {
        GameStatus.Settings = settings;
        GameStatus.SaveGameStatus(false);
    }

    /// <summary>
    /// Scales the stored default size by a factor chosen from its width band and the level,
    /// truncating to whole pixels and keeping full screen. For example a 2560 by 1440 default at
    /// Medium uses 0.62 and gives 1587 by 892; widths of 1280 or less at High keep the default
    /// size.
    /// </summary>
    void SetResolution(QualityLevel level)
    {
        DeviceResolution defaultRes = GetDefaultResolution();


        if (defaultRes.width > 1920)
        {
            if (level == QualityLevel.Low)
            {
                Screen.SetResolution((int)(defaultRes.width * 0.5f), (int)(defaultRes.height * 0.5f), true);
            }
            else if (level == QualityLevel.Medium)
            {
                Screen.SetResolution((int)(defaultRes.width * 0.62f), (int)(defaultRes.height * 0.62f), true);
            }
            else
            {
                Screen.SetResolution((int)(defaultRes.width * 0.75f), (int)(defaultRes.height * 0.75f), true);
            }
        }
        else if(defaultRes.width <= 1920 && defaultRes.width > 1280)
        {
            // A width of exactly 1920 lands in this band, while exactly 1280 goes to the last one.
            if (level == QualityLevel.Low)
            {
                Screen.SetResolution((int)(defaultRes.width * 0.65f), (int)(defaultRes.height * 0.65f), true);
            }
            else if (level == QualityLevel.Medium)
            {
                Screen.SetResolution((int)(defaultRes.width * 0.75f), (int)(defaultRes.height * 0.75f), true);
            }
            else
            {
                Screen.SetResolution((int)(defaultRes.width * 0.9f), (int)(defaultRes.height * 0.9f), true);
            }
        }
        else
        {
            if (level == QualityLevel.Low)
            {
                Screen.SetResolution((int)(defaultRes.width * 0.8f), (int)(defaultRes.height * 0.8f), true);
            }
            else if (level == QualityLevel.Medium)
            {
                Screen.SetResolution((int)(defaultRes.width * 0.9f), (int)(defaultRes.height * 0.9f), true);
            }
            else
            {
                Screen.SetResolution((int)(defaultRes.width), (int)(defaultRes.height), true);
            }
        }
    }

    public QualityLevel ResolutionLevel {
        get {
            return settings.quality.resolutionLevel;
        }
        set {
            settings.quality.resolutionLevel = value;
            
            Save();
            SetResolution(settings.quality.resolutionLevel);
        }
    }

 

    private DeviceResolution GetDefaultResolution() {
        return settings.defaultDeviceResolution;
    }

    public QualityLevel QualityLevel {
        get {

            return settings.quality.qualityLevel;
        }
        set {
            settings.quality.qualityLevel = value;
            

            Save();
            // The enum's numeric value is used as the index into Unity's quality level list, so
            // the enum order must match that list.
            QualitySettings.SetQualityLevel((int)value);
        }
    }

    public float SoundVolume {
        get {
            return settings.soundVolume;
        }
        set {
            settings.soundVolume = value;
            // The new volume goes to the sound loader before the save, so it is heard at once.
            Singleton<GameManager>.Instance.SoundLoader.SetSoundVolume(settings.soundVolume);
            Save();
        }
    }

    public float TiltSensitivity
    {
        get
        {
            return settings.tiltSensitivity;
        }
        set
        {
            settings.tiltSensitivity = value;
            Save();
        }
    }

    public Metrics Metric {
        get {
            return settings.metric;
        }
        set {
            settings.metric = value;
            
            Save();

        }
    }

    public GeneralControlType SelectedControlType
    {
        get
        {
            return settings.controlType;
        }
        set
        {
            settings.controlType = value;

            Save();
        }
    }
}

/*
 * Holds the player's settings as plain serializable data: sound volume, units, default device
 * resolution, quality, language, input, tilt sensitivity and control type, with constructors that
 * copy each argument into the matching field.
 */
using System;

[Serializable]
public class DeviceResolution
{

    public float width;

    public float height;

    public DeviceResolution(float _width, float _height)
    {
        width = _width;
        height = _height;
    }
}

[Serializable]
public class Quality
{
    public QualityLevel qualityLevel;
    /// <summary>
    /// Resolution level uses the QualityLevel enum too, so both settings take the same set of
    /// values.
    /// </summary>
    public QualityLevel resolutionLevel;

    public Quality(QualityLevel _qualityLevel, QualityLevel _resolutionLevel)
    {
        qualityLevel = _qualityLevel;
        resolutionLevel = _resolutionLevel;
    }
}


[Serializable]
public class SettingsProperties
{
    public float soundVolume;
    public Metrics metric;
    /// <summary>
    /// The default resolution is held by reference, so the settings share the DeviceResolution
    /// object passed to the constructor.
    /// </summary>
    public DeviceResolution defaultDeviceResolution;
    public Quality quality;
    public SuportedLanguages language;
    public InputOptions input;
    public float tiltSensitivity;
    public GeneralControlType controlType;

    public SettingsProperties(float _soundVolume, Metrics _metric,
    DeviceResolution _defaultDeviceResolution,
    Quality _quality, SuportedLanguages _language, InputOptions _input,
    float _tiltSensitivity, GeneralControlType _controlType)
    {

        soundVolume = _soundVolume;
        metric = _metric;
        defaultDeviceResolution = _defaultDeviceResolution;
        quality = _quality;
        language = _language;
        input = _input;
        tiltSensitivity = _tiltSensitivity;
        controlType = _controlType;
    }
}

/// <summary>
/// Environment sound effects: ambience, rain levels, turbulence, air brake and landing wind.
/// </summary>
public enum SoundEffectType
{
    AmbientAirport,
    AmbientWind,
    RainLight,
    RainMedium,
    RainHeavy,
    RainWind,
    Turbulence,
    AirBrake,
    LandingWind
 
}

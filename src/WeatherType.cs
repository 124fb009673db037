/// <summary>
/// The weather over an area: clear sky, rain or snow.
/// </summary>
public enum WeatherType
{
    ClearSky,
    Rain,
    Snow
}

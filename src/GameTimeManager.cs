using UnityEngine;

/// <summary>
/// Class used to manage the time of the game.
/// </summary>
public class GameTimeManager
{
    // Values used for the time of the game.
    float time;
    bool initialized;
    System.TimeSpan initialTime;
    float deltaTime;
    bool manual;
    float altitudeDifference;
    float speedDifference;
    float speedLevel = defaultSpeed;
    float[] speedfactorAdjustment;
    float[] landingSpeedFactorDecraese;

    // Values for speed factors.
    private const float defaultSpeed = 1.0f;
    private const float minSpeedFactor = 1.0f;
    private const float maxSpeedFactor = 25.0f;

    // Values for altitudes.
    private const float minAltitude = 100;
    private const float maxAltitude = 2000;

    // Helper values.
    private const float manualSpeedfactor = 100f;
    private const float startHour = 6;
    private const float scaleforTime = 2.5f;


    public GameTimeManager(System.TimeSpan initialTime)
    {
        this.initialTime = initialTime;
        this.time = 0;
        this.altitudeDifference = maxAltitude - minAltitude;
        this.speedDifference = maxSpeedFactor - minSpeedFactor;
        this.initialized = true;

        this.speedfactorAdjustment = new float[System.Enum.GetNames(typeof(PlaneName)).Length];
        speedfactorAdjustment[(int)PlaneName.Ev55] = 1.5f;
        speedfactorAdjustment[(int)PlaneName.AirbusA350] = 1f;
        speedfactorAdjustment[(int)PlaneName.Fokker] = 1f;
        speedfactorAdjustment[(int)PlaneName.Bombardier] = 1f;
        speedfactorAdjustment[(int)PlaneName.Embraer195] = 1f;
        speedfactorAdjustment[(int)PlaneName.Boeing777] = 1f;
        speedfactorAdjustment[(int)PlaneName.Boeing747] = 1f;
        speedfactorAdjustment[(int)PlaneName.AirbusA380] = 1f;
        speedfactorAdjustment[(int)PlaneName.Antonov] = 1f;
        speedfactorAdjustment[(int)PlaneName.GulfstreamG150] = 1f;
        speedfactorAdjustment[(int)PlaneName.Beluga] = 1f;
        speedfactorAdjustment[(int)PlaneName.SpaceShuttleCarrier] = 1f;
        speedfactorAdjustment[(int)PlaneName.AirForceOne] = 1f;
        speedfactorAdjustment[(int)PlaneName.Concorde] = 1f;
        speedfactorAdjustment[(int)PlaneName.CessnaCitationX] = 1f;

        this.landingSpeedFactorDecraese = new float[speedfactorAdjustment.Length];
        landingSpeedFactorDecraese[(int)PlaneName.Ev55] = 3f;
        landingSpeedFactorDecraese[(int)PlaneName.AirbusA350] = 5f;
        landingSpeedFactorDecraese[(int)PlaneName.Fokker] = 5f;
        landingSpeedFactorDecraese[(int)PlaneName.Bombardier] = 4f;
        landingSpeedFactorDecraese[(int)PlaneName.Embraer195] = 5f;
        landingSpeedFactorDecraese[(int)PlaneName.Boeing777] = 4f;
        landingSpeedFactorDecraese[(int)PlaneName.Boeing747] = 5f;
        landingSpeedFactorDecraese[(int)PlaneName.AirbusA380] = 6f;
        landingSpeedFactorDecraese[(int)PlaneName.Antonov] = 4f;
        landingSpeedFactorDecraese[(int)PlaneName.GulfstreamG150] = 3f;
        landingSpeedFactorDecraese[(int)PlaneName.Beluga] = 3f;
        landingSpeedFactorDecraese[(int)PlaneName.SpaceShuttleCarrier] = 4f;
        landingSpeedFactorDecraese[(int)PlaneName.AirForceOne] = 5f;
        landingSpeedFactorDecraese[(int)PlaneName.Concorde] = 5f;
        landingSpeedFactorDecraese[(int)PlaneName.CessnaCitationX] = 5f;
    }

    /// <summary>
    /// Sets the Initialized boolean to false so the time will not be updated.
    /// </summary>
    public void Disable()
    {
        initialized = false;
        deltaTime = 0;
    }

    /// <summary>
    /// Sets the Initialized boolean to true so the time will be updated.
    /// </summary>
    public void Enable()
    {
        initialized = true;
    }

    /// <summary>
    /// Called when delta time is needed.
    /// </summary>
    /// <param name="altitude">
    /// The altitude of the player.
    /// </param>
    public void UpdateTimeManager(float altitude)
    {

        if (initialized)
        {
            speedLevel= SpeedLevelForAltitude(altitude);
            deltaTime = Time.deltaTime * speedLevel * scaleforTime;
            time = time + deltaTime;
        }
        
    }

    /// <summary>
    /// Gives the speed level for the altitude of the player.
    /// </summary>
    /// <param name="altitude">
    /// The altitude of the player.
    /// </param>
    /// <returns> 
    /// Returns the coresponding speed factor depending on the altitude.
    /// </returns>
    private float SpeedLevelForAltitude(float altitude)
    {
        if (altitude < minAltitude)
            return defaultSpeed;

        else if(manual)
            return manualSpeedfactor;

        else
        {
            if (altitude > maxAltitude)
                return maxSpeedFactor;
            else
                return minSpeedFactor + (altitude - minAltitude) * speedDifference / altitudeDifference;
        }
    }

    /// <summary>
    /// Called when the deltaTime of the game is needed.
    /// </summary>
    /// <returns> 
    /// Returns the deltaTime value if the game is not paused.
    /// </returns>
    public float GetDeltaTime()
    {
        

        if (LevelManager.Instance.isPaused)
            return 0;
        return deltaTime;
    
    }

    /// <summary>
    /// Called when the time of the game is needed.
    /// </summary>
    /// <returns> 
    /// Returns the time of the game.
    /// </returns>
    public System.TimeSpan GetGameTime()
    {
        return initialTime.Add(System.TimeSpan.FromSeconds(time));
    }

    /// <summary>
    /// Called when the time of the day of the game is needed.
    /// </summary>
    /// <returns> 
    /// Returns the time of the day.
    /// </returns>
    public string GetTimeOfTheDay()
    {
        System.TimeSpan timeSpan = initialTime.Add(System.TimeSpan.FromSeconds(time));
        System.DateTime dateTime = new System.DateTime(timeSpan.Ticks);
        dateTime += System.TimeSpan.FromHours(startHour);
        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
             return dateTime.ToString("HH:mm");
        else
            return dateTime.ToString("h:mm tt");
    }

    /// <summary>
    /// Called when the hour of the day of the game is needed.
    /// </summary>
    /// <returns> 
    /// Returns the hour of the day.
    /// </returns>
    public float GetHourOfDay()
    {
        System.TimeSpan timeSpan = initialTime.Add(System.TimeSpan.FromSeconds(time));
        double timeHour = (startHour + timeSpan.TotalHours) % 24;
        return (float)timeHour;
    }

    /// <summary>
    /// Called when the speed of the game is needed.
    /// </summary>
    /// <returns> 
    /// Returns the speed factor.
    /// </returns>
    public float GetSpeedLevel()
    {
        return speedLevel;
    }

    /// <summary>
    /// Called when the speed value is needed.
    /// </summary>
    /// <returns> 
    /// Returns the increment value for the speed of the game.
    /// </returns>
    public float GetMaxSpeedFactor()
    {
        return maxSpeedFactor;
    }

    /// <summary>
    /// Called when the correction speed value is needed.
    /// </summary>
    /// <returns> 
    /// Returns the speed factor needed as the plane needs to maintain the same speed at all altitudes.
    /// </returns>
    public float GetSpeedFactorAdjustment(PlaneName plane)
    {
        return speedfactorAdjustment[(int)plane];
    }

    /// <summary>
    /// Called when the decrease speed value is needed.
    /// </summary>
    /// <returns> 
    /// Returns the speed factor needed to land the plane at the correct speed.
    /// </returns>
    public float GetLandingSpeedFactorDecraese(PlaneName plane)
    {
        return landingSpeedFactorDecraese[(int)plane];
    }

    /// <summary>
    /// Sets the boolean for the speed to the value needed.
    /// </summary>
    /// <param name="val">
    /// The new value for speed.
    /// </param>
    public void SetManualSpeedFactor(bool val)
    {
        manual = val;
        if (manual)
            speedLevel = manualSpeedfactor;
    }

    /// <summary>
    /// Called when the speed is manual.
    /// </summary>
    /// <returns> 
    /// Returns true if speed is manual and false if speed is automatic.
    /// </returns>
    public bool IsManual()
    {
        return manual;
    }
}

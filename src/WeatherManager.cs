/*
 * Drives in-flight weather: a hemisphere cloud particle dome that follows the plane's height, a
 * list of weather clouds spawned ahead of the plane, precipitation particles and rain sounds near
 * the nearest storm cloud, a ground ripple when raining close to the ground, and clouds and fog
 * over the destination airport. Initialize must run first; it builds the pool, ripple, light and
 * dome, seeds a cloud from saved properties, and starts a coroutine that every five seconds prunes
 * far clouds, spawns new ones and sorts the list nearest first. Each SetWeather call then eases
 * dome particle counts, moves and tints clouds, and blends precipitation from list entry 0.
 * GetWeatherProperties snapshots the state in the shape Initialize reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Saved weather snapshot that Initialize consumes and GetWeatherProperties refills, so weather can
/// be restored later.
/// </summary>
[System.Serializable]
public class WeatherProperties
{
    public WeatherType weatherType;
    public PrecipitationLevel weatherLevel;
    public Vector3 cloudPosition;
    public float latitude;

    /// <summary>
    /// 1 means outside a storm's range and 0 means at its core, matching distanceFromStorm.
    /// </summary>
    public float stormDistance = 1;

    public int hemisphereCloudsParentParticleValue = 600;
    public int hemisphereCloudsChildParticleValue;

    public bool weatherOnAirport;
    public WeatherType weatherAirportType;
    public PrecipitationLevel weatherAirportLevel;
}

public class WeatherManager : MonoBehaviour
{
    /// <summary>
    /// A tracked cloud. distanceToPlayer is measured horizontally by the coroutine and used to sort
    /// the list. Airport clouds are never pruned by distance.
    /// </summary>
    [System.Serializable]
    public class CloudsProperties
    {
        public WeatherCloudsProperties cloud;
        public float distanceToPlayer;
        public bool cloudAboveAirport;
        public string destinationAirport;
    }

    /// <summary>
    /// A fog object placed at a destination airport. It is reused when its airport is no longer the
    /// current one.
    /// </summary>
    public class FogProperties
    {
        public Transform fogObj;
        public bool fogAboveAirport;
        public string destinationAirport;
    }

    [SerializeField]
    private GameObject hemisphereCloudsPrefab;
    [SerializeField]
    private WeatherCloudsProperties[] weatherPrecipitationsPrefabs;

    private HemisphereCloudsProperties hemisphereClouds;

    /// <summary>
    /// One of the five entries is Rain, so a cloud generated inside the latitude band is rain with
    /// a chance of 1 in 5.
    /// </summary>
    private WeatherType[] rainingArray = { WeatherType.ClearSky, WeatherType.Rain, WeatherType.ClearSky, WeatherType.ClearSky, WeatherType.ClearSky };

    private DayTimeLightProperties dayTimeLightProperties;
    private GameObject directionalLightObject;

    //Clouds
    private ParticleSystem.MainModule mainParentParticles;
    private ParticleSystem.MainModule mainChildParticles;
    /// <summary>
    /// Equals 10800. Dome counts step by differenceParentParticle / 10800 per unit of deltaTime.
    /// For example, a gap of 540 moves 0.05 per unit, so a full change takes 10800 units.
    /// </summary>
    private float timeToUpdateHemisphereClouds = 600 * 6 * 3;
    private float cloudSpeed = 1;

    /// <summary>
    /// Absolute gap between the parent count and its new target when the target was picked. It also
    /// sets the child's step rate.
    /// </summary>
    private float differenceParentParticle;

    private WeatherProperties weatherProperties;

    //Weather airport
    private bool weatherOnAirport;
    private WeatherType weatherAirportType;
    private PrecipitationLevel weatherAirportLevel;

    //Ripple airport
    private GameObject rippleAirport;
    private ParticleSystem rippleParticleSystem;
    private ParticleSystem.ForceOverLifetimeModule forceOverLifetimeRipple;

    private float planeLatitude;

    private PoolingManager poolingManager;

    private Vector3 originPosition;

    private List<CloudsProperties> cloudsList;
    /// <summary>
    /// Margin added beyond half the cloud's shape width in the box test that decides whether the
    /// plane is near a storm cloud.
    /// </summary>
    private float distanceToBlendingColors = 1000;
    /// <summary>
    /// 0 inside the storm core, 1 outside it, and between the two in the blend zone. It feeds the
    /// light and the saved stormDistance.
    /// </summary>
    private float distanceFromStorm = 0;

    private List<FogProperties> fogList;

    private List<WeatherCloudsProperties> precipitationsList;
    private WeatherCloudsProperties currentPrecipitations;

    /// <summary>
    /// Twice the x scale of the most recently placed cloud's shape. A new cloud is spawned once the
    /// plane has moved this far from originPosition.
    /// </summary>
    private float distanceToInstantiate;
    private int clearCloudsNumber;

    private bool isRaining;

    private float maxParentParticle;
    private float maxChildParticle;

    /// <summary>
    /// Full max-particle count of the active precipitation system, saved when it is chosen. The
    /// shown count is scaled down from it.
    /// </summary>
    private float maxParticle;
    private float particleSpeedPerKmh = 3.5f;
    private ParticleSystem.MainModule mainPrecipitiationsParticles;
    /// <summary>
    /// Starting count applied to a newly chosen precipitation system before the first scaling.
    /// </summary>
    private float currentParticle = 10;

    /// <summary>
    /// The order matters. Lists and the pool must exist before InstantiatePrefabs adds clouds, and
    /// the ripple must exist before its first SetWeather call. originPosition is the starting point
    /// for the spawn-distance check.
    /// </summary>
    public void Initialize(Transform cloudHolder, float currentHour, WeatherProperties weatherProps, float deltaTime, Vector3 planePos, int planeAltitude)
    {
        originPosition = Singleton<LevelManager>.Instance.GetPlaneWorldPosition();
        cloudsList = new List<CloudsProperties>();
        fogList = new List<FogProperties>();
        precipitationsList = new List<WeatherCloudsProperties>();

        weatherProperties = weatherProps;

        poolingManager = GetComponent<PoolingManager>();
        poolingManager.Initialize(cloudHolder);

        // The ripple stays inactive until SetWeather sees rain with rippleAltitude at or below 30.
        rippleAirport = Instantiate(Resources.Load("Clouds/FS_Water_Ripple_Airport")) as GameObject;
        rippleAirport.transform.SetParent(transform);
        rippleParticleSystem = rippleAirport.transform.GetChild(0).GetComponent<ParticleSystem>();
        forceOverLifetimeRipple = rippleParticleSystem.forceOverLifetime;
        rippleAirport.SetActive(false);

        InstantiatePrefabs(currentHour, weatherProperties, deltaTime, planePos, planeAltitude);
    }

    /// <summary>
    /// The light is created first because SetDayTime uses it. The dome's main modules are cached
    /// before SetWeatherDefaultValues writes their counts. Precipitation clones exist before any
    /// blending can look them up.
    /// </summary>
    private void InstantiatePrefabs(float currentHour, WeatherProperties weatherProps,  float deltaTime, Vector3 planePos, int planeAltitude)
    {
        directionalLightObject = Instantiate(Resources.Load("Light/Game_Directional_Light")) as GameObject;
        dayTimeLightProperties = directionalLightObject.GetComponent<DayTimeLightProperties>();
        dayTimeLightProperties.Initialize(currentHour, weatherProps.stormDistance);

        hemisphereClouds = new HemisphereCloudsProperties();
        hemisphereClouds.cloudsObject = Instantiate(hemisphereCloudsPrefab);
        hemisphereClouds.cloudsObject.transform.SetParent(transform);
        hemisphereClouds.parentParticle = hemisphereClouds.cloudsObject.GetComponent<ParticleSystem>();
        hemisphereClouds.childParticle = hemisphereClouds.cloudsObject.transform.GetChild(0).GetComponent<ParticleSystem>();
        mainParentParticles = hemisphereClouds.parentParticle.main;
        mainChildParticles = hemisphereClouds.childParticle.main;

        InstantiatePrecipitationParticles();

        SetWeatherDefaultValues(weatherProps);

        SetDestinationAirportWeather(weatherProps.weatherOnAirport, weatherProps.weatherAirportType, weatherProps.weatherAirportLevel);

        SetDayTime(currentHour);


        // A ripple altitude of 1000 is above the 30 limit and speed is 0, so the first pass keeps
        // the ripple off.
        SetWeather(currentHour, deltaTime, weatherProps.latitude, planePos, planeAltitude, 1000f, 0);
    }

    /// <summary>
    /// Makes an inactive, parented clone of each precipitation prefab. SetPrecipitations later
    /// picks one by type and level with First, which throws if none matches.
    /// </summary>
    private void InstantiatePrecipitationParticles()
    {
        for (int i = 0; i < weatherPrecipitationsPrefabs.Length; i++)
        {
            WeatherCloudsProperties cloudsProperties = new WeatherCloudsProperties();
            cloudsProperties.cloudPrefab = Instantiate(weatherPrecipitationsPrefabs[i].cloudPrefab);
            cloudsProperties.cloudPrefab.transform.SetParent(transform);
            cloudsProperties.cloudPrefab.SetActive(false);
            cloudsProperties.weatherType = weatherPrecipitationsPrefabs[i].weatherType;
            cloudsProperties.precipitationsLevel = weatherPrecipitationsPrefabs[i].precipitationsLevel;
            precipitationsList.Add(cloudsProperties);
        }
    }

    public void SetDestinationAirportWeather(bool _weatherOnAirport, WeatherType _weatherType, PrecipitationLevel _prepLevel)
    {
        weatherOnAirport = _weatherOnAirport;
        weatherAirportType = _weatherType;
        weatherAirportLevel = _prepLevel;

        if (weatherOnAirport)
        {
            InstantiateDestinationAirportWeather();
        }
    }

    /// <summary>
    /// Reuses the first airport cloud whose airport differs from the current one. It moves that
    /// cloud 2000 units above the destination and returns. Only when none qualifies is a new cloud
    /// drawn from the pool and added.
    /// </summary>
    private void InstantiateDestinationAirportWeather()
    {
        for (int i = 0; i < cloudsList.Count; i++)
        {
            if (cloudsList[i].cloudAboveAirport && cloudsList[i].destinationAirport != Singleton<GameManager>.Instance.GameStatus.GetCurrentAirport())
            {
                cloudsList[i].cloud.cloudPrefab.transform.localPosition = Singleton<LevelManager>.Instance.GetDestinationAirportPosition() + new Vector3(0, 2000, 0);
                cloudsList[i].destinationAirport = Singleton<GameManager>.Instance.GameStatus.GetDestinationAirport();
                cloudsList[i].cloud.cloudPrefab.SetActive(true);
                return;
            }
        }
        WeatherCloudsProperties cloud = poolingManager.GetCloud(weatherAirportType, weatherAirportLevel);
        cloud.cloudPrefab.transform.localPosition = Singleton<LevelManager>.Instance.GetDestinationAirportPosition() + new Vector3(0, 2000, 0);
        CloudsProperties cloudsProperties = new CloudsProperties();
        cloudsProperties.cloud = cloud;
        cloudsList.Add(cloudsProperties);
        cloudsProperties.cloudAboveAirport = true;
        cloudsProperties.destinationAirport = Singleton<GameManager>.Instance.GameStatus.GetDestinationAirport();
        cloud.cloudPrefab.SetActive(true);
    }

    /// <summary>
    /// Restores the saved dome counts and recreates the saved cloud. It places the cloud at the
    /// saved position shifted by the plane's local x and z, and records its horizontal distance
    /// with the cloud's height dropped.
    /// </summary>
    private void SetWeatherDefaultValues(WeatherProperties weatherProps)
    {
        mainParentParticles.maxParticles = weatherProps.hemisphereCloudsParentParticleValue;
        mainChildParticles.maxParticles = weatherProps.hemisphereCloudsChildParticleValue;

        WeatherCloudsProperties cloud = poolingManager.GetCloud(weatherProps.weatherType, weatherProps.weatherLevel);
        Vector3 localPosition = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();
        cloud.cloudPrefab.transform.position = weatherProps.cloudPosition + new Vector3(localPosition.x, 0, localPosition.z);

        CloudsProperties cloudsProperties = new CloudsProperties();
        cloudsProperties.cloud = cloud;
        cloudsProperties.distanceToPlayer = Vector3.Distance(Singleton<LevelManager>.Instance.GetPlaneLocalPosition(), new Vector3(cloudsProperties.cloud.cloudPrefab.transform.position.x, 0, cloudsProperties.cloud.cloudPrefab.transform.position.z));
        cloudsList.Add(cloudsProperties);

        // Example: a shape x scale of 20000 means the next cloud spawns after 40000 units of
        // travel.
        distanceToInstantiate = 2 * cloudsProperties.cloud.cloudPrefab.GetComponent<ParticleSystem>().shape.scale.x;
        cloud.cloudPrefab.SetActive(true);

        // Adds one more cloud ahead of the plane, picks the first dome targets, then starts the
        // repeating prune-and-spawn coroutine.
        GenerateClouds(weatherProps.latitude);
        SetHemisphereCloudsParticlesValue();
        StartCoroutine(CanGenerateCloud());
    }

    public void SetDayTime(float currentHour)
    {
        dayTimeLightProperties.SetDayTime(currentHour, distanceFromStorm);
    }

    public void SetWeather(float currentHour, float deltaTime, float _planeLatitude, Vector3 planePos, int planeAltitude, float rippleAltitude, float planeSpeed)
    {
        planeLatitude = _planeLatitude;

        // The dome follows only the plane's height and stays centred on x and z 0.
        hemisphereClouds.cloudsObject.transform.position = new Vector3(0, planePos.y, 0);

        // isRaining is set only when SetPrecipitations activates precipitation and cleared when
        // the plane leaves the storm.
        if (isRaining && rippleAltitude <= 30f)
        {
            if (rippleAirport.activeInHierarchy == false)
            {
                rippleAirport.SetActive(true);
            }
            if (!Singleton<LevelManager>.Instance.isPaused)
            {
                // The ripple force points against the plane's forward vector, scaled by speed.
                // Example: at speed 100 the force is -350 times the forward vector in x and z.
                Vector3 rippleSpeed = -particleSpeedPerKmh * planeSpeed * Singleton<LevelManager>.Instance.GetPlaneForward();

                forceOverLifetimeRipple.x = rippleSpeed.x;
                forceOverLifetimeRipple.z = rippleSpeed.z;
            }
            else if (Singleton<LevelManager>.Instance.isPaused && Singleton<LevelManager>.Instance.LandingTypeProperty == LandingType.Autoland)
            {
                Vector3 rippleSpeed = -particleSpeedPerKmh * planeSpeed * Singleton<LevelManager>.Instance.GetPlaneForward();

                forceOverLifetimeRipple.x = rippleSpeed.x;
                forceOverLifetimeRipple.z = rippleSpeed.z;
            }
            else
            {
                forceOverLifetimeRipple.x = 0;
                forceOverLifetimeRipple.z = 0;
            }
            // Places the ripple rippleAltitude below the plane, raised by 0.03.
            rippleAirport.transform.position = new Vector3(planePos.x, planePos.y - rippleAltitude + 0.03f, planePos.z);
        }
        else
        {
            if (rippleAirport.activeInHierarchy)
            {
                rippleAirport.SetActive(false);
            }
        }

        // While the parent count differs from its target, both counts step toward their targets at
        // the parent's rate. Once the parent hits its target, new targets are picked, whether or
        // not the child has arrived.
        if (mainParentParticles.maxParticles != hemisphereClouds.parentParticleValue)
        {
            maxParentParticle = Mathf.MoveTowards(maxParentParticle, hemisphereClouds.parentParticleValue, (differenceParentParticle / (timeToUpdateHemisphereClouds)) * deltaTime);
            maxChildParticle = Mathf.MoveTowards(maxChildParticle, hemisphereClouds.childParticleValue, (differenceParentParticle / (timeToUpdateHemisphereClouds)) * deltaTime);

            // Counts are truncated to int, so the parent matches its target only when the float
            // lands exactly on it. MoveTowards does this because it never overshoots.
            mainParentParticles.maxParticles = (int)maxParentParticle;
            mainChildParticles.maxParticles = (int)maxChildParticle;
        }
        else
        {
            SetHemisphereCloudsParticlesValue();
        }


        // Clouds are moved and tinted before the storm blend, which reads entry 0's position.
        MoveClouds(deltaTime, currentHour);
        BlendingLightColors();
    }

    /// <summary>
    /// Only entry 0, the nearest cloud after the coroutine's sort, is tested. Example with shape x
    /// scale 10000: the blend runs from 3000 to 4000 units horizontally. At 3500 distanceFromStorm
    /// is 0.5, at 2000 it clamps to 0, and at 5000 it clamps to 1.
    /// </summary>
    private void BlendingLightColors()
    {
        if (cloudsList.Count < 1)
        {
            return;
        }
        if (cloudsList[0].cloud.weatherType == WeatherType.Rain || cloudsList[0].cloud.weatherType == WeatherType.Snow)
        {
            Vector3 cloudsScale = cloudsList[0].cloud.cloudPrefab.GetComponent<ParticleSystem>().shape.scale;
            Vector3 planePos = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();
            Vector3 cloudsPos = cloudsList[0].cloud.cloudPrefab.transform.position;
            // The box test uses half the x scale plus the margin in both x and z. The plane must
            // also be no higher than the cloud's y plus its z scale.
            if (planePos.x <= cloudsPos.x + distanceToBlendingColors + (cloudsScale.x / 2) &&
                planePos.x >= cloudsPos.x - distanceToBlendingColors - (cloudsScale.x / 2) &&
                planePos.z <= cloudsPos.z + distanceToBlendingColors + (cloudsScale.x / 2) &&
                planePos.z >= cloudsPos.z - distanceToBlendingColors - (cloudsScale.x / 2) &&
                planePos.y <= cloudsPos.y + cloudsScale.z)
            {
                float dist = Vector3.Distance(new Vector3(planePos.x, 0, planePos.z), new Vector3(cloudsPos.x, 0, cloudsPos.z));
                float maxDist = 0.4f * cloudsScale.x;
                float minDist = 0.3f * cloudsScale.x;
                dist = (dist - minDist) / (maxDist - minDist);

                if (dist < 0)
                {
                    dist = 0;
                }
                else if (dist > 1)
                {
                    dist = 1;
                }
                distanceFromStorm = dist;
                SetPrecipitations(distanceFromStorm);
            }
            else
            {
                // Leaving the box, or a non-rain, non-snow nearest cloud, hides precipitation,
                // stops its sounds and clears isRaining.
                distanceFromStorm = 1;
                if (currentPrecipitations != null)
                {
                    if (currentPrecipitations.cloudPrefab.activeInHierarchy)
                    {
                        currentPrecipitations.cloudPrefab.SetActive(false);
                        Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainWind);
                        if (currentPrecipitations.weatherType == WeatherType.Rain)
                        {
                            if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Light)
                            {
                                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainLight);
                            }
                            else if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Medium)
                            {
                                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainMedium);
                            }
                            else
                            {
                                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainHeavy);
                            }
                        }
                    }
                }

                isRaining = false;
            }
        }
        else
        {
            distanceFromStorm = 1;
            if (currentPrecipitations != null)
            {
                if (currentPrecipitations.cloudPrefab.activeInHierarchy)
                {
                    currentPrecipitations.cloudPrefab.SetActive(false);
                    Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainWind);
                    if (currentPrecipitations.weatherType == WeatherType.Rain)
                    {
                        if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Light)
                        {
                            Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainLight);
                        }
                        else if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Medium)
                        {
                            Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainMedium);
                        }
                        else
                        {
                            Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainHeavy);
                        }
                    }
                }
            }

            isRaining = false;
        }
    }

    /// <summary>
    /// Picks the precipitation clone matching the nearest cloud's type and level. On a switch, the
    /// old system gets its full count back before being hidden, and the new system's full count is
    /// saved before the reduced count is applied.
    /// </summary>
    private void SetPrecipitations(float distance)
    {
        WeatherCloudsProperties precipitations = precipitationsList.First(cond => cond.weatherType == cloudsList[0].cloud.weatherType &&
            cond.precipitationsLevel == cloudsList[0].cloud.precipitationsLevel);

        if (precipitations != currentPrecipitations)
        {
            if (currentPrecipitations != null)
            {
                currentPrecipitations.cloudPrefab.SetActive(false);
                mainPrecipitiationsParticles = currentPrecipitations.cloudPrefab.GetComponent<ParticleSystem>().main;
                mainPrecipitiationsParticles.maxParticles = (int)maxParticle;
                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainWind);
                if (currentPrecipitations.weatherType == WeatherType.Rain)
                {
                    if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Light)
                    {
                        Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainLight);
                    }
                    else if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Medium)
                    {
                        Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainMedium);
                    }
                    else
                    {
                        Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.RainHeavy);
                    }
                }
            }

            currentPrecipitations = precipitations;
            mainPrecipitiationsParticles = currentPrecipitations.cloudPrefab.GetComponent<ParticleSystem>().main;
            maxParticle = mainPrecipitiationsParticles.maxParticles;
            mainPrecipitiationsParticles.maxParticles = (int)currentParticle;
        }

        // Precipitation turns on only once distance exceeds 0.3. Once active, it stays on while
        // the plane remains in the box.
        if (currentPrecipitations.cloudPrefab.activeInHierarchy == false && distance > 0.3f)
        {
            currentPrecipitations.cloudPrefab.SetActive(true);
            Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.RainWind, 1);
            if (currentPrecipitations.weatherType == WeatherType.Rain)
            {
                if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Light)
                {
                    Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.RainLight, 1);
                }
                else if (currentPrecipitations.precipitationsLevel == PrecipitationLevel.Medium)
                {
                    Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.RainMedium, 1);
                }
                else
                {
                    Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.RainHeavy, 1);
                }
            }
            isRaining = true;
        }

        // Precipitation follows the plane's local position.
        currentPrecipitations.cloudPrefab.transform.position = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();

        // Example: a full count of 1000 at distance 0.25 gives 750 particles. At distance 1 it
        // gives 0.
        currentParticle = maxParticle * (1 - distance);
        mainPrecipitiationsParticles.maxParticles = (int)currentParticle;
    }

    /// <summary>
    /// Waits five seconds of Time.deltaTime. It then removes non-airport clouds 50300 or more units
    /// away horizontally and records distances for the rest. A new cloud is spawned once travel
    /// reaches distanceToInstantiate, and the list is sorted nearest first. Each pass starts a
    /// fresh coroutine for the next one.
    /// </summary>
    IEnumerator CanGenerateCloud()
    {
        float waitingTime = 5;
        float elapsedTime = 0;

        float distanceToDestroy = 50300;

        while (elapsedTime < waitingTime)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        Vector3 planeLocalPosition = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();
        float planeDistance = Vector3.Distance(originPosition, Singleton<LevelManager>.Instance.GetPlaneWorldPosition());

        // The loop runs backwards because RemoveAt shifts later entries down.
        for (int i = cloudsList.Count - 1; i >= 0; i--)
        {
            Vector3 cloudPos = cloudsList[i].cloud.cloudPrefab.transform.position;
            float distance = Vector3.Distance(planeLocalPosition, new Vector3(cloudPos.x, 0, cloudPos.z));
            if (distance >= distanceToDestroy && cloudsList[i].cloudAboveAirport == false)
            {
                cloudsList[i].cloud.cloudPrefab.SetActive(false);
                cloudsList.RemoveAt(i);
            }
            else
            {
                cloudsList[i].distanceToPlayer = distance;
            }
        }


        if (planeDistance >= distanceToInstantiate)
        {
            GenerateClouds(Singleton<LevelManager>.Instance.GetPlaneLatitude());
            // Resetting the origin measures the next spawn distance from here.
            originPosition = Singleton<LevelManager>.Instance.GetPlaneWorldPosition();
        }

        // A newly spawned cloud carries a large distance, so it sorts last until the next pass
        // measures it.
        cloudsList = cloudsList.OrderBy(cond => cond.distanceToPlayer).ToList();

        StartCoroutine(CanGenerateCloud());
    }

    /// <summary>
    /// The band runs from 22 inclusive to 55 exclusive, so a latitude of -30 gives clear sky. Below
    /// High quality the level is always Light. On High it is a random enum value from 0 to 2,
    /// because the int Random.Range excludes 3.
    /// </summary>
    private void GenerateClouds(float latitude)
    {
        if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel != QualityLevel.High)
        {
            if (latitude >= 22f && latitude < 55f)
            {
                SetCloudValues(rainingArray[Random.Range(0, rainingArray.Length)], PrecipitationLevel.Light);
            }
            else
            {
                SetCloudValues(WeatherType.ClearSky, PrecipitationLevel.Light);
            }
        }
        else
        {
            if (latitude >= 22f && latitude < 55f)
            {
                SetCloudValues(rainingArray[Random.Range(0, rainingArray.Length)], (PrecipitationLevel)Random.Range(0, 3));
            }
            else
            {
                SetCloudValues(WeatherType.ClearSky, (PrecipitationLevel)Random.Range(0, 3));
            }
        }
    }

    /// <summary>
    /// Places the cloud 40000 times the flattened forward vector ahead of the plane. It then sets a
    /// random local height from 1500 to 1999, since the int Random.Range excludes 2000.
    /// </summary>
    private void SetCloudValues(WeatherType _type, PrecipitationLevel _level)
    {
        WeatherCloudsProperties cloud = poolingManager.GetCloud(_type, _level);
        Vector3 planeForward = Singleton<LevelManager>.Instance.GetPlaneForward();
        Vector3 localPosition = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();

        planeForward.y = 0;
        planeForward *= 40000;
        cloud.cloudPrefab.transform.position = new Vector3(localPosition.x + planeForward.x, 0, localPosition.z + planeForward.z);
        cloud.cloudPrefab.transform.localPosition = new Vector3(cloud.cloudPrefab.transform.localPosition.x, Random.Range(1500, 2000), cloud.cloudPrefab.transform.localPosition.z);

        CloudsProperties cloudsProperties = new CloudsProperties();
        cloudsProperties.cloud = cloud;
        // This value sorts the cloud after measured ones until the coroutine records its real
        // distance.
        cloudsProperties.distanceToPlayer = 1000000;

        // The spawn distance now follows this cloud's width.
        distanceToInstantiate = 2 * cloudsProperties.cloud.cloudPrefab.GetComponent<ParticleSystem>().shape.scale.x;

        cloudsList.Add(cloudsProperties);
        cloud.cloudPrefab.SetActive(true);
    }

    /// <summary>
    /// Moves each cloud sideways at cloudSpeed. Airport clouds are then pushed back by a third, so
    /// they drift at two thirds of the speed. The loop also tints each cloud and its children with
    /// the clear-sky or storm colour for the hour, and tints the dome with the clear-sky colour.
    /// </summary>
    private void MoveClouds(float deltaTime, float currentHour)
    {
        for (int i = 0; i < cloudsList.Count; i++)
        {
            cloudsList[i].cloud.cloudPrefab.transform.Translate(-cloudsList[i].cloud.cloudPrefab.transform.right * cloudSpeed * deltaTime, Space.Self);
            if (cloudsList[i].cloudAboveAirport)
            {
                cloudsList[i].cloud.cloudPrefab.transform.Translate(cloudsList[i].cloud.cloudPrefab.transform.right * (cloudSpeed / 3) * deltaTime, Space.Self);
            }

            if (cloudsList[i].cloud.weatherType == WeatherType.ClearSky)
            {
                Color col = dayTimeLightProperties.GetClearSkyCloudsColor(currentHour);
                ParticleSystemRenderer renderer = cloudsList[i].cloud.cloudPrefab.GetComponent<ParticleSystemRenderer>();
                // Reading renderer.material gives each renderer its own material instance, so each
                // tint affects only that object.
                renderer.material.SetColor("_EmisColor", col);

                if (cloudsList[i].cloud.cloudPrefab.transform.childCount > 0)
                {
                    for (int j = 0; j < cloudsList[i].cloud.cloudPrefab.transform.childCount; j++)
                    {
                        ParticleSystemRenderer rd = cloudsList[i].cloud.cloudPrefab.transform.GetChild(j).GetComponent<ParticleSystemRenderer>();
                        rd.material.SetColor("_EmisColor", col);
                    }
                }
            }
            else
            {
                Color col = dayTimeLightProperties.GetStormSkyCloudsColor(currentHour);
                ParticleSystemRenderer renderer = cloudsList[i].cloud.cloudPrefab.GetComponent<ParticleSystemRenderer>();
                renderer.material.SetColor("_EmisColor", col);

                if (cloudsList[i].cloud.cloudPrefab.transform.childCount > 0)
                {
                    for (int j = 0; j < cloudsList[i].cloud.cloudPrefab.transform.childCount; j++)
                    {
                        ParticleSystemRenderer rd = cloudsList[i].cloud.cloudPrefab.transform.GetChild(j).GetComponent<ParticleSystemRenderer>();
                        rd.material.SetColor("_EmisColor", col);
                    }
                }
            }
        }
        Color hem = dayTimeLightProperties.GetClearSkyCloudsColor(currentHour);
        ParticleSystemRenderer rendererHem = hemisphereClouds.cloudsObject.GetComponent<ParticleSystemRenderer>();
        rendererHem.material.SetColor("_EmisColor", hem);

        if (hemisphereClouds.cloudsObject.transform.childCount > 0)
        {
            for (int j = 0; j < hemisphereClouds.cloudsObject.transform.childCount; j++)
            {
                ParticleSystemRenderer rd = hemisphereClouds.cloudsObject.transform.GetChild(j).GetComponent<ParticleSystemRenderer>();
                rd.material.SetColor("_EmisColor", hem);
            }
        }
    }

    /// <summary>
    /// Picks a random parent target in [limit.x, limit.y). The child gets a target only when the
    /// parent target is 500 or more, and is set to 0 otherwise. Both easing values restart from the
    /// current counts.
    /// </summary>
    private void SetHemisphereCloudsParticlesValue()
    {
        hemisphereClouds.parentParticleValue = Random.Range((int)hemisphereClouds.parentParticleLimit.x, (int)hemisphereClouds.parentParticleLimit.y);
        if (hemisphereClouds.parentParticleValue >= 500)
        {
            hemisphereClouds.childParticleValue = Random.Range((int)hemisphereClouds.childParticleLimit.x, (int)hemisphereClouds.childParticleLimit.y);
        }
        else
        {
            hemisphereClouds.childParticleValue = 0;
        }


        differenceParentParticle = Mathf.Abs(mainParentParticles.maxParticles - hemisphereClouds.parentParticleValue);

        maxParentParticle = mainParentParticles.maxParticles;
        maxChildParticle = mainChildParticles.maxParticles;
    }

    public GameObject GetDirectionalLight()
    {
        return directionalLightObject;
    }

    /// <summary>
    /// Reads list entry 0, so it needs at least one cloud. It overwrites and returns the same
    /// object passed to Initialize.
    /// </summary>
    public WeatherProperties GetWeatherProperties()
    {
        weatherProperties.weatherType = cloudsList[0].cloud.weatherType;
        weatherProperties.weatherLevel = cloudsList[0].cloud.precipitationsLevel;
        weatherProperties.cloudPosition = cloudsList[0].cloud.cloudPrefab.transform.position;
        weatherProperties.latitude = planeLatitude;
        weatherProperties.hemisphereCloudsParentParticleValue = mainParentParticles.maxParticles;
        weatherProperties.hemisphereCloudsChildParticleValue = mainChildParticles.maxParticles;
        weatherProperties.stormDistance = distanceFromStorm;
        weatherProperties.weatherOnAirport = weatherOnAirport;
        weatherProperties.weatherAirportType = weatherAirportType;
        weatherProperties.weatherAirportLevel = weatherAirportLevel;

        return weatherProperties;
    }

    /// <summary>
    /// Same reuse rule as airport clouds: the first fog whose airport is not the current one is
    /// moved to the destination. Otherwise a new fog is loaded, parented to the tile holder and
    /// placed at the destination airport's position, plus its y offset and the tile holder's
    /// position.
    /// </summary>
    internal void SetDestinationAirportFog()
    {
        for (int i = 0; i < fogList.Count; i++)
        {
            if (fogList[i].fogAboveAirport && fogList[i].destinationAirport != Singleton<GameManager>.Instance.GameStatus.GetCurrentAirport())
            {
                fogList[i].fogObj.position = Singleton<LevelManager>.Instance.GetDestinationAirportPosition() +
                    new Vector3(0, Singleton<LevelManager>.Instance.GetDestinationAirportYPosition(), 0) +
                    Singleton<LevelManager>.Instance.GetTileHolderPosition();
                fogList[i].destinationAirport = Singleton<GameManager>.Instance.GameStatus.GetDestinationAirport();
                return;
            }
        }

        FogProperties fogProperties = new FogProperties();

        Transform fog = Instantiate(Resources.Load<GameObject>("FS_Airport_FOG")).transform;
        fog.localRotation = Quaternion.identity;
        fog.SetParent(Singleton<LevelManager>.Instance.asyncLoadManager.GetTileHolder());
        fog.position = Singleton<LevelManager>.Instance.GetDestinationAirportPosition() +
         new Vector3(0, Singleton<LevelManager>.Instance.GetDestinationAirportYPosition(), 0) +
         Singleton<LevelManager>.Instance.GetTileHolderPosition();

        fogProperties.fogObj = fog;
        fogProperties.fogAboveAirport = true;
        fogProperties.destinationAirport = Singleton<GameManager>.Instance.GameStatus.GetDestinationAirport();


        fogList.Add(fogProperties);

    }
}

using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using VacuumShaders.TerrainToMesh;
using Stores;
using TMPro;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class GameStatusTracker : MonoBehaviour
{
    private PlaneName defaultPlane;
    public AirportsEnum defaultAirport = AirportsEnum.SanFrancisco;
    public int xpToLevelUp = 5000;
    public int frequencyToShowRatePopup = 5;

    public bool rateWasSeenThisSession = false;

    public Operation saveLoadCloudOperation;
    private SavedGameProperties savedGameProperties;
    private SavedPlayerProperties savedPlayerProperties;
    private bool saveGameRequested = false;

    public const string gameFileName = "Game";
    public const string playerFileName = "Player";
    private PlaneName newPlane = PlaneName.CessnaCitationX;
    public static bool encrypted = true;
    public LoadGameOptions currentLoadingOption = LoadGameOptions.NewGame;
    public int GetUserXPLevel { get { return TotalXP / xpToLevelUp; } }

    public List<MissionInfo> missionInfo = new List<MissionInfo>();
    public int interstitialFrequency = 2;
    public int showInterstitialNumber = 1;

    public CheckpointInformation CheckpointInformation {
        get { return savedPlayerProperties.checkpointInformation; }
        set {  savedPlayerProperties.checkpointInformation = value; saveGameRequested = true; }
    }

    public bool CanShow(ShowOneTime item)
    {
        return !savedPlayerProperties.showOneTime.Contains(item);
    }

    public void MarkAsSeen(ShowOneTime item)
    {
        if(!savedPlayerProperties.showOneTime.Contains(item))
        {
            savedPlayerProperties.showOneTime.Add(item);

        }
    }
    public TimeSpan GameTime
    {
        get
        {
            return new TimeSpan(savedPlayerProperties.gameTime);
        }
        set
        {
            savedPlayerProperties.gameTime = value.Ticks;
            saveGameRequested = true;
        }
    }

    public int TotalDollars
    {
        get
        {
            return savedPlayerProperties.totalDollars;
        }
        set
        {
            GameManager.Instance.SoundLoader.AddFxSound(SoundNames.PurchaseSound);
            savedPlayerProperties.totalDollars = value;
            saveGameRequested = true;
        }
    }

    public int TotalCoins
    {
        get
        {
            return savedPlayerProperties.totalCoins;
        }
        set
        {
            GameManager.Instance.SoundLoader.AddFxSound(SoundNames.PurchaseSound);
            savedPlayerProperties.totalCoins = value;
            saveGameRequested = true;
        }
    }

    public int TotalXP
    {
        get
        {
            return savedPlayerProperties.totalXp;
        }
        set
        {
            savedPlayerProperties.totalXp = value;
            saveGameRequested = true;
        }
    }

    public int AllTimeCoins
    {
        get
        {
            return savedPlayerProperties.allTimeCoins;
        }
        set
        {
            savedPlayerProperties.allTimeCoins = value;
            saveGameRequested = true;
        }
    }

    public int AllTimeDollars
    {
        get
        {
            return savedPlayerProperties.allTimeDollars;
        }
        set
        {
            savedPlayerProperties.allTimeDollars = value;
            saveGameRequested = true;
        }
    }
    public int JobsDone
    {
        get
        {
            return savedPlayerProperties.jobsDone;
        }
        set
        {
            savedPlayerProperties.jobsDone = value;
            saveGameRequested = true;
        }
    }

    internal SavedPlayerProperties GetUserSavedProperties()
    {
        return savedPlayerProperties;
    }

    public float FlewDistance
    {
        get
        {
            return savedPlayerProperties.flewDistance;
        }
        set
        {
            savedPlayerProperties.flewDistance = value;
            saveGameRequested = true;
        }
    }

    public TimeSpan RealGameTime
    {
        get
        {
            return TimeSpan.FromSeconds(savedPlayerProperties.realGameTime);
        }
        set
        {
            savedPlayerProperties.realGameTime = value.TotalSeconds;
            saveGameRequested = true;
        }
    }

    public bool ActiveMission {
        get { return !string.IsNullOrEmpty(GetDestinationAirport()); }
    }

    // Current Airport
    public void SetCurrentAirport(AirportsEnum airportName)
    { 
        savedPlayerProperties.currentAirport = airportName.ToString();
        saveGameRequested = true;
    }

    public string GetCurrentAirport()
    {
        if (string.IsNullOrEmpty(savedPlayerProperties.currentAirport))
        {
            return defaultAirport.ToString();
        }
        return savedPlayerProperties.currentAirport;
    }

    // Take a mission
    public void SaveMission(bool hasDestination = false, AirportsEnum airportName = default(AirportsEnum), int prize = 0, int missionDistance = 0,int windSpeed = 0,int windAngle = 0)
    {
        missionInfo = new List<MissionInfo>();
        if (!hasDestination)
        {
            Debug.Log("SAVE MISSION");
            savedPlayerProperties.checkpointInformation.destinationAirport = null;
            savedPlayerProperties.checkpointInformation.haveSpeedFactor = false;
            savedPlayerProperties.checkpointInformation.weatherProperties.weatherOnAirport = false;
            savedPlayerProperties.checkpointInformation.readyForTakeOff = false;
            savedPlayerProperties.checkpointInformation.pathPoints = null;
        }
        else
        {
            savedPlayerProperties.checkpointInformation.destinationAirport = airportName.ToString();
        }
        savedPlayerProperties.checkpointInformation.windSpeed = windSpeed;
        savedPlayerProperties.checkpointInformation.windAngle = windAngle;
        savedPlayerProperties.checkpointInformation.prize = prize;
        savedPlayerProperties.checkpointInformation.missionDistance = missionDistance;
        saveGameRequested = true;
        RadarManager.TriggerDestinationChangedEvent();
    }

    internal void SetUserSavedProperties(SavedPlayerProperties deserializedData)
    {
        savedPlayerProperties = deserializedData;
        saveGameRequested = true;
        SaveGameStatus();
    }

    public int GetCurrentMissionPrize()
    {
        return savedPlayerProperties.checkpointInformation.prize;
    }

    public int GetCurrentMissionDistance()
    {
        return savedPlayerProperties.checkpointInformation.missionDistance;
    }

    public string GetDestinationAirport()
    {
        return savedPlayerProperties.checkpointInformation.destinationAirport;
    }

    public List<Vector3> GetPathToDestination()
    {
        return savedPlayerProperties.checkpointInformation.pathPoints;
    }

    public PlaneName SelectedPlane
    {
        get
        {
            if (string.IsNullOrEmpty(savedPlayerProperties.selectedPlane))
            {
                var planeGraphics = Instantiate<GameObject>(Resources.Load<GameObject>("Airplanes/Graphics/" + defaultPlane.ToString() + "-Graphics"));
                var planeVisual = planeGraphics.GetComponent<PlaneVisuals>();
                List<CustomColor> localBodyColor = new List<CustomColor>();
                for (int i = 0; i < planeVisual.bodyColor.materials.Length; i++)
                {
                    Color c = planeVisual.bodyColor.materials[i].GetColor("_Color");
                    localBodyColor.Add(new CustomColor(c.r, c.g, c.b, c.a));
                }
                Color localTopWingColor = new Color(0f, 0f, 0f, 1f);
                Color localBottomWingColor = new Color(0f, 0f, 0f, 1f);
                Color localBodyClothiseColor = new Color(0f, 0f, 0f, 1f);
                Color localFullClothiseColor = new Color(0f, 0f, 0f, 1f);
                string localLeftWingText = planeVisual.leftWingText.GetComponent<TextMeshPro>().text;
                string localRightWingText = planeVisual.rightWingText.GetComponent<TextMeshPro>().text;
                string localBodyLeftText = planeVisual.bodyLeftText.GetComponent<TextMeshPro>().text;
                string localTailLeftText = planeVisual.tailLeftText.GetComponent<TextMeshPro>().text;

                UpgradeVisual upgradeVisualData = new UpgradeVisual(localBodyColor, new CustomColor(localTopWingColor.r, localTopWingColor.g, localTopWingColor.b, localTopWingColor.a), new CustomColor(localBottomWingColor.r, localBottomWingColor.g, localBottomWingColor.b, localBottomWingColor.a), 
                    new CustomColor(localBodyClothiseColor.r, localBodyClothiseColor.g, localBodyClothiseColor.b, localBodyClothiseColor.a), new CustomColor(localFullClothiseColor.r, localFullClothiseColor.g, localFullClothiseColor.b, localFullClothiseColor.a), localLeftWingText, localRightWingText, localBodyLeftText, localTailLeftText);
                MyPlane planeData = new MyPlane(defaultPlane, upgradeVisualData);
                savedPlayerProperties.selectedPlane = defaultPlane.ToString();
                BuyPlane(planeData);
                Destroy(planeGraphics);
                return defaultPlane;
            }
            var p = (PlaneName)Enum.Parse(typeof(PlaneName), savedPlayerProperties.selectedPlane, true);
            if(!Subscription && PlanesCharacteristics.IsPlaneForSubscription(p))
            {
                savedPlayerProperties.selectedPlane = defaultPlane.ToString();
                return defaultPlane;
            }
            return p;
        }
        set
        {
            savedPlayerProperties.selectedPlane = value.ToString();
            currentLoadingOption = LoadGameOptions.PlaneChanged;
            saveGameRequested = true;
        }
    }

    public void BuyPlane(MyPlane plane)
    {
        savedPlayerProperties.owenedPlanes.Add(plane);
        saveGameRequested = true;
    }
    
    public UpgradeVisual GetMyPlaneVisualUpgrade(PlaneName plane)
    {
        if (savedPlayerProperties.owenedPlanes.Count > 0)
        {
            var returnData = savedPlayerProperties.owenedPlanes.FirstOrDefault(cond => cond.name == plane);
            if (returnData != null)
            {
                return returnData.upgradeVisual;
            }
        }
        return null;
    }

    public void SetMyPlaneVisualUpgrade(UpgradeVisual upgr)
    {
        savedPlayerProperties.owenedPlanes.First(cond => cond.name == SelectedPlane).upgradeVisual = upgr;
        currentLoadingOption = LoadGameOptions.PlaneChanged;
        saveGameRequested = true;
    }
    public int GetMyOwnedPlaneNumber()
    {
        return savedPlayerProperties.owenedPlanes.Count;
    }

    public bool OwnedPlane(PlaneName planeName)
    {
        var returnData = savedPlayerProperties.owenedPlanes.FirstOrDefault(cond => cond.name == planeName);
        if (returnData != null)
        {
            return true;
        }
        return false;
    }

    public void AddFreeCoinsCategory(FreeCoinsCategory category)
    {
        if(!FreeCoinsWasGived(category))
        {
            savedGameProperties.freeCoinsGived.Add(category);
            saveGameRequested = true;
        }
    }

    public bool FreeCoinsWasGived(FreeCoinsCategory category)
    {
        for (int i = 0; i < savedGameProperties.freeCoinsGived.Count; i++)
        {
            if (savedGameProperties.freeCoinsGived[i] == category)
            {
                return true;
            }
        }
        return false;
    }

    public int NumberOfGameEntries
    {
        get
        {
            return savedGameProperties.numberOfGameEnteries;
        }
        set
        {
            savedGameProperties.numberOfGameEnteries = value;
            saveGameRequested = true;
        }
    }

    public int NumberOfGameEntriesToShowSpecialOffer
    {
        get
        {
            return savedPlayerProperties.numberOfGameEnteriesToShowSpecialOffer;
        }
        set
        {
            savedPlayerProperties.numberOfGameEnteriesToShowSpecialOffer = value;
            saveGameRequested = true;
        }
    }

    public bool AdsFree
    {
        get
        {
            return savedGameProperties.adsFree;
        }
        set
        {
            savedGameProperties.adsFree = value;
            saveGameRequested = true;
        }
    }

    public bool Subscription
    {
        get
        {
            return savedGameProperties.subscription;
        }
        set
        {
            savedGameProperties.subscription = value;
            saveGameRequested = true;
        }
    }

    public bool RateSeen
    {
        get
        {
            return savedGameProperties.rateSeen;
        }
        set
        {
            savedGameProperties.rateSeen = value;
            saveGameRequested = true;
        }
    }

    public SettingsProperties Settings
    {
        get
        {
            return savedGameProperties.settings;
        }
        set
        {
            savedGameProperties.settings = value;
            saveGameRequested = true;
        }
    }

    // SAVE LOAD FILES
    public void LoadGameStatus()
    {
        Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaa");
        SaveManager.Instance.Load<SavedGameProperties>(Application.persistentDataPath + "/" + gameFileName, LoadGameComplete, encrypted);

        SaveManager.Instance.Load<SavedPlayerProperties>(Application.persistentDataPath + "/" + playerFileName, LoadPlayerComplete, encrypted);
    }

    public bool HasSave()
    {
        return savedPlayerProperties.gameTime > 0;
    }

    public void ClearProgress()
    {
        savedPlayerProperties = new SavedPlayerProperties();
        SaveGameStatus(true);
    }

    private void LoadPlayerComplete(SavedPlayerProperties data, SaveResult result, string message)
    {
        if (result == SaveResult.Success)
        {
                savedPlayerProperties = data;
        }
        else
        {
                savedPlayerProperties = new SavedPlayerProperties();
        }
    }

    private void LoadGameComplete(SavedGameProperties data, SaveResult result, string message)
    {
        if (result == SaveResult.Success)
        {
            savedGameProperties = data;
        }
        else
        {
            savedGameProperties = new SavedGameProperties();
        }
    }

    public void SaveGameStatus(bool forceSave = false)
    {
        if (saveGameRequested || forceSave)
        {
            SaveManager.Instance.Save(savedGameProperties, Application.persistentDataPath + "/" + gameFileName, SaveGameComplete, encrypted);

            SaveManager.Instance.Save(savedPlayerProperties, Application.persistentDataPath + "/" + playerFileName, SavePlayerComplete, encrypted);
        }
    }

    private void SavePlayerComplete(SaveResult result, string message)
    {
        if (result == SaveResult.Success)
        {
            saveGameRequested = false;
        }
        else
        {
            saveGameRequested = true;
            Debug.LogError(message);
        }
    }

    private void SaveGameComplete(SaveResult result, string message)
    {
        if (result == SaveResult.Success)
        {
            saveGameRequested = false;
        }
        else
        {
            Debug.LogError(message);
        }
    }
    public int NewPlaneShow
    {
        get
        {
            return savedGameProperties.newPlaneShow;
        }
        set
        {
            savedGameProperties.newPlaneShow = value;
            saveGameRequested = true;
        }
    }

    public PlaneName NewPlaneName
    {
        get
        {
            return newPlane;
        }
    }
    public bool ShareOnFacebook
    {
        get
        {
            return savedPlayerProperties.shareOnFacebook;
        }
        set
        {
            savedPlayerProperties.shareOnFacebook = value;
            saveGameRequested = true;
        }
    }

    public void AddTimeToTimeHolder(string timeName, string time, string expireTime)
    { 
        TimeHolder timeHolderData = new TimeHolder(timeName, time, expireTime);
        savedPlayerProperties.timeHolder.Add(timeHolderData);

        saveGameRequested = true;

    }

    public void DeleteTimeFromTimeHolder(string timeName)
    {
        var holderToDelete = savedPlayerProperties.timeHolder.FirstOrDefault(cond => cond.timeName == timeName);
        if (holderToDelete != null)
        {
            savedPlayerProperties.timeHolder.Remove(holderToDelete);
            saveGameRequested = true;
        }
    }

    public bool CheckIfExistInTimeHolder(string timeName)
    {
        var existingHolder = savedPlayerProperties.timeHolder.FirstOrDefault(cond => cond.timeName == timeName);
        if (existingHolder != null)
        {
            return true;
        }
        return false;
    }

    public string GetValueFromKeyTimeHodler(string timeName)
    {
        return savedPlayerProperties.timeHolder.First(cond => cond.timeName == timeName).time;
    }

    public List<TimeHolder> GetTimeHodler()
    {
        return savedPlayerProperties.timeHolder;
    }
    public int PlaneDamage
    {
        get
        {
            return CheckpointInformation.planeDamage;
        }
        set
        {
            Debug.Log("Set " + value);
            CheckpointInformation.planeDamage = value;
            saveGameRequested = true;
        }
    }

    public bool FirstTimeFire
    {
        get
        {
            return savedPlayerProperties.firstTimeFire;
        }
        set
        {
            savedPlayerProperties.firstTimeFire = value;
        }
    }
}

[System.Serializable]
public class SavedGameProperties
{
    public bool rateSeen = false;
    public List<FreeCoinsCategory> freeCoinsGived = new List<FreeCoinsCategory>();
    public SettingsProperties settings;
    public int numberOfGameEnteries = 0;
    public bool playerRate = false;
    public bool adsFree = false;
    public int newPlaneShow = 0;
    public bool subscription = false;
}

[System.Serializable]
public class SavedPlayerProperties
{
    public int numberOfGameEnteriesToShowSpecialOffer = 0;
    public int totalDollars = 0;
    public int totalCoins = 150;
    public int totalXp = 0;
    public int allTimeCoins = 0;
    public int allTimeDollars = 0;
    public int jobsDone = 0;
    public float flewDistance = 0.0f;
    public long gameTime = 0;
    public double realGameTime = 0;
    public bool shareOnFacebook = false;

    public string selectedPlane;
    public string currentAirport;
    public List<MyPlane> owenedPlanes = new List<MyPlane>();

    public bool firstTimeFire = false;

    public CheckpointInformation checkpointInformation = new CheckpointInformation();
    public List<TimeHolder> timeHolder = new List<TimeHolder>();

    public List<ShowOneTime> showOneTime = new List<ShowOneTime>();
}

[System.Serializable]
public class CheckpointInformation
{
    //CheckpointInformation
    public int tileIIndex;
    public int tileJIndex;
    public SerializableTransform planeTransform = new SerializableTransform();
    public float accPercent;

    public bool engineOn;  //TakeOff plane restore
    public bool lightsOn;  //TakeOff plane restore
    public bool seatBeltOn;  //TakeOff plane restore

    public float RPM;  //TakeOff plane restore
    public Vector3 velocityForward = Vector3.zero;

    public bool landingGear = true;     //TakeOff plane restore
    //AIRPORTS
    public string destinationAirport;
    public string selectMissionAirport;
    public int prize;
    public int missionDistance;
    public int missionXP;
    public int bonusXP;

    public LandingType landingType;
    public WeatherProperties weatherProperties = new WeatherProperties();

    public bool haveSpeedFactor;
    public bool readyForTakeOff;
    public List<Vector3> pathPoints;
    public int windSpeed;
    public int windAngle;
    public int planeDamage;
    public string currentAirport;
}

[System.Serializable]
public class TimeHolder
{
    public string timeName;
    public string time;
    public string expireTime;

    public TimeHolder(string timeName, string time, string expireTime)
    {
        this.timeName = timeName;
        this.time = time;
        this.expireTime = expireTime;
    }
}

[System.Serializable]
public class MyPlane
{
    public PlaneName name;
    public UpgradeVisual upgradeVisual;

    public MyPlane(PlaneName _name, UpgradeVisual _upgradeVisual)
    {
        name = _name;
        upgradeVisual = _upgradeVisual;
    }
}

[Serializable]
public class CustomColor
{
    public float r;
    public float g;
    public float b;
    public float a;

    public CustomColor(float _r, float _g, float _b, float _a)
    {
        r = _r;
        g = _g;
        b = _b;
        a = _a;
    }
}

/*
 * Offers job missions from the current airport and starts the chosen one. The offers live in
 * GameStatus.missionInfo. When that list is empty, Start fills it with every other airport within
 * an XP-based range, trims it at random to a level-based count, and builds one card per entry;
 * otherwise the stored list is shown again. Picking a card saves the mission and sets XP, route,
 * weather, service points and a possible damage event. Closing then starts either a tutorial step
 * or the take-off sequence.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SelectMissionPopup : GenericPopup
{
    AirportProperties airportProperties;
    AirportSettings currentAirport;

    [SerializeField]
    RectTransform missionHolder;
    [SerializeField]
    GameObject missionElement;
    [SerializeField]
    Text jobsText;
    [SerializeField]
    GameObject closeButton;
    /// <summary>
    /// Number of cards kept after trimming; Start sets it to 4 up to level 10, 8 up to level 20 and
    /// 12 above.
    /// </summary>
    int maxNumberOfMission = 4;

    public override void Start()
    {
        base.Start();

        // The first time, the close button is hidden, so a mission has to be picked.
        if (GameStatus.CanShow(ShowOneTime.CloseButtonSelectmission))
        {
            GameStatus.MarkAsSeen(ShowOneTime.CloseButtonSelectmission);
            closeButton.SetActive(false);
        }

        if (GameStatus.GetUserXPLevel <= 10)
            maxNumberOfMission = 4;
        else if (GameStatus.GetUserXPLevel > 10 && GameStatus.GetUserXPLevel <= 20)
            maxNumberOfMission = 8;
        else
            maxNumberOfMission = 12;

        jobsText.text = TextLoaderManager.GetText(TextIds.Jobs.ToString());
        // Missions are generated only when none are stored, so reopening the popup shows the same
        // offers rather than a new draw.
        if (GameStatus.missionInfo.Count < 1)
        {
            airportProperties = Resources.Load<AirportProperties>("AirportsProperties");
            // First throws if the current airport is missing from the list.
            currentAirport = airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());
            CalcuteDistances();
        }
        else
            PopulateMissionList();
    }

    void PopulateMissionList()
    {
        ClearMissions();
        SetScroolRectDimmension();
        for (int i = 0; i < GameStatus.missionInfo.Count; i++)
        {
            GameObject go = Instantiate(missionElement);
            go.transform.SetParent(missionElement.transform.parent, false);
            go.SetActive(true);
            go.GetComponent<MissionProperties>().Initialize(GameStatus.missionInfo[i]);
        }
    }

    /// <summary>
    /// Widens the holder for n cards: twice the left padding, plus n card widths, plus n-1
    /// spacings. For 3 cards 200 wide, spacing 20 and left padding 10, that is 20 + 600 + 40 = 660,
    /// added to the holder's current width.
    /// </summary>
    void SetScroolRectDimmension()
    {
        float widthElement = missionElement.GetComponent<RectTransform>().rect.width;
        float spacing = missionHolder.GetComponent<HorizontalLayoutGroup>().spacing;
        float padding = missionHolder.GetComponent<HorizontalLayoutGroup>().padding.left * 2;
        float widthMissionHolder = padding + widthElement * GameStatus.missionInfo.Count + spacing * (GameStatus.missionInfo.Count - 1);
        missionHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(missionHolder.GetComponent<RectTransform>().sizeDelta.x + widthMissionHolder, missionHolder.GetComponent<RectTransform>().sizeDelta.y);
    }

    void ClearMissions()
    {

        // Only active children are destroyed, so an inactive child such as a hidden template
        // stays.
        for (int i = 0; i < missionHolder.childCount; i++)
        {
            if (missionHolder.GetChild(i).gameObject.activeSelf)
                Destroy(missionHolder.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Mission range is a base plus a step per XP level, so level 3 gives 4500 + 1500 = 6000.
    /// </summary>
    float minRange = 4500f;
    float rangePerLevel = 500f;
    void CalcuteDistances()
    {
        float maxDistance = 0f;

        // While the TutorialSkipTime tip is still unseen, the range is fixed at 1500.
        if (GameStatus.CanShow(ShowOneTime.TutorialSkipTime))
            maxDistance = 1500f;
        else
            maxDistance = minRange + rangePerLevel * GameStatus.GetUserXPLevel;

        for (int i = 0; i < airportProperties.airportList.Count; i++)
        {
            MissionInfo info = new MissionInfo();
            if (airportProperties.airportList[i].airportName != currentAirport.airportName)
            {
                info.distance = CalculateDistance(airportProperties.airportList[i]);
                if (info.distance <= maxDistance)
                {
                    // Airport names must match AirportsEnum names, or Enum.Parse throws.
                    info.airportName = (AirportsEnum)System.Enum.Parse(typeof(AirportsEnum), airportProperties.airportList[i].airportName);
                    info.prize = PrizeManager.GetPrize(info.distance, GameStatus.SelectedPlane);
                    GameStatus.missionInfo.Add(info);
                }
            }
        }
        // Trimming before display keeps the card count within maxNumberOfMission.
        SortMissionList();
        PopulateMissionList();
    }

    /// <summary>
    /// Takes the Vector3 distance from the current airport's local position to the point
    /// airport.GetDistance returns for the current tile indices. It multiplies that by
    /// EarthDistance's coefficient for both tile rows and latitudes, then divides by 1000.
    /// </summary>
    float CalculateDistance(AirportSettings airport)
    {
        float distance = 0f;
        Vector3 airportPos = airport.GetDistance(currentAirport.tileIIndex, currentAirport.tileJIndex);
        distance = Vector3.Distance(currentAirport.airportLocalPosition, airportPos) * EarthDistance.GetEarthCoefficient(currentAirport.tileJIndex, currentAirport.airportLatitude, airport.tileJIndex, airport.airportLatitude);
        return distance/ 1000;
    }

    /// <summary>
    /// Removes random entries until at most maxNumberOfMission remain; the kept entries stay in
    /// order and no sorting happens.
    /// </summary>
    void SortMissionList()
    {
        while (GameStatus.missionInfo.Count > maxNumberOfMission)
        {
            GameStatus.missionInfo.RemoveAt(UnityEngine.Random.Range(0, GameStatus.missionInfo.Count));
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
        // Cards are matched by name, so card objects must contain AirportButton in their name.
        if (button.name.Contains("AirportButton"))
        {
            MissionInfo info = button.transform.GetComponent<MissionProperties>().GetMissionInfo();
            GameStatus.CheckpointInformation.selectMissionAirport = GameStatus.GetCurrentAirport();
            // Passengers range from 2 to 100 and cargo from 0 to 180, as the integer upper bound
            // is exclusive.
            int passengerNo = UnityEngine.Random.Range(2, 101);
            int cargoNo = UnityEngine.Random.Range(0, 181);
            // Range(0, 2) is 0 or 1, so (x - 0.5) * 2 is -1 or 1, giving the cargo a random sign.
            GameStatus.SaveMission(true, info.airportName, info.prize, (int)info.distance, passengerNo, (int)(((UnityEngine.Random.Range(0, 2) - 0.5f) * 2f) * cargoNo));
            // Both XP amounts are a tenth of the distance, so 1234.5 gives 123.
            Singleton<XPManager>.Instance.BonusXP = (int)(info.distance / 10);
            Singleton<XPManager>.Instance.MissionXP = (int)(info.distance / 10);
            Singleton<LevelManager>.Instance.controlTower.UpdateRequired(Singleton<LevelManager>.Instance.radarManager, GameStatus.GetPathToDestination());
            Singleton<LevelManager>.Instance.ResetTraveledDistance();
            // A value of 2 out of 0..2 sets weather, a one-in-three chance; 0 and 1 set fog.
            int changeWeather = UnityEngine.Random.Range(0, 3);
            if (changeWeather == 2)
                Singleton<LevelManager>.Instance.SetWeatherOnDestinationAirport();
            else
                Singleton<LevelManager>.Instance.SetFogOnDestinationAirport();
            GameStatus.SaveGameStatus();
            ClosePopup();
            ServicesPoints.TriggerHideServicePointEvent(ServicesPointType.SelectMission);
            ServicesPoints.TriggerActivateServicePointEvent(ServicesPointType.MissionComplete);
            ServicesPoints.TriggerActivateServicePointEvent(ServicesPointType.TakeOff);
            ServicesPoints.TriggerRefreshServicePointEvent();
            Singleton<LevelManager>.Instance.ResetPlayerPosition();

            // After more than four jobs, damage is armed with a one-in-three chance until it first
            // happens, then with a one-in-ten chance.
            if(GameStatus.JobsDone>4)
            {
                int chanceCreateProblem;
                if(!GameStatus.FirstTimeFire)
                    chanceCreateProblem = UnityEngine.Random.Range(0, 3);
                else
                    chanceCreateProblem = UnityEngine.Random.Range(0, 10);
                if(chanceCreateProblem == 1)
                {
                    Singleton<LevelManager>.Instance.possibleDamage = true;
                    GameStatus.FirstTimeFire = true;
                }
            }
        }
    }

    /// <summary>
    /// After closing, the TutorialGotoTakeOff popup is shown once under the same parent. Otherwise,
    /// with a mission active, the seat belt, blinking light and take-off sounds start.
    /// </summary>
    public override void DestroyPopup()
    {
        base.DestroyPopup();
        if (GameStatus.CanShow(ShowOneTime.TutorialGotoTakeOff))
        {
            Debug.Log("TutorialGotoTakeOff");
            AssetsLoader.Load(PopupNames.TutorialGotoTakeOff.ToString(), parent);
            GameStatus.MarkAsSeen(ShowOneTime.TutorialGotoTakeOff);
        }
        else if (GameStatus.ActiveMission)
        {
            Singleton<LevelManager>.Instance.PutYourSeatBelt();
            Singleton<LevelManager>.Instance.inGameInterface.StartBlinking(ClippingType.SeatBeltBlinking);
            Singleton<LevelManager>.Instance.StartTakeOffSounds();
        }
    }
}

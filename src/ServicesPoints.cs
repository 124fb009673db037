/*
 * Controls one airport service point: mission select, mission complete or take-off. It shows or
 * hides the point from the game's mission state. While enabled, it polls whether the plane has
 * reached the point and then stops the plane, finishes the level, opens mission selection or marks
 * take-off readiness. Points talk to each other through three static events. Each instance
 * subscribes in Start and unsubscribes in OnDestroy, so a point hidden with SetActive(false) still
 * hears the events that can show it again. The airport a point belongs to comes from its object
 * name.
 */
using System.Collections;
using UnityEngine;

public class ServicesPoints : MonoBehaviour
{
    public delegate void ActivateServicePoint(ServicesPointType _type);
    public delegate void HideServicePoint(ServicesPointType _type);
    public delegate void RefreshServicePoint();

    private GameStatusTracker gameStatus;
    /// <summary>
    /// Fetched from GameManager on first use and then cached.
    /// </summary>
    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    /// <summary>
    /// Every subscribed point receives each event and filters it by its own type.
    /// </summary>
    public static event ActivateServicePoint onActivateServicePoint;
    public static void TriggerActivateServicePointEvent(ServicesPointType _type)
    {
        if (onActivateServicePoint != null) onActivateServicePoint(_type);
    }

    public static event HideServicePoint onHideServicePoint;
    public static void TriggerHideServicePointEvent(ServicesPointType _type)
    {
        if (onHideServicePoint != null) onHideServicePoint(_type);
    }

    public static event RefreshServicePoint onRefreshServicePoint;
    public static void TriggerRefreshServicePointEvent()
    {
        if (onRefreshServicePoint != null) onRefreshServicePoint();
    }


    [SerializeField] private ServicesPointType type;

    private string currentAirport;
    /// <summary>
    /// Set when this point's action fires and cleared when the plane leaves, so the action runs
    /// once per arrival rather than on every poll.
    /// </summary>
    private bool wasActive;
    private bool areInPoint;

    // Use this for initialization
    void Start()
    {
        onActivateServicePoint += ServicesPoints_onActivateServicePoint;
        onHideServicePoint += ServicesPoints_onHideServicePoint;
        onRefreshServicePoint += InitializePoint;
        InitializePoint();
    }
    private void OnEnable()
    {
        // The coroutine is started and stopped by name. Disabling the object, as InitializePoint
        // and the hide event both can, ends polling until the object is enabled again.
        StartCoroutine("AreInPoint");
    }
    private void OnDisable()
    {
        StopCoroutine("AreInPoint");
    }

    public void InitializePoint()
    {
        // The third underscore-separated part of the name is the airport; for example, "X_Y_Z"
        // gives "Z". Names with fewer than two underscores throw here.
        currentAirport = gameObject.name.Split('_')[2];

        if (type == ServicesPointType.MissionComplete)
        {
            // MissionComplete is only hidden here, never shown; the activate event shows it at the
            // destination airport.
            if (GameStatus.GetDestinationAirport() != currentAirport || GameStatus.ActiveMission == false)
            {
                gameObject.SetActive(false);
            }
        }

        if (type == ServicesPointType.SelectMission)
        {
            if (GameStatus.ActiveMission == true)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }

        }

        if (type == ServicesPointType.TakeOff)
        {
            // Take-off shows only during a mission whose destination is another airport.
            if (GameStatus.ActiveMission == true && GameStatus.GetDestinationAirport() != currentAirport)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

    }

    IEnumerator AreInPoint()
    {
        while (true)
        {
            areInPoint = CheckIfPlaneAreInPoint();

            // Points at other airports do nothing, and wasActive is cleared only while the plane
            // is at this point's airport.
            if (GameStatus.GetCurrentAirport() == currentAirport)
            {
                if (areInPoint == true)
                {
                    if (wasActive == false)
                    {
                        switch (type)
                        {
                            case ServicesPointType.MissionComplete:
                                wasActive = true;
                                Singleton<LevelManager>.Instance.planeEngine.StopPlane();
                                LevelManager.TriggerLevelCompleteEvent();
                                break;
                            case ServicesPointType.SelectMission:
                                wasActive = true;
                                Singleton<LevelManager>.Instance.planeEngine.StopPlane();
                                Singleton<LevelManager>.Instance.inGameInterface.SelectMission();
                                break;
                            case ServicesPointType.TakeOff:
                                wasActive = true;
                                Singleton<LevelManager>.Instance.FindingPath(false);
                                Singleton<LevelManager>.Instance.ReadyForTakeOff = true;

                                // The take-off tutorial appears once: the game pauses, the popup
                                // loads into the in-game interface and the flag is marked seen.
                                if (GameStatus.CanShow(ShowOneTime.TutorialTakeOff) == true)
                                {
                                    Singleton<LevelManager>.Instance.GamePause();
                                    Singleton<GameManager>.Instance.AssetsLoader.Load(PopupNames.TutorialTakeOff.ToString(), Singleton<LevelManager>.Instance.inGameInterface);
                                    GameStatus.MarkAsSeen(ShowOneTime.TutorialTakeOff);
                                }

                                // Hides every take-off point, this one included, which disables it
                                // and ends this coroutine.
                                TriggerHideServicePointEvent(ServicesPointType.TakeOff);
                                break;
                        }
                    }
                }
                else
                {
                    wasActive = false;
                }
            }

            // Polls about three times a second rather than every frame.
            yield return new WaitForSeconds(0.3f);
        }
    }

    private bool CheckIfPlaneAreInPoint()
    {
        // A zero plane position counts as no plane present. Otherwise the point counts as reached
        // within 2 units of the position GetPlaneLocalPosition returns.
        if(Singleton<LevelManager>.Instance.GetPlaneLocalPosition()==Vector3.zero)
        {
            return false;
        }
        if (Vector3.Distance(gameObject.transform.position, Singleton<LevelManager>.Instance.GetPlaneLocalPosition()) <= 2f)
        {
            return true;
        }
        return false;
    }

    private void ServicesPoints_onHideServicePoint(ServicesPointType _type)
    {
        if (type == _type)
        {
            gameObject.SetActive(false);
        }
    }

    private void ServicesPoints_onActivateServicePoint(ServicesPointType _type)
    {
        if (_type == ServicesPointType.SelectMission || _type == ServicesPointType.TakeOff)
        {
            if (type == _type)
            {
                gameObject.SetActive(true);
            }
        }
        else if (_type == ServicesPointType.MissionComplete)
        {
            if (type == _type)
            {
                // MissionComplete appears only at the destination airport, while SelectMission and
                // TakeOff appear at any point of their type.
                if (GameStatus.GetDestinationAirport() == currentAirport)
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }

    private void OnDestroy()
    {
        onActivateServicePoint -= ServicesPoints_onActivateServicePoint;
        onHideServicePoint -= ServicesPoints_onHideServicePoint;
        onRefreshServicePoint -= InitializePoint;
    }
}

/*
 * Tracks the plane on a map that wraps east to west, and uses that position to drive a radar
 * display and report distance, bearing and latitude. Initialize must run first: it loads airport
 * data, builds a latitude table sorted by map position, sets up path finding and starts
 * RefreshRadar repeating every 0.1 seconds. RefreshRadar recomputes the destination's radar info
 * and distance from positions set through SetPointPosition and SetDestinationPosition.
 * UpdateRadar, called from outside, spins the sweep and places the destination sign. Distances
 * compare a direct path with one wrapped across the east-west seam, take the shorter, scale it by
 * an EarthDistance coefficient and divide by 1000.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Pairs an airport's position along the map's j axis with its latitude; GetPlaneLatitude
/// interpolates between two of these.
/// </summary>
[System.Serializable]
public class AirportsOnLatitude  {
    public string name;
    /// <summary>
    /// Map coordinate along j (tile index times jMapStep plus local z), not a Unity y value.
    /// </summary>
    public float positionY;
    public float latitude;

    public AirportsOnLatitude(string _name, float _positionY, float _latitude)
    {
        name = _name;
        positionY = _positionY;
        latitude = _latitude;
	}
}

public class RadarManager : MonoBehaviour {
    private GameStatusTracker gameStatus;    
    /// <summary>
    /// Fetched from the GameManager singleton on first use and cached; later reads reuse the same
    /// tracker.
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

    [SerializeField]
    private Transform destinationAirportOnRadar;
    [SerializeField]
    private RectTransform destinationAirportSignOnRadar;
    [SerializeField]
    private RectTransform destinationAirportLineOnRadar;
    [SerializeField]
    private Transform radarDetector;
    [SerializeField]
    private Transform runwayDirectionObj;
    private AirportProperties airportProperties;
    private AirportSettings currentAirport;
    private AirportSettings destinationAirport;
    private AsyncLoadManager asyncLoadManager;
    /// <summary>
    /// Current tile indices, wrapped by SetCurrentPosition into the range from zero to the map
    /// length minus one.
    /// </summary>
    private int currentITile = 0;
    private int currentJTile = 0;
    /// <summary>
    /// Last result of CalculateDestinationInfo, rewritten on each refresh and read by the sign
    /// placement and the angle getter.
    /// </summary>
    private RadarInfo destinationRadarInfo;
    /// <summary>
    /// Sorted by positionY in Initialize; the latitude lookup depends on that order.
    /// </summary>
    private List<AirportsOnLatitude> airportsOnLatitude;
    /// <summary>
    /// Full map length along j, set in Initialize and used to wrap the plane's j coordinate.
    /// </summary>
    private float mapLengthOnJ;
    internal PathFinding pathfindingManager;

    [System.Serializable]
    public struct RadarInfo
    {
        public string targetName;
        public float distanceToTarget;
        public float angleToTarget;
        public float angleToRunway;
    }

    public delegate void DestinationChanged();
    /// <summary>
    /// Static, so any caller can signal a new destination without holding a reference; Initialize
    /// subscribes ChangeDestination and OnDestroy removes it.
    /// </summary>
    public static event DestinationChanged onDestinationChanged;
    /// <summary>
    /// Radar range in the same units as distanceToDestination; beyond it the sign is pinned to the
    /// rim.
    /// </summary>
    private float distanceToBeOnRadar = 100.0f;
    private float timeToRefreshRadar = 0.1f;
    
    /// <summary>
    /// Both start at Vector3.zero and are set from outside; destinationPosition feeds the distance,
    /// pointPosition the bearing and radar info.
    /// </summary>
    private Vector3 destinationPosition;
    private Vector3 pointPosition;
    private float distanceToDestination;
    private float maxDistOnRadar;



    public static void TriggerDestinationChangedEvent()
    {
        // The null check avoids an exception when nothing has subscribed yet.
        if (onDestinationChanged != null)
        {
            onDestinationChanged();
        }
    }

    public void Initialize(AsyncLoadManager _man)
    {
        mapLengthOnJ = AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength;
        asyncLoadManager = _man;
        airportProperties = Resources.Load<AirportProperties>("AirportsProperties");
        // First throws if no airport in the list matches the saved current airport name.
        currentAirport = airportProperties.airportList.First((cond) => cond.airportName == GameStatus.GetCurrentAirport());
        // RefreshRadar is looked up by its name string, so renaming that method silently stops the
        // refresh.
        InvokeRepeating("RefreshRadar", 0.0f, timeToRefreshRadar);
        ShowAirTargets(false);
        // The destination is loaded directly here because the subscription below only catches
        // later changes.
        ChangeDestination();

        onDestinationChanged += ChangeDestination;
        airportsOnLatitude = new List<AirportsOnLatitude>();


        for (int i=0; i < airportProperties.airportList.Count; i++)
        {
            // Each airport's j position is its tile index times jMapStep plus its local z offset.
            airportsOnLatitude.Add(new AirportsOnLatitude(
                airportProperties.airportList[i].airportName,
                airportProperties.airportList[i].tileJIndex * AsyncLoadManager.jMapStep + airportProperties.airportList[i].airportLocalPosition.z,
                airportProperties.airportList[i].airportLatitude));
		}

        // Ascending order lets GetPlaneLatitude take the first entry at or above the plane and the
        // last entry below it.
        airportsOnLatitude = airportsOnLatitude.OrderBy((cond) => cond.positionY).ToList();

        pathfindingManager = gameObject.AddComponent<PathFinding>();
        pathfindingManager.Initialize();

        // The guidance points object is found by a name built from the prefab and airport name; if
        // it doesn't exist, path finding gets no point list.
        GameObject pointsObject = GameObject.Find(currentAirport.airportPrefab + "_GuidancePoints(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName);
        if (pointsObject != null)
        {
            pathfindingManager.SetPointsList(pointsObject.transform);
        }

        // On the ground, guides the plane to mission selection when no mission is active, to
        // mission completion once the plane is at the destination, or to take-off when it isn't
        // ready yet; in the air nothing is started.
        if (Singleton<LevelManager>.Instance.PlaneIsGrounded())
        {
            if (!GameStatus.ActiveMission)
            {
                Debug.Log("SELECT MISSION 1");
                pathfindingManager.NavigateTo(Singleton<LevelManager>.Instance.GetPlaneTransform(), ServicesPointType.SelectMission);
			}
            else if (GameStatus.GetDestinationAirport() == GameStatus.GetCurrentAirport())
            {
                pathfindingManager.NavigateTo(Singleton<LevelManager>.Instance.GetPlaneTransform(), ServicesPointType.MissionComplete);
			}
            else if (!Singleton<LevelManager>.Instance.ReadyForTakeOff)
            {
                pathfindingManager.NavigateTo(Singleton<LevelManager>.Instance.GetPlaneTransform(), ServicesPointType.TakeOff);
            }
        }
	}

    private void ChangeDestination()
    {
        // An empty destination name yields a default AirportSettings, so later reads get default
        // fields; a non-empty name with no matching airport makes First throw.
        if (!string.IsNullOrEmpty(GameStatus.GetDestinationAirport()))
        {
            destinationAirport = airportProperties.airportList.First((cond) => cond.airportName == GameStatus.GetDestinationAirport());
        }
        else
        {
            destinationAirport = new AirportSettings();
        }
        
        // Also copies the checkpoint's take-off readiness to the level.
        Singleton<LevelManager>.Instance.ReadyForTakeOff = GameStatus.CheckpointInformation.readyForTakeOff;
        
    }

    public string GetDistanceToDestination()
    {          
        // Returns "-" when there is no mission, the plane is grounded or no target is known.
        // Otherwise it returns the first three characters of the target name, which Substring
        // requires to exist, plus the converted distance with no decimals and its unit.
        if (!GameStatus.ActiveMission || Singleton<LevelManager>.Instance.PlaneIsGrounded() || string.IsNullOrEmpty(destinationRadarInfo.targetName))
        {
            return "-";
        }
            return destinationRadarInfo.targetName.Substring(0, 3) + ": " + GeneralFunctions.GetDistance(distanceToDestination).ToString("N0")  +  GeneralFunctions.GetDistanceUnit();      
    }

    public void SetPointPosition(Vector3 _point)
    {
        pointPosition = _point;
    }

    public void SetDestinationPosition(Vector3 _destination)
    {
        destinationPosition = _destination;
    }

    /// <summary>
    /// Runs every timeToRefreshRadar seconds through InvokeRepeating.
    /// </summary>
    private void RefreshRadar()
    {
        SetCurrentPosition();
        destinationRadarInfo = CalculateDestinationInfo(pointPosition);
        if (GameStatus.ActiveMission)
        {
            distanceToDestination = CalculateDestinationDistance(destinationPosition);
        }
        else
        {
            // Without a mission the distance is fixed at 1000, above the 100 radar range.
            distanceToDestination = 1000.0f;
        }
        // When the current airport changes, the method reloads it. If its guidance points exist,
        // it hands them to path finding, switches path finding on in the level, stops the landing
        // wind sound and hides help.
        if (currentAirport.airportName != GameStatus.GetCurrentAirport())
        {
            currentAirport = airportProperties.airportList.First((cond) => cond.airportName == GameStatus.GetCurrentAirport());
            GameObject pointsObject = GameObject.Find(currentAirport.airportPrefab + "_GuidancePoints(Clone)_" + currentAirport.airportPrefab + "_" + currentAirport.airportName);
            if (pointsObject != null)
            {
                pathfindingManager.SetPointsList(pointsObject.transform);
                Singleton<LevelManager>.Instance.FindingPath(true);
                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.LandingWind);
                Singleton<LevelManager>.Instance.DeactivateHelp();
            }
        }

    }

    public void UpdateRadar()
    {
        // Turns the sweep 120 degrees per second, one full turn every 3 seconds; because it scales
        // by Time.deltaTime, it expects to be called every frame.
        radarDetector.localEulerAngles += new Vector3(0, 0, 360 * Time.deltaTime / 3.0f);
        UpdateAirTargets();
    }

    private void UpdateAirTargets()
    {
        // In the air the sign follows the mission state; on the ground it is hidden, and the
        // active check avoids repeated SetActive calls.
        if (!Singleton<LevelManager>.Instance.PlaneIsGrounded())
        {
            SetDestinationSignOnRadar(destinationRadarInfo, GameStatus.ActiveMission);
        }
        else if (destinationAirportOnRadar.gameObject.activeInHierarchy)
        {
            destinationAirportOnRadar.gameObject.SetActive(false);
        }
    }

    private void ShowAirTargets(bool val)
    {
        destinationAirportOnRadar.gameObject.SetActive(val);
    }

    private void SetCurrentPosition()
    {
		// The C# remainder keeps the sign of the index, so negative results are shifted up: with
		// length 10, index -13 gives -3 and then 7.
		currentITile = (asyncLoadManager.GetCurrentIIndex()) % AsyncLoadManager.iMapLength;
        currentJTile = (asyncLoadManager.GetCurrentJIndex()) % AsyncLoadManager.jMapLength;

        if (currentITile < 0)
        {
            currentITile = AsyncLoadManager.iMapLength - Mathf.Abs(currentITile);
        }
        if (currentJTile < 0)
        {
            currentJTile = AsyncLoadManager.jMapLength - Mathf.Abs(currentJTile);
        }
    }

    public float GetPlaneLatitude()
    {
		
		// The plane's j coordinate is the start tile's offset minus the tile holder's shift plus
		// the plane's local z, then wrapped into the map length.
		float planePos = asyncLoadManager.GetStartJIndex() * AsyncLoadManager.jMapStep - asyncLoadManager.GetTileHolderPosition().z + Singleton<LevelManager>.Instance.GetPlaneLocalPosition().z;
		if (planePos < 0)
        {
			// For a map length of 1000, -250 becomes 750.
			planePos = mapLengthOnJ + planePos % mapLengthOnJ;
		}
		if (planePos > mapLengthOnJ)
        {
			planePos = planePos % mapLengthOnJ;
		}
		// Picks the nearest airports above and below; a missing one falls back to a pole entry at
		// the top or bottom of the map.
		AirportsOnLatitude upLatitude = airportsOnLatitude.FirstOrDefault((cond) => cond.positionY >= planePos);
		AirportsOnLatitude downLatitude = airportsOnLatitude.LastOrDefault((cond) => cond.positionY < planePos);
        if (upLatitude == null)
        {
            upLatitude = new AirportsOnLatitude("North Pole", AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength, 90f);
        }
        if (downLatitude == null)
        {
            downLatitude = new AirportsOnLatitude("South Pole", 0f, 90f);
        }

        // Linear interpolation: airports at 200 with latitude 10 and at 600 with latitude 30 give
        // 0.05 per unit, so a plane at 400 gets latitude 20.
        float latitudePerUnit = (upLatitude.latitude - downLatitude.latitude) / (upLatitude.positionY - downLatitude.positionY);

        return downLatitude.latitude + (planePos - downLatitude.positionY) * latitudePerUnit;
    }

	/// <summary>
	/// Uses the same position formula as GetPlaneLatitude on both axes, each wrapped into the range
	/// from 0 to the map size; y is always 0.
	/// </summary>
	public Vector3 CalculatePlanePosition()
    {        
        Vector3 planeLocalPosition = Singleton<LevelManager>.Instance.GetPlaneLocalPosition();

		float start_i = asyncLoadManager.GetStartIIndex() * AsyncLoadManager.iMapStep - asyncLoadManager.GetTileHolderPosition().x + planeLocalPosition.x;
		float start_j = asyncLoadManager.GetStartJIndex() * AsyncLoadManager.jMapStep - asyncLoadManager.GetTileHolderPosition().z + planeLocalPosition.z;
        if (start_i < 0)
        {
            start_i = AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength + start_i % (AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength);
        }
        if (start_i > AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength)
        {
            start_i = start_i % (AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength);
        }
        if (start_j < 0)
        {
            start_j = AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength + start_j % (AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength);
        }
        if (start_j > AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength)
        {
            start_j = start_j % (AsyncLoadManager.jMapStep * AsyncLoadManager.jMapLength);
        }
        return new Vector3(start_i, 0, start_j);
    }

    /// <summary>
    /// Absolute map position of an airport: its tile index times the step plus its local offset,
    /// with y set to 0.
    /// </summary>
    public Vector3 CalculateAirportMapPosition(AirportSettings airport)
    {
        float airport_i = airport.tileIIndex * AsyncLoadManager.iMapStep + airport.airportLocalPosition.x;
        float airport_j = airport.tileJIndex * AsyncLoadManager.jMapStep + airport.airportLocalPosition.z;
        return new Vector3(airport_i, 0, airport_j);
    }

    /// <summary>
    /// Like CalculateAirportMapPosition, but a given point inside the airport's tile replaces the
    /// airport's own offset.
    /// </summary>
    private Vector3 CalculateAirportPointPosition(AirportSettings airport,Vector3 point)
    {
        float airport_i = airport.tileIIndex * AsyncLoadManager.iMapStep + point.x;
        float airport_j = airport.tileJIndex * AsyncLoadManager.jMapStep + point.z;
        return new Vector3(airport_i, 0, airport_j);
    }

    public float CalculateDistanceBetweenPlaneAndAirport(AirportSettings airport)
    {
        Vector3 planePosition = CalculatePlanePosition();
        Vector3 airportPosition = CalculateAirportMapPosition(airport);
        float directDistance = Vector3.Distance(planePosition, airportPosition);
        float revertedDistance;
        // The wrapped copy of the airport sits one map width left when the plane is in the western
        // half, and right otherwise. With width 1000, plane x 100 and airport x 900, the direct
        // gap is 800, but the copy at -100 is only 200 away before z is counted.
        if (planePosition.x < AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength / 2f)
        {            
			revertedDistance = Vector3.Distance(planePosition, new Vector3(airportPosition.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength,0f, airportPosition.z));
        }
        else
        {
			revertedDistance = Vector3.Distance(planePosition, new Vector3(airportPosition.x + AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength,0f, airportPosition.z));
        }
        
        float realDistance = 0f;
        if (directDistance <= revertedDistance)
        {
            realDistance = directDistance;
        }
        else
        {
            realDistance = revertedDistance;
        }
        

        // The shorter distance is scaled by the EarthDistance coefficient from the plane's j tile
        // and latitude to the airport's, then divided by 1000.
        realDistance *= EarthDistance.GetEarthCoefficient(asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength, GetPlaneLatitude(), airport.tileJIndex, airport.airportLatitude);

        return realDistance / 1000.0f;
    }

	/// <summary>
	/// Applies the same wrap test to any given position, but the coefficient always uses
	/// destinationAirport's tile and latitude, so that field must already be set.
	/// </summary>
	public float CalculateDestinationDistance(Vector3 airportPosition)
	{
		Vector3 planePosition = CalculatePlanePosition();
		float directDistance = Vector3.Distance(planePosition, airportPosition);
		float revertedDistance;
		if (planePosition.x < AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength / 2f)
		{
			revertedDistance = Vector3.Distance(planePosition, new Vector3(airportPosition.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, airportPosition.z));
		}
		else
		{
			revertedDistance = Vector3.Distance(planePosition, new Vector3(airportPosition.x + AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, airportPosition.z));
		}

		if (directDistance <= revertedDistance)
		{
			directDistance *= EarthDistance.GetEarthCoefficient(asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength, GetPlaneLatitude(), destinationAirport.tileJIndex, destinationAirport.airportLatitude);
			return directDistance / 1000.0f;
		}
		else
		{
			revertedDistance *= EarthDistance.GetEarthCoefficient(asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength, GetPlaneLatitude(), destinationAirport.tileJIndex, destinationAirport.airportLatitude);
			return revertedDistance / 1000.0f;
		}
	}

	/// <summary>
	/// The bearing is the signed angle around up from the flattened plane heading to the target, or
	/// to its wrapped copy when that copy is closer. angleToRunway is the plane's y rotation minus
	/// the runway rotation minus 90.
	/// </summary>
	private RadarInfo CalculateDestinationInfo(Vector3 airportPosition)
    {
        RadarInfo info = new RadarInfo();
        Vector3 planePosition = CalculatePlanePosition();
        float planeRotation = Singleton<LevelManager>.Instance.GetPlaneRotationY();
        float directDistance = Vector3.Distance(planePosition, airportPosition);
        float revertedDistance;
        if (planePosition.x < AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength / 2f)
        {
            revertedDistance = Vector3.Distance(planePosition, new Vector3(airportPosition.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, airportPosition.z));
        }
        else
        {
            revertedDistance = Vector3.Distance(planePosition, new Vector3(airportPosition.x + AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, airportPosition.z));
        }
        float angle = 0f;

        Vector3 planeDirection = Singleton<LevelManager>.Instance.GetPlaneForward();
        // Zeroing y keeps climb or dive out of the bearing.
        planeDirection.y = 0f;
        airportPosition.y= 0f;

        if (directDistance <= revertedDistance)
        {
            directDistance *= EarthDistance.GetEarthCoefficient(asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength, GetPlaneLatitude(), destinationAirport.tileJIndex, destinationAirport.airportLatitude);
            info.distanceToTarget = directDistance / 1000.0f;
            angle = Vector3.SignedAngle(planeDirection, (airportPosition - planePosition), Vector3.up);
        }
        else
        {
            revertedDistance *= EarthDistance.GetEarthCoefficient(asyncLoadManager.GetCurrentJIndex() % AsyncLoadManager.jMapLength, GetPlaneLatitude(), destinationAirport.tileJIndex, destinationAirport.airportLatitude);
            info.distanceToTarget = revertedDistance / 1000.0f;

            if (planePosition.x < AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength / 2f)
            {
                angle = Vector3.SignedAngle(planeDirection, (new Vector3(airportPosition.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, airportPosition.z) - planePosition), Vector3.up);
            }
            else {
                    angle = Vector3.SignedAngle(planeDirection, (new Vector3(airportPosition.x + AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, airportPosition.z) - planePosition), Vector3.up);
            }
        }
                

        float angleRunway = planeRotation - destinationAirport.airportRotation - 90f;

        info.angleToTarget = angle;
        info.targetName = destinationAirport.airportName;
        info.angleToRunway = angleRunway;
        return info;
    }


    /// <summary>
    /// Plain distance with no seam wrap, coefficient or scaling; the name comes from currentAirport
    /// rather than the argument.
    /// </summary>
    private RadarInfo CalculateDistanceToGroundTarget(AirportSettings airport, Vector3 pointPosition)
    {
        RadarInfo info = new RadarInfo();
        Vector3 planePosition = CalculatePlanePosition();
        Vector3 airportPosition = CalculateAirportPointPosition(airport, pointPosition);
        float directDistance = Vector3.Distance(planePosition, airportPosition);
        
        Vector3 planeDirection = Singleton<LevelManager>.Instance.GetPlaneForward();
        planeDirection.y = 0f;
        float angle = Vector3.SignedAngle(planeDirection, (airportPosition - planePosition),Vector3.up);
        info.targetName = currentAirport.airportName;
        info.distanceToTarget = directDistance;
        info.angleToTarget = angle;
        return info;
    }

    /// <summary>
    /// directRoute is true when the straight path is not longer than the wrapped one, so a tie
    /// counts as direct. The coefficient uses the two airports' own tiles and latitudes.
    /// </summary>
    public float CalculateDistanceBetweenTwoAirports(AirportSettings firstAirport, AirportSettings secondAirport, out bool directRoute)
    {
        Vector3 firstAirportPosition = CalculateAirportMapPosition(firstAirport);
        Vector3 secondAirportPosition = CalculateAirportMapPosition(secondAirport);
        float directDistance = Vector3.Distance(firstAirportPosition, secondAirportPosition);
        float revertedDistance;
        if (firstAirportPosition.x < AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength / 2f)
        {
            revertedDistance = Vector3.Distance(firstAirportPosition, new Vector3(secondAirportPosition.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, secondAirportPosition.z));
        }
        else
        {
            revertedDistance = Vector3.Distance(firstAirportPosition, new Vector3(secondAirportPosition.x + AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0f, secondAirportPosition.z));
        }
        float realDistance = 0f;
        if (directDistance <= revertedDistance)
        {
            realDistance = directDistance;
            directRoute = true;
        }
        else
        {
            realDistance = revertedDistance;
            directRoute = false;
        }

        realDistance *= EarthDistance.GetEarthCoefficient(firstAirport.tileJIndex, firstAirport.airportLatitude, secondAirport.tileJIndex, secondAirport.airportLatitude);
        realDistance /= 1000.0f;
        return realDistance;
    }

    public float GetAngleToDestination()
    {
        return destinationRadarInfo.angleToTarget;
    }

    private void SetDestinationSignOnRadar(RadarInfo info, bool activeMission)
    {
        // Without a mission the sign is hidden and nothing else is updated.
        if (activeMission)
        {
            destinationAirportOnRadar.gameObject.SetActive(true);
        }
        else
        {
            destinationAirportOnRadar.gameObject.SetActive(false);
            return;
        }
        
        // The runway direction marker shows only for landings that are not ILS.
        if (Singleton<LevelManager>.Instance.LandingTypeProperty != LandingType.ILS)
        {
            runwayDirectionObj.gameObject.SetActive(true);
            runwayDirectionObj.localEulerAngles =new Vector3(runwayDirectionObj.localEulerAngles.x, runwayDirectionObj.localEulerAngles.y, info.angleToRunway);
        }
        else
        {
            runwayDirectionObj.gameObject.SetActive(false);
        }
        
        // Largest offset that keeps the sign inside its parent: half the parent width minus half
        // the sign width, so a 300-wide parent and a 20-wide sign give 140.
        maxDistOnRadar = destinationAirportOnRadar.parent.GetComponent<RectTransform>().rect.width / 2.0f - destinationAirportSignOnRadar.rect.width / 2.0f;       

        // Negated because SignedAngle about up is positive clockwise seen from above, while a
        // positive z rotation turns a UI element counterclockwise.
        destinationAirportOnRadar.localEulerAngles = new Vector3(0, 0, -info.angleToTarget);
        // Within range the offset scales linearly: with a maximum of 140, a distance of 50 out of
        // 100 puts the sign and line at 70; beyond range both stay at the rim.
        if (distanceToDestination > distanceToBeOnRadar)
        {
            destinationAirportSignOnRadar.localPosition = new Vector3(0, maxDistOnRadar, 0);
            destinationAirportLineOnRadar.sizeDelta = new Vector2(destinationAirportLineOnRadar.sizeDelta.x, maxDistOnRadar);
        }
        else
        {
            destinationAirportSignOnRadar.localPosition = new Vector3(0, maxDistOnRadar / distanceToBeOnRadar * distanceToDestination, 0);
            destinationAirportLineOnRadar.sizeDelta = new Vector2(destinationAirportLineOnRadar.sizeDelta.x, maxDistOnRadar / distanceToBeOnRadar * distanceToDestination);
        }

    }
    void OnDestroy()
    {
        // Removing the static handler keeps the event from calling into this destroyed component;
        // CancelInvoke stops the repeating refresh.
        onDestinationChanged -= ChangeDestination;        
        CancelInvoke();
    }
    internal int GetDistanceToDestinationInKm()
    {
        // The cast truncates the last computed distance toward zero.
        return (int)distanceToDestination;
    }
}

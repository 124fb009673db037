/*
 * Builds a list of world-space checkpoints between the mission's origin and destination airports,
 * feeds them to the radar one at a time, and sets the cruise altitude and landing distance from
 * the route length. UpdateRequired must run first: it fills the path, scaleFactor and initialized,
 * which Update then reads each frame. Update drops a checkpoint once the plane reaches or passes
 * it, and each drop schedules ChangeAltitude ten seconds later. The map wraps horizontally, so a
 * non-direct route is split into two straight segments that meet the left and right map edges at
 * the same z.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ControlTower : MonoBehaviour
{

    GameStatusTracker gameStatus;

    /// <summary>
    /// Spacing between generated checkpoints, in route distance units rather than world units.
    /// </summary>
    const int minDistance = 500;
    /// <summary>
    /// Range for the random sideways offset of a checkpoint, also in route distance units.
    /// </summary>
    const int minDeviation = 25;
    const int maxDeviation = 80;

    int cruiseAltitude;
    int maxAltitude;
    int minLandingDistance;

    int unityDistance;

    /// <summary>
    /// Upper cap applied to minLandingDistance before it is converted.
    /// </summary>
    const int maxlandingDistance = 450;

    int nrOfpoints;
    /// <summary>
    /// World units per route distance unit, set by UpdateRequired and read by CreatePath to convert
    /// between the two.
    /// </summary>
    float scaleFactor;
    List<Vector3> pointList;

    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }
    RadarManager radarManager;
    bool initialized = false;
    bool lastPoint = false;

    bool directRoute;

    float mapMargin;
    Vector3 originPoz;

    /// <summary>
    /// Toggled by each ChangeAltitude call so cruise altitude alternates between a random lower
    /// value and the maximum.
    /// </summary>
    bool max = true;
    #region PublicMethods


    public void UpdateRequired(RadarManager radarManager, List<Vector3> pathPoints)
    {
        lastPoint = false;
        this.radarManager = radarManager;
        this.pointList = pathPoints;

        AirportProperties airportProperties = Resources.Load<AirportProperties>("AirportsProperties");
        // First throws if either airport name from the checkpoint information has no entry in the
        // loaded list.
        AirportSettings origin = airportProperties.airportList.First(cond => cond.airportName == GameStatus.CheckpointInformation.selectMissionAirport);
        AirportSettings destination = airportProperties.airportList.First(cond => cond.airportName == GameStatus.CheckpointInformation.destinationAirport);
        originPoz = CalculateAirportPosition(origin);

        int distance = (int)radarManager.CalculateDistanceBetweenTwoAirports(origin, destination, out directRoute);

        // A non-empty incoming list is reused as is, so scaleFactor and unityDistance keep their
        // earlier values.
        if (pointList == null || pointList.Count == 0)
        {
            pointList = new List<Vector3>();

            GameObject orig = new GameObject("ORIGIN");
            orig.transform.position = CalculateAirportPosition(origin);

            GameObject dest = new GameObject("DESTINATION");
            dest.transform.position = CalculateAirportPosition(destination);
            if (directRoute == true)
            {
                unityDistance = (int)Vector3.Distance(orig.transform.position, dest.transform.position);
                scaleFactor = unityDistance / (float)distance;
                CreatePath(orig, dest);
            }
            else
            {
                float angle;
                // Origin in the left half of the map width W = iMapStep * iMapLength: the route
                // leaves through x = 0 and re-enters at x = W, with the destination measured as if
                // shifted one width to the left.
                if (orig.transform.position.x < AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength / 2)
                {
                    GameObject newDest = new GameObject("FAke Destination");
                    newDest.transform.position = CalculateAirportPosition(destination,true);
                    unityDistance = (int)Vector3.Distance(orig.transform.position, newDest.transform.position);
                    Debug.Log("UNITY DISTANCE " + unityDistance);

                    scaleFactor = unityDistance / (float)distance;

                    Debug.Log("Scale Factor:" + scaleFactor);

                    // Angle from +z of the vector from the origin to the shifted destination,
                    // clockwise seen from above. The if below maps negative results into 0..360,
                    // so a westward heading lies near 270.
                    angle = Vector3.SignedAngle(Vector3.forward, new Vector3(dest.transform.position.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0, dest.transform.position.z) - orig.transform.position, Vector3.up);
                    if (angle < 0)
                    {
                        angle = 360 + angle;
                    }

                    Debug.Log("Unghi " + angle + " unghi pt tangenta " + (angle - 270));//https://stackoverflow.com/questions/4237611/how-to-set-a-line-by-passing-a-point-and-its-slope

                    // The line from the origin at that heading crosses x = 0 at this z. For origin
                    // (1000, 2000) and angle 315, tan 45° = 1, so zMargin = 1000 + 2000 = 3000.
                    float zMargin = orig.transform.position.x * Mathf.Tan((angle - 270) * Mathf.Deg2Rad) + orig.transform.position.z;//pentru unghi 270
                    GameObject origin1Margin = new GameObject("ORIGINMARGIN");//pentru unghi 180
                    origin1Margin.transform.position = new Vector3(0, 0, zMargin);
                    GameObject destination2Margin = new GameObject("DESTINATIONMARGIN");
                    destination2Margin.transform.position = new Vector3(AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0, zMargin);

                    // The first segment runs from the origin to the left edge. The second runs
                    // from the matching point on the right edge to the destination.
                    CreatePath(orig, origin1Margin);
                    CreatePath(destination2Margin, dest);

                    Destroy(destination2Margin);
                    Destroy(origin1Margin);
                    Destroy(newDest);
                }
                else
                {
                    // Origin in the right half: the origin is shifted one width left instead, and
                    // the route leaves through x = W and re-enters at x = 0.
                    GameObject newOrig = new GameObject("FAke Origin");
                    newOrig.transform.position = CalculateAirportPosition(origin,true);
                    unityDistance = (int)Vector3.Distance(dest.transform.position, newOrig.transform.position);
                    Debug.Log("UNITY DISTANCE " + unityDistance);

                    scaleFactor = unityDistance / (float)distance;
                
                    Debug.Log("Scale Factor:" + scaleFactor);

                    angle = Vector3.SignedAngle(Vector3.forward, newOrig.transform.position - dest.transform.position, Vector3.up);
                    Debug.Log(angle);

                    if (angle < 0)
                    {
                        angle = 360 + angle;
                    }

                    Debug.Log("Unghi " + angle + " unghi pt tangenta " + (angle - 270));//https://stackoverflow.com/questions/4237611/how-to-set-a-line-by-passing-a-point-and-its-slope
                    // Same edge crossing as the other branch, but measured from the destination
                    // along the line toward the shifted origin.
                    float zMargin = dest.transform.position.x * Mathf.Tan((angle - 270) * Mathf.Deg2Rad) + dest.transform.position.z;//pentru unghi 270

                    GameObject destination1Margin = new GameObject("DestinationMargin");
                    destination1Margin.transform.position = new Vector3(0, 0, zMargin);
                    GameObject origin2Margin = new GameObject("OriginMargin");
                    origin2Margin.transform.position = new Vector3(AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength, 0, zMargin);

                    CreatePath(orig, origin2Margin);
                    CreatePath(destination1Margin, dest);

                    Destroy(destination1Margin);
                    Destroy(origin2Margin);
                    Destroy(newOrig);
                }


            }
            Destroy(orig);
            Destroy(dest);
        }
        // With only the destination left there is no further checkpoint to advance to, so Update
        // stops switching points.
        if (pointList.Count == 1)
            lastPoint = true;
        radarManager.SetPointPosition(pointList[0]);
        radarManager.SetDestinationPosition(pointList[pointList.Count - 1]);

        initialized = true;

        SetCruiseAltitude(distance);
    }

    public List<Vector3> GetPathpoints()
    {
        // Clearing the list here also makes Update return early until a new path is set.
        if (GameStatus.ActiveMission==false)
            pointList = null;
        return pointList;
    }

    public Vector3 GetOriginPozition()
    {
        return originPoz;
    }
    #endregion
    #region LocalMethods

    private void CreatePath(GameObject origin, GameObject destination)
    {
        // Segment length is converted back into route units so the checkpoint count matches the
        // game distance rather than the world size.
        int pathDistance = (int)(Vector3.Distance(origin.transform.position, destination.transform.position) / scaleFactor);
        Vector3 direction = destination.transform.position - origin.transform.position;

        // Integer division drops the remainder. For example, 1700 units gives 3 checkpoints placed
        // 1500, 1000 and 500 units before the segment end, followed by the end point itself.
        nrOfpoints = pathDistance / minDistance;
        for (int i = 0; i < nrOfpoints; i++)
        {
            GameObject point = new GameObject("Point" + i);

            point.transform.position = destination.transform.position;
            // A new GameObject has identity rotation, so this local Translate moves along world
            // axes. The temporary object exists only to do these moves.
            point.transform.Translate(-direction.normalized * (nrOfpoints - i) * minDistance * scaleFactor);
            // Int Random.Range excludes its maximum. The deviation is therefore 0 (no shift), 1 or
            // 2 (opposite sides), and the offset is 25 to 79 units.
            int randomDeviation = Random.Range(0, 3);
            int randomOffset = Random.Range(minDeviation, maxDeviation);
            if (randomDeviation == 1)
            {
                Vector3 sideDirection = Vector3.Cross(direction, Vector3.up).normalized;
                point.transform.Translate(sideDirection * randomOffset * scaleFactor);
                // A shift that would leave the map width is undone, so the point stays on the
                // straight line.
                if (point.transform.position.x < 0 || point.transform.position.x > AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength) {
                    Debug.Log("RESET 1");
                    point.transform.Translate(-sideDirection * randomOffset * scaleFactor);
                }
            }
            if (randomDeviation == 2)
            {
                Vector3 sideDirection =Vector3.Cross(direction, Vector3.up).normalized;
                point.transform.Translate(-sideDirection * randomOffset * scaleFactor);
                if (point.transform.position.x < 0 || point.transform.position.x > AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength)
                {
                    Debug.Log("RESET 2");
                    point.transform.Translate(sideDirection * randomOffset * scaleFactor);
                }
            }
            pointList.Add(point.transform.position);
            Destroy(point);
        }
        // Segment start points are not added, so a split route lists its first segment's edge
        // point and then continues with the second segment's checkpoints.
        pointList.Add(destination.transform.position);
    }

    private void UpdatePointList()
    {
        // Cancels a still-pending ChangeAltitude so only one is ever scheduled.
        CancelInvoke();
        //Remove first position from the points
        pointList.RemoveAt(0);
        //Set the next position on the map
        radarManager.SetPointPosition(pointList[0]);

        //Check if the checkpoint is the last one
        if (pointList.Count == 1)
        {
            lastPoint = true;
        }

        // The Invoke is looked up by method name, so renaming ChangeAltitude silently stops
        // altitude changes.
        Invoke("ChangeAltitude", 10);
    }

    private void ChangeAltitude()
    {
        max = !max;
        if (max == false)
        {
            // Int Random.Range gives a value from maxAltitude - 3000 up to maxAltitude - 1. Since
            // max starts true, the first call picks this lower value.
            cruiseAltitude = Random.Range(maxAltitude - 3000, maxAltitude);
        }
        else
        {
            cruiseAltitude = maxAltitude;
        }
    }

    private void Update()
    {
        if (radarManager == null || pointList == null || pointList.Count < 1)
        {
            return;
        }

        if (initialized)
        {
            if (lastPoint == false)
            {
                Vector3 planePosition = radarManager.CalculatePlanePosition();
                // A checkpoint is dropped when the plane is within 3500 of it. It is also dropped
                // when the plane is within minDistance * 100 of it but already closer to the
                // following checkpoint, meaning it was passed. The second test reads pointList[1],
                // which exists because lastPoint is false only while at least two points remain.
                if (Vector3.Distance(planePosition, pointList[0]) < 3500)
                {
                    UpdatePointList();
                }
                else if (Vector3.Magnitude(planePosition - pointList[0]) < (minDistance * 100) && Vector3.Magnitude(planePosition - pointList[0]) > Vector3.Magnitude(planePosition - pointList[1]))
                {
                    UpdatePointList();
                }
            }
        }
    }

    private Vector3 CalculateAirportPosition(AirportSettings airport, bool reverse = false)
    {
        float x;
        float z;
        if (reverse)
        {
            // Reverse moves x one full map width to the left. For tileIIndex 3, iMapStep 1000,
            // local x 200 and iMapLength 10, this gives 3200 - 10000 = -6800.
            x = airport.tileIIndex * AsyncLoadManager.iMapStep + airport.airportLocalPosition.x - AsyncLoadManager.iMapStep * AsyncLoadManager.iMapLength;
            z = airport.tileJIndex * AsyncLoadManager.jMapStep + airport.airportLocalPosition.z;
        }
        else
        {
            x = airport.tileIIndex * AsyncLoadManager.iMapStep + airport.airportLocalPosition.x;
            z = airport.tileJIndex * AsyncLoadManager.jMapStep + airport.airportLocalPosition.z;
        }
        return new Vector3(x, 0, z);
    }

    private void SetCruiseAltitude(float distance)
    {
        float plane10Miles5k = 500;
        PlaneCharacteristic plane = PlanesCharacteristics.planesCharacteristics.First(cond => cond.planeName == GameStatus.SelectedPlane);
        // The flight length minus 250 is divided by topSpeed / 60 to get a flight time.
        float landingDistance = distance - 250;

        float planeSpeedPerMeter = plane.topSpeed / 60;
        float flightTime = landingDistance / planeSpeedPerMeter;

        // Altitude grows by 500 per time unit and is rounded down to whole hundreds: a flight time
        // of 12.345 gives 6172.5, then 6172, then 6100. It is then capped at the plane's maximum.
        float finalAltitude = (int)(plane10Miles5k * flightTime) / 100 * 100;
        if (finalAltitude > plane.maxAltitude)
            finalAltitude = plane.maxAltitude;
        cruiseAltitude = (int)(finalAltitude);
        maxAltitude = plane.maxAltitude;
        // Speed times flight time equals landingDistance up to float rounding, so this is the
        // flight length minus 250, capped at maxlandingDistance.
        minLandingDistance = (int)(planeSpeedPerMeter * flightTime);
        if (minLandingDistance > maxlandingDistance)
            minLandingDistance = maxlandingDistance;
        minLandingDistance = GeneralFunctions.GetDistance(minLandingDistance);
    }

    public void ResetPath()
    {
        // Stops checkpoint switching in Update until UpdateRequired runs again. The point list
        // itself is left in place.
        initialized = false;
    }

    public int GetMaxAltitude()
    {
        return maxAltitude;
    }

    public int GetCruiseAltitude()
    {
        return cruiseAltitude;
    }

    public int GetLandingDistance()
    {
        return minLandingDistance;
    }

    #endregion
}

/*
 * Draws a guidance line from a start transform to one of the airport's service points by running a
 * best-first search over the Waypoint components under a points holder. Initialize must run first
 * to create the LineRenderer, and SetPointsList must supply the holder, or NavigateTo returns at
 * once. NavigateTo links the start to a nearby waypoint ahead of it and searches using each
 * waypoint's distance and previous fields as shared scratch state. It then rebuilds the path onto
 * a stack and writes its positions to the line. lastWaypointSeen, set by CheckLastCheckpoint,
 * steers the search away from the plain waypoint the plane is currently near.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class PathFinding : MonoBehaviour
{
    private Stack<Waypoint> currentPath;

    private LineRenderer lineRenderer;

    private Transform startPosition;
    private Transform endPosition;
    private Transform pointsHolder;

    private Vector3 startPos;
    private Vector3 destinationPos;

    private Waypoint selectMissionWaypoint;
    private Waypoint levelCompleteWaypoint;
    private Waypoint takeoffFirstWaypoint;
    private Waypoint takeoffSecondWaypoint;

    private Waypoint lastWaypointSeen;

    /// <summary>
    /// Counts NavigateTo retries after an empty path; it is capped at 3 and reset once a call ends
    /// without retrying.
    /// </summary>
    private int countPaths;

    public void Initialize()
    {
        GameObject lineObject = Instantiate(Resources.Load("LineRendererGuidance")) as GameObject;

        lineObject.transform.position = Vector3.zero;
        lineObject.transform.eulerAngles = new Vector3(90f, 0, 0);

        lineRenderer = lineObject.GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Child names decide roles: SelectMission, MissionComplete, TakeOff_1 and TakeOff_2, and if a
    /// name repeats the last matching child wins. All other children are plain waypoints used only
    /// by the search.
    /// </summary>
    public void SetPointsList(Transform pointsList)
    {
        pointsHolder = pointsList;
        for (int i = 0; i < pointsHolder.childCount; i++)
        {
            if (pointsHolder.GetChild(i).name == ServicesPointType.SelectMission.ToString())
            {
                selectMissionWaypoint = pointsHolder.GetChild(i).GetComponent<Waypoint>();
            }
            if (pointsHolder.GetChild(i).name == ServicesPointType.MissionComplete.ToString())
            {
                levelCompleteWaypoint = pointsHolder.GetChild(i).GetComponent<Waypoint>();
            }
            if (pointsHolder.GetChild(i).name == ServicesPointType.TakeOff.ToString() + "_1")
            {
                takeoffFirstWaypoint = pointsHolder.GetChild(i).GetComponent<Waypoint>();
            }
            if (pointsHolder.GetChild(i).name == ServicesPointType.TakeOff.ToString() + "_2")
            {
                takeoffSecondWaypoint = pointsHolder.GetChild(i).GetComponent<Waypoint>();
            }
        }
    }

    public void NavigateTo(Transform startPos, ServicesPointType destinationPos)
    {
        if (pointsHolder == null)
        {
            return;
        }

        currentPath = new Stack<Waypoint>();

        // Check which is the closest waypoint to the startPos
        Waypoint closestWaypoint = FindClosestWaypoint(startPos);
        float distance = closestWaypoint.distance;

        //Check if last waypoint is setted 
        CheckLastCheckpoint(Singleton<LevelManager>.Instance.GetPlaneTransform());

        // Setting the closest waypoint for the start postion
        Waypoint startPosWaypoint = startPos.GetComponent<Waypoint>();
        // The start's neighbor list is rebuilt on every call so that it links only to the waypoint
        // chosen by FindClosestWaypoint. A null previous marks where path rebuilding stops.
        startPosWaypoint.neighbors = new List<Waypoint>();
        startPosWaypoint.neighbors.Add(closestWaypoint);
        startPosWaypoint.previous = null;
        startPosWaypoint.distance = 0f;

        // Getting destination waypoint
        Waypoint currentWaypoint;
        Waypoint destinationWaypoint;

        switch (destinationPos)
        {
            case ServicesPointType.SelectMission:
                destinationWaypoint = selectMissionWaypoint;
                break;
            case ServicesPointType.MissionComplete:
                destinationWaypoint = levelCompleteWaypoint;
                break;
            case ServicesPointType.TakeOff:
                // We need to check wich point it the closest because in CrestaRidgePark airport
                // are 2 TakeOff waypoints
                float firstWaypointDistance = (takeoffFirstWaypoint.transform.position - startPos.transform.position).magnitude;
                float secondWaypointDistance = (takeoffSecondWaypoint.transform.position - startPos.transform.position).magnitude;
                if (firstWaypointDistance <= secondWaypointDistance)
                {
                    destinationWaypoint = takeoffFirstWaypoint;
                }
                else
                {
                    destinationWaypoint = takeoffSecondWaypoint;
                }
                break;
            default:
                destinationWaypoint = selectMissionWaypoint;
                break;
        }

        // Equal costs are kept apart: the queue is only read from its front.
        SortedList<float, Waypoint> sortedQueue = new SortedList<float, Waypoint>(Comparer<float>.Create((a, b) => a < b ? -1 : 1));
        List<Waypoint> visitedWaypoints = new List<Waypoint>();
        sortedQueue.Add(0, startPos.GetComponent<Waypoint>());
        int lastWaypointSkips = 0;
        currentWaypoint = closestWaypoint;
        while (sortedQueue.Count > 0)
        {
            // Values[0] holds the smallest key, so each pass expands the waypoint with the lowest
            // travelled distance plus straight-line distance to the destination.
            currentWaypoint = sortedQueue.Values[0];
            sortedQueue.RemoveAt(0);
            float currentDistance = currentWaypoint.distance;
            visitedWaypoints.Add(currentWaypoint);
            if (currentWaypoint == destinationWaypoint)
            {
                break;
            }
            foreach (Waypoint w in currentWaypoint.neighbors)
            {
                // A neighbor is skipped if it is already visited or queued. Meeting
                // lastWaypointSeen through any of these tests raises the counter, so it is blocked
                // only at its first encounter and can be queued like any other waypoint
                // afterwards.
                if ((visitedWaypoints.Contains(w) || sortedQueue.ContainsValue(w)
                    || (w == lastWaypointSeen && lastWaypointSkips < 1)) == true)
                {
                    if (w == lastWaypointSeen)
                    {
                        lastWaypointSkips++;
                    }
                    continue;
                }
                w.previous = currentWaypoint;
                // Distance accumulates straight-line edge lengths from the start, whose distance
                // is 0. A waypoint that is already queued keeps its first distance and previous.
                w.distance = currentDistance + (w.transform.position - currentWaypoint.transform.position).magnitude;
                float distanceToDestination = (w.transform.position - destinationWaypoint.transform.position).magnitude;
                if (!sortedQueue.ContainsValue(w))
                {
                    try
                    {
                        // For example, a waypoint 3 units along the route and 4 units in a
                        // straight line from the destination is queued under key 7.
                        sortedQueue.Add(w.distance + distanceToDestination, w);
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
        }

        //from destinationWaypoint to the start position we need to go to each waypoint previous(each neighbour waypoint with the smaller distance) 
        // and push it on a stack so we don't need a sortedqueue
        if (currentWaypoint == destinationWaypoint)
        {
            // Walks previous links back from the destination, pushing each waypoint. The loop
            // stops at the start because its previous is null, so the start is pushed separately
            // and ends up on top.
            while (currentWaypoint.previous != null)
            {
                currentPath.Push(currentWaypoint);
                currentWaypoint = currentWaypoint.previous;
            }
            currentPath.Push(startPosWaypoint);
        }
        // An empty path is retried from the plane's transform, up to three nested times. Because
        // currentPath is a field that the nested call replaces, the drawing below uses the nested
        // call's path.
        if (currentPath.Count < 1 && countPaths < 3)
        {
            countPaths++;
            NavigateTo(Singleton<LevelManager>.Instance.GetPlaneTransform(), destinationPos);
        }
        else
        {
            countPaths = 0;
        }

        

        Vector3[] pos = new Vector3[currentPath.Count];
        int k = 0;

        // A Stack enumerates from top to bottom, so the positions run from the start to the
        // destination. The 0.005 added to y lifts the line slightly above the waypoints.
        foreach (Waypoint w in currentPath)
        {
            pos[k] = w.transform.position + new Vector3(0,0.005f,0);
            k++;
        }
        lineRenderer.positionCount = pos.Length;
        lineRenderer.SetPositions(pos);

    }

    public void StopFindPath()
    {
        // Setting zero positions hides the line without destroying it, so NavigateTo can draw
        // again later.
        lineRenderer.positionCount = 0;
    }

    public void CheckLastCheckpoint(Transform startPos)
    {
        // This is compared against squared distances, so 5 means a radius of about 2.24 units.
        float maxSqrDistance = 5;

        for (int i = 0; i < pointsHolder.childCount; i++)
        {
            Waypoint _point = pointsHolder.GetChild(i).GetComponent<Waypoint>();
            float sqrDistance = (_point.transform.position - startPos.position).sqrMagnitude;
            if (sqrDistance <= maxSqrDistance)
            {
                // We need to ignore the takeOffPoint or MissionCompletePoint if is what we are where we are 
                // we don't need them to set third collider
                if (_point.name != ServicesPointType.SelectMission.ToString() &&
                    _point.name != ServicesPointType.MissionComplete.ToString() &&
                    !_point.name.StartsWith(ServicesPointType.TakeOff.ToString()))
                {
                    if (lastWaypointSeen != _point)
                    {
                        lastWaypointSeen = _point;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets every child's distance to its straight-line distance from target as a side effect, then
    /// sorts by it. It returns the nearest waypoint within 70 degrees either side of
    /// target.forward, measured around the up axis, that is not lastWaypointSeen, and falls back to
    /// the nearest overall.
    /// </summary>
    Waypoint FindClosestWaypoint(Transform target)
    {
        List<Transform> closestWaypoints = new List<Transform>();

        for (int i = 0; i < pointsHolder.childCount; i++)
        {
            float _dist = (pointsHolder.GetChild(i).position - target.position).magnitude;
            Waypoint _curWaypoints = pointsHolder.GetChild(i).GetComponent<Waypoint>();
            _curWaypoints.distance = _dist;
            closestWaypoints.Add(pointsHolder.GetChild(i));
        }

        closestWaypoints = closestWaypoints.OrderBy(cond => cond.GetComponent<Waypoint>().distance).ToList<Transform>();

        // If the preffered way don't exist 170 degrees is the grater angle it will chose to escape 
        // the waypoint behind
        for (int i = 0; i < closestWaypoints.Count; i++)
        {
            float angle = Vector3.SignedAngle(target.forward, closestWaypoints[i].position - target.position, Vector3.up);
            if (angle >= -70 && angle <= 70 && closestWaypoints[i].GetComponent<Waypoint>() != lastWaypointSeen)
            {
                return closestWaypoints[i].GetComponent<Waypoint>();
            }
        }

        return closestWaypoints[0].GetComponent<Waypoint>();
    }

    void OnDestroy()
    {
        // The line object is created separately by Initialize, so it is destroyed here along with
        // this component.
        if (lineRenderer != null)
        {
            Destroy(lineRenderer.gameObject);
        }
    }
}

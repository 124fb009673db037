/*
 * Keeps a ScriptableObject asset that holds a list of airport settings. For each airport it turns
 * the stored tile indices and local offset into a position relative to a given tile. The i axis
 * wraps around the map, so its tile difference takes the shorter way round. The j axis does not
 * wrap.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Airports", menuName = "Properties/Airports", order = 2)]
public class AirportProperties : ScriptableObject
{
    public List<AirportSettings> airportList;
}

[System.Serializable]
public class AirportSettings
{
    public string airportName;

    public string airportPrefab;

    public int tileIIndex = 0;
    public int tileJIndex = 0;

    public Vector3 airportLocalPosition = new Vector3(0, 0, 0);
    public Vector3 missionCompletePosition = new Vector3(0, 0, 0);
    public Vector3 selectMissionPosition = new Vector3(0, 0, 0);
    public Vector3 landingPosition = new Vector3(0, 0, 0);

    public float airportRotation = 0;
    public float airportLatitude = 0;

    /// <summary>
    /// Scales the signed tile differences by the map's per-tile steps, then adds the airport's
    /// local x and z. The y component is always 0, so the result lies on the ground plane relative
    /// to tile (i, j).
    /// </summary>
    public Vector3 GetDistance(int i,int j)
    {
        int firstDistance = CalculateTileDifference(i, tileIIndex, AsyncLoadManager.iMapLength);
        int secondDistance = tileJIndex - j;
        Vector3 distance = new Vector3(firstDistance * AsyncLoadManager.iMapStep, 0, secondDistance * AsyncLoadManager.jMapStep)+new Vector3(airportLocalPosition.x,0,airportLocalPosition.z);
        return distance;
    }

    /// <summary>
    /// Returns the signed shortest step count from origin to destination on a ring of mapLength
    /// tiles, for indices within 0..mapLength-1. For length 10, origin 1 and destination 9,
    /// distance1 is 2 and distance2 is 8, so it returns -2. On a tie, such as origin 0 and
    /// destination 5, both are 5 and it returns +5. A mapLength of 0 throws on the modulo.
    /// </summary>
    int CalculateTileDifference(int origin, int destination, int mapLength)
    {
        int distance1 = (mapLength - destination + origin) % mapLength;
        int distance2 = (mapLength + destination - origin) % mapLength;

        if (distance1 < distance2)
            return -distance1;
        else
            return distance2;
    }
}

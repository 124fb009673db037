/*
 * Holds one airport's placement records, split by detail level into building, prop and collider
 * lists, with no logic of its own. The named constructor leaves every list empty and non-null. The
 * parameterless one leaves all lists null until a serializer fills them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AirportBuildings
{
    public string airportName;

    public List<Building> lowBuildings;
    public List<Building> mediumBuildings;
    public List<Building> highBuildings;
    public List<Building> lowProps;
    public List<Building> mediumProps;
    public List<Building> highProps;

    public List<SerializableCollider> lowColliders;
    public List<SerializableCollider> mediumColliders;
    public List<SerializableCollider> highColliders;


    public AirportBuildings(string airportName)
    {
        this.airportName = airportName;

        lowBuildings = new List<Building>();
        mediumBuildings = new List<Building>();
        highBuildings = new List<Building>();
        lowProps = new List<Building>();
        mediumProps = new List<Building>();
        highProps = new List<Building>();

        lowColliders = new List<SerializableCollider>();
        mediumColliders = new List<SerializableCollider>();
        highColliders = new List<SerializableCollider>();
    }

    public AirportBuildings()
    {
    }
}

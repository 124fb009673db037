/*
 * Serializable data record for one mission: destination airport, distance, prize and passenger
 * count, with no behavior of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionInfo
{
    public AirportsEnum airportName;
    public float distance;
    public int prize;
    public int passengers;
}

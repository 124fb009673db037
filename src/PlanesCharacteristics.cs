/*
 * Holds a fixed table of stats for each plane and answers lookups by PlaneName.
 * PlaneCharacteristic is a serializable record filled through a positional constructor.
 * PlanesCharacteristics builds its list once in a static field initializer, and each static getter
 * scans that list with First and returns one field of the matching row. The list is a public
 * static field, so any code that changes it also changes what the getters return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PlaneCharacteristic
{
    public PlaneName planeName;
    public int range;
    public int seats;
    public int topSpeed;
    public int maxAltitude;
    public int landingSpeed;
    public int price;
    public int weight;
    public int landingDistanceCorrection;
    public bool forSubscription;

    /// <summary>
    /// Arguments follow the column order noted above the first table row, and every row depends on
    /// that order.
    /// </summary>
    public PlaneCharacteristic(PlaneName _planeName, int _range, int _seats, int _topSpeed, int _maxAltitude, int _landingSpeed, int _price, int _weight, int _landingDistanceCorrection, bool forSubscription)
    {

        planeName = _planeName;
        range = _range;
        seats = _seats;
        topSpeed = _topSpeed;
        maxAltitude = _maxAltitude;
        landingSpeed = _landingSpeed;
        price = _price;
        weight = _weight;
        landingDistanceCorrection = _landingDistanceCorrection;
        // "this." is needed here because this parameter, unlike the others, has the same name as
        // the field.
        this.forSubscription = forSubscription;

    }
}

public class PlanesCharacteristics 
{
    /// <summary>
    /// C# has no octal literals, so leading zeros change nothing: 0650000/100 is 6500 by integer
    /// division, and 0430+10 is 440. Only the last three rows set forSubscription to true.
    /// </summary>
    public static List<PlaneCharacteristic> planesCharacteristics = new List<PlaneCharacteristic>
    {
        //_planeName,_range,_seats,_topSpeed,_maxAltitude,_landingSpeed,_price, _weight, _landingDistanceCorrection, forSubscription

        new PlaneCharacteristic(PlaneName.Ev55, 00002000000, 0012, 0430+10,  0650000/100, 00180,  0001000,    0003,   250,false),//1 Ev55
        new PlaneCharacteristic(PlaneName.Fokker, 00002000000,0058, 0550+10,  00760000/100,00185,  0001000,  0020, 300,false),//2 Fokker F24
        new PlaneCharacteristic(PlaneName.GulfstreamG150, 00005500000,0010, 0780+16,  01370000/100,00185,  00900000,   0010, 330,false),//3 G150
        new PlaneCharacteristic(PlaneName.AirbusA350, 00015000000,0325, 0940,  01300000/100,00240,  04000000,   0195, 410,false),//4 Airbus A350
        new PlaneCharacteristic(PlaneName.AirbusA380, 00015200000,0544, 1030,  01300000/100,00260,  08000000,   0277, 470,false),//5 Airbus A380
        new PlaneCharacteristic(PlaneName.Antonov, 00015400000, 0450,0850,  01100000/100,00210,  10000000,   0285, 300,false),//6 Antonov
        new PlaneCharacteristic(PlaneName.Boeing747, 00010800000,0400, 0970,  01100000/100,00277,  07500000,   0153, 520,false),//7 Boeing 747
        new PlaneCharacteristic(PlaneName.Boeing777, 00009700000,0317, 0955,  01250000/100,00260,  04500000,   0136, 430,false),//8 Boeing 777
        new PlaneCharacteristic(PlaneName.Bombardier, 00003000000,0090,1100,  01200000/100,00260,  01000000,   0022, 460,false),//9 Bombardier Global 7000
        new PlaneCharacteristic(PlaneName.Concorde,00007300000, 0120,2060,  01830000/100,00300,  09500000,   0079, 520,false),//10 Concorde
        new PlaneCharacteristic(PlaneName.Embraer195,00004500000,0100, 0870, 01050000/100,00245,  02000000,   0029, 430,false),//11 Embraer
        new PlaneCharacteristic(PlaneName.CessnaCitationX,00006800000,0008,0850, 01500000/100,00240, 00950000,   0009, 460,false),//12 Cessna Citation X        
        new PlaneCharacteristic(PlaneName.Beluga, 00002700000, 0500, 0800, 1050000/100, 00245, 12000000, 0086, 0300, true), //13 Beluga
        new PlaneCharacteristic(PlaneName.SpaceShuttleCarrier, 00010800000, 0400, 0970, 01100000/100, 00277, 12000001, 153, 520, true),
        new PlaneCharacteristic(PlaneName.AirForceOne, 00010800000, 0100, 0970, 01100000/100, 00277, 12000002, 153, 520, true)
    };

    /// <summary>
    /// Linear scan: First throws InvalidOperationException when no row has the name, and if names
    /// repeat, the earliest row wins. The other three getters behave the same way.
    /// </summary>
    public static int GetTopSpeed(PlaneName planeName)
    {
        return planesCharacteristics.First(cond => cond.planeName == planeName).topSpeed;
    }

    public static int GetLandingCorrection(PlaneName planeName)
    {
        return planesCharacteristics.First(cond => cond.planeName == planeName).landingDistanceCorrection;
    }

    public static int GetMaxAltitude(PlaneName planeName)
    {
        return planesCharacteristics.First(cond => cond.planeName == planeName).maxAltitude;
    }

    /// <summary>
    /// With the table as it stands, this is true only for the last three rows.
    /// </summary>
    public static bool IsPlaneForSubscription(PlaneName planeName)
    {
        return planesCharacteristics.First(cond => cond.planeName == planeName).forSubscription;
    }
}

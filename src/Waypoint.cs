/*
 * Graph node with neighbour links, plus previous and distance values that other code sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public List<Waypoint> neighbors;
    public Waypoint previous { get; set; }
    public float distance { get; set; }
}

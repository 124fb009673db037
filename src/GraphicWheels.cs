/*
 * Serializable per-wheel record that pairs a Wheels slot with its graphic and suspension
 * transforms, a hidden WheelCollider and a stored local position.
 */
using System;
using UnityEngine;

[Serializable]
public class GraphicWheels
{
    public Wheels wheelPosition;
    public Transform wheelGraphics;
    public Transform suspension;

    [HideInInspector]
    public WheelCollider collider;
    public Vector3 colliderlocalPosition;
}

/*
 * Asset of garage camera settings: a start pose and poses for the left wing, right wing, body and
 * tail, each as a position plus Euler rotation, with a field of view and zoom limits.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GarageCamera", menuName = "Properties/Garage Camera", order = 4)]
public class   CameraGarageProperties : ScriptableObject
{
    public Vector3 startPosition;
    public Vector3 startRotation;
    public Vector3 leftWingPosition;
    public Vector3 leftWingRotation;
    public Vector3 rightWingPosition;
    public Vector3 rightWingRotation;
    public Vector3 bodyPosition;
    public Vector3 bodyRotation;
    public Vector3 tailPosition;
    public Vector3 tailRotation;
    public float fieldOfView = 60f;
    public float maxZoomIn = 3f;
    public float maxZoomOut = 6f;
}

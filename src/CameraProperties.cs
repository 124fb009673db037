/*
 * Asset of camera tuning. The exterior group sets the start offset, pitch, zoom range and orbit
 * pitch limit, and the interior group holds up, down, left and right limits.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Camera", menuName = "Properties/Camera", order = 3)]
public class CameraProperties:ScriptableObject
{
    [Header("Exterior")]
    public float distance = 1.2f;
    public float height = 0.45f;
    public float xAngle = 15;
    public float maxZoomIn = 0.09f;
    /// <summary>
    /// Lies below maxZoomIn because ExteriorCamera clamps the zoom child's local z between the two.
    /// </summary>
    public float maxZoomOut = -.6f;
    public float rotateAroundXLimit = 70f;
    [Header("Interior")]
    public float upLimit = -44f;
    public float downLimit = 34f;
    public float leftLimit = -45f;
    public float rightLimit = 28f;

}

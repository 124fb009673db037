/*
 * Takes setup, following and reset from the base class and adds only its own shake.
 */
using UnityEngine;

public class CameraPassenger:GenericCameraScript
{
    public override void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder,CameraProperties camProperties)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties);
    }

    public override void Follow()
    {
        base.Follow();
    }

    public override void ResetCameraPosition()
    {
        base.ResetCameraPosition();
    }

    public override void ShakeCamera()
    {
        base.ShakeCamera();
        // Each call offsets the camera by at most 0.0125 from its original local position, so
        // repeated shakes jitter without drifting.
        myCamera.transform.localPosition = originalCamPosition + (UnityEngine.Random.insideUnitSphere / 80);
    }
}

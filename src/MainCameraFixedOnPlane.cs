/*
 * Camera rig that adds only a shake to the base behaviour; its other overrides just call the base
 * methods.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class MainCameraFixedOnPlane : GenericCameraScript 
{
    public override void InitializeCamera (Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties);
    }

    public override void Follow ()
    {
        base.Follow();
    }

    public override void ResetCameraPosition ()
    {
        base.ResetCameraPosition();
    }

    public override void ShakeCamera ()
    {
        base.ShakeCamera();
        // Jitters within a radius of 0.1 around the saved position, much wider than the 1/75 and
        // 1/80 used by the exterior and interior rigs.
        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere / 10;
    }
}

/*
 * Takes setup, following and reset from the base class and adds a position jitter for shaking. It
 * also asks the level manager to show display info whenever NextCamera makes it active.
 */
using UnityEngine;

public class CameraNose : GenericCameraScript
{
    public override void InitializeCamera(Transform target, QualityLevel qualityLevel,Transform listenerHolder,CameraProperties camProperties)
    {
        base.InitializeCamera(target, qualityLevel,listenerHolder,camProperties);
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
        // Each call takes a fresh random offset of at most 0.0125 (1/80) from the stored original
        // position, replacing the last offset rather than adding to it, so the camera never
        // drifts.
        myCamera.transform.localPosition = originalCamPosition + (UnityEngine.Random.insideUnitSphere / 80);
    }

    public override void ActivateDisplay()
    {
        base.ActivateDisplay();
        Singleton<LevelManager>.Instance.ShowDisplayInfo(true);
    }
}

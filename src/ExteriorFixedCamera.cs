/*
 * Runs a chase-camera rig that eases toward a target's position and heading on each Follow call,
 * with the camera as a child at a fixed height and distance behind it. Rotation following fades
 * out while the target yaws fast. The rig's up vector trails the target's up, so rolls are
 * followed gradually. InitializeCamera must run first, since it sets the target and snaps the rig
 * onto it.
 */
using UnityEngine;

public class ExteriorFixedCamera : GenericCameraScript
{
    const float m_MoveSpeed = 50f;
    const float m_TurnSpeed = 1f;
    const float m_RollSpeed = 3f;
    float m_LastFlatAngle;
    float m_CurrentTurnAmount;
    float m_TurnSpeedVelocityChange;
    Vector3 m_RollUp = Vector3.up;
    const float m_SpinTurnLimit = 90f;

    public override void InitializeCamera (Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties);
        myCamera.transform.localPosition = new Vector3(0, camProperties.height, -camProperties.distance);
        myCamera.transform.localEulerAngles = new Vector3(camProperties.xAngle, 0f, 0f);
        SetTarget(target.transform);
        transform.position = target.position;
        transform.rotation = target.rotation;
    }

    public override void ShakeCamera ()
    {
        base.ShakeCamera();
        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere / 75;
    }

    public override void Follow ()
    {
        base.Follow();
        FollowPlayer ();
    }

    void FollowPlayer ()
    {
        if (target == null)
            return;
        var fwd = target.forward;
        var up = target.up;

        float currentFlatAngle = Mathf.Atan2 (fwd.x, fwd.z) * Mathf.Rad2Deg;
        float spinSpeed = Mathf.Abs (Mathf.DeltaAngle (m_LastFlatAngle, currentFlatAngle)) / Time.deltaTime;
        // Maps the yaw rate in degrees per second to 1 at or below 67.5 and to 0 at or above 90;
        // for example, 78.75 deg/s gives 0.5.
        float turnamount = Mathf.InverseLerp (m_SpinTurnLimit, m_SpinTurnLimit * .75f, spinSpeed);
        // The turn amount drops within about 0.1 s but recovers over about 1 s.
        float turnSmoothTime = m_CurrentTurnAmount > turnamount ? .1f : 1f;
        m_CurrentTurnAmount = Mathf.SmoothDamp (m_CurrentTurnAmount, turnamount, ref m_TurnSpeedVelocityChange, turnSmoothTime);
        m_LastFlatAngle = currentFlatAngle;

        // The lerp factor is 50 times the frame time, about 0.83 at 60 fps, and clamps to 1 for
        // frames longer than 0.02 s.
        transform.position = Vector3.Lerp (transform.position, target.position, Time.deltaTime * m_MoveSpeed);

        // Uses the up vector from before this frame's slerp below.
        Quaternion newRot = Quaternion.LookRotation (fwd, m_RollUp);
        m_RollUp = Vector3.Slerp (m_RollUp, up, m_RollSpeed * Time.deltaTime);
        transform.rotation = Quaternion.Lerp (transform.rotation, newRot, m_TurnSpeed * m_CurrentTurnAmount * Time.deltaTime);
    }

    public override void SetCameraPosition(float oldXPoz, float oldZPoz, float oldXPozTarget, float oldZPozTarget){
        base.SetCameraPosition(oldXPoz, oldZPoz, oldXPozTarget, oldZPozTarget);
        // Subtracts the x and z offsets from the rig and the target alike, so equal offsets keep
        // them aligned; for example, a rig x of 1200 with oldXPoz 1000 becomes 200.
        transform.position = transform.position + new Vector3(-oldXPoz, 0, -oldZPoz);
        target.position = target.position + new Vector3(-oldXPozTarget, 0, -oldZPozTarget);
    }
}

/*
 * Eases its rig toward the target each frame and turns it to match the target's heading, slowing
 * the turn while the target spins fast. Orbit input rotates a pivot child, and the accumulated
 * pitch and yaw are kept in xStep and yStep. A reset coroutine unwinds those totals step by step,
 * then eases the pivot back to rest. Zoom slides a separate child along local z. The resetPress
 * flag, shared with the base class, blocks orbit input while a reset runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExteriorCamera : GenericCameraScript
{

    /// <summary>
    /// m_SpinTurnLimit is the yaw rate, in degrees per second, at which turning stops. The other
    /// speeds are multiplied by deltaTime.
    /// </summary>
    private const float m_MoveSpeed = 50;
    private const float m_TurnSpeed = 4;
    private const float m_RollSpeed = 3;
    private const float m_SpinTurnLimit = 90;
    private float m_LastFlatAngle;
    private float m_CurrentTurnAmount;
    private float m_TurnSpeedVelocityChange;
    private Vector3 m_RollUp = Vector3.up;

    /// <summary>
    /// Orbit totals since the last reset: xStep is pitch clamped to ±rotateAroundXLimit, and yStep
    /// is yaw kept within ±360 by modulo.
    /// </summary>
    private float xStep;
    private float yStep;
    private Vector2 inputRotateVector;

    float maxZoomIn = 3f, maxZoomOut = 6f,rotateAroundXLimit=70f;

    public override void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties);
        // With distance 1.2 and height 0.45, the camera sits at local (0, 0.45, -1.2), pitched
        // down by xAngle.
        myCamera.transform.localPosition = new Vector3(0, camProperties.height, -camProperties.distance);
        myCamera.transform.localEulerAngles = new Vector3(camProperties.xAngle, 0, 0);
        maxZoomIn = camProperties.maxZoomIn;
        maxZoomOut = camProperties.maxZoomOut;
        rotateAroundXLimit = camProperties.rotateAroundXLimit;
        SetTarget(target.transform);
        transform.position = target.position;
        transform.rotation = target.rotation;
    }

    public override void ResetCameraPosition()
    {
        base.ResetCameraPosition();

        // Only the first press starts the coroutine; presses during a reset are ignored.
        if (!resetPress)
        {
            resetPress = true;
            StartCoroutine(ResetCameraSmooth());
        }

    }
    public override void ShakeCamera()
    {
        base.ShakeCamera();
        myCamera.transform.localPosition = originalCamPosition + (UnityEngine.Random.insideUnitSphere / 75f);
    }

    public override void Follow()
    {
        base.Follow();
        FollowPlayer();
    }


    private void FollowPlayer()
    {
        if (target == null)
            return;

        var targetForward = target.forward;
        var targetUp = target.up;

        float currenntFlatAngle = Mathf.Atan2(targetForward.x, targetForward.z) * Mathf.Rad2Deg;
        // Heading change per second: a 3° change in a 0.02 s frame gives 150.
        float spinSpeed = Mathf.Abs(Mathf.DeltaAngle(m_LastFlatAngle, currenntFlatAngle)) / Time.deltaTime;
        // Maps yaw rate to a turn factor: 67.5 or less gives 1, 90 or more gives 0, and 78.75
        // gives 0.5. Fast spins therefore freeze the camera's heading instead of whipping it
        // around.
        float desiredTurnAmount = Mathf.InverseLerp(m_SpinTurnLimit, m_SpinTurnLimit*.75f , spinSpeed);
        float turnSmoothTime;
        // The factor falls quickly, with 0.1 s smoothing, and recovers slowly, with 1 s.
        if (m_CurrentTurnAmount > desiredTurnAmount)
            turnSmoothTime = 0.1f;
        else
            turnSmoothTime = 1f;

        m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, desiredTurnAmount,
            ref m_TurnSpeedVelocityChange, turnSmoothTime);
        m_LastFlatAngle = currenntFlatAngle;

        // Lerp clamps t at 1, so at frame times of 0.02 s or more this snaps straight onto the
        // target.
        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * m_MoveSpeed);
        Quaternion targetRotation = Quaternion.LookRotation(targetForward, m_RollUp);

        m_RollUp = Vector3.Slerp(m_RollUp, targetUp, m_RollSpeed * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation,
            m_TurnSpeed * m_CurrentTurnAmount * Time.deltaTime);
    }

    /// <summary>
    /// Sizes the steps so both axes finish together: the larger total gets 1, the other a
    /// proportional share, and both are then doubled. With xStep 40 and yStep -10, this gives 2 and
    /// 0.5 degrees per frame.
    /// </summary>
    IEnumerator ResetCameraSmooth()
    {
        float rotateX = 0;
        float rotateY = 0;

        inputRotateVector = Vector3.zero;
        if (Mathf.Abs(xStep) >= Mathf.Abs(yStep))
        {
            rotateX = 1.0f;
            rotateY = Mathf.Abs(yStep)/ Mathf.Abs(xStep);
            if (rotateY > 2)
                rotateY = 2;
        }
        else
        {
            rotateY = 1.0f;
            rotateX = Mathf.Abs(xStep) / Mathf.Abs(yStep);
            if (rotateX > 2)
                rotateX = 2;
        }

        rotateX *= 2;
        rotateY *= 2;

        // Moves one step per axis each frame. A remainder under 2 is applied in one RotateAround
        // and zeroed, which ends the loop. Clearing resetPress aborts it.
        while ((xStep != 0 || yStep != 0) && resetPress)
        {
            if (xStep >= 2)
            {
                rotateAroundTransform.RotateAround(target.transform.position, rotateAroundTransform.right, -rotateX);
                xStep -= rotateX;
            }
            else if (xStep <= -2)
            {
                rotateAroundTransform.RotateAround(target.transform.position, rotateAroundTransform.right, rotateX);
                xStep += rotateX;
            }
            else
            {
                rotateAroundTransform.RotateAround(target.transform.position, rotateAroundTransform.right, xStep);
                xStep = 0;
            }
            if (yStep >= 2)
            {
                // Takes the shorter way round: above 180, yaw keeps rising until the modulo wraps
                // it through 360 to near 0; otherwise it falls toward 0.
                if (360.0f - yStep <= 180)
                {
                    rotateAroundTransform.RotateAround(target.transform.position, Vector3.up, rotateY);
                    yStep += rotateY;
                }
                else
                {
                    rotateAroundTransform.RotateAround(target.transform.position, Vector3.up, -rotateY);
                    yStep -= rotateY;
                }
                yStep %= 360;
            }
            else if (yStep <= -2)
            {
                if (-360.0f - yStep >= -180)
                {
                    rotateAroundTransform.RotateAround(target.transform.position, Vector3.up, -rotateY);
                    yStep -= rotateY;
                }
                else
                {
                    rotateAroundTransform.RotateAround(target.transform.position, Vector3.up, rotateY);
                    yStep += rotateY;
                }
                yStep %= 360;
            }
            else
            {
                rotateAroundTransform.RotateAround(target.transform.position, Vector3.up, yStep);
                yStep = 0;
            }
            yield return null;
        }
        // Eases the offset and rotation left by the stepped rotations back to rest, at 5 units and
        // 5 degrees per second.
        while ((rotateAroundTransform.localPosition != Vector3.zero || rotateAroundTransform.localRotation != Quaternion.identity) && resetPress)
        {
            rotateAroundTransform.localPosition = Vector3.MoveTowards(rotateAroundTransform.localPosition, Vector3.zero, Time.deltaTime*5);
            rotateAroundTransform.localRotation = Quaternion.RotateTowards(rotateAroundTransform.localRotation, Quaternion.identity, Time.deltaTime*5);
            yield return null;
        }

        xStep = 0;
        yStep = 0;
        // Snaps exactly to rest only if the reset wasn't aborted, and clears resetPress either
        // way.
        if (resetPress)
        {
            rotateAroundTransform.localEulerAngles = Vector3.zero;
            rotateAroundTransform.localPosition = Vector3.zero;
        }
        resetPress = false;
    }


    private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point

        return point;
    }

    public override void RotateCamera(Vector2 input)
    {
        base.RotateCamera(input);


        if (resetPress)
            return;

        if (input != Vector2.zero)
        {
            inputRotateVector = input;
        }

        // Input coasts: a value of 1.0 shrinks by 0.96 per call and drops under the 0.05 cutoff
        // after about 74 calls, then becomes 0.
        if (Mathf.Abs(inputRotateVector.x) > 0.05f)
        {
            inputRotateVector.x *= 0.96f;
        }
        else
        {
            inputRotateVector.x = 0;
        }

        if (Mathf.Abs(inputRotateVector.y) > 0.05f)
        {
            inputRotateVector.y *= 0.96f;
        }
        else
        {
            inputRotateVector.y = 0;
        }
        RaycastHit hit;
        float xRotDelta = 0;

        yStep += -inputRotateVector.y / 3.5f;
        yStep %= 360;
        // The clamp tests the raw input, but the other branches add input/3.5. At the limit only
        // the remainder is applied: xStep 68, limit 70 and input 3 give a delta of 2.
        if (xStep + inputRotateVector.x >rotateAroundXLimit)
        {
            xRotDelta = rotateAroundXLimit - xStep;
            xStep = rotateAroundXLimit;
        }
        else if (xStep + inputRotateVector.x < -rotateAroundXLimit)
        {
            xRotDelta = -rotateAroundXLimit - xStep;
            xStep = -rotateAroundXLimit;
        }
        else if (inputRotateVector.x < 0)
        {
            if (!Physics.Linecast(myCamera.transform.position, myCamera.transform.position - new Vector3(0, 1.15f, 0), out hit))
            {
                xStep += inputRotateVector.x / 3.5f;
                xRotDelta = inputRotateVector.x / 3.5f;
            }
        }
        else
        {
            xStep += inputRotateVector.x / 3.5f;
            xRotDelta = inputRotateVector.x / 3.5f;
        }
        Vector3 euler = rotateAroundTransform.localEulerAngles;

        euler += new Vector3(xRotDelta, -inputRotateVector.y / 3.5f, 0);
        rotateAroundTransform.localRotation = Quaternion.Euler(euler);
    }


    public override void ZoomCamera(float input)
    {
        base.ZoomCamera(input);


        // Input is negated, then local z is clamped to [maxZoomOut, maxZoomIn]. With a limit of
        // 0.09, z 0.05 and input -0.1 would give 0.15, so z is set to 0.09.
        float zoomDistance = -input;
        if (zoomTransform.localPosition.z + zoomDistance > maxZoomIn)
        {
            zoomTransform.localPosition = new Vector3(0, 0, maxZoomIn);
        }
        else if (zoomTransform.localPosition.z + zoomDistance < maxZoomOut)
        {
            zoomTransform.localPosition = new Vector3(0, 0, maxZoomOut);
        }
        else
        {
            zoomTransform.localPosition = new Vector3(0, 0, zoomTransform.localPosition.z + zoomDistance);
        }
    }

    /// <summary>
    /// Shifts the rig by the negated offsets: (100, 50) moves it by (-100, 0, -50), and height is
    /// unchanged.
    /// </summary>
    public override void SetCameraPosition(float oldXPoz, float oldZPoz, float oldXPozTarget, float oldZPozTarget)
    {
        base.SetCameraPosition(oldXPoz, oldZPoz, oldXPozTarget, oldZPozTarget);
        transform.position += new Vector3(-oldXPoz, 0, -oldZPoz);
    }

}

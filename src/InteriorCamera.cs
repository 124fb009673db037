/*
 * Lets the player look around from a fixed viewpoint. RotateCamera accumulates input into clamped
 * X and Y angles on rotateAroundTransform. ResetCameraPosition eases that transform back to its
 * rest pose in a coroutine over about resetSpeed seconds, and the resetPress flag stops a second
 * reset from starting while one runs. The default limits in the fields are replaced by those from
 * CameraProperties at initialisation.
 */
using UnityEngine;
using System.Collections;

public class InteriorCamera : GenericCameraScript 
{
    float xVal;
    float yVal;
    float resetSpeed = 0.5f;
	float upLimit = -44;
	float downLimit = 34;
	float leftLimit = -45;
	float rightLimit = 28;

    public override void InitializeCamera (Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties);

		upLimit = camProperties.upLimit;
		downLimit = camProperties.downLimit;
		leftLimit = camProperties.leftLimit;
		rightLimit = camProperties.rightLimit;
    }

    public override void Follow ()
    {
        base.Follow();
    }

    public override void ResetCameraPosition ()
    {
        base.ResetCameraPosition();
        if(!resetPress){
            resetPress = true;
            StartCoroutine(ResetCameraSmooth());
        }
    }

    public override void ShakeCamera ()
    {
        base.ShakeCamera();
        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere / 80;
    }

    IEnumerator ResetCameraSmooth(){
        float maxDistance = Mathf.Max(rotateAroundTransform.localPosition.x, rotateAroundTransform.localPosition.y, rotateAroundTransform.localPosition.z);
        // Step sizes scale with the starting offset, so the return takes about resetSpeed seconds;
        // for example, a 40 degree offset turns at 80 degrees per second.
        float maxAngle = Quaternion.Angle(Quaternion.identity, rotateAroundTransform.localRotation);
        while (rotateAroundTransform.localPosition != Vector3.zero || rotateAroundTransform.localRotation != Quaternion.identity) {
            rotateAroundTransform.localPosition = Vector3.MoveTowards(rotateAroundTransform.localPosition, Vector3.zero, maxDistance * Time.deltaTime / resetSpeed);
            rotateAroundTransform.localRotation = Quaternion.RotateTowards(rotateAroundTransform.localRotation, Quaternion.identity, maxAngle * Time.deltaTime / resetSpeed);
            yield return null;
        }

        // Snaps exactly to rest and zeroes the accumulated angles, so the next RotateCamera starts
        // from the centre.
        rotateAroundTransform.localPosition = Vector3.zero;
        rotateAroundTransform.localRotation = Quaternion.identity;
        xVal = 0;
        yVal = 0;
        resetPress = false;
    }

    public override void RotateCamera (Vector2 input)
    {
        base.RotateCamera (input);
        Vector2 inputVect = input;
        // Input is divided by 5, with input.x driving the X angle and negated input.y driving the
        // Y angle; for example, input (10, -5) adds 2 to each.
        xVal = xVal + inputVect.x / 5;
        yVal = yVal + -inputVect.y / 5;
        if(xVal > downLimit) xVal = downLimit;
		else if(xVal < upLimit) xVal = upLimit;
        if(yVal > rightLimit) yVal = rightLimit;
		else if(yVal < leftLimit) yVal = leftLimit;
        rotateAroundTransform.localEulerAngles = new Vector3(xVal, yVal, 0);
    }
}

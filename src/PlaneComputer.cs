/*
 * Polls flight state that other code pushes in and raises in-game warnings with text, sound and
 * blinking indicators. InitializePlaneComputer restarts three coroutines that read the fields
 * written by UpdateComputerData: low and high altitude every second, cruise altitude every 30
 * seconds, and stall every second. StopComputer sets a flag that mutes the altitude checks until
 * the next UpdateComputerData call clears it. The file also defines a wheel position enum and a
 * serializable per-axle settings class.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// BackRight and BackLeft are aliases sharing the values of RIGHT and LEFT, so they compare equal
/// to them.
/// </summary>
public enum Wheels  { NOSE,RIGHT,LEFT, BackRight = RIGHT, BackLeft = LEFT};

[System.Serializable]
public class AxleInfo {
    public WheelCollider collider;
    public Wheels wheelPosition;
    public bool motor;
    public bool steering;
}


/// <summary>
/// receives the current computer data and sends warnings to the in game interface
/// 
///check every ca x seconds for :
///
/// Cruise Alt
/// MIN Max Alt
/// stall speed
/// 
/// </summary>
public class PlaneComputer : MonoBehaviour {

    float maxAltitude;
    bool isPause;
    float cruiseAltitude;
    int minDistanceFromAirports;
    int groundAltitude;
    /// <summary>
    /// The low altitude check requires distanceFromOrigin above twice this value (30), while the
    /// cruise check requires only above this value (15).
    /// </summary>
    float minDistanceToOrigin = 15;
    /// <summary>
    /// Tolerance band used by both altitude checks, e.g. a cruise target of 10000 warns only below
    /// 9000 or above 11000.
    /// </summary>
    const int altitudeMargin = 1000;
    const int minMaxAltitudeUpdateTime = 20;

    int planeAltitude;
    int distanceToDestination;
    int distanceFromOrigin;
    bool stall;
    bool grounded;
    float oldCruiseAltitude;
    bool stop;

    /// <summary>
    /// Stopping existing coroutines first keeps repeated calls from stacking duplicate checks;
    /// grounded starts true so nothing fires until data reports the plane airborne.
    /// </summary>
    public void InitializePlaneComputer(){

        StopAllCoroutines();
        grounded = true;
        StartCoroutine(CheckMinMaxAltitude(1));
        StartCoroutine(CheckCruiseAltitude(30));
        StartCoroutine(CheckStallSpeed(1));
    }


    /// <summary>
    /// Resetting stop means any fresh data re-enables the altitude warnings after StopComputer.
    /// </summary>
    public void UpdateComputerData(int planeAltitude, int cruiseAltitude, int distanceToDestination, int distanceFromOrigin, bool stall, bool grounded, float maxAltitude, bool isPause, int landingDistance, int groundAltitude)
    {
        this.cruiseAltitude = cruiseAltitude;
        this.planeAltitude = planeAltitude;
        this.distanceToDestination = distanceToDestination;
        this.distanceFromOrigin = distanceFromOrigin;
        
        this.stall = stall;
        this.grounded = grounded;
        this.maxAltitude = maxAltitude;

        this.isPause = isPause;

        minDistanceFromAirports = landingDistance;
        this.groundAltitude = groundAltitude;

        stop = false;
    }

    /// <summary>
    /// Acts only on the first call after a data update; the null check on inGameInterface skips the
    /// blink reset when no interface exists.
    /// </summary>
    public void StopComputer()
    {
            if (!stop)
            {

                if (LevelManager.Instance.inGameInterface)
                {
                    LevelManager.Instance.inGameInterface.StopBlinking(ClippingType.AltitudeTextBlinking);
                    LevelManager.Instance.inGameInterface.StopBlinking(ClippingType.GroundTextBlinking);
                }
                stop = true;
            }
        
    }

    private IEnumerator CheckMinMaxAltitude(float time)
    {
        while (true)
        {
            
            yield return new WaitForSeconds(time);
            if(!grounded && !isPause && !stop)
            {
                // Warns when groundAltitude is under 1000 and the plane is beyond the landing
                // distance from the destination and beyond 30 from the origin; otherwise the
                // ground blink is cleared.
                if (groundAltitude < altitudeMargin && distanceToDestination > minDistanceFromAirports && distanceFromOrigin > minDistanceToOrigin * 2)
                {
                    Debug.Log("Low Altitude Warning");
                    InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.LowAltitude.ToString(), true), 100,SoundNames.WarningAltitude);
                    //start blincking
                    if (LevelManager.Instance.inGameInterface) {
                        LevelManager.Instance.inGameInterface.StartBlinking(ClippingType.GroundTextBlinking);
                    }
                }
                else
                {
                    if (LevelManager.Instance.inGameInterface) {
                        LevelManager.Instance.inGameInterface.StopBlinking(ClippingType.GroundTextBlinking);
                    }
                }
                // With maxAltitude 30000, a plane at 31000 is still quiet and 31001 warns.
                if( planeAltitude > maxAltitude+ altitudeMargin)
                {
                    Debug.Log("High Altitude Warning "+planeAltitude+" "+ maxAltitude);
                    InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.HighAltitude.ToString(), true), 100, SoundNames.WarningAltitude);
                    if (LevelManager.Instance.inGameInterface) {
                        LevelManager.Instance.inGameInterface.StartBlinking(ClippingType.AltitudeTextBlinking);
                    }
                }
                else
                {
                    if (LevelManager.Instance.inGameInterface) {
                        LevelManager.Instance.inGameInterface.StopBlinking(ClippingType.AltitudeTextBlinking);
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Unlike the other checks, this one runs before its first wait and does not look at the stop
    /// flag.
    /// </summary>
    private IEnumerator CheckCruiseAltitude(float time)
    {
        int warningCount = 0;
        while (true)
        {
            if (!grounded && !isPause && distanceToDestination > minDistanceFromAirports && distanceFromOrigin > minDistanceToOrigin )
            {
                // A new cruise target resets the count, so the plain reminder is shown twice again
                // before the penalty message.
                if(oldCruiseAltitude != cruiseAltitude)
                {
                    oldCruiseAltitude = cruiseAltitude;
                    warningCount = 0;
                }

                if (planeAltitude < cruiseAltitude- altitudeMargin || planeAltitude > cruiseAltitude + altitudeMargin)
                {
                    if (warningCount < 2)
                    {
                        warningCount++;
                        // If GetAltitude yields an integer, dividing and multiplying by 100 rounds
                        // toward zero to a hundred, e.g. 12345 becomes 12300.
                        InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.PleaseReach.ToString(), true)+" "+(GeneralFunctions.GetAltitude(cruiseAltitude) / 100*100) + GeneralFunctions.GetAltitudeUnit(), 2, SoundNames.WarningNormal);
                    }
                    else
                    {
                        // From the third deviation on the same target, the message is red and
                        // includes the XP penalty amount.
                        InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText(TextLoaderManager.GetText(TextIds.PleaseReach.ToString(), true) + " " + (GeneralFunctions.GetAltitude(cruiseAltitude) / 100*100) + GeneralFunctions.GetAltitudeUnit() + "      -" + Singleton<XPManager>.Instance.XPPenalty() + "xp", Color.red), 10, SoundNames.WarningNormal);
                    }
                    
                }
            }
           

            yield return new WaitForSeconds(time);
        }
    }

  

    private IEnumerator CheckStallSpeed( float time)
    {
        while (true)
        {
            yield return new WaitForSeconds(time);
            // This check ignores the stop flag, so stall warnings continue after StopComputer.
            if(!grounded && !isPause && stall)
            {
                InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText(TextLoaderManager.GetText(TextIds.StallSpeed.ToString(),true), Color.red), 101, SoundNames.WarningAltitude);
            }
        }
    }

    private void OnDestroy()
    {
        // The catch swallows failures when LevelManager or its interface is already gone during
        // teardown, so StopAllCoroutines still runs.
        try
        {
            LevelManager.Instance.inGameInterface.StopBlinking(ClippingType.AltitudeTextBlinking);
            LevelManager.Instance.inGameInterface.StopBlinking(ClippingType.GroundTextBlinking);
     
        }
        catch {

        }
        StopAllCoroutines();
    }
}

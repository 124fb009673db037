/*
 * Flies an arcade aircraft on a Unity Rigidbody, with one step for each call to Move, which takes
 * an InputProperties snapshot. Move runs a fixed pipeline: input becomes engine RPM, power and
 * scaled control inputs; wheel contact is sampled; attitude angles and forward speed are read from
 * the transform; then linear forces, torque, wheel torque and a downward altitude raycast are
 * applied, and visuals are refreshed last. The steps talk through shared fields, so ApplyInput
 * sees the previous step's grounded flags while the force, torque and drive steps see this step's.
 * InitalizePlane must run before Move, since it fetches the Rigidbody and copies tuning from a
 * PlaneProperties asset. Landing grades, the current airport and crash outcomes are passed to
 * game-wide singletons.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "Plane", menuName = "Properties/Plane", order = 1)]
public class PlaneProperties : ScriptableObject {
    public float maxEnginePower;
    public float liftCoef;
    public float rotationXPower;
    public float rotationYPower;
    public float rotationZPower;
    public float cruiseSpeed = 150.0f;
    public float stallSpeed = 50.0f;
    public float accelerationSpeed = 15.0f;
    public float bankedTurnEffect = 10.0f;

    public float maxWheelPower = 100.0f;
    public float maxBrakePower = 100.0f;
    public float landingGearDrag = 1.7f;
    public float maxSteerAngle = 50.0f;
}

public class PlaneEngine : MonoBehaviour {

    [SerializeField] PlaneProperties planeProperties;
    [SerializeField] CameraProperties cameraProperties;
    [SerializeField] AxleInfo[] wheels;
    [SerializeField] Transform centerOfMass;
    [SerializeField] Transform centerOfFriction;
    /// <summary>
    /// Copy of the step's input handed to the visuals; CalculateTorque overwrites its rotationX and
    /// rotationZ with auto-level ratios without touching the caller's input.
    /// </summary>
    InputProperties inputForVisuals;
    PlaneVisuals planeVisuals;
    Rigidbody rb;

    private DrivingPhase drivingPhase;
    private Vector3 pauseVelocity;
    private Vector3 maxStabilizationForce;
    private float enginePower, wheelPower, accelerationInput, pitchInput, speedReductionFactor, forceReductionFactor;
    private float rotX, rotY, rotZ, rollInput, yawInput, forwardSpeed, bankedTurnAmount, bankedTurnEffect;
    private float maxWheelPower, brakePower, maxEnginePower, liftCoef, rotationXPower, rotationYPower, rotationZPower, minSpeed, oldRollInput, oldPitchInput;
    private float RPM, targetRPM, power, rollPower, targetRollPower, rpmChangeSpeed, currentMaxSteerAngle;
    private float accelerationSpeed, stallSpeed, cruiseSpeed, steerPercentage, landingGearDrag, maxAltitudeScale, maxSteerAngle;
    /// <summary>
    /// Truncated raycast distance to whatever is below, in scene units; the thresholds below 5 and
    /// below 100 in ApplyInput and CalculateLinearForces compare against it.
    /// </summary>
    private int groundAltitude;
    private bool landDrive, leveled;
    public bool currentlyLanding;
    private bool engineOn, lightsOn, seatBeltOn, oneWheelGrounded, allWheelsGrounded, brakeInput, landingGearOn, maxAltitudeReached;
    /// <summary>
    /// Contact state of each wheel from the previous step, so a touchdown is seen as a change from
    /// false to true.
    /// </summary>
    private bool[] wheelsOnGround;
    /// <summary>
    /// Tag of the surface last recorded under the plane; it stays empty until the first raycast hit
    /// and drives the arming of currentlyLanding.
    /// </summary>
    private string currentTag = string.Empty;
    private float raycastAltitudeDistance;
    private string airport;
    private bool oldLandingStatus;
    private float topSpeed;
    private bool canFly = true;
    private bool brakeSoundPlay;
    private int windSpeed;
    private Vector3 windDirection;
    private bool simulation;
    private bool qualitySet;
    private int stars;
    /// <summary>
    /// Multiplied by engineDamage and rotationXPower to give a constant yaw torque; its sign picks
    /// the side and zero gives no damage torque.
    /// </summary>
    private int damageSide;

    private const float engineDamage = 0.1f;

    // Plane Engine Game Settings

    //Game Scale
    public const float heightScale = 3f;
    /// <summary>
    /// Speeds in scene units per second are multiplied by this and by 3.6 to give displayed km/h,
    /// so 5 units/s reads as 5 * 10 * 3.6 = 180.
    /// </summary>
    const float planeScaleToRealPlane = 10f;
    /// <summary>
    /// Also used as the horizontal km/h threshold for the air brake sound, as a vertical drag
    /// multiplier and as maxAltitudeScale.
    /// </summary>
    const float planeScaleToGround = 30f;

    /// <summary>
    /// Idle RPM; full throttle targets minRPM + maxRPM = 7000, which is above maxRPM.
    /// </summary>
    const float minRPM = 1000.0f;
    const float maxRPM = 6000.0f;
    const float engineDecreaseSpeed = 100f;
    const float autolevelAmount = 1.0f;
    const float minSteerAngle = 10.0f;
    const float horizontalDragCoef = 1.7f;
    const float verticalDragCoef = 0.1f;
    const float verticalDownDragCoef = 1.7f;
    const float airBrakesEffect = 1.0f;
    const float xLimitationAngle = 40.0f;
    const float zLimitationAngle = 35.0f;
    const float landDrivingFriction = 0.1f;
    const float maxSteerSpeed = 100f;
    /// <summary>
    /// Caps lift in both directions; two fifths of it (1800) also caps the upward net force near
    /// the ground.
    /// </summary>
    const float maxLiftPower = 4500f;
    const float powerIncreaseWhileSteering = 5f;
    const float engineStartSpeed = 20f;

    //Scale
    const float minAltitudeForScale = 200f;
    const float maxAltitudeForScale = 1000f;
    const float liniarWindForce = 2.5f;

    /// <summary>
    /// Must run before Move. The damage side, starting RPM, top speed and landing gear come from
    /// the caller; every other tuning value comes from planeProperties.
    /// </summary>
    public void InitalizePlane(PlaneVisuals planeVisuals, UpgradeVisual upgradeVisual, float RPM, bool landingGear, float topSpeed, int damageSide) {
        this.planeVisuals = planeVisuals;

        this.damageSide = damageSide;

        //Visuals
        this.planeVisuals.Initialize(upgradeVisual, minRPM, maxRPM, landingGear);

        //Settings
        rb = GetComponent<Rigidbody>();
        // Rigidbody.centerOfMass is in the body's local space, so the centerOfMass transform's
        // localPosition matches it only when that transform is a direct child of the plane.
        rb.centerOfMass = centerOfMass.localPosition;

        // All entries start true, so wheels already resting on a runway don't trigger touchdown
        // smoke on the first step.
        wheelsOnGround = new bool[wheels.Length];

        for (int i = 0; i < wheels.Length; i++) {
            wheels[i].collider.motorTorque = 0.001f;
            wheels[i].collider.brakeTorque = 0;
            wheelsOnGround[i] = true;
            this.planeVisuals.SetColliders(wheels[i]);
        }

        //Plane properties
        bankedTurnEffect = planeProperties.bankedTurnEffect;
        maxEnginePower = planeProperties.maxEnginePower;
        liftCoef = planeProperties.liftCoef;

        rotationXPower = planeProperties.rotationXPower;
        rotationYPower = planeProperties.rotationYPower;
        rotationZPower = planeProperties.rotationZPower;
        // Heading in degrees; rotX and rotZ are kept in radians.
        rotY = transform.rotation.eulerAngles.y;

        //Wheels
        maxWheelPower = planeProperties.maxWheelPower;
        brakePower = planeProperties.maxBrakePower;

        accelerationSpeed = planeProperties.accelerationSpeed;
        stallSpeed = planeProperties.stallSpeed;
        cruiseSpeed = planeProperties.cruiseSpeed;
        landingGearDrag = planeProperties.landingGearDrag;
        maxSteerAngle = planeProperties.maxSteerAngle;

        //Rotors
        this.RPM = RPM;

        maxAltitudeScale = planeScaleToGround;
        // Weight vector, pointing down; ComputeStabilizationForce negates it to push up by at most
        // the plane's weight.
        maxStabilizationForce = Physics.gravity * rb.mass;

        // With a topSpeed of 250 this field becomes 300; speedReductionFactor reaches its 0.1
        // floor at 270 km/h forward speed.
        this.topSpeed = topSpeed * 1.2f;

        //Simulation Game Mode
        if (Singleton<GameManager>.Instance.GameStatus.Settings.controlType == GeneralControlType.Simulation) {
            simulation = true;
        } else {
            simulation = false;
        }
    }

    /// <summary>
    /// One simulation step. The order matters: grounding and angles must be fresh before forces and
    /// torque read them.
    /// </summary>
    public void Move(InputProperties input) {

        inputForVisuals = new InputProperties(input);

        ApplyInput(input);

        CheckIfGrounded();
        CalculateRollAndPitchAngles();
        CalculateForwardSpeed();
        CaluclateAerodynamicEffect();
        // Both branches apply the same linear forces; only the Rigidbody drag differs, rising to
        // landDrivingFriction while the wheels drive.
        if (landDrive == false) {
            CalculateLinearForces();
            rb.drag = 0f;
        } else {
            CalculateLinearForces();
            rb.drag = landDrivingFriction;
        }
        CalculateTorque();
        LandDrive();

        CheckAltitude();

        // Runs last so the visuals get this step's RPM and the auto-level ratios written by
        // CalculateTorque.
        planeVisuals.UpdateVisuals(inputForVisuals, RPM, landingGearOn, landDrive, GetAltitide(), GetForwardSpeed(), damageSide);
    }

    private void ApplyInput(InputProperties input) {

        engineOn = input.engineOn;
        lightsOn = input.lightsOn;
        seatBeltOn = input.seatBeltOn;
        brakeInput = input.brake;
        accelerationInput = input.accelerationPercent;
        // Dead zone: throttle under 0.11 counts as zero.
        if (accelerationInput < .11f) {
            accelerationInput = 0;
        }

        if(input.engineOn == true) {

            if (accelerationInput > 0.0f) {
                // Throttle 0.5 gives 1000 + 6000 * 0.5 = 4000 RPM.
                targetRPM = minRPM + maxRPM * accelerationInput;
            } else {
                targetRPM = minRPM;
            }
        } else {
            targetRPM = 0.0f;
        }
       
        // rpmChangeSpeed is a divisor in the MoveTowards step (maxRPM / rpmChangeSpeed per
        // second), so a larger value changes RPM more slowly: 100 gives 60 RPM/s and 15 gives 400
        // RPM/s. With brakePower 100 at 3000 RPM, braking gives 100 + 2 * 0.5 * 100 = 200, or 30
        // RPM/s, and 40 (150 RPM/s) when no wheel touches the ground.
        if (RPM > targetRPM) {
            if (brakeInput == false) {
                rpmChangeSpeed = engineDecreaseSpeed;
            } else {
                rpmChangeSpeed = brakePower + 2 * (RPM / maxRPM) * brakePower;
                if (oneWheelGrounded == false) {
                    rpmChangeSpeed /= 5;
                }
            }
        } else {
            if (brakeInput == true) {
                if (brakeInput == true) {
                    rpmChangeSpeed = brakePower + 2 * (RPM / maxRPM) * brakePower;
                    if (oneWheelGrounded == false) {
                        rpmChangeSpeed /= 5;
                    }
                    // While braking, the target is set just below the current RPM, so RPM drifts
                    // down instead of rising toward the throttle target.
                    targetRPM = RPM - 1;
                }

            } else {
                rpmChangeSpeed = accelerationSpeed;
            }
        }

        // Below idle, 20 gives a fast 300 RPM/s spin-up, overriding every rate chosen above.
        if (RPM < minRPM) {
            rpmChangeSpeed = engineStartSpeed;
        }

        // brakeSoundPlay remembers the sound's state, so play and stop are each sent only once for
        // each change.
        if(brakeInput == true && GetHorizontalSpeed() > planeScaleToGround) {
            if (brakeSoundPlay == false) {
                brakeSoundPlay = true;
                Singleton<SoundsEffects>.Instance.PlaySound(SoundEffectType.AirBrake, 1f);
            }
        } else {
            if (brakeSoundPlay == true) {
                brakeSoundPlay = false;
                Singleton<SoundsEffects>.Instance.StopSound(SoundEffectType.AirBrake);
            }
        }
      
        RPM = Mathf.MoveTowards(RPM, targetRPM, maxRPM / rpmChangeSpeed * Time.deltaTime);

        // Fraction of power: 0 at or below idle, 4000 / 7000 ≈ 0.57 at 4000 RPM, and 1 at the 7000
        // RPM full-throttle target.
        if (RPM <= minRPM) {
            power = 0;
        } else {
            power = RPM / (maxRPM + minRPM);
        }

        targetRollPower = input.rotationZ;

        rollPower = Mathf.MoveTowards(rollPower, targetRollPower, 10f * Time.deltaTime);

        drivingPhase = SetDrivingPhase();
        // On the ground at low throttle the wheels propel the plane and engine thrust fades to
        // zero; otherwise thrust follows power directly.
        if (oneWheelGrounded == true && drivingPhase == DrivingPhase.AirportDriving) {
            wheelPower = power > 0 ? power * maxWheelPower : 0;

            enginePower = Mathf.MoveTowards(enginePower, 0f, maxEnginePower / (rpmChangeSpeed) * Time.deltaTime);
            landDrive = true;
        } else {
            wheelPower = power > 0 ? power * maxWheelPower : 0;
            enginePower = power > 0 ? power * maxEnginePower : 0;
            landDrive = false;
        }

        pitchInput = input.rotationX;

        // Speeds are in km/h. With a topSpeed field of 300 and a forward speed of 150, the factor
        // is 0.5 and forceReductionFactor is 1; at 270 km/h they are 0.1 and 0.2. The result is
        // clamped to [0.1, 1] and forced to 1 below 5 units of ground altitude.
        speedReductionFactor = (1 - ((float)GetForwardSpeed() / topSpeed));

        if (groundAltitude < 5) {
            speedReductionFactor = 1;
        }

        if (speedReductionFactor > 1) {
            speedReductionFactor = 1;
        }

        if (speedReductionFactor < 0.1f) {
            speedReductionFactor = .1f;
        }

        // Doubling and capping at 1 means lift only drops once forward speed passes half of the
        // topSpeed field.
        forceReductionFactor = speedReductionFactor * 2;

        if (forceReductionFactor > 1) {
            forceReductionFactor = 1;
        }

        pitchInput = pitchInput * speedReductionFactor;

        // At the altitude ceiling only positive pitch input is removed, so the other direction
        // still works.
        if (maxAltitudeReached && pitchInput > 0) {
            pitchInput = 0.0f;
        }

        rollInput = input.rotationZ;
        yawInput = input.rotationY;
        landingGearOn = input.landingGear;

        // Horizontal speed of 40 km/h gives 60, so an airborne step steers up to 10 + 50 * 0.6 =
        // 40 degrees when maxSteerAngle is 50; land drive always allows the full maxSteerAngle.
        steerPercentage = 100 - GetHorizontalSpeed();
        

        if (steerPercentage < 0) {
            steerPercentage = 0;
        }

        if (landDrive) {
            currentMaxSteerAngle = maxSteerAngle;
        } else {
            currentMaxSteerAngle = minSteerAngle + (maxSteerAngle * steerPercentage / 100);
        }
    }

    public void OpenLandingGear() {
        landingGearOn = true;
    }

    internal void ActivateSeatBelt() {
        seatBeltOn = true;
    }

    internal void ActivateLights() {
        lightsOn = true;
    }

    internal void DeactivateLights() {
        lightsOn = false;
    }

    /// <summary>
    /// Picks the phase from throttle alone: under 0.45 AirportDriving, under 0.60 Landing,
    /// otherwise Flying, so 0.5 gives Landing.
    /// </summary>
    DrivingPhase SetDrivingPhase() {
        if (accelerationInput < 0.45) {
            return DrivingPhase.AirportDriving;
        }
        if (accelerationInput < 0.60) {
            return DrivingPhase.Landing;
        }

        return DrivingPhase.Flying;
    }

    /// <summary>
    /// Recomputes the grounded flags from scratch; any wheel without contact clears
    /// allWheelsGrounded.
    /// </summary>
    void CheckIfGrounded() {
        oneWheelGrounded = false;
        allWheelsGrounded = true;

        WheelHit hit;
        for (int i = 0; i < wheels.Length; i++) {
            if (wheels[i].collider.GetGroundHit(out hit)) {
                oneWheelGrounded = true;
                // Touchdown effects fire only when a wheel goes from no contact to an
                // Airport-tagged collider.
                if (hit.collider.tag == "Airport" && wheelsOnGround[i] == false) {
                    wheelsOnGround[i] = true;
                    if (wheels[i].wheelPosition == Wheels.BackLeft || wheels[i].wheelPosition == Wheels.BackRight) {
                        if (currentlyLanding && Singleton<LevelManager>.Instance.LandingTypeProperty != LandingType.Autoland) {
                            // tireSmoke is indexed by wheel index, so its order must match the
                            // wheels array.
                            planeVisuals.tireSmoke[i].gameObject.SetActive(true);
                            planeVisuals.tireSmoke[i].Play();
                            planeVisuals.planeSounds.TireSound();
                        }
                    }
                }

                // The first wheel contact while landing is armed grades the landing by contact
                // force: under 2000 gives 5 stars, under 5000 gives 4, otherwise 3. qualitySet
                // stops any regrading until it is re-armed, and the surface tag is not checked
                // here.
                if (currentlyLanding && qualitySet == false) {
                    Debug.Log(hit.force);
                    qualitySet = true;
                    if (hit.force < 2000 ) {
                        stars = 5;
                    } else {
                        if (hit.force < 5000) {
                            stars = 4;
                        } else {
                            stars = 3;
                        }
                    }
                    // Started by name so OnCollisionEnter can cancel it with StopCoroutine before
                    // the delay runs out.
                    StartCoroutine("AddLandingBonus");
                    
                }
            } else {
                wheelsOnGround[i] = false;
                allWheelsGrounded = false;
            }
        }

        // Airport detection runs only when allWheelsGrounded changes, not on every grounded step.
        if (oldLandingStatus != allWheelsGrounded) {
            oldLandingStatus = allWheelsGrounded;

            if (allWheelsGrounded) {
                wheels[0].collider.GetGroundHit(out hit);
                string airport = string.Empty;
                try {
                    // Takes the segment after the first underscore of the collider's parent name;
                    // any failure leaves the string empty.
                    airport = hit.collider.transform.parent.name.Split('_')[1];
                } catch {
                }

                if (airport != Singleton<GameManager>.Instance.GameStatus.GetCurrentAirport()) {
                    AirportsEnum currentAirport;
                    try {
                        currentAirport = (AirportsEnum)System.Enum.Parse(typeof(AirportsEnum), airport);
                    } catch {
                        // An unparseable name ends the method here, which also skips the
                        // currentTag update below for this step.
                        return;
                    }
                    Debug.Log("SET CURRENT AIRPORT " + currentAirport);
                    Singleton<GameManager>.Instance.GameStatus.SetCurrentAirport(currentAirport);
                    Singleton<GameManager>.Instance.GameStatus.SaveGameStatus(false);

                    Singleton<LevelManager>.Instance.FollowArrowsTutorial();
                }
                    

            }
        }

        // Once fully down, landing is disarmed; CheckAltitude re-arms it on the next change from
        // Ground to Airport.
        if (allWheelsGrounded && currentTag != "Airport") {
            currentlyLanding = false;
            qualitySet = false;
            currentTag = "Airport";
        }
    }

    IEnumerator AddLandingBonus() {
        yield return new WaitForSeconds(2);
        Singleton<LevelManager>.Instance.AddLandingBonus(stars);
    }

    void CalculateRollAndPitchAngles() {
        // Calculate Pitch: flatten the forward vector onto the xz plane and 
        //  then use atan2 to get the angle from the Z-Axis
        // This gives an angle of 0 when aligned with the z axis;
        //  Note: because the z axis points towards the ground we need to swap the
        //  order of the atan2 parameters;
        Vector3 flattenedForward = transform.forward;
        flattenedForward.y = 0;

        // normalize so that we can compare to other normalized vectors.
        if (flattenedForward.sqrMagnitude > 0) {
            flattenedForward.Normalize();

            // Convert the flattened vector in local space. 
            Vector3 localFlattenedForward = transform.InverseTransformDirection(flattenedForward);

            // localflattenedFoward now points straight forward if the aircraft is level.
            // Calculate the pitch angle using atan2. swap y and z to make it work.
            rotX = Mathf.Atan2(localFlattenedForward.y, localFlattenedForward.z);

            // Calculate the roll angle:
            // Cross the flattened forward with the global up to get a right vector
            //  in global coordinates that defines the opposite of the roll axis.
            // Transform this cross vector into local coordinates for the aircraft.
            // Use atan2 to get the desired angle.
            // This approach yields an angle of 0 in normal flight.
            Vector3 cross = Vector3.Cross(Vector3.up, flattenedForward);

            Vector3 localCross = transform.InverseTransformDirection(cross);

            rotZ = Mathf.Atan2(localCross.y, localCross.x);
        }

        // The subtraction cancels, so rotY simply becomes the current heading in degrees.
        rotY += transform.rotation.eulerAngles.y - rotY;

        // Sine of roll: 30 degrees gives 0.5, which feeds the yaw torque of a banked turn.
        bankedTurnAmount = Mathf.Sin(rotZ);
    }

    void CalculateForwardSpeed() {
        // Convert the velocity vector into the local space. This gives us the 
        // forward speed as it's z component. I've clamped it to >= 0 since I'm
        // not interested in aircraft moving in reverse for this.
        Vector3 localVelocity = transform.InverseTransformDirection(rb.velocity);

        forwardSpeed = Mathf.Max(0.0f, localVelocity.z);
    }

    /// <summary>
    /// While airborne, turns the velocity toward the nose heading a fraction of the way each step
    /// (t = deltaTime), so the flight path follows the heading.
    /// </summary>
    void CaluclateAerodynamicEffect() {
        // new velocity has two main components,
        // it's like we rotate the whole velocity vector
        Vector3 horizontalVelocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
        Vector3 horizontalForward = new Vector3(transform.forward.x, 0f, transform.forward.z);
        float angle = Vector3.SignedAngle(horizontalVelocity, horizontalForward, Vector3.up);

        if (rb.velocity.magnitude > 0f && oneWheelGrounded == false) {
            rb.velocity = Vector3.Lerp(rb.velocity, Quaternion.AngleAxis(angle, Vector3.up) * rb.velocity, 1f * Time.deltaTime);

            // stallSpeed is compared against the integer km/h getters, so it is in km/h.
            if (GetForwardSpeed() > stallSpeed || GetHorizontalSpeed() > stallSpeed) {
                canFly = true;
            } else {
                canFly = false;
                // Below stall, the nose eases toward the velocity direction, faster when slower:
                // 25 km/h with a stallSpeed of 50 gives a rate of 0.5 per second.
                rb.rotation = Quaternion.Slerp(rb.rotation, Quaternion.LookRotation(rb.velocity, transform.up), 1f * (1 - GetHorizontalSpeed()/stallSpeed) * Time.deltaTime);
            }
        }
    }

    public bool CanFly() {
        return canFly;
    }

    /// <summary>
    /// Forward speed here is raw units per second: 10 units/s, liftCoef 20 and pitch 0.5 give 10 *
    /// 10 * 20 * 0.5 = 1000, within the ±4500 clamp.
    /// </summary>
    void CalculateLinearForces() {
        //Force generated by forward speed and rotation
        float liftPower = forwardSpeed * forwardSpeed * liftCoef * pitchInput;
        if (liftPower > maxLiftPower) {
            liftPower = maxLiftPower;
        }
        if (liftPower < -maxLiftPower) {
            liftPower = -maxLiftPower;
        }

        //Above 1000m of altitude the plane goes straight and stops its engines avoiding a height of over 1000m
        if (maxAltitudeReached) {
            liftPower = 0;
            enginePower = 0;
        }

        Vector3 enginePropulsionForce = enginePower * transform.forward;

        //Direction of the Lift force
        Vector3 upwardsLiftDir = Vector3.Cross(rb.velocity, transform.right).normalized;

        //Lift force
        Vector3 liftForce = liftPower * upwardsLiftDir * forceReductionFactor;

        ///Gravity
        Vector3 gravity = Physics.gravity * rb.mass;

        //Resistance
        Vector3 horizontalDrag = CalculateHorizontalDrag();

        //Load
        Vector3 verticalDrag = CalculateVerticalDrag();

        //Wind
        Vector3 windForce = windSpeed * liniarWindForce * windDirection;
        // Wind is horizontal only, goes to zero while any wheel touches the ground, and is applied
        // in its own AddForce call.
        windForce.y = 0.0f;
        if (oneWheelGrounded) {
            windForce = Vector3.zero;
        }

        //Stabiliser – heavier
        Vector3 stabilisationForce = ComputeStabilizationForce();

        // Finds the total force to add.
        // I've kept these as separate vectors so I can examine them separately
        // at test time.
        Vector3 addedForce = enginePropulsionForce + liftForce + stabilisationForce + horizontalDrag + horizontalDrag + verticalDrag;

        // Near the ground (under 100 units) while climbing, the upward net force is capped at
        // 1800.
        if (addedForce.y > maxLiftPower / 5 * 2 && groundAltitude < 100 && GetVerticalSpeed() > 0) {
            addedForce.y = maxLiftPower / 5 * 2;
        }

        rb.AddForce(addedForce);
        rb.AddForce(windForce);

        Debug.DrawLine(rb.worldCenterOfMass, rb.worldCenterOfMass + (rb.velocity/ 1), Color.red);

        // visualization of the various forces acting on the rigidbody
        // you can remove these as they are only needed for visualization.
        Debug.DrawLine(rb.worldCenterOfMass, rb.worldCenterOfMass + (liftForce/1000), Color.magenta); // lift force
        Debug.DrawLine(rb.worldCenterOfMass, rb.worldCenterOfMass + (enginePropulsionForce /1000), Color.green); // engine force
        Debug.DrawLine(rb.worldCenterOfMass, rb.worldCenterOfMass + (gravity/1000), Color.black); // gravity
        Debug.DrawLine(rb.worldCenterOfMass, rb.worldCenterOfMass + (windForce), Color.cyan); // wind
        Debug.DrawLine(rb.worldCenterOfMass, rb.worldCenterOfMass + (stabilisationForce/1000), Color.blue); // stabilisation
        Debug.DrawLine(centerOfFriction.position, centerOfFriction.position + (horizontalDrag/1000), Color.yellow); // Resistance
        Debug.DrawLine(centerOfFriction.position, centerOfFriction.position + (verticalDrag/1000), Color.grey); // Load
    }
    
    /// <summary>
    /// Opposes vertical speed scaled by 30. A vertical speed of -10 with canFly gives 1.7 * 30 *
    /// -10 * (0, -1, 0) = (0, 510, 0); when stalled the coefficient drops to 0.1, so a fall is
    /// damped far less.
    /// </summary>
    Vector3 CalculateVerticalDrag() {
        Vector3 verticalDrag;
        if (canFly) {
            verticalDrag = verticalDownDragCoef * planeScaleToGround * GetVerticalSpeed() *  new Vector3(0, -1, 0);
        } else {
            verticalDrag = verticalDragCoef * planeScaleToGround * GetVerticalSpeed() * new Vector3(0, -1, 0);
        }

        if (brakeInput) {
            verticalDrag = verticalDrag * airBrakesEffect;
        }

        return verticalDrag;
    }

    /// <summary>
    /// Grows linearly with horizontal km/h and points against the velocity; a lowered landing gear
    /// adds landingGearDrag times the same speed.
    /// </summary>
    Vector3 CalculateHorizontalDrag() {
        Vector3 horizontalDrag = horizontalDragCoef * GetHorizontalSpeed() * -rb.velocity.normalized;

        if (brakeInput) {
            horizontalDrag = horizontalDrag * airBrakesEffect;
        }

        if (landingGearOn == true) {
            Vector3 landingGearDragForce = landingGearDrag * GetHorizontalSpeed() * -rb.velocity.normalized;
            horizontalDrag = horizontalDrag + landingGearDragForce;
        }

        return horizontalDrag;
    }

    /// <summary>
    /// Upward support that grows with speed: the base value is speed / cruiseSpeed times the
    /// weight, so 75 km/h with a cruise of 150 gives half the weight.
    /// </summary>
    Vector3 ComputeStabilizationForce() {

        // calculate the maximum force that can be applied, based on the
        // gravity force.
        float speed = Mathf.Max(GetHorizontalSpeed(), GetForwardSpeed());

        Vector3 appliedForce = (-speed / cruiseSpeed) * maxStabilizationForce;

        // Below a vertical speed of 10 there is no support under stall or on the ground, and full
        // weight above cruise.
        if (GetVerticalSpeed() < 10) {
            if(speed < stallSpeed || oneWheelGrounded == true) {
                return Vector3.zero;
            } else {
                if(speed > cruiseSpeed) {
                    return -maxStabilizationForce;
                }
                return appliedForce;
            }
        }

        // maxStabilizationForce.y is negative, so this caps the upward push at exactly the weight.
        if (appliedForce.y > -maxStabilizationForce.y) {
            appliedForce = -maxStabilizationForce;
        }

        if (GetRotationX() > - 15) {
            return appliedForce;
        }

        // Beyond -15 degrees the support drops: at -25 degrees (-25 / 50) * -weight = 0.5 weight
        // is subtracted from the upward push.
        appliedForce.y = appliedForce.y - (GetRotationX()/ 50f) * maxStabilizationForce.y;

        return appliedForce;
    }

    public string GetAirport() {
        return airport;
    }

    /// <summary>
    /// Raycasts straight down from just above the pivot with no range limit; when nothing is hit,
    /// every field stays as it was.
    /// </summary>
    void CheckAltitude() {
        RaycastHit hit;
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + .03f, transform.position.z), -Vector3.up, out hit, Mathf.Infinity)) {

            if (hit.collider.tag == "Airport") {
                if (string.IsNullOrEmpty(airport)) {
                    // The airport name is only taken on entry and kept while over the same Airport
                    // surface; any other surface clears it.
                    airport = hit.collider.transform.parent.name.Split('_')[1];
                }
            } else {
                airport = string.Empty;
            }
            groundAltitude = (int)hit.distance;

            // The first hit sets the tag: starting over an Airport leaves landing disarmed, while
            // any other surface arms it.
            if (currentTag == string.Empty) {
                currentTag = hit.collider.tag;
                if (hit.collider.tag == "Airport") {
                    currentlyLanding = false;
                    qualitySet = false;
                } else {
                    currentlyLanding = true;
                    qualitySet = false;
                }
            }

            // Only the Airport/Ground pair switches state: leaving an airport disarms landing and
            // arriving over one arms it. Other tags leave currentTag alone.
            if (currentTag == "Airport" && hit.collider.tag == "Ground") {
                currentlyLanding = false;
                qualitySet = false;
                currentTag = "Ground";
            }

            if (currentTag == "Ground" && hit.collider.tag == "Airport") {
                currentlyLanding = true;
                qualitySet = false;
                currentTag = "Airport";
            }

            if (hit.collider.tag == "Airport") {
                raycastAltitudeDistance = hit.distance;
            } else {
                // Not over an airport, the reported distance is fixed at 1000.
                raycastAltitudeDistance = 1000;
            }
            
        }
    }

    /// <summary>
    /// Runs only when some wheel touches the ground. Motor wheels get wheelPower, or no torque at
    /// zero power; steering wheels take roll input before yaw and add 5 times wheelPower scaled by
    /// the input's size.
    /// </summary>
    void LandDrive() {

        if (oneWheelGrounded) {
            for (int i = 0; i < wheels.Length; i++) {

                if (wheels[i].motor) {
                    if (power > 0) {
                        wheels[i].collider.motorTorque = wheelPower;
                        wheels[i].collider.brakeTorque = 0f;
                    } else {
                        wheels[i].collider.motorTorque = 0;
                        wheels[i].collider.brakeTorque = 0;
                    }
                }

                if (wheels[i].steering) {
                    if (rollInput != 0f) {
                        wheels[i].collider.steerAngle = rollInput * currentMaxSteerAngle;
                        wheels[i].collider.motorTorque += wheelPower * powerIncreaseWhileSteering * Mathf.Abs(rollInput);
                        
                    } else if (yawInput != 0f) {
                        wheels[i].collider.steerAngle = yawInput * currentMaxSteerAngle;
                        wheels[i].collider.motorTorque += wheelPower * powerIncreaseWhileSteering * Mathf.Abs(yawInput);
                    } else {
                        wheels[i].collider.steerAngle = 0f;
                        wheels[i].collider.motorTorque += wheelPower * powerIncreaseWhileSteering * Mathf.Abs(rollInput);
                    }
                }


            }
        }
    }

    /// <summary>
    /// Airborne only. Every torque term is scaled by forwardSpeed at the end, so a plane with no
    /// forward speed gets no torque.
    /// </summary>
    void CalculateTorque() {
        if (!oneWheelGrounded) {
            Vector3 finalTorque = Vector3.zero;

            // Pitch torque applies until the angle reaches 40 degrees times the input, so an input
            // of 0.5 stops at 20 degrees.
            if (GetRotationX() > -xLimitationAngle * pitchInput && pitchInput > 0 || GetRotationX() < -xLimitationAngle * pitchInput && pitchInput < 0) {
                finalTorque += -pitchInput * rotationXPower * transform.right;
            } else {
                // Past the limit, torque back toward level applies only while the input is easing
                // off compared with the previous step; it is capped at rotationXPower once the
                // angle passes 1 degree.
                if (pitchInput > 0  && oldPitchInput - pitchInput > 0 || pitchInput < 0 && oldPitchInput - pitchInput < 0) {
                    float angle = GetRotationX();
                    angle = Mathf.Abs(angle) > 1 ? -rotationXPower * Mathf.Sign(angle) : -angle * rotationXPower;
                    finalTorque += angle * transform.right;
                }
            }

            finalTorque += yawInput * rotationYPower * transform.up;
            finalTorque += engineDamage * damageSide * rotationXPower * transform.up;

            // Roll works the same way with a 35-degree limit scaled by the input.
            if (GetRotationZ() < zLimitationAngle * rollInput && rollInput > 0 || GetRotationZ() > zLimitationAngle * rollInput && rollInput < 0) {
                finalTorque += -rollInput * rotationZPower * transform.forward;
            } else {
                if (rollInput > 0 && oldRollInput - rollInput > 0 || rollInput < 0 && oldRollInput - rollInput < 0) {
                    finalTorque += -rollInput * rotationZPower * transform.forward;
                }
            }

            // With no roll input, rolls back toward level in proportion to angle / 35, capped at
            // rotationZPower: 17.5 degrees gives 0.5. The ratio is also sent to the visuals.
            if (rollInput == 0) {
                float angle = GetRotationZ() / zLimitationAngle;
                inputForVisuals.rotationZ = angle; 
                angle = Mathf.Abs(angle) > 1 ? rotationZPower * Mathf.Sign(angle) : angle * rotationZPower;
                finalTorque += angle * transform.forward;
            }

            // Pitch auto-level only runs when there is no pitch input, the gear is up and the
            // plane is above stall; angles under 0.1 degrees count as level.
            if (pitchInput == 0 && landingGearOn == false && canFly) {
                float angle = GetRotationX();
                if (Mathf.Abs(angle) < 0.1f) {
                    angle = 0;
                }
                inputForVisuals.rotationX = angle / xLimitationAngle;
                angle = Mathf.Abs(angle) > 1 ? -rotationXPower * forceReductionFactor * Mathf.Sign(angle) : -angle * rotationXPower * forceReductionFactor;
                finalTorque += angle * transform.right;
            }

            
            finalTorque += bankedTurnAmount * bankedTurnEffect * transform.up * speedReductionFactor;
            
            finalTorque *= forwardSpeed;

            rb.AddTorque(finalTorque);

            // Saved for the easing-off comparisons in the next step.
            oldRollInput = rollInput;
            oldPitchInput = pitchInput;
        }
    }

    public bool GetLightStatus() {
        return lightsOn;
    }

    public bool GetSeatBeltStatus() {
        return seatBeltOn;
    }

    public int GetAltitide() {
        // Altitude shown to the player: 40 units reads as 120.
        return (int)((float)groundAltitude * heightScale);
    }

    internal Vector3 ConvertToRigidbodyVelocity(Vector3 velocityForward) {
        // 36 is planeScaleToRealPlane * 3.6, so this turns km/h back into scene units per second.
        return velocityForward / 36 ;
    }

    internal void SetVelocity(Vector3 velocityForward) {
        // Also stores the velocity as pauseVelocity, so a later ResumePlane restores it.
        rb.velocity = pauseVelocity = velocityForward;
    }

    public float GetSeaLevelAltitude() {
        return transform.position.y;
    }

    public float GetStallSpeed() {
        return stallSpeed;
    }

    public Vector3 GetVelocity() {
        return rb.velocity;
    }

    public float GetAccPercent() {
        return accelerationInput;
    }

    public void SetAccPercent(float acc) {
        accelerationInput = acc;
    }

    public bool GetEngineStatus() {
        return engineOn;
    }

    public bool GetLandingGearStatus() {
        return landingGearOn;
    }

    public bool OneWheelGrounded() {
        return oneWheelGrounded;
    }

    public bool AllWheelsGrounded() {
        return allWheelsGrounded;
    }

    /// <summary>
    /// Returns 1 below an altitude of 200 and 15 above 1000; in between it is altitude / 1000 * 15,
    /// floored at 1, so 600 gives 9.
    /// </summary>
    public float GetVerticalScalefactor() {
        float altitude = GetAltitide();

        if (altitude < minAltitudeForScale) {
            return 1;
        }

        if (altitude > maxAltitudeForScale) {
            return maxAltitudeScale / 2;
        } else {
            float realValue = (altitude / maxAltitudeForScale) * maxAltitudeScale / 2;
            if (realValue < 1) {
                return 1;
            } else {
                return realValue;
            }
        }
    }

    public int GetHorizontalSpeed() {
        // Truncated to an integer km/h, so speeds under one km/h read as 0.
        return (int)(new Vector3(rb.velocity.x * planeScaleToRealPlane,
                                0.0f,
                                rb.velocity.z * planeScaleToRealPlane).magnitude * 3.6f);
    }

    public int GetForwardSpeed() {

        return (int)(forwardSpeed * planeScaleToRealPlane * 3.6f);
    }

    int GetVerticalSpeed() {
        // Scaled by heightScale instead of planeScaleToRealPlane, so it differs from
        // GetRealVerticalSpeed by a factor of 10.
        return (int)(rb.velocity.y * heightScale * 3.6f );
    }

    public int GetRealVerticalSpeed() {
        return (int)(rb.velocity.y * heightScale * 3.6f * planeScaleToRealPlane);
    }

    public float GetRotationX() {
        return rotX * Mathf.Rad2Deg;
    }

    public float GetRotationY() {
        return rotY;
    }

    public float GetRotationZ() {

        return rotZ * Mathf.Rad2Deg;
    }

    public float GetRPM() {
        return RPM;
    }

    internal void ResetPosition() {
        // Moves to the world origin horizontally and keeps the current height.
        transform.position = new Vector3(0, rb.position.y, 0);
        rb.MovePosition(new Vector3(0, rb.position.y, 0));
    }

    public CameraProperties GetCameraProperties() {
        return cameraProperties;
    }

    public void RemoveInertia() {
        rb.velocity = pauseVelocity = Vector3.zero;
        RPM = targetRPM = minRPM;
        enginePower = 0;
    }

    public void StopPlane() {
        rb.velocity = Vector3.zero;
        RPM = targetRPM = minRPM;
        enginePower = 0;
        Singleton<LevelManager>.Instance.GamePause();
        Singleton<LevelManager>.Instance.TurnOffTheEngine();
    }

    /// <summary>
    /// Zeroes the velocity and clears isKinematic; unlike StopPlane it leaves targetRPM and
    /// enginePower alone and does not pause the game.
    /// </summary>
    public void StopPlaneAutolanding() {
        rb.velocity = Vector3.zero;
        RPM = minRPM;
        Singleton<LevelManager>.Instance.TurnOffTheEngine();
        rb.isKinematic = false;
    }

    public void PausePlane() {
        pauseVelocity = rb.velocity;
        // Velocity is saved before the body becomes kinematic, and ResumePlane restores it before
        // physics resumes.
        rb.isKinematic = true;
    }

    public void ResumePlane() {
        rb.velocity = pauseVelocity;
        rb.isKinematic = false;
    }

    public DrivingPhase GetDrivingPhase() {
        return drivingPhase;
    }

    public void MaxAltitudeReached(bool state) {
        if(state == true) {
            maxAltitudeReached = true;
        } else {
            maxAltitudeReached = false;
        }
    }

    public float GetRaycastAltitudeDistance() {
        return raycastAltitudeDistance;
    }

    public float GetRaycastAltitudeDistanceInPause() {
        // Runs the raycast on demand, which can also change airport, currentTag and the landing
        // flags.
        CheckAltitude();
        return raycastAltitudeDistance;
    }

    public void SetWindSpeed(int windSpeed, float windAngle) {
        this.windSpeed = windSpeed;
        // The wind direction is fixed relative to the plane's heading at the time of this call,
        // not updated as the plane turns.
        this.windDirection = Quaternion.AngleAxis(windAngle, Vector3.up) * transform.forward;
    }

    public void DamagePlane(int side) {
        damageSide = side;
    }

    /// <summary>
    /// Every collision ends the level as a crash. Only an Airport-tagged hit on the active
    /// mission's destination records the airport and uses CrashedOnDestination; the pending landing
    /// bonus is cancelled either way.
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        if (collision.collider.tag == "Airport") {
            string airportToCompare = collision.collider.transform.parent.name.Split('_')[1];
            AirportsEnum currentAirportEnum = (AirportsEnum)System.Enum.Parse(typeof(AirportsEnum), airportToCompare);
            if (Singleton<GameManager>.Instance.GameStatus.ActiveMission == true) {
                if (currentAirportEnum.ToString() == Singleton<GameManager>.Instance.GameStatus.GetDestinationAirport()) {

                    Singleton<GameManager>.Instance.GameStatus.SetCurrentAirport(currentAirportEnum);

                    Singleton<GameManager>.Instance.GameStatus.currentLoadingOption = LoadGameOptions.CrashedOnDestination;
                } else {

                Singleton<GameManager>.Instance.GameStatus.currentLoadingOption = LoadGameOptions.CrashedAnywhere;
                }
            } else {

            Singleton<GameManager>.Instance.GameStatus.currentLoadingOption = LoadGameOptions.CrashedAnywhere;

            }
        } else {

            Singleton<GameManager>.Instance.GameStatus.currentLoadingOption = LoadGameOptions.CrashedAnywhere;

        }
        StopCoroutine("AddLandingBonus");

        LevelManager.TriggerLevelFailEvent(FailedCause.Crash);
    }
}

/*
 * Drives what a player plane looks like each frame in Unity: control surfaces, propellers, landing
 * gear animation, wheel graphics, lights, wing trails, jet trails and engine fire, plus the
 * cockpit controls whenever the interior hierarchy is shown. Initialize has to run first, because
 * it applies livery text and colours, precomputes the steering-wheel midpoint and the start poses
 * of each steer, finds PlaneSounds, caches the selected plane's top speed and caches the jet-trail
 * materials. After that, UpdateVisuals is called each frame with input and flight values and hands
 * them to private helpers. Those helpers animate either the cockpit controls or the exterior
 * parts, depending on which hierarchy is active. Fields persist between frames to coordinate this
 * work: landingIsActive and animationInProgress tie the gear animation to wheel placement,
 * oldEulerAngles feeds the jet-trail bending, and damageSide limits fire changes to moments when
 * the damaged side changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives on the plane root, and its transform's euler angles are what the jet trail, fire bending
/// and wing-trail bank calculations read.
/// </summary>
public class PlaneVisuals : MonoBehaviour
{

    // General
   [Header("General")]
   public PlaneCamera[] planeCameras;
   /// <summary>
   /// Filled by UpdateVisualUpgrades; both body texts share one string and colour, and so do both
   /// tail texts.
   /// </summary>
   [SerializeField] internal TextMeshPro leftWingText, rightWingText, bodyLeftText, bodyRightText, tailLeftText, tailRightText;
   /// <summary>
   /// ActivateInterior always sets interior and exterior to opposite states, and UpdateVisuals
   /// picks the cockpit or the exterior branch from interior.activeInHierarchy.
   /// </summary>
   [SerializeField] GameObject interior;
   [SerializeField] GameObject exterior;
   /// <summary>
   /// Its materials are indexed in parallel with UpgradeVisual.bodyColor, and each material's name
   /// decides which PlaneComponent group copies its colour.
   /// </summary>
   [SerializeField] internal Renderer  bodyColor;


    // Exterior
   [Header("Plane Exterior")]
   public GraphicWheels[] graphicWheels;
   /// <summary>
   /// These receive the "Open", "Close", "Opened" and "CloseAtStart" triggers; only element 0 is
   /// polled to decide when a gear animation has finished.
   /// </summary>
   [SerializeField] Animator[] planeAnimators;
   /// <summary>
   /// For propeller blades and blur objects, even indices spin one way and odd indices the other,
   /// so paired engines counter-rotate.
   /// </summary>
   [SerializeField] Transform[] leftWingFlaps, rightWingFlaps, tailFlaps, enginePropellars, enginePropellarsEffect;
   /// <summary>
   /// Element 0 of landingLights, strobeLights and mainLights stands in for its whole group in the
   /// change checks, so those arrays need at least one entry.
   /// </summary>
   [SerializeField] Transform[] strobeLights, landingLights, mainLights,beaconLights;
  
 
   /// <summary>
   /// Degrees the cockpit control rolls at full roll input; maxLift is the pitch in degrees at full
   /// lift input for the joystick and combined controls.
   /// </summary>
   [SerializeField] float maxRoll=90;
   [SerializeField] float maxLift = 20;
   /// <summary>
   /// Target throttle = minthrottleAngle + accelerationPercent * totalThrottle, so 0% gives -30 and
   /// 100% gives 18; it is applied as a rotation angle or as a local x position, depending on
   /// accelerationType.
   /// </summary>
   [SerializeField] float minthrottleAngle = -30;
   [SerializeField] float totalThrottle = 48;
   /// <summary>
   /// Shown only while altitude is at or below 50.
   /// </summary>
   [SerializeField] internal GameObject planeShadow;

    // Effect
   
   
   [SerializeField] internal List<PlaneComponent> planeComponents;
   /// <summary>
   /// HideJetTrail caches each entry's force module and instanced material, and UpdateJetEffect
   /// later fades the "_TintColor" alpha on those cached materials.
   /// </summary>
   [SerializeField] internal JetEffect[] jetTrail;
   [SerializeField] ParticleSystem[] leftEngineFire, rightEngineFire;
   /// <summary>
   /// Gear state: true means the gear is down. Wheel graphics follow their colliders only while
   /// this is true and no gear animation is running.
   /// </summary>
   bool landingIsActive = true;

    // Animation
    bool animationInProgress;
    /// <summary>
    /// Set once the first animator reports a normalized time below 1 after a trigger, so that the
    /// finished test (time above 1) is not met by the previous clip's leftover time.
    /// </summary>
    bool checkAnimationLength;
    
     /// <summary>
     /// Full-deflection angles in degrees for the tail flaps (yaw) and wing flaps (pitch and roll).
     /// </summary>
     float maxTailAngle = 10;
     float maxiWingAngle = 20;

    // Effects
    bool proppellarActive = true;
    /// <summary>
    /// Cached on/off state of the blades and the blur objects, so their GameObjects are toggled
    /// only when a speed threshold is crossed, not every frame.
    /// </summary>
    bool proppellarEffectActive = true;
    /// <summary>
    /// Must be called before UpdateVisuals: several arrays, planeSounds and the jet-trail caches
    /// are set up only here.
    /// </summary>
    public void Initialize(UpgradeVisual upgradeVisual, float minRotationSpeed, float maxRotationSpeed, bool landingGearState)
    {
        UpdateVisualUpgrades(upgradeVisual);

        // With the default minPoz and maxPoz, midPoz is (0.1905, -0.7218569, 0.93) and difference
        // is (-0.0495, 0, 0.012), so a liftPercent from -1 to 1 slides the wheel between minPoz
        // and maxPoz.
        midPoz = new Vector3((minPoz.x + maxPoz.x) / 2, (minPoz.y + maxPoz.y) / 2, (minPoz.z + maxPoz.z) / 2);
        difference = new Vector3(maxPoz.x - midPoz.x, maxPoz.y - midPoz.y, maxPoz.z - midPoz.z);

        // Captured before any steering update, so the steering wheel keeps its authored height and
        // yaw while it moves.
        initialYSteerPoz = new float[steers.Length];
        steersStartRotation = new Vector3[steers.Length];
        for (int i = 0; i < steers.Length; i++)
        {
            initialYSteerPoz[i] = steers[i].localPosition.y;
            steersStartRotation[i] = steers[i].localEulerAngles;
        }


        // Uses the left trail's authored z multiplier as full strength; without a left effect, the
        // default of 0.4 remains.
        if (leftWingEffect != null)
        {
            maxWingVelocityParticle = leftWingEffect.velocityOverLifetime.zMultiplier;
        }

        EnableDisablePlaneEffects(false);

        // PlaneSounds must be on the same GameObject, because the next line calls it without a
        // null check.
        planeSounds = transform.GetComponent<PlaneSounds>();

        // The sound system receives half of the maximum rotation speed as its upper bound.
        planeSounds.Initialize(minRotationSpeed, maxRotationSpeed / 2);

        // Both flags false takes the engine-off path, which switches landing and strobe lights
        // off.
        ActivateSignalLights(false, false);

        landingIsActive = landingGearState;

        // A plane that starts with its gear up skips to the closed pose through the "CloseAtStart"
        // trigger instead of animating.
        if(!landingIsActive)
        {
            for (int i = 0; i < planeAnimators.Length; i++)
            {
                planeAnimators[i].SetTrigger("CloseAtStart");
            }
        }

        for (int i = 0; i < tireSmoke.Length; i++)
        {
            tireSmoke[i].gameObject.SetActive(false);
        }

        // First throws InvalidOperationException if no entry's planeName matches the selected
        // plane; topSpeed drives the wing-trail speed threshold.
        planeMaxSpeed = PlanesCharacteristics.planesCharacteristics.Where(cond => cond.planeName == Singleton<GameManager>.Instance.GameStatus.SelectedPlane).First().topSpeed;

        // HideJetTrail has to run before UpdateJetEffect can start, because it fills the material
        // and force-module caches that the coroutine reads.
        HideJetTrail();
        HideJetFire();
    }
    /// <summary>
    /// Hiding ignores instant. Showing either sets the emission rate to 50 at once or starts a ramp
    /// coroutine for each system.
    /// </summary>
    private void SetJetFire(ParticleSystem[] engineFire, bool show, bool instant)
    {
        for (int i = 0; i < engineFire.Length; i++)
        {
            engineFire[i].gameObject.SetActive(show);
            if (show)
            {
                if (instant)
                {
                    // The emission module is a handle onto the particle system, so assigning
                    // through the local variable changes the live system.
                    var emission = engineFire[i].emission;
                    emission.rateOverTime = 50;
                }
                else
                {
                    StartCoroutine(IncreaseEmission(engineFire[i], 50));
                }
            }
        }
    }
    /// <summary>
    /// Raises the emission rate by 5 particles per second for every second that passes, so going
    /// from 0 to 50 takes about 10 seconds.
    /// </summary>
    IEnumerator IncreaseEmission(ParticleSystem particleSystem, int max)
    {
        var emission = particleSystem.emission;
        emission.rateOverTime = 0;
        float nrOfParticles = 0;
        while (nrOfParticles < max)
        {
            nrOfParticles += Time.deltaTime*5;
            emission.rateOverTime = nrOfParticles;
            yield return null;
        }
    }
    public void HideJetFire()
    {
       
        SetJetFire(leftEngineFire,false,true);
        SetJetFire(rightEngineFire,false,true);
    }
    public void ShowLeftJetFire(bool instant)
    {
        SetJetFire(leftEngineFire, true, instant);
        SetJetFire(rightEngineFire, false, instant);
    }
    public void ShowRightJetFire(bool instant)
    {
        SetJetFire(leftEngineFire, false, instant);
        SetJetFire(rightEngineFire, true, instant);
    }

    /// <summary>
    /// Bends the fire by this frame's change in pitch (euler x) and yaw (euler y) since the
    /// previous call, then stores the current angles for the next call.
    /// </summary>
    private void UpdateJetFire(ParticleSystem[] engienFire)
    {
        for (int i = 0; i < engienFire.Length; i++)
        {
            var forceOverLifetime = engienFire[i].forceOverLifetime;
            forceOverLifetime.yMultiplier = transform.eulerAngles.x - oldFireEulerAngles.x;
            forceOverLifetime.xMultiplier = oldFireEulerAngles.y - transform.eulerAngles.y;
        }
        oldFireEulerAngles = transform.eulerAngles;
    }
    /// <summary>
    /// Caching Renderer.material gives each trail its own material instance, so fading one trail's
    /// alpha leaves shared materials untouched; every trail starts fully transparent.
    /// </summary>
    public void HideJetTrail()
    {
        for (int i = 0; i < jetTrail.Length; i++)
        {
            jetTrail[i].forceOverLifetime = jetTrail[i].effect.forceOverLifetime;
            jetTrail[i].effectMaterial = jetTrail[i].effect.GetComponent<Renderer>().material;
            var color = jetTrail[i].effectMaterial.GetColor("_TintColor");
            jetTrail[i].effectMaterial.SetColor("_TintColor", new Color(color.r, color.g, color.b, 0));
        }
    }
    /// <summary>
    /// Puts the plane into a static exterior presentation: interior off, tire smoke, wing trails,
    /// all lights, propeller blur and engine fire all off.
    /// </summary>
    public void PreparePlaneToShow()
    {
        ActivateInterior(false);

        for (int i = 0; i < tireSmoke.Length; i++)
        {
            tireSmoke[i].gameObject.SetActive(false);
        }


        EnableDisablePlaneEffects(false);
        TurnOffAllLights();


        for (int i = 0; i < enginePropellarsEffect.Length; i++)
        {
            enginePropellarsEffect[i].gameObject.SetActive(false);
        }
        HideJetFire();
    }
    /// <summary>
    /// Picks a component group by substring of the material name, tested in the order Body, Model,
    /// Paint, Diff1, Diff2, so the first match wins; for example, "Body_Main" maps to
    /// ColorType.Body.
    /// </summary>
    void ColorPlaneSmallComponents(Material material)
    {
        var planeComponent = new PlaneComponent();
        if (material.name.Contains("Body"))
        {
            planeComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Body);

        }
        else if (material.name.Contains("Model"))
        {
            planeComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Model);
        }
        else if (material.name.Contains("Paint"))
        {
            planeComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Paint);
        }
        else if (material.name.Contains("Diff1"))
        {
            planeComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Diff1);
        }
        else if (material.name.Contains("Diff2"))
        {
            planeComponent = planeComponents.FirstOrDefault(cond => cond.type == ColorType.Diff2);
        }

        // When a name matches but no PlaneComponent of that type exists, FirstOrDefault gives null
        // and nothing is recoloured.
        if (planeComponent == null)
        {
            return;
        }

        if (planeComponent.components.Count > 0)
        {
            for (int i = 0; i < planeComponent.components.Count; i++)
            {
                planeComponent.components[i].material.color = material.color;
            }
        }
    }
    /// <summary>
    /// Colours are rebuilt from their r, g, b and a fields. upgradeVisual.bodyColor must not have
    /// more entries than bodyColor has materials.
    /// </summary>
    internal void UpdateVisualUpgrades(UpgradeVisual upgradeVisual)
    {
        leftWingText.text = upgradeVisual.textLeftText;
        leftWingText.color = new Color(upgradeVisual.textLeftColor.r, upgradeVisual.textLeftColor.g, upgradeVisual.textLeftColor.b, upgradeVisual.textLeftColor.a);
        rightWingText.text = upgradeVisual.textRightText;
        rightWingText.color = new Color(upgradeVisual.textRightColor.r, upgradeVisual.textRightColor.g, upgradeVisual.textRightColor.b, upgradeVisual.textRightColor.a);
        bodyLeftText.text = upgradeVisual.bodyText;
        bodyLeftText.color = new Color(upgradeVisual.bodyTextColor.r, upgradeVisual.bodyTextColor.g, upgradeVisual.bodyTextColor.b, upgradeVisual.bodyTextColor.a);
        bodyRightText.text = upgradeVisual.bodyText;
        bodyRightText.color = new Color(upgradeVisual.bodyTextColor.r, upgradeVisual.bodyTextColor.g, upgradeVisual.bodyTextColor.b, upgradeVisual.bodyTextColor.a);
        tailLeftText.text = upgradeVisual.tailText;
        tailLeftText.color = new Color(upgradeVisual.tailTextColor.r, upgradeVisual.tailTextColor.g, upgradeVisual.tailTextColor.b, upgradeVisual.tailTextColor.a);
        tailRightText.text = upgradeVisual.tailText;
        tailRightText.color = new Color(upgradeVisual.tailTextColor.r, upgradeVisual.tailTextColor.g, upgradeVisual.tailTextColor.b, upgradeVisual.tailTextColor.a);

        // The i-th livery colour goes to the i-th body material, and that colour is then copied to
        // the small parts linked to that material's name.
        for (int i = 0; i < upgradeVisual.bodyColor.Count; i++)
        {
            bodyColor.materials[i].color = new Color(upgradeVisual.bodyColor[i].r, upgradeVisual.bodyColor[i].g, upgradeVisual.bodyColor[i].b, upgradeVisual.bodyColor[i].a);
            ColorPlaneSmallComponents(bodyColor.materials[i]);
        }
    }
    /// <summary>
    /// Every graphic wheel whose wheelPosition matches the axle's gets that collider and remembers
    /// the collider's current local position, which UpdateWheels restores after the gear has been
    /// parked.
    /// </summary>
    public void SetColliders(AxleInfo wheel)
    {
        GraphicWheels[] graphics = graphicWheels.Where(cond => cond.wheelPosition == wheel.wheelPosition).ToArray();

        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].collider = wheel.collider;
            graphics[i].colliderlocalPosition = wheel.collider.transform.localPosition;
        }
    }
    [SerializeField] internal ParticleSystem leftWingEffect,rightWingEffect;
    /// <summary>
    /// Effects that are null are skipped, and SetActive is called only when the state actually
    /// changes.
    /// </summary>
    internal void EnableDisablePlaneEffects(bool val)
    {
        if(leftWingEffect!=null && leftWingEffect.gameObject.activeInHierarchy != val)
        {
            leftWingEffect.gameObject.SetActive(val);
        }
        if (rightWingEffect != null && rightWingEffect.gameObject.activeInHierarchy != val)
        {
            rightWingEffect.gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// Phase one runs for up to 5 seconds while pitch input is nonzero, moving alpha toward
    /// |rotationX| * 200/255 at 0.2 per second; for example, rotationX 0.5 gives a target of about
    /// 0.39. Phase two fades alpha toward 0 at 1 per second for 2 seconds. inputForCoroutine is
    /// refreshed every frame by UpdateVisuals.
    /// </summary>
    private IEnumerator UpdateJetEffect()
    {
        
        float elapsedTime = 0;
        float duration = 5;

        while (elapsedTime < duration && inputForCoroutine.rotationX!=0)
        {
            elapsedTime += Time.deltaTime;

            for (int i = 0; i < jetTrail.Length; i++)
            {
                var color = jetTrail[i].effectMaterial.GetColor("_TintColor");
                float value = color.a;

                value = Mathf.MoveTowards(value, Mathf.Abs(inputForCoroutine.rotationX)*200/255, Time.deltaTime/5);
                
                jetTrail[i].effectMaterial.SetColor("_TintColor", new Color(color.r, color.g, color.b, value));

                // This frame's pitch change pushes the trail along y and the yaw change along x;
                // the cached force module writes straight to the particle system.
                jetTrail[i].forceOverLifetime.yMultiplier= transform.eulerAngles.x - oldEulerAngles.x;
                jetTrail[i].forceOverLifetime.xMultiplier= oldEulerAngles.y - transform.eulerAngles.y;
            }
            oldEulerAngles = transform.eulerAngles;
            yield return null;
        }
       

        elapsedTime = 0;
        while (elapsedTime < 2)
        {
            elapsedTime += Time.deltaTime;

            for (int i = 0; i < jetTrail.Length; i++)
            {
                var color = jetTrail[i].effectMaterial.GetColor("_TintColor");
                float value = color.a;

                value = Mathf.MoveTowards(value, 0, Time.deltaTime);

                jetTrail[i].effectMaterial.SetColor("_TintColor", new Color(color.r, color.g, color.b, value));

                jetTrail[i].forceOverLifetime.yMultiplier = transform.eulerAngles.x - oldEulerAngles.x;
                jetTrail[i].forceOverLifetime.xMultiplier = oldEulerAngles.y - transform.eulerAngles.y;
            }
            oldEulerAngles = transform.eulerAngles;
            yield return null;
        }
    }

    float maxWingVelocityParticle=0.4f;
    /// <summary>
    /// The float is assigned as a constant curve for the z velocity of both wing trails.
    /// </summary>
    private void UpdateEffectTrail(float val)
    {
        if (leftWingEffect != null)
        {
            var vel = leftWingEffect.velocityOverLifetime;
            vel.z = val;
        }
        if (rightWingEffect != null)
        {
            var vel = rightWingEffect.velocityOverLifetime;
            vel.z = val;
        }
    }

    /// <summary>
    /// damageSide -1 ramps up left fire, 1 ramps up right fire, and 0 clears both; any other value
    /// leaves the fire as it is.
    /// </summary>
    private void UpdateFire(int damage)
    {
        Debug.Log("UPDATE FIRE " + damage);
        if (damage == 0)
        {

            SetJetFire(leftEngineFire, false, true);
            SetJetFire(rightEngineFire, false, true);
        }

        if (damage == -1)
        {
            SetJetFire(leftEngineFire, true, false);
            SetJetFire(rightEngineFire, false, true);
        }

        if (damage == 1)
        {
            SetJetFire(leftEngineFire, false, true);
            SetJetFire(rightEngineFire, true, false);

        }
    }
    #region UpdateVisuals

    public void UpdateVisuals(InputProperties input, float RPM, bool landingGearOn, bool landDrive, float altitude, int forwardSpeed, int damageSide)
    {
        // Fire is updated only when the damaged side changes; otherwise the ramp coroutine would
        // restart every frame.
        if (this.damageSide != damageSide)
        {
            this.damageSide = damageSide;
            UpdateFire(damageSide);
        }
        UpdateLandingTrain(input.landingGear);
        UpdateWheels();
        inputForCoroutine = input;
        // The cockpit and the exterior are mutually exclusive here; flaps, propellers, shadow and
        // wing trails are updated only while the interior is hidden.
        if (interior.activeInHierarchy)
        {
            UpdateInteriors(input.accelerationPercent, input.rotationZ, input.rotationX);
        }
        else
        {
            if (input.brake)
            {
                AirBrake();
            }
            else
            {
                UpdateWingFlaps(input.rotationX, input.rotationZ, landDrive);
            }

            // Starts the jet-trail coroutine at most once while enginesJetWasSeen stays true. It
            // needs RPM above 5000, positive pitch input and altitude above 0.1.
            if (RPM > 5000 && !enginesJetWasSeen&&input.rotationX>0&&altitude>0.1f)
            {
                enginesJetWasSeen = true;
                StartCoroutine(UpdateJetEffect());
            }
            
            UpdateTailFlaps(input.rotationY);

            UpdatePropellars(RPM);

            if (altitude > 50 && planeShadow.activeInHierarchy)
            {
                planeShadow.SetActive(false);
            }
            else if (altitude <= 50 && !planeShadow.activeInHierarchy)
            {
                planeShadow.SetActive(true);
            }

            // Wing trails appear only above half the top speed; with a top speed of 200,
            // forwardSpeed must exceed 100.
            if (forwardSpeed > planeMaxSpeed- planeMaxSpeed/2)
            {
                
                float percent = 0;
                float zValue = 0;
                // Folds the roll euler angle into a bank magnitude between 0 and 180; for example,
                // 350 becomes 10.
                if (transform.eulerAngles.z > 180)
                {
                    zValue = 360 - transform.eulerAngles.z;
                }
                else
                {
                    zValue = transform.eulerAngles.z;
                }
                // Bank strength ramps from 0 to 1 over 0 to 15 degrees; 10 degrees gives about
                // 0.67.
                if (zValue <= 15)
                {
                    percent = zValue / 15;
                }
                else
                {
                    percent = 1;
                }
                // Trails become visible once the bank reaches 5 degrees.
                if(zValue>=5 || zValue <= -5)
                {
                    EnableDisablePlaneEffects(true);
                }
                else
                {
                    EnableDisablePlaneEffects(false);
                }
                // Equals maxWingVelocityParticle / (top/2) * (forwardSpeed - top/2) * percent.
                // With top 200, speed 150, bank 10 and max 0.4, that is 0.004 * 50 * 0.67 ≈ 0.13,
                // reaching the full value at top speed and 15 degrees of bank.
                UpdateEffectTrail((maxWingVelocityParticle / (planeMaxSpeed / 2) * (planeMaxSpeed / 2 - (planeMaxSpeed - forwardSpeed))) * percent);
            }
            else
            {
                EnableDisablePlaneEffects(false);
            }
        }
        // Sound and lights are updated in both the cockpit and the exterior view.
        planeSounds.EngineLoopSound(input.engineOn, RPM);
        ActivateSignalLights(landingGearOn, input.engineOn);
        TurnOnLights(input.lightsOn);
    }

    /// <summary>
    /// With the engine on, landing lights follow the gear and strobes take the opposite state,
    /// applied only when landingLights[0] differs. With the engine off, both groups go off. Beacons
    /// are not touched here.
    /// </summary>
    private void ActivateSignalLights(bool landingGearOn, bool engineOn)
    {
        {
            {
                if (engineOn)
                {
                    if (landingLights[0].gameObject.activeSelf != landingGearOn)
                    {
                        for (int i = 0; i < landingLights.Length; i++)
                        {
                            landingLights[i].gameObject.SetActive(landingGearOn);
                        }
                        for (int i = 0; i < strobeLights.Length; i++)
                        {
                            strobeLights[i].gameObject.SetActive(!landingGearOn);
                        }
                    }
                }
                else
                {
                    if (landingLights[0].gameObject.activeSelf == true)
                    {
                        for (int i = 0; i < landingLights.Length; i++)
                        {
                            landingLights[i].gameObject.SetActive(false);
                        }
                    }
                    if (strobeLights[0].gameObject.activeSelf == true)
                    {
                        for (int i = 0; i < strobeLights.Length; i++)
                        {
                            strobeLights[i].gameObject.SetActive(false);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Switches all main lights together, and only when mainLights[0] differs from the requested
    /// state.
    /// </summary>
    public void TurnOnLights(bool lightsOn)
    {
        if (mainLights[0].gameObject.activeSelf != lightsOn)
        {
            for (int i = 0; i < mainLights.Length; i++)
            {
                mainLights[i].gameObject.SetActive(lightsOn);
            }
        }
    }
    /// <summary>
    /// Unlike the signal-light logic, this switches every group off without any checks, beacons
    /// included.
    /// </summary>
    public void TurnOffAllLights()
    {
        {

            for (int i = 0; i < landingLights.Length; i++)
            {
                landingLights[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < strobeLights.Length; i++)
            {
                strobeLights[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < mainLights.Length; i++)
            {
                mainLights[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < beaconLights.Length; i++)
            {
                beaconLights[i].gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// When steersYoke is non-empty, it is indexed in parallel with steers in the combined control
    /// mode.
    /// </summary>
    [Header("Plane Interior")]
    [SerializeField] Transform[] steers;
    [SerializeField] Transform[] steersYoke;
    [SerializeField] ControlType controlType;
    [SerializeField] Transform[] throttleSticks;
    [SerializeField] AccelerationType accelerationType;
    /// <summary>
    /// Negative acceleration is clamped to 0. Throttle moves at most updateSpeed units per call,
    /// not scaled by frame time.
    /// </summary>
    private void UpdateInteriors(float accelerationPercent, float rollPercent, float liftPercent)
    {
        if(accelerationPercent<0)
        {
            accelerationPercent = 0;
        }
        currentThrottle = Mathf.MoveTowards(currentThrottle, minthrottleAngle + accelerationPercent * totalThrottle, updateSpeed);

        if(accelerationType== AccelerationType.Rotate)
        {
            for (int i = 0; i < throttleSticks.Length; i++)
            {
                throttleSticks[i].localEulerAngles = new Vector3(throttleSticks[i].localEulerAngles.x, currentThrottle, throttleSticks[i].localEulerAngles.z);
            }
        }
        else
        {
            for (int i = 0; i < throttleSticks.Length; i++)
            {
                throttleSticks[i].localPosition = new Vector3(currentThrottle, throttleSticks[i].localPosition.y, throttleSticks[i].localPosition.z);
            }
        }
        // Roll moves at most 5 degrees per call; rollPercent 0.5 targets 45 degrees, which is
        // reached from 0 after 9 calls.
        currentRoll = Mathf.MoveTowardsAngle(currentRoll, rollPercent * maxRoll, 5);

        for (int i = 0; i < steers.Length; i++)
        {
            if (controlType == ControlType.Steerwheel)
            {
                // The steering wheel rolls around x but keeps its start yaw. liftPercent slides it
                // along the min/max line, so 1 lands on maxPoz and -1 on minPoz, with the captured
                // height kept.
                steers[i].localEulerAngles = new Vector3(-currentRoll, steersStartRotation[i].y, 0);

                Vector3 newPoz = midPoz + difference * liftPercent;
                newPoz.y = initialYSteerPoz[i];
                steers[i].localPosition = newPoz;
            }
            if (controlType == ControlType.Joystick)
            {
                // The joystick carries both roll (x) and lift (y) on one transform.
                currentLift = Mathf.MoveTowardsAngle(currentLift, liftPercent * maxLift, updateSpeed);
                steers[i].localEulerAngles = new Vector3(-currentRoll, -currentLift, 0);
            }
            // In combined mode, steers carry only lift; roll goes to the matching yoke or, without
            // yokes, to each steer's first child.
            if (controlType == ControlType.Combined)
            {
                currentLift = Mathf.MoveTowardsAngle(currentLift, liftPercent * maxLift, updateSpeed);
                steers[i].localEulerAngles = new Vector3(0, -currentLift, 0);
                if (steersYoke.Length > 0)
                {
                    steersYoke[i].localEulerAngles = new Vector3(steersYoke[i].localEulerAngles.x, -currentRoll, steersYoke[i].localEulerAngles.z);
                }
                else
                {
                    steers[i].GetChild(0).localEulerAngles = new Vector3(-currentRoll, steers[i].GetChild(0).localEulerAngles.y, steers[i].GetChild(0).localEulerAngles.z);
                }
            }
        }

    }
    #endregion
    /// <summary>
    /// Remembers the choice so that DeactivatePlaneGraphics(true) can restore it.
    /// </summary>
    public void ActivateInterior(bool state)
    {
        interiorIsActive = state;

        interior.SetActive(state);
        exterior.SetActive(!state);
    }
    /// <summary>
    /// false hides both hierarchies, and true brings back whichever one ActivateInterior last
    /// selected.
    /// </summary>
    public void DeactivatePlaneGraphics(bool state)
    {
        if (state == false)
        {
            interior.SetActive(state);
            exterior.SetActive(state);
        }
        else
        {
            interior.SetActive(interiorIsActive);
            exterior.SetActive(!interiorIsActive);
        }
    }

    #region UpdateParts

    /// <summary>
    /// While the gear is down and idle, each collider is put back at its recorded local position,
    /// and only the wheel's height and rotation follow the collider pose. Otherwise colliders are
    /// parked at local (0, 1, 0).
    /// </summary>
    private void UpdateWheels()
    {
        if (animationInProgress == false && landingIsActive == true)
        {
            foreach (var item in graphicWheels)
            {
                if (item.colliderlocalPosition != item.collider.transform.localPosition)
                {
                    item.collider.transform.localPosition = item.colliderlocalPosition;
                }

                item.collider.GetWorldPose(out Vector3 pos, out Quaternion quat);
                item.wheelGraphics.transform.position = new Vector3(item.wheelGraphics.transform.position.x, pos.y, item.wheelGraphics.transform.position.z);
                item.wheelGraphics.transform.rotation = quat;

            }


        }
        else
        {
            foreach (var item in graphicWheels)
            {
                // Only y is tested, but the whole local position is overwritten.
                if (item.collider.transform.localPosition.y != 1)
                {
                    item.collider.transform.localPosition = new Vector3(0, 1, 0);
                }
            }
        }
    }
    /// <summary>
    /// animationInProgress is cleared after 1 second by Invoke, which looks DoneAnimation up by
    /// name, so renaming that method stops it being called.
    /// </summary>
    public void OpenLandingGear()
    {
        animationInProgress = true;
        landingIsActive = true;

        for (int i = 0; i < planeAnimators.Length; i++)
        {
            planeAnimators[i].SetTrigger("Opened");
        }

        Invoke("DoneAnimation", 1.0f);
    }
    void DoneAnimation()
    {
        animationInProgress = false;
    }
    /// <summary>
    /// Degrees turned this frame equal rpm * deltaTime; for example, 3000 at 60 fps gives 50. The
    /// blur shows above 10 and the blades hide above 70, but these toggles happen only when blur
    /// objects exist.
    /// </summary>
    internal void UpdatePropellars(float rpm)
    {
        float propellarVelocity = rpm * Time.deltaTime;

        if (enginePropellarsEffect.Length > 0)
        {
            if (propellarVelocity > 10)
            {
                if (proppellarEffectActive == false)
                {
                    proppellarEffectActive = true;
                    for (int i = 0; i < enginePropellarsEffect.Length; i++)
                    {
                        enginePropellarsEffect[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if (proppellarEffectActive == true)
                {
                    proppellarEffectActive = false;
                    for (int i = 0; i < enginePropellarsEffect.Length; i++)
                    {
                        enginePropellarsEffect[i].gameObject.SetActive(false);
                    }
                }
            }

            if (propellarVelocity > 70)
            {
                if (proppellarActive == true)
                {
                    proppellarActive = false;
                    for (int i = 0; i < enginePropellars.Length; i++)
                    {
                        enginePropellars[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (proppellarActive == false)
                {
                    proppellarActive = true;
                    for (int i = 0; i < enginePropellars.Length; i++)
                    {
                        enginePropellars[i].gameObject.SetActive(true);
                    }
                }
            }
        }


        // Blades spin around local up, while blur objects spin around local forward.
        for (int i = 0; i < enginePropellars.Length; i++)
        {
            if (i % 2 == 0)
            {
                enginePropellars[i].Rotate(Vector3.up, propellarVelocity);
            }
            else
            {
                enginePropellars[i].Rotate(Vector3.up, -propellarVelocity);
            }

        }
        for (int i = 0; i < enginePropellarsEffect.Length; i++)
        {
            if (i % 2 == 0)
            {
                enginePropellarsEffect[i].Rotate(Vector3.forward, propellarVelocity);
            }
            else
            {
                enginePropellarsEffect[i].Rotate(Vector3.forward, -propellarVelocity);
            }
        }

    }
    /// <summary>
    /// Alternating flaps swing to +maxiWingAngle and -maxiWingAngle, with their y and z reset to 0;
    /// each frame closes about updateSpeed * deltaTime of the gap, roughly 17% at 60 fps.
    /// </summary>
    private void AirBrake()
    {
        for (int i = 0; i < leftWingFlaps.Length; i++)
        {
            if (i % 2 == 0)
            {
                leftWingFlaps[i].localEulerAngles = new Vector3(Mathf.LerpAngle(leftWingFlaps[i].localEulerAngles.x, maxiWingAngle, updateSpeed * Time.deltaTime), 0, 0);
            }
            else
            {
                leftWingFlaps[i].localEulerAngles = new Vector3(Mathf.LerpAngle(leftWingFlaps[i].localEulerAngles.x, -maxiWingAngle, updateSpeed * Time.deltaTime), 0, 0);
            }
        }
        for (int i = 0; i < rightWingFlaps.Length; i++)
        {
            if (i % 2 == 0)
            {
                rightWingFlaps[i].localEulerAngles = new Vector3(Mathf.LerpAngle(rightWingFlaps[i].localEulerAngles.x, maxiWingAngle, updateSpeed * Time.deltaTime), 0, 0);
            }
            else
            {
                rightWingFlaps[i].localEulerAngles = new Vector3(Mathf.LerpAngle(rightWingFlaps[i].localEulerAngles.x, -maxiWingAngle, updateSpeed * Time.deltaTime), 0, 0);
            }
        }
    }
    /// <summary>
    /// Pitch moves both wings equally and roll moves them in opposite directions; rotationX 0.5
    /// with rotationZ 0.5 gives left 0 and right 20. On the ground, both targets are 0 so the flaps
    /// relax.
    /// </summary>
    private void UpdateWingFlaps(float rotationX, float rotationZ, bool landDrive)
    {
        if (landDrive)
        {
            rotationX = 0;
            rotationZ = 0;
        }
        float leftAngle = maxiWingAngle * rotationX + maxiWingAngle * -rotationZ;
        float rightAngle = maxiWingAngle * rotationX + maxiWingAngle * rotationZ;

        for (int i = 0; i < leftWingFlaps.Length; i++)
        {
            leftWingFlaps[i].localEulerAngles = new Vector3(Mathf.LerpAngle(leftWingFlaps[i].localEulerAngles.x, leftAngle, updateSpeed * Time.deltaTime),
                leftWingFlaps[i].localEulerAngles.y, leftWingFlaps[i].localEulerAngles.z);
        }

        for (int i = 0; i < rightWingFlaps.Length; i++)
        {
            rightWingFlaps[i].localEulerAngles = new Vector3(Mathf.LerpAngle(rightWingFlaps[i].localEulerAngles.x, rightAngle, updateSpeed * Time.deltaTime),
                rightWingFlaps[i].localEulerAngles.y, rightWingFlaps[i].localEulerAngles.z);
        }
        // Wing trail emitters tilt toward the same targets ten times more slowly, because their
        // lerp factor is deltaTime alone.
        if (leftWingEffect != null)
        {
            leftWingEffect.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(leftWingEffect.transform.localEulerAngles.x, leftAngle, Time.deltaTime), leftWingEffect.transform.localEulerAngles.y, leftWingEffect.transform.localEulerAngles.z);
        }

        if (rightWingEffect != null)
        {
            rightWingEffect.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(rightWingEffect.transform.localEulerAngles.x, rightAngle, Time.deltaTime), rightWingEffect.transform.localEulerAngles.y, rightWingEffect.transform.localEulerAngles.z);
        }
    }
    /// <summary>
    /// Tail flaps ease around z toward -rotationY * maxTailAngle, while y is forced to 0.
    /// </summary>
    private void UpdateTailFlaps(float rotationY)
    {
        for (int i = 0; i < tailFlaps.Length; i++)
        {
            tailFlaps[i].localEulerAngles = new Vector3(tailFlaps[i].localEulerAngles.x, 0, Mathf.LerpAngle(tailFlaps[i].localEulerAngles.z, maxTailAngle * -rotationY, updateSpeed * Time.deltaTime));
        }
    }
    /// <summary>
    /// On a gear change, this plays the sound, triggers every animator and resets the tracking
    /// flags. The tracking then waits for element 0 to report a normalized time below 1 (new clip
    /// started) and then above 1 (clip finished).
    /// </summary>
    private void UpdateLandingTrain(bool landing)
    {
        if (landingIsActive != landing)
        {
            planeSounds.LandingGearSound();
            for (int i = 0; i < planeAnimators.Length; i++)
            {
                if (landing)
                {
                    planeAnimators[i].SetTrigger("Open");
                    animationInProgress = true;
                    checkAnimationLength = false;

                }
                else
                {
                    planeAnimators[i].SetTrigger("Close");
                    animationInProgress = true;
                    checkAnimationLength = false;
                }
            }
            landingIsActive = landing;
        }
        if (animationInProgress == true)
        {
            if (checkAnimationLength == false)
            {
                if (planeAnimators[0].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                {
                    checkAnimationLength = true;
                }
            }
            else
            {
                if (planeAnimators[0].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    animationInProgress = false;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Shared easing rate for flaps and cockpit controls; it is also the per-call step for throttle
    /// and lift.
    /// </summary>
    float updateSpeed=10;
    /// <summary>
    /// End points of the steering wheel's slide; both share the same y, so difference.y is 0.
    /// </summary>
    Vector3 minPoz=new Vector3(0.24f, -0.7218569f, 0.918f), maxPoz=new Vector3(0.141f, -0.7218569f, 0.942f);
    private Vector3 midPoz, difference;

    float[] initialYSteerPoz;
    internal PlaneSounds planeSounds;
    [SerializeField] internal ParticleSystem[] tireSmoke;
    
    [SerializeField] internal Transform tutorialIntroCamera;

    bool interiorIsActive;

    float planeMaxSpeed = 0;
    /// <summary>
    /// Starts at 0, so a first frame with no damage does not call UpdateFire.
    /// </summary>
    int damageSide;
    float currentThrottle;
    float currentRoll, currentLift;

    Vector3[] steersStartRotation;

    /// <summary>
    /// Set when the jet-trail coroutine starts, so the trail runs once per reset of this flag.
    /// </summary>
    internal bool enginesJetWasSeen;
    /// <summary>
    /// Euler angles from the previous coroutine step, used to bend the jet trail by frame-to-frame
    /// rotation.
    /// </summary>
    Vector3 oldEulerAngles;
    InputProperties inputForCoroutine;

    /// <summary>
    /// Previous angles for UpdateJetFire, kept separate from the trail's record so the two do not
    /// overwrite each other.
    /// </summary>
    private Vector3 oldFireEulerAngles;
}

/// <summary>
/// Flags for prompts that are shown only once, such as the intro camera and each tutorial step.
/// Values run from 0 in listed order, so inserting a member shifts every later value.
/// </summary>
public enum ShowOneTime
{
    IntroCamera,
    TutorialGetLicence,
    TutorialAcceleration,
    CloseButtonSelectmission,
    TutorialGotoTakeOff,
    TutorialTakeOff,
    TutorialPressArrowToLift,
    TutorialCloseLandingGear,
    TutorialOpenLandingGear,
    Reach500Altitude,
    TutorialRadar,
    TutorialSkipTime,
    TutorialGuidedLand,
    TutorialFollowCircles,
    TutorialReduceSpeed,
    TutorialVSpeed,
    TutorialFollowArrows,
    TutorialComplete,
    TutorialBrake,
    TutorialReduceSpeedGreen,
    TutorialControlSelect,
    TutorialControlType
}

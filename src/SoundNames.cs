/// <summary>
/// Names every sound the game plays by number, from interface taps and music to cockpit voice
/// lines. Values are implicit and run from 0 in listed order; the trailing comments record each
/// value, and UFO, which has no comment, is 44. Inserting or moving a member renumbers every later
/// entry and leaves those comments wrong, and any integer already stored for a sound would then
/// name a different one. The voice groups are not contiguous: InFlightSoundVoice8 to 10 come after
/// the airport approach sounds rather than after InFlightSoundVoice7, so code that loops over
/// in-flight voices cannot assume consecutive values.
/// </summary>
public enum SoundNames
{
    PopupOpen,                                  // 0
    PopupClose,                                 // 1
    ButtonGenericTap,                           // 2
    LandingPopup,                               // 3
    Alert,                                      // 4
    WarningNormal,                              // 5
    WarningAltitude,                            // 6
    WinSound,                                   // 7
    LooseSound,                                 // 8
    PurchaseSound,                              // 9
    
    AmbienGarage,                               // 10
    Music1,                                     // 11
    Music2,                                     // 12
    Music3,                                     // 13

    FastenSeatBeltVoice1,                       // 14
    FastenSeatBeltVoice2,                       // 15
    InFlightSoundVoice1,                        // 16
    InFlightSoundVoice2,                        // 17
    InFlightSoundVoice3,                        // 18
    InFlightSoundVoice4,                        // 19
    InFlightSoundVoice5,                        // 20
    InFlightSoundVoice6,                        // 21
    InFlightSoundVoice7,                        // 22

    AirportApproach1,                           // 23
    AirportApproach2,                           // 24
    InFlightSoundVoice8,                        // 25
    InFlightSoundVoice9,                        // 26
    InFlightSoundVoice10,                       // 27
    MissionCompleteVoice1,                      // 28
    MissionCompleteVoice2,                      // 29

    TurbulenceSoundVoice,                       // 30

    ReadyForTakeOff1,                           // 31
    ReadyForTakeOff2,                           // 32
    TakeOffSoundVoice1,                         // 33
    TakeOffSoundVoice2,                         // 34
    TakeOffSoundVoice3,                         // 35
    TakeOffSoundVoice4,                         // 36
    TakeOffSoundVoice5,                         // 37

    ReadyForLanding1,                           // 38
    ReadyForLanding2,                           // 39
    LandingSoundVoice1,                         // 40
    LandingSoundVoice2,                         // 41
    LandingSoundVoice3,                         // 42

    FlyByJet,                                   // 43

    UFO

 
}

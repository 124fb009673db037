/// <summary>
/// Input source contract: InitializeInput sets the starting acceleration and switch states, and
/// GetUserInput returns the current InputProperties.
/// </summary>
public interface IUserInput
{
    InputProperties GetUserInput();

    void InitializeInput(float acc, bool engineOn, bool landingGear, bool lightsOn, bool seatBelt);

    void DisableInput();

    void ActivateLandingGear();

    void ActivateLights();

    void DeactivateLights();

    void ActivateSeatBelt();

    void UpdateTilt(float origin);
}

namespace SelvoLio.ViewModels;

/// <summary>
/// Kind of machine a licence is requested for; it sets the billing code (SAT, PAD or the level's).
/// </summary>
public enum EPosMachineType
{
    MainMachine,
    ConnectedMachine,
    Pad,
}

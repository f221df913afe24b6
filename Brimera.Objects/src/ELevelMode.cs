namespace Brimera.Objects;

/// <summary>
/// This enum has no contract. NextLevel is 0, the default.
/// </summary>
public enum ELevelMode
{
    NextLevel,//Par défaut
    NextGuest
}

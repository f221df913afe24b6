namespace Brimera.Objects;

/// <summary>
/// Defines scanner keyboards used inside the Pos.
/// </summary>
public enum EScannerKeyboard
{
    /// <summary>
    /// Defines an AZERTY keyboard.
    /// </summary>
    Azerty = 0,

    /// <summary>
    /// Defines a QWERTY keyboard.
    /// </summary>
    Qwerty = 1,
}

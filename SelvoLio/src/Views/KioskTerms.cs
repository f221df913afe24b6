namespace SelvoLio.Views;

/// <summary>
/// Colour words a kiosk step can name, mapped to their colours by KioskDetailAdjectiveOverlayView.
/// </summary>
public static class KioskTerms
{
    public const string WHITE = "WHITE";
    public const string RED = "RED";
}

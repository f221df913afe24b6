namespace Brimera.TechnicalServices;

public static class PaxCustomerDisplay
{
    public static string? ShopName { get; set; }

    /// <summary>
    /// Evaluated once, when the type is initialized. Both flags are always false here, so this is
    /// false.
    /// </summary>
    public static bool IsAvailable { get; } = PaxDevice.IsPax || SunmiCustomerScreen.IsSunmi;

    /// <summary>
    /// These display methods do nothing.
    /// </summary>
    public static void ShowIdle()
    {
        // PAX custom display not supported by this Kiosk binary.
    }

    public static void ShowSale(Guid? orderId, decimal total, string totalText, string item, string itemPrice)
    {
        // PAX custom display not supported by this Kiosk binary.
    }

    public static void ShowPaid(Guid orderId, decimal change, string totalText, string receivedText, string changeText)
    {
        // PAX custom display not supported by this Kiosk binary.
    }
}

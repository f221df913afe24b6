namespace RenriLia.Kiosk.Services;

/// <summary>
/// Factory to create the platform-specific cash drawer service.
/// </summary>
public static class CashDrawerServiceFactory
{
    /// <summary>
    /// Nothing shown here ever sets this field, so it stays null.
    /// </summary>
    private static ICashDrawerService? _instance;

    /// <summary>
    /// Gets or creates the cash drawer service instance.
    /// </summary>
    public static ICashDrawerService GetService()
    {
        // While the field is null, every call throws.
        if (_instance != null)
            return _instance;

        // Platform-specific implementations are provided via DI
        throw new InvalidOperationException(
            "ICashDrawerService must be registered via dependency injection");
    }
}

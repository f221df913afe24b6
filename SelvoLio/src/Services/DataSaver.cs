namespace SelvoLio.Services;

/// <summary>Réglage du Mode données du Hub.</summary>
public static class DataSaver
{
    // Préférence locale du Hub.
    private const string Key = "PosHost.DataSaver";

    public static bool IsEnabled
    {
        // The default is off when the setting has never been set.
        get => Preferences.Default.Get(Key, false);
        set => Preferences.Default.Set(Key, value);
    }
}

using Brimera.TechnicalServices;
using Microsoft.Maui.Storage;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// Stand-in for the device's hardware id, which no platform code gives here: an id drawn once and kept in the
/// app's preferences, so the device keeps the same identity from one start to the next.
/// </summary>
public class HardwareService : IHardwareService
{
    private const string DeviceIdKey = "DeviceId";

    public string GetDeviceId()
    {
        string id = Preferences.Default.Get(DeviceIdKey, string.Empty);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Preferences.Default.Set(DeviceIdKey, id);
        }
        return id;
    }
}

namespace SelvoLio.TechnicalServices
{
    /// <summary>
    /// The base class for the secure settings services: the values go to the same settings store as
    /// the plain settings, each under its own key (the PELTARIX secret ones go through
    /// PeltarixSecureStore in the derived class).
    /// </summary>
    public class BaseSecureSettingsService : BaseSettingsService
    {
    }
}

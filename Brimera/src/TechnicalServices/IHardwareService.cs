/*
 * Declares one call that returns a device id string.
 */
namespace Brimera.TechnicalServices
{
    public interface IHardwareService
    {
        string GetDeviceId();
    }
}

/*
 * Reads a device metrics snapshot on demand and can trigger garbage collection.
 */
namespace SelvoLio.Services;

public interface IDeviceMetricsService
{
    DeviceMetricsSnapshot Read();
    void CollectGarbage();
}

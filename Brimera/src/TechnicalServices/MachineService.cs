/*
 * Supplies a hardware device identifier, cached after the first non-empty read, and a code derived
 * from the local clock.
 */
using Brimera.Common;

namespace Brimera.TechnicalServices;

public class MachineService
{
    private string _DeviceId = string.Empty;
    private IHardwareService HardwareService { get; set; }

    public MachineService(IHardwareService hardwareService)
    {
        HardwareService = hardwareService;
    }

    public string GetDeviceId()
    {
        if (string.IsNullOrEmpty(_DeviceId))
        {
            _DeviceId = HardwareService.GetDeviceId();
        }

        return _DeviceId;
    }

    public string GetSysAdminCode()
    {
        // Two-digit day of month followed by 24-hour hour, so the 5th at 14:00 gives "0514".
        return DateTime.Now.ToString("ddHH");
    }
}

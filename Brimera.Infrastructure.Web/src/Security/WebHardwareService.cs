/*
 * Returns a device id built from one random Guid per process, shared by all instances.
 */
using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.Security;

public class WebHardwareService : IHardwareService
{
    private static readonly string S_ServerId = Guid.NewGuid().ToString();

    public string GetDeviceId()
        => "SERVER-" + S_ServerId;
}

#if WINDOWS
using SelvoLio.Platforms.Windows.Services.Kiosk;
#endif
using SelvoLio.Services.Kiosk;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio;

public static class KioskServiceExtensions
{
  public static IServiceCollection AddKioskModeService(this IServiceCollection services)
  {
    // Singleton: every resolution shares one Windows kiosk-mode instance for the app's lifetime.
#if WINDOWS
    services.AddSingleton<IKioskModeService, WindowsKioskModeService>();
#endif
    return services;
  }
}

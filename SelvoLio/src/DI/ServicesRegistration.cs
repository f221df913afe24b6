using RenriLia.Kiosk.Services;
#if ANDROID
using SelvoLio.Platforms.Android.Services;
#endif

namespace SelvoLio.DI;

public static partial class ServicesRegistration
{
    public static MauiAppBuilder RegisterServices(this MauiAppBuilder builder)
    {
#if ANDROID
        // Replaces any existing printer registration with the Android implementation
        var existingService = builder.Services.FirstOrDefault(d => d.ServiceType == typeof(IExternalPrinter));
        if (existingService != null)
        {
            builder.Services.Remove(existingService);
        }
        builder.Services.AddTransient<IExternalPrinter, AndroidExternalPrinter>();
#endif
        return builder;
    }
}
